/*
 * Splits a 16-bit value into Value1, taken from the top four bits, and Value2, taken from the low
 * twelve bits. Decode and Encode read and write it with the same true flag.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using Apt.Utils.Conversion;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class WaterMeterModel : IRegister
	{
		int IRegister.DataLength
		{
			get { return 2; }
		}

		Register IRegister.Register
		{
			get { return Register.WaterMeterModel; }
		}

		public byte Value1 { get; private set; }

		public short Value2 { get; private set; }

		public WaterMeterModel(byte value1, short value2)
		{
			Value1 = value1;
			Value2 = value2;
		}

		public static WaterMeterModel Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			if ((index < 0) || (encodedData.Length < index + 2))
				throw new ArgumentException("index");

			// For example, 0x3123 gives Value1 3 and Value2 0x123 (291).
			var encoded = BitConverterExtension.ToInt16(encodedData, index, true);

			// Because encoded is signed, >> 12 copies the sign bit. The 0x0F mask removes it, so
			// 0xF123 still gives 15.
			var value1 = (byte)((encoded >> 12) & 0x0F);
			var value2 = (short)(encoded & 0x0FFF);

			return new WaterMeterModel(value1, value2);
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			if ((index < 0) || (destination.Length < index + 2))
				throw new ArgumentException("index");

			// Value2 is masked to 12 bits but Value1 is not, so only a Value1 from 0 to 15
			// survives intact.
			BitConverterExtension.GetBytes((short)((Value1 << 12) | (Value2 & 0x0FFF)), true, destination, index);
		}
	}
}
