/*
 * Plain holder for a clock value and three flags, with no logic.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class CfgClock
	{
		public bool ActivateTimeChange;

		public Models.Clock Clock;

		public bool SaveSystemTime;

		public bool SummerTime;
	}
}
