/*
 * Declares the Cid register: a read-only 32-bit unsigned value with number 0x34, reported to
 * RegisterUInt32 as little-endian.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class Cid : RegisterUInt32
    {
        #region Overrides of RegisterUInt32

        public override bool IsLittleEndian
        {
            get { return true; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override byte Number
        {
            get { return 0x34; }
        }

        #endregion
    }
}
