/*
 * Read-only interface events register at address 0x05; the base class does the decoding, and this
 * class fixes address and access.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class InterfacesOngoingEvents : InterfacesEventsBase
    {
        #region Overrides

        public override byte Number => 0x05;

        public override bool IsReadOnly => true;

        #endregion Overrides
    }
}
