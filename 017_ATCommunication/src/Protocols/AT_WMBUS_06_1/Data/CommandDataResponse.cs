/*
 * Base class for response commands. It marks the object as a response, adds a Status that
 * subclasses set while decoding, and encodes no argument text.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06_1.Data
{
    public abstract class CommandDataResponse : CommandData
    {
        public override bool IsRequest { get { return false; } }

        public override bool IsResponse { get { return true; } }

        public StatusCodes Status { get; set; }

        protected override string OnStringEncode()
        { return string.Empty; }
    }
}
