using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Serial number, a 32-bit read-only value sent most significant byte first, as in the status
    /// (W) frame.
    /// </summary>
    public class DeviceSerialNumber : RegisterUInt32
    {
        #region Overrides

        public override byte Number => RegisterCodes.DeviceSerialNumber;

        public override bool IsReadOnly => true;

        public override bool IsLittleEndian => false;

        #endregion Overrides
    }
}
