/*
 * Empty subclass; all fields and behaviour come from DeviceEventsStoredAndCurrent.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class DeviceEvents : DeviceEventsStoredAndCurrent
	{ }
}
