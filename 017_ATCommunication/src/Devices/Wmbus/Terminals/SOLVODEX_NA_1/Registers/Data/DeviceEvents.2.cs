/*
 * Inherits everything from DeviceEventsStoredAndCurrent and adds no members.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class DeviceEvents : DeviceEventsStoredAndCurrent
    {
    }
}
