/*
 * Request for the stored address list. It adds no payload, so Frame sends only the keyword
 * followed by a carriage return.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdAddressList : CommandDataRequest
    {
        public override string Code
        {
            get { return CommandStrings.Konv1AddressList; }
        }

        protected override void OnDecode(string encodedData)
        {
        }
    }
}
