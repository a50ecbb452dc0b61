/*
 * Decodes an eight-byte reply into a 32-bit Lres followed by two 16-bit values, Gres and Sres.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcAdcReadInaConfigResponse : UfrmDataResponseBase
    {
        public UInt32 Lres { get; private set; }
        public UInt16 Gres { get; private set; }
        public UInt16 Sres { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // The length must match the three fields exactly: 4 + 2 + 2 bytes.
            if (data.Length != 8)
                throw new ArgumentException("");

            // Offsets follow the field sizes: Lres uses bytes 0–3, Gres bytes 4–5 and Sres bytes
            // 6–7. All three use the same false flag as the other multi-byte reads.
            Lres = BitConverterExtension.ToUInt32(data, 0, false);
            Gres = BitConverterExtension.ToUInt16(data, 4, false);
            Sres = BitConverterExtension.ToUInt16(data, 6, false);
        }
    }
}
