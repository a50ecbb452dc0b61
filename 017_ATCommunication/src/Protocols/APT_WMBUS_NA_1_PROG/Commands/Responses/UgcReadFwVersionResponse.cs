/*
 * Parses a four-byte firmware version reply into a dotted string of its first three bytes.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UgcReadFwVersionResponse : UfrmDataResponseBase
    {
        public string Version { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 4)
                throw new ArgumentException("");

            // Bytes print as decimal numbers, so 1, 4, 2, 9 gives "1.4.2"; the fourth byte is not
            // used.
            Version = String.Format("{0}.{1}.{2}", data[0], data[1], data[2]);
        }
    }
}
