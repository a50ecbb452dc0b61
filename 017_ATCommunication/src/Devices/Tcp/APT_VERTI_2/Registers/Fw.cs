/*
 * Declares a read-only single-byte register with number 2, built on RegisterByte.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class Fw : RegisterByte
    {
        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override byte Number
        {
            get { return 2; }
        }
    }
}
