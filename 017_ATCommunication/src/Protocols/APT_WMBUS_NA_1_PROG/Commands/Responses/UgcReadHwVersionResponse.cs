/*
 * Parses a two-byte hardware version reply into a string of both byte values joined by a dot.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UgcReadHwVersionResponse : UfrmDataResponseBase
    {
        public string Version { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (data.Length != 2)
                throw new ArgumentException("");

            // Bytes print as decimal numbers, so 0x02, 0x0A gives "2.10".
            Version = String.Format("{0}.{1}", data[0], data[1]);
        }
    }
}
