/*
 * Computes a table-driven 16-bit CRC, most significant bit first, with polynomial 0x3D65 and a
 * zero start value. It then inverts both result bytes.
 */
using Apt.Utils.Checksum;
using Apt.Utils.Conversion;

namespace AT.Checksum
{
	public class Crc16Wmbus : Crc16PolynomialBase
	{
		#region Properties

		public override InitialValue InitialValueType { get { return Apt.Utils.Checksum.InitialValue.Zeros; } }
		public override ushort Polynomial { get { return 0x3D65; } }
		
		#endregion

		#region Methods
		
		public override byte[] CalculateCrc(byte[] data, int index, int length)
		{
			ushort crc = InitialValue;

			for (int i = index; i < index + length; ++i)
			{
				// crc >> 8 is at most 0xFF, so the index always stays inside the 256-entry table.
				crc = (ushort)((crc << 8) ^ PolynomialTable[(crc >> 8) ^ (0xff & data[i])]);
			}

			var result = crc.GetBytes(false);
			result[0] = (byte)~result[0];
			result[1] = (byte)~result[1];

			return result;
		}
		
		#endregion
	}
}
