/*
 * Read-only virtual register (number 26) with a zero fixed Length. Its payload size depends on the
 * sample count it carries. Decoding reads a 2-byte count, a BCD timestamp of the last sample, and
 * that many 2-byte samples. Encoding is not supported.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class SamplesBuffer : Register<Data.SamplesBuffer>
    {
        internal override bool IsVirtualRegister
        {
            get { return true; }
        }

        public override byte Length
        {
            get { return 0; }
            set { }
        }

        public override byte Number
        {
            get { return 26; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override Data.SamplesBuffer OnDecode(byte[] data)
        {
            Data.SamplesBuffer result = new Data.SamplesBuffer();

            // The count alone fixes how many samples are read. A count of 0 gives an empty Samples
            // array.
            ushort values = data.ToUInt16(0, false);
            result.Samples = new ushort[values];
            result.DateTimeOfLastSample = DateTimeExtension.BcdToDateTime(data, 2);

            for (int i = 0; i < values; i++)
            {
                // Samples start at offset 8, after the count (bytes 0 and 1) and the timestamp
                // read from offset 2. With a count of 3, samples come from offsets 8, 10 and 12,
                // so at least 14 bytes are needed.
                int offset = 8 + (i * 2);
                result.Samples[i] = data.ToUInt16(offset, false);
            }

            return result;
        }

        protected override byte[] OnEncode(Data.SamplesBuffer value)
        {
            throw new NotSupportedException();
        }
    }
}
