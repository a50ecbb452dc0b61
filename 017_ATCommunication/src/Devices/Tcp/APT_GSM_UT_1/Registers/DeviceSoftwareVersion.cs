using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Software version as a single read-only byte.
    /// </summary>
    public class DeviceSoftwareVersion : RegisterByte
    {
        #region Overrides

        public override byte Number => RegisterCodes.DeviceSoftwareVersion;

        public override bool IsReadOnly => true;

        #endregion Overrides
    }
}
