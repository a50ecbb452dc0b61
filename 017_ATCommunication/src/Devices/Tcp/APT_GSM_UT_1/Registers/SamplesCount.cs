/*
 * Read-only 16-bit sample count register (number 25), with IsLittleEndian set to false. Encoded
 * values must fall in the range 0 to 250.
 */
using AT.Communication.Registers;
using Apt.Utils;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class SamplesCount : RegisterUInt16
    {
        public override byte Number
        {
            get { return 25; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override bool IsLittleEndian
        {
            get { return false; }
        }

        protected override void ValidateOnEncode(ushort value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(0, 250, value);
        }
    }
}
