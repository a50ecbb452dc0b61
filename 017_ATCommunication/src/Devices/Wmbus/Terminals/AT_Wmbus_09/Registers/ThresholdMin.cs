/*
 * Gives the AT_Wmbus_09 minimum-threshold register a fixed default of 20 and otherwise keeps the
 * AT_Wmbus_08 behaviour.
 */
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
	public class ThresholdMin : AT_Wmbus_08.Registers.ThresholdMin
	{
		public override decimal DefaultValue => 20;

		public ThresholdMin(decimal pulseWeight)
			: base(pulseWeight)
		{
		}

		protected ThresholdMin()
		{
		}
	}
}
