/*
 * Reads the event flag words of register 16's neighbour, register 17; the layout and the read-only
 * flag come from RegisterEvents.
 */
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class StoredEvents : RegisterEvents
    {
        #region Properties - Overrides

        public sealed override byte Number
        {
            get { return 17; }
        }

        #endregion

    }
}
