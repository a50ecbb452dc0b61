/*
 * Request for the time. The payload is empty, and the response class splits the reply on colons
 * into hours, minutes and seconds.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdTime : CommandDataRequest
    {
        public override string Code
        {
            get { return CommandStrings.Konv1Time; }
        }

        protected override void OnDecode(string encodedData)
        {
        }
    }
}
