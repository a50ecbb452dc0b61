/*
 * Writable interface events register at address 0x06; the base class does all decoding and
 * encoding, and this class fixes address and access.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class InterfacesStoredEvents : InterfacesEventsBase
    {
        #region Overrides

        public override byte Number => 0x06;

        public override bool IsReadOnly => false;

        #endregion Overrides
    }
}
