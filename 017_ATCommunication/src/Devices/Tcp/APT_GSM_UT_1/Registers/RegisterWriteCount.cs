/*
 * Read-only byte register at number 97, with all encoding and decoding inherited from
 * RegisterByte.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class RegisterWriteCount : RegisterByte
    {
        public override byte Number
        {
            get { return 97; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }
    }
}
