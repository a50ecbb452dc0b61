/*
 * Holds three readings, each sent as one byte equal to (value - 1000) / 10. A byte therefore
 * covers 1000 to 3550 in steps of 10.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class Voltage : IRegister
	{
		int IRegister.DataLength
		{
			get { return 3; }
		}

		Register IRegister.Register
		{
			get { return Register.Voltage; }
		}

		public decimal V1 { get; private set; }

		public decimal V2 { get; private set; }

		public decimal V3 { get; private set; }

		public Voltage(decimal v1, decimal v2, decimal v3)
		{
			V1 = v1;
			V2 = v2;
			V3 = v3;
		}

		public static Voltage Decode(byte[] encodedData, int index)
		{
			if (encodedData == null)
				throw new ArgumentNullException("encodedData");
			if ((index < 0) || (encodedData.Length < index + 3))
				throw new ArgumentException("index");

			// For example, byte 42 gives 42 * 10 + 1000 = 1420.
			var v1 = encodedData[index] * 10 + 1000;
			var v2 = encodedData[index + 1] * 10 + 1000;
			var v3 = encodedData[index + 2] * 10 + 1000;
			return new Voltage(v1, v2, v3);
		}

		public void Encode(byte[] destination, int index)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");
			if ((index < 0) || (destination.Length < index + 3))
				throw new ArgumentException("index");

			// The decimal division keeps fractions and the byte cast truncates them, so 1425
			// encodes as 42. A value that truncates outside 0-255, such as 990 or 3560, makes the
			// decimal-to-byte cast throw OverflowException.
			destination[index] = (byte)((V1 - 1000) / 10);
			destination[index + 1] = (byte)((V2 - 1000) / 10);
			destination[index + 2] = (byte)((V3 - 1000) / 10);
		}
	}
}
