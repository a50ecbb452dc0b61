/*
 * Marks a command as a request and supplies empty defaults. Decoding a payload does nothing and
 * encoding yields an empty string, so Frame sends the keyword alone.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Data
{
    public abstract class CommandDataRequest : CommandData
    {
        public override bool IsRequest
        {
            get { return true; }
        }

        public override bool IsResponse
        {
            get { return false; }
        }

        protected override void OnDecode(string encodedData)
        {
        }

        protected override string OnStringEncode()
        {
            return String.Empty;
        }
    }
}
