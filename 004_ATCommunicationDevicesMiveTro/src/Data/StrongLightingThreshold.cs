/*
 * Wraps a one-byte strong-lighting threshold, which the register interface writes unchanged. The
 * class has no Decode.
 */
namespace AT.Communication.Devices.MiveTro.Data
{
	using System;
	using AT.Communication.Devices.MiveTro.Registers;
	using AT.Communication.Devices.MiveTro.Registers.Enums;

	public class StrongLightingThreshold : IRegister
	{
		int IRegister.DataLength
		{
			get { return 1; }
		}

		Register IRegister.Register
		{
			get { return Register.StrongLightingThreshold; }
		}

		public byte Value { get; private set; }

		public StrongLightingThreshold(byte value)
		{
			Value = value;
		}

		void IRegister.Encode(byte[] destination, int index)
		{
			// Only the upper bound is checked here, so a negative index fails at the array access
			// instead.
			if (index >= destination.Length)
				throw new ArgumentException("index");

			destination[index] = Value;
		}
	}
}
