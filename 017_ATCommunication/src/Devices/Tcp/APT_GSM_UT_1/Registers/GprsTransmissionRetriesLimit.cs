using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Number of transmission retries, a single writable byte.
    /// </summary>
    public class GprsTransmissionRetriesLimit : RegisterByte
    {
        #region Overrides

        public override byte Number => RegisterCodes.GprsTransmissionRetriesLimit;

        public override bool IsReadOnly => false;

        #endregion Overrides
    }
}
