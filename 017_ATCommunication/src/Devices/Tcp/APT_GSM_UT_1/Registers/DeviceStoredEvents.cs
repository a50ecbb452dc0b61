using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Device events the device has stored; unlike ongoing events, this register is writable.
    /// </summary>
    public class DeviceStoredEvents : DevicesEventsBase
    {
        #region Overrides

        public override byte Number => RegisterCodes.DeviceStoredEvents;

        public override bool IsReadOnly => false;

        #endregion Overrides
    }
}
