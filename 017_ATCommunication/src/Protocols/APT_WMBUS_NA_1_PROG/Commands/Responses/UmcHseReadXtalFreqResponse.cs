/*
 * Decodes a four-byte reply into the unsigned 32-bit Xtal value.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UmcHseReadXtalFreqResponse : UfrmDataResponseBase
    {
        public UInt32 Xtal { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 4)
                throw new ArgumentException("");

            // Read with the same BitConverterExtension call and false flag as the other multi-byte
            // fields in these replies.
            Xtal = BitConverterExtension.ToUInt32(data, 0, false);
        }
    }
}
