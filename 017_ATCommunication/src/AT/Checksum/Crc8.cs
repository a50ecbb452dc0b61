/*
 * XORs all bytes of the range; for example, 0x12 and 0x34 give 0x26.
 */
namespace AT.Checksum
{
	public class Crc8 : Crc8Base
	{
		#region Methods

		public override byte CalculateCrc(byte[] data, int index, int length)
		{
			byte result = 0;

			for (int i = index; i < (length + index); ++i)
			{
				result ^= data[i];
			}

			return result;
		}

		#endregion
	}
}
