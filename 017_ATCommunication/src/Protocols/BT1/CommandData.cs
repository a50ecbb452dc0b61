/*
 * Base for BT1 command payloads: it adds a command code and request and response flags, which
 * subclasses supply, to the encoded-data base, plus an answer code that only subclasses can
 * change.
 */
using AT.Communication.Protocols.BT1.Commands;
using AT.Communication.Protocols.EncodedData;

namespace AT.Communication.Protocols.BT1
{
    /// <summary>
    /// Starts with AnswerCodes.Ok until a decoded response sets it.
    /// </summary>
    public abstract class CommandData : EncodedDataBase
    {
        protected CommandData()
        {
            AnswerCodes = AnswerCodes.Ok;
        }

        public AnswerCodes AnswerCodes { get; protected set; }

        public abstract CommandCode Code { get; }

        public abstract bool IsRequest { get; }

        public abstract bool IsResponse { get; }
    }
}
