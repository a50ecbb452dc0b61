using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// GPRS transmission timeout in seconds, a writable 16-bit value sent most significant byte first.
    /// </summary>
    public class GprsTransmissionTimeout : RegisterUInt16
    {
        #region Overrides

        public override byte Number => RegisterCodes.GprsTransmissionTimeout;

        public override bool IsReadOnly => false;

        public override bool IsLittleEndian => false;

        #endregion Overrides
    }
}
