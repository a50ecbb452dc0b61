/*
 * Exposes the shared stored-and-current device events type under this terminal's namespace without
 * adding members.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class DeviceEvents : DeviceEventsStoredAndCurrent
    {}
}
