/*
 * Marks a command as a response and adds the Status that subclasses set while parsing. It encodes
 * as an empty string by default.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06_1.Data
{
    public abstract class CommandDataResponse : CommandData
    {
        public override bool IsRequest
        {
            get { return false; }
        }

        public override bool IsResponse
        {
            get { return true; }
        }

        public StatusCodes Status { get; set; }

        protected override string OnStringEncode()
        {
            return string.Empty;
        }
    }
}
