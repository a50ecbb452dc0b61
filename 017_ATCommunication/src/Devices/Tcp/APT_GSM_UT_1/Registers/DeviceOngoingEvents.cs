using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Events currently active on the device itself; the device only reports them, so writes are
    /// refused.
    /// </summary>
    public class DeviceOngoingEvents : DevicesEventsBase
    {
        #region Overrides

        public override byte Number => RegisterCodes.DeviceOngoingEvents;

        public override bool IsReadOnly => true;

        #endregion Overrides
    }
}
