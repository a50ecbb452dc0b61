using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Device code stored as 16-bit BCD (0 to 9999), most significant byte first. It is writable.
    /// </summary>
    public class DeviceCode : RegisterUInt16Bcd
    {
        #region Overrides

        public override byte Number => RegisterCodes.DeviceCode;

        public override bool IsReadOnly => false;

        public override bool IsLittleEndian => false;

        #endregion Overrides
    }
}
