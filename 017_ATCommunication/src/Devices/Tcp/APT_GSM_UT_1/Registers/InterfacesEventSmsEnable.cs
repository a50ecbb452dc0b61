/*
 * Writable interface event-enable register at address 0x35; the base class does all decoding and
 * encoding, and this class fixes address and access.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class InterfacesEventSmsEnable : InterfacesEventsEnableBase
    {
        #region Overrides

        public override byte Number => 0x35;

        public override bool IsReadOnly => false;

        #endregion Overrides
    }
}
