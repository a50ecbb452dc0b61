/*
 * Turn-on and turn-off hours as plain bytes, printed by ToString as "Od: on, Do: off".
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data
{
	public class WorkTime
	{
		public byte TurnOnHour { get; set; }
		public byte TurnOffHour { get; set; }

		public override string ToString()
		{
			return string.Format("Od: {0}, Do: {1}", TurnOnHour, TurnOffHour);
		}
	}
}
