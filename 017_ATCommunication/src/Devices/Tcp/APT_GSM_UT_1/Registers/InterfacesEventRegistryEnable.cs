/*
 * Writable interface event-enable register at address 0x0A; the base class does all decoding and
 * encoding, and this class fixes address and access.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class InterfacesEventRegistryEnable : InterfacesEventsEnableBase
    {
        #region Overrides

        public override byte Number => 0x0A;

        public override bool IsReadOnly => false;

        #endregion Overrides
    }
}
