/*
 * Decodes four read-only bytes into two detector currents. Each pair is its low byte plus its high
 * byte × 255, scaled by Multiplier and rounded to one decimal.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DetectorsCurrent : Register<decimal[]>
	{
		public override byte Length { get { return 4; } set { } }

		public override byte Number { get { return 49; } }

		public override bool IsReadOnly { get { return true; } }

		private const decimal Multiplier = 0.228557M;

		protected override decimal[] OnDecode(byte[] data)
		{
			// Example: bytes 10, 0 give 10 × 0.228557 = 2.28557, rounded to 2.3.
			return new[]
			{
				MathExtensions.Round((data[1] * 255 + data[0]) * Multiplier, 1),
				MathExtensions.Round((data[3] * 255 + data[2]) * Multiplier, 1)
			};
		}

		protected override byte[] OnEncode(decimal[] value)
		{
			throw new NotImplementedException();
		}
	}
}
