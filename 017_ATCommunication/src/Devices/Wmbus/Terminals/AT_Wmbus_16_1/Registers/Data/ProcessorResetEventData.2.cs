/*
 * Empty subclass that fixes the generic base to EeReset reset counters.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class ProcessorResetEventData : ProcessorResetEventDataBase<EeReset>
	{ }
}
