/*
 * Base class for request commands. It marks the object as a request, and by default it encodes no
 * argument text and ignores any decoded text.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06_1.Data
{
    public abstract class CommandDataRequest : CommandData
    {
        public override bool IsRequest { get { return true; } }

        public override bool IsResponse { get { return false; } }

        protected override void OnDecode(string encodedData)
        { }

        protected override string OnStringEncode()
        {  return string.Empty;}
    }
}
