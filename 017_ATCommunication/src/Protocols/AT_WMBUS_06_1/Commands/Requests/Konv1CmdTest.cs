/*
 * Request for the test report. It has no payload, and its response class reads the RAM test result
 * and the date and time from the reply.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdTest : CommandDataRequest
    {
        public override string Code
        {
            get { return CommandStrings.Konv1Test; }
        }

        protected override void OnDecode(string encodedData)
        {
        }
    }
}
