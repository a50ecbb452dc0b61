/*
 * Declares the FactoryNumber register: a read-only 32-bit unsigned value with number 1, reported
 * to RegisterUInt32 as little-endian for encoding and decoding.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class FactoryNumber : RegisterUInt32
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
            get { return 1; }
        }

        #endregion
    }
}
