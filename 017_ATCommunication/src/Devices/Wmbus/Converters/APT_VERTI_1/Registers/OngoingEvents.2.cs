/*
 * Reads the event flag words of register 16; the 8-byte layout and the read-only flag come from
 * RegisterEvents.
 */
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class OngoingEvents : RegisterEvents
    {
        #region Properties - Overrides

        public sealed override byte Number
        {
            get { return 16; }
        }

        #endregion

    }
}
