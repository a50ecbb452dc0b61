/*
 * Decodes a sixteen-byte signature reply into text by reading it as UTF-8 from offset 0.
 */
using System;
using System.Text;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UgcReadSignatureResponse : UfrmDataResponseBase
    {
        public string Signature { get; private set; }

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Only an exact sixteen-byte payload is accepted; shorter or longer replies throw
            // ArgumentException.
            if (data.Length != 16)
                throw new ArgumentException("");

            Signature = Encoding.UTF8.GetString(data, 0);
        }
    }
}
