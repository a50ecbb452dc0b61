/*
 * Request for the number of stored addresses. No payload is encoded, and the response class of the
 * same name parses the returned count.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdCountAddress : CommandDataRequest
    {
        public override string Code
        {
            get { return CommandStrings.Konv1CountAddress; }
        }

        protected override void OnDecode(string encodedData)
        {
        }
    }
}
