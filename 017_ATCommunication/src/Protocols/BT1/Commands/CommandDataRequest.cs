/*
 * Base for outgoing commands. It marks them as requests, makes each subclass state whether it
 * expects an acknowledgement and a response, and rejects decoding, because requests are only
 * encoded.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.BT1.Commands
{
    public abstract class CommandDataRequest : CommandData
    {
        protected CommandDataRequest() {
        }
        public override bool IsRequest { get { return true; } }
        public override bool IsResponse { get { return false; } }

        public abstract bool IsAcknowledgeRequired { get; }
        public abstract bool IsResponseRequired { get; }

        protected override void OnDecode(byte[] encodedData) {
            throw new NotSupportedException("Requests are not decoded");
        }
    }
}
