/*
 * Decodes a ten-byte reply into five consecutive unsigned 16-bit fields.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcTimGetFreqResponse : UfrmDataResponseBase
    {
        public UInt16 Fcc { get; private set; }
        public UInt16 Lcc { get; private set; }
        public UInt16 Cov { get; private set; }
        public UInt16 Ccap { get; private set; }
        public UInt16 Presc { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Exactly ten bytes are required: five two-byte fields with nothing between them.
            if (data.Length != 10)
                throw new ArgumentException("");

            // Offsets step by two in declaration order: Fcc 0, Lcc 2, Cov 4, Ccap 6 and Presc 8.
            // Each read uses the same false flag as the rest of these replies.
            Fcc = BitConverterExtension.ToUInt16(data, 0, false);
            Lcc = BitConverterExtension.ToUInt16(data, 2, false);
            Cov = BitConverterExtension.ToUInt16(data, 4, false);
            Ccap = BitConverterExtension.ToUInt16(data, 6, false);
            Presc = BitConverterExtension.ToUInt16(data, 8, false);
        }
    }
}
