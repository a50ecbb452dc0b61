/*
 * Request to clear the stored addresses. With an empty payload, the encoded line is only the
 * keyword and a carriage return.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdClearAddresses : CommandDataRequest
    {
        public override string Code
        {
            get { return CommandStrings.Konv1ClearAddresses; }
        }

        protected override void OnDecode(string encodedData)
        {
        }
    }
}
