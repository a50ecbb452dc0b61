/*
 * Exposes the event flag words as the writable register 18. The 8-byte layout comes from
 * RegisterEvents; only the number and the read-only flag change.
 */
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class EventRegistryEnable : RegisterEvents
    {
        

        #region Properties - Overrides

        public sealed override byte Number
        {
            get { return 18; }
        }
        public sealed override bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

    }
}
