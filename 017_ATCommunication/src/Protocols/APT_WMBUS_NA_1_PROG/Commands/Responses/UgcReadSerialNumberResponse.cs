/*
 * Decodes a four-byte serial number reply into an unsigned integer with Bcd.ToUInt32.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UgcReadSerialNumberResponse : UfrmDataResponseBase
    {
        public UInt32 SerialNumber { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Exactly four bytes are accepted; any other length throws before any conversion
            // happens.
            if (data.Length != 4)
                throw new ArgumentException("");

            // All four bytes from offset 0 go into the conversion.
            SerialNumber = Bcd.ToUInt32(data, 0, 4, false);
        }
    }
}
