/*
 * Runs the Crc16 computation and returns its two result bytes in swapped order.
 */
namespace Apt.Utils.Checksum
{
	public class Crc16Modbus : Crc16
	{
		#region Methods

		public override byte[] CalculateCrc(byte[] data, int index, int length)
		{
			var crc = base.CalculateCrc(data, index, length);
			return new[] { crc[1], crc[0] };
		}

		#endregion Methods
	}
}
