/*
 * Converts one read-only byte into a flow by multiplying it by 360 and the pulse weight. FlowPeak
 * reuses this decoding under another register number.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class Flow10Sec : Register<decimal>
	{
		public override byte Length { get { return 1; } set { } }

		public override byte Number { get { return 7; } }

		public override bool IsReadOnly { get { return true; } }

		public virtual decimal PulseWeight { get; protected set; }

		public Flow10Sec(decimal pulseWeight)
		{
			PulseWeight = pulseWeight;

			if (pulseWeight <= 0)
				throw new Exception("Wartość impulsowanie musi być większa niż 0");
		}

		protected Flow10Sec()
		{
		}

		protected override decimal OnDecode(byte[] data)
		{
			// Example: raw 5 with PulseWeight 0.01 gives 360 × 5 × 0.01 = 18.0.
			return 360 * data[0] * PulseWeight;
		}

		protected override byte[] OnEncode(decimal value)
		{
			throw new NotImplementedException();
		}
	}
}
