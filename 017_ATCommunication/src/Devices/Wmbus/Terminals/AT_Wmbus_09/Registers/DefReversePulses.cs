/*
 * Adapts the AT_Wmbus_08 reverse-pulse register to AT_Wmbus_09 by narrowing its range to 133–8333
 * and defaulting to the low end.
 */
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
	public class DefReversePulses : AT_Wmbus_08.Registers.DefReversePulses {
		public override decimal MaxValue => 8333;
		public override decimal MinValue => 133;
		/// <summary>
		/// Resolves to 133, because MinValue is overridden above.
		/// </summary>
		public override decimal DefaultValue => MinValue;

		public DefReversePulses(decimal pulseWeight)
			: base(pulseWeight)
		{
		}

		protected DefReversePulses()
		{
		}
	}
}
