/*
 * Sums all bytes of the range, wrapping at 256; for example, 0xF0 and 0x20 give 0x10.
 */
namespace AT.Checksum
{
	public class CrcMbus : Crc8Base
	{
		#region Methods

		public override byte CalculateCrc(byte[] data, int index, int length)
		{
			byte result = 0;

			for (int i = index; i < (length + index); ++i)
			{
				result += data[i];
			}

			return result;
		}

		#endregion
	}
}
