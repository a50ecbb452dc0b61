/*
 * Declares a writable unsigned 16-bit register with code 64 from RegisterCodes and IsLittleEndian
 * set to false.
 */
using AT.Communication.Registers;


namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class BatteryLowAlarmTresh : RegisterUInt16
    {
        public override byte Number => RegisterCodes.BatteryLowAlarmTresh;

        public override bool IsReadOnly => false;

        public override bool IsLittleEndian => false;
    }
}
