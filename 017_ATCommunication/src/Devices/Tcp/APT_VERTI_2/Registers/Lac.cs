/*
 * Declares the Lac register: a read-only 16-bit unsigned value with number 0x33, reported to
 * RegisterUInt16 as little-endian.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class Lac : RegisterUInt16
    {
        #region Overrides of RegisterUInt16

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
            get { return 0x33; }
        }

        #endregion
    }
}
