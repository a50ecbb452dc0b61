/*
 * Stores the SIM ICCID in register 35 as ten little-endian BCD bytes and converts it to and from a
 * decimal number.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class GsmIccid : Register<decimal>
	{
		#region Implementation of IRegister

		public bool IsLittleEndian { get { return true; } }

		/// <summary>
		/// Ten bytes hold twenty BCD digits, and both encoding and decoding pass this length to the
		/// Bcd helpers.
		/// </summary>
		public override byte Length { get { return 10; } set { } }

		public override byte Number { get { return 35; } }

		public override bool IsReadOnly { get { return false; } }

		protected override decimal OnDecode(byte[] data)
		{
			// Decoding stops at the 0xF marker that encoding puts after an ICCID shorter than 20 digits.
			return Bcd.BcdToDecimalWithStopByte(data, 0, Length, IsLittleEndian);
		}

		protected override byte[] OnEncode(decimal value)
		{
			return Bcd.GetBytesWithStopByte(value, IsLittleEndian, Length);
		}
		#endregion
	}
}
