/*
 * Computes a CRC over the CCITT polynomial 0x1021 with the lookup table from Crc16PolynomialBase,
 * one byte per step. The high register byte XOR the data byte picks a table entry, which is XORed
 * into the register shifted left by eight.
 */
using Apt.Utils.Conversion;

namespace Apt.Utils.Checksum
{
	public class Crc16Ccitt : Crc16PolynomialBase
	{
		#region Properties

		public override InitialValue InitialValueType
		{
			get { return Checksum.InitialValue.NonZero1; }
		}

		public override ushort Polynomial
		{
			get { return 0x1021; }
		}

		#endregion Properties

		#region Methods

		public override byte[] CalculateCrc(byte[] data, int index, int length)
		{
			var crcValue = InitialValue;

			for (var i = index; i < index + length; i++)
			{
				crcValue = (ushort)((crcValue << 8) ^ PolynomialTable[(crcValue >> 8) ^ (0xFF & data[i])]);
			}

			return crcValue.GetBytes(true);
		}

		#endregion Methods
	}
}
