/*
 * Computes a 16-bit CRC bit by bit, least significant bit first. It starts from the InitialValue
 * field and XORs in the fixed mask 0xA001 whenever a one bit is shifted out.
 */
using Apt.Utils.Conversion;

namespace AT.Checksum
{
	public class Crc16 : Crc16PolynomialBase
	{
		#region Properties
		
		public override InitialValue InitialValueType
		{
			get { return AT.Checksum.InitialValue.NonZero1; }
		}

		public override ushort Polynomial
		{
			get { return 0x3D65; }
		}

		#endregion

		#region Methods
		
		public override byte[] CalculateCrc(byte[] data, int index, int length)
		{
			ushort crc = InitialValue;

			for (int i = index; i < (length + index); ++i)
			{
				crc ^= data[i];
				for (int j = 0; j < 8; j++)
				{
					if ((crc & 0x0001) == 1)
					{
						crc = (ushort)((crc >> 1) ^ 0xA001);
					}
					else
					{
						crc = (ushort)(crc >> 1);
					}
				}
			}

			// Crc16Modbus swaps these two bytes.
			return crc.GetBytes(false);
		}
		
		#endregion
	}
}
