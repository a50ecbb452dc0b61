/*
 * Request for the date. It carries no payload, and the matching response class parses the reply as
 * a year-month-day value.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdDate : CommandDataRequest
    {
        public override string Code
        {
            get { return CommandStrings.Konv1Date; }
        }

        protected override void OnDecode(string encodedData)
        {
        }
    }
}
