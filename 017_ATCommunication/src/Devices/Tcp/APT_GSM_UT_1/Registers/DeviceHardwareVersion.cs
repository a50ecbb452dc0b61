using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Hardware version as a single read-only byte.
    /// </summary>
    public class DeviceHardwareVersion : RegisterByte
    {
        #region Overrides

        public override byte Number => RegisterCodes.DeviceHardwareVersion;

        public override bool IsReadOnly => true;

        #endregion Overrides
    }
}
