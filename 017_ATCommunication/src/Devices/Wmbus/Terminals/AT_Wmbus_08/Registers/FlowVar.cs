/*
 * Decodes one read-only byte into FlowVarData. Two raw values are reserved as flags, and any other
 * value divides 7200, with the result scaled by the pulse weight.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class FlowVar : Register<FlowVarData>
	{
		public override byte Length { get { return 1; } set { } }

		public override byte Number { get { return 10; } }

		public override bool IsReadOnly { get { return true; } }

		public virtual decimal PulseWeight { get; protected set; }

		public FlowVar(decimal pulseWeight)
		{
			PulseWeight = pulseWeight;

			if (pulseWeight <= 0)
				throw new Exception("Wartość impulsowanie musi być większa niż 0");
		}

		protected FlowVar()
		{
		}

		protected override FlowVarData OnDecode(byte[] data)
		{
			// Zero flags maximum flow and 255 flags no flow, both with a null amount. Catching
			// zero here also avoids dividing by it below.
			switch (data[0])
			{
				case 0:
					return new FlowVarData(null) { IsMaximumFlow = true };
				case 255:
					return new FlowVarData(null) { IsNoFlow = true };
				default:
					// Example: raw 72 with PulseWeight 0.01 gives 7200 / 72 × 0.01 = 1.
					return new FlowVarData(7200 / (decimal)data[0] * PulseWeight);
			}
		}

		protected override byte[] OnEncode(FlowVarData value)
		{
			throw new NotImplementedException();
		}
	}
}
