using AT.Conversion;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Register of stored events
    /// </summary>
    public class StoredEvents : RegisterEvents
    {
        #region Overrides of RegisterBase<HashSet<Events>[]>
        /// <summary>
        /// Register number
        /// </summary>
        public override byte Number 
        { 
            // Stored events sit in register 0x11; the layout and decoding come from
            // RegisterEvents.
            get { return 0x11; } 
        }
        #endregion
    }
}
