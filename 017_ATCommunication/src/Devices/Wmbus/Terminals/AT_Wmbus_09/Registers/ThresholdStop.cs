/*
 * Provides the AT_Wmbus_09 stop-threshold register, which differs from the AT_Wmbus_08 one only by
 * defaulting to its minimum value.
 */
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
	public class ThresholdStop : AT_Wmbus_08.Registers.ThresholdStop
	{
		public override decimal DefaultValue => MinValue;

		public ThresholdStop(decimal pulseWeight)
			: base(pulseWeight)
		{
		}

		protected ThresholdStop()
		{
		}
	}
}
