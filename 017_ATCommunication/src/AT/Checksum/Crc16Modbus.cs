/*
 * Returns the two CRC bytes from Crc16 in swapped order; the calculation is otherwise the same.
 */
namespace AT.Checksum
{
	public class Crc16Modbus : Crc16
	{
		#region Methods
		
		public override byte[] CalculateCrc(byte[] data, int index, int length)
		{
			byte[] crcData = base.CalculateCrc(data, index, length);

			return new[] {crcData[1], crcData[0]};
		}
		#endregion
	}
}
