/*
 * Turns each of three read-only bytes into a reflection reading through DecodeReflection, giving a
 * three-element array in byte order.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DetectorsDiagnostics : Register<decimal[]>
	{
		public override byte Length { get { return 3; } set { } }

		public override byte Number { get { return 57; } }

		public override bool IsReadOnly { get { return true; } }

		protected override decimal[] OnDecode(byte[] data)
		{
			return new[] { DecodeReflection(data[0]), DecodeReflection(data[1]), DecodeReflection(data[2]) };
		}

		protected override byte[] OnEncode(decimal[] value)
		{
			throw new NotImplementedException();
		}

		private decimal DecodeReflection(byte data)
		{
			// The reading falls by 2.5 per unit from 20: raw 4 gives 10, raw 8 gives 0, and larger
			// raw values go negative.
			return 20 - data * 2.5M;
		}
	}
}
