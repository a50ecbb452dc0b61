using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Battery voltage, a read-only 16-bit value sent most significant byte first, in the same
    /// form as the battery thresholds beside it.
    /// </summary>
    public class BatteryVoltage : RegisterUInt16
    {
        #region Overrides

        public override byte Number => RegisterCodes.BatteryVoltage;

        public override bool IsReadOnly => true;

        public override bool IsLittleEndian => false;

        #endregion Overrides
    }
}
