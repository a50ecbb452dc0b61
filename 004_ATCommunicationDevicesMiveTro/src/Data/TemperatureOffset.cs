/*
 * Wraps a signed one-byte temperature offset written through the register interface. The class has
 * no Decode.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class TemperatureOffset : IRegister
	{
		int IRegister.DataLength
		{
			get { return 1; }
		}

		Register IRegister.Register
		{
			get { return Register.TemperatureOffset; }
		}

		public sbyte Value { get; private set; }

		public TemperatureOffset(sbyte value)
		{
			Value = value;
		}

		void IRegister.Encode(byte[] destination, int index)
		{
			if (index >= destination.Length)
				throw new ArgumentException("index");

			// The sbyte is stored as its two's-complement byte, so -3 becomes 0xFD.
			destination[index] = (byte)Value;
		}
	}
}
