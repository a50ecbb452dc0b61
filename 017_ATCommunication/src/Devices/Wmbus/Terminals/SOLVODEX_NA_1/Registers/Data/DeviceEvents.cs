using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Device events data holder.
    /// </summary>
    public class DeviceEvents : DeviceEventsStoredAndCurrent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEvents"/> class.
        /// </summary>
        public DeviceEvents()
        {
        }
    }
}
