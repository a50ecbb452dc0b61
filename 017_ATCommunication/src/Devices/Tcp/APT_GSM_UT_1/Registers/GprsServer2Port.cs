using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Server 2 port, a writable 16-bit value sent most significant byte first.
    /// </summary>
    public class GprsServer2Port : RegisterUInt16
    {
        #region Overrides

        public override byte Number => RegisterCodes.GprsServer2Port;

        public override bool IsReadOnly => false;

        public override bool IsLittleEndian => false;

        #endregion Overrides
    }
}
