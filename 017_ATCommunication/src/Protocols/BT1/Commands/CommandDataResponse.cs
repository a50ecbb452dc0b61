/*
 * Base for received answers: it marks them as responses and rejects encoding with
 * NotSupportedException, because answers are only decoded.
 */
using System;
using AT.Prototypes;

namespace AT.Communication.Protocols.BT1.Commands
{
    public abstract class CommandDataResponse : CommandData
    {
        public override bool IsRequest { get { return false; } }
        public override bool IsResponse { get { return true; } }

        protected override byte[] OnEncode() {
            throw new NotSupportedException("Responses are not encoded");
        }
    }
}
