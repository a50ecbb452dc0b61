/*
 * Request named for clearing RAM. It sends no payload, so the encoded line holds only the keyword
 * and a carriage return.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdClearRam : CommandDataRequest
    {
        public override string Code
        {
            get { return CommandStrings.Konv1ClearRam; }
        }

        protected override void OnDecode(string encodedData)
        {
        }
    }
}
