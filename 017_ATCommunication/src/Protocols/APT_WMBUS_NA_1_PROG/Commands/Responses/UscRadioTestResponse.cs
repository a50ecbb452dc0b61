/*
 * Decodes an eight-byte radio test reply into two single bytes followed by three 16-bit counters.
 * CorrectBits is derived on each read as Tbits minus Fbits.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UscRadioTestResponse : UfrmDataResponseBase
    {
        public Byte RssiByte { get; private set; }
        public Byte Afc { get; private set; }
        public UInt16 Tbits { get; private set; }
        public UInt16 Hbits { get; private set; }
        public UInt16 Fbits { get; private set; }
        /// <summary>
        /// Not stored. The subtraction runs in int and the cast wraps, so Tbits 10 with Fbits 12
        /// gives 65534.
        /// </summary>
        public UInt16 CorrectBits { get { return (UInt16)(Tbits - Fbits); } }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 8)
                throw new ArgumentOutOfRangeException("Wrong data lenght");

            // Bytes 0 and 1 are taken as is; the counters start at index 2.
            RssiByte = data[0];
            Afc = data[1];
            // Each counter takes two bytes: Tbits 2–3, Hbits 4–5 and Fbits 6–7.
            Tbits = BitConverterExtension.ToUInt16(data, 2, false);
            Hbits = BitConverterExtension.ToUInt16(data, 4, false);
            Fbits = BitConverterExtension.ToUInt16(data, 6, false);
        }
    }
}
