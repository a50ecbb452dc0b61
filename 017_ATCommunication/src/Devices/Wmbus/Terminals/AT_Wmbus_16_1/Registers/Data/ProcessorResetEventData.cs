/*
 * Binds the generic processor-reset event data to EeReset and adds no members.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
    public class ProcessorResetEventData : ProcessorResetEventDataBase<EeReset>
    {
    }
}
