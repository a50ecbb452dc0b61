/*
 * Declares a writable 16-bit unsigned register with number 0x16; it reports little-endian order to
 * RegisterUInt16, which does the encoding and decoding.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class AutoRebootPeriod : RegisterUInt16
    {
        #region Overrides of RegisterUInt16

        public override bool IsLittleEndian
        {
            get { return true; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override byte Number
        {
            get { return 0x16; }
        }

        #endregion
    }
}
