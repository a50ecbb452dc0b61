/*
 * Computes a 16-bit CRC bit by bit, least significant bit first. Each byte is XORed into the low
 * end of the register. The register is then shifted right eight times, XORing in 0xA001 whenever
 * the bit shifted out is 1.
 */
using Apt.Utils.Conversion;

namespace Apt.Utils.Checksum
{
	public class Crc16 : Crc16PolynomialBase
	{
		#region Properties

		public override InitialValue InitialValueType
		{
			get { return Checksum.InitialValue.NonZero1; }
		}

		public override ushort Polynomial
		{
			get { return 0x3D65; }
		}

		#endregion Properties

		#region Methods

		public override byte[] CalculateCrc(byte[] data, int index, int length)
		{
			var crcValue = InitialValue;

            for (var loopIndex = index; loopIndex < length + index; loopIndex++)
			{
				crcValue ^= data[loopIndex];
				for (var bitCounter = 0; bitCounter < 8; bitCounter++)
				{
					if ((crcValue & 1) == 1)
					{
						crcValue = (ushort)((crcValue >> 1) ^ 0xA001);
					}
					else
					{
						crcValue = (ushort)(crcValue >> 1);
					}
				}
			}

			// The two-byte result is written through the GetBytes conversion with false as its
			// flag.
			var buffer = new byte[2];
			crcValue.GetBytes(false, buffer, 0);
			return buffer;
		}

		#endregion Methods
	}
}
