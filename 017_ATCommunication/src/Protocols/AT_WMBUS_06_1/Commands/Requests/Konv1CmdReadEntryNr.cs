/*
 * Request to read an entry. Its encoded payload is empty, so the line is the keyword alone; the
 * response class parses the reply from raw bytes.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdReadEntryNr : CommandDataRequest
    {
        public int HubIndex { get; set; }

        public override string Code
        {
            get { return CommandStrings.Konv1ReadEntry; }
        }

        protected override void OnDecode(string encodedData)
        {
        }
    }
}
