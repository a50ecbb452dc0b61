/*
 * Writable byte register (number 135) bounded to 0 to 23 through RegisterByte's MinValue and
 * MaxValue.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class ReadoutClockOffset: RegisterByte
    {
        public override byte Number => 135;

        public override bool IsReadOnly => false;

        public override byte MaxValue => 23;

        public override byte MinValue => 0;
    }
}
