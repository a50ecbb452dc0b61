/*
 * Writable 1-byte sample buffer configuration register (number 14). Bits 0 and 1 hold the
 * interface number, bit 0x04 the enabled flag, and bit 0x08 continuous registration. The upper
 * four bits are ignored on decode and written as zero.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class SampleBufferConfig : Register<Data.SampleBufferConfig>
    {
        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 14; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override Data.SampleBufferConfig OnDecode(byte[] data)
        {
            var value = data[0];

            return new Data.SampleBufferConfig()
            {
                InterfaceNumber = (byte)(value & 0x03),
                IsEnabled = (value & 0x04) > 0,
                ContinuousRegistration = (value & 0x08) > 0,
            };
        }

        /// <summary>
        /// Example: interface 2, enabled, not continuous gives 0x02 | 0x04 = 0x06.
        /// </summary>
        protected override byte[] OnEncode(Data.SampleBufferConfig value)
        {
            byte result = (byte)(value.InterfaceNumber
                | (value.IsEnabled ? 0x04 : 0x00)
                | (value.ContinuousRegistration ? 0x08 : 0x00));

            return new[] { result };
        }

        /// <summary>
        /// Keeping InterfaceNumber in 0 to 3 stops it from spilling into the flag bits that
        /// OnEncode ORs in unmasked.
        /// </summary>
        protected override void ValidateOnEncode(Data.SampleBufferConfig value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(0, 3, value.InterfaceNumber);
        }
    }
}
