using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.CALVIVO.Registers.Data
{
    /// <summary>
    /// Adds nothing to DeviceEventsStoredAndCurrent.
    /// </summary>
    public class DeviceEvents : DeviceEventsStoredAndCurrent
    {
    }
}
