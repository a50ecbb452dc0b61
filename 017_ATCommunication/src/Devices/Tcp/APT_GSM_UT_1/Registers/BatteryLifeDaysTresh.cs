/*
 * Declares a writable unsigned 16-bit register with code 66 from RegisterCodes and IsLittleEndian
 * set to false.
 */
using AT.Communication.Registers;


namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class BatteryLifeDaysTresh : RegisterUInt16
    {
        public override byte Number => RegisterCodes.BatteryLifeDaysTresh;

        public override bool IsReadOnly => false;

        public override bool IsLittleEndian => false;
    }
}
