/*
 * Reads the date from the reply by parsing the trimmed payload with the exact pattern yyyy-MM-dd.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdDate : CommandDataResponse
    {
        public DateTime HubDate { get; private set; }

        public Konv1CmdDate()
        {
        }

        public override string Code
        {
            get { return CommandStrings.Konv1Date; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // Trim drops the line breaks first. Any other text makes ParseExact throw
            // FormatException, which CommandData.Decode catches, and HubDate keeps its default.
            HubDate = DateTime.ParseExact(encodedData.Trim(), "yyyy-MM-dd", null);
        }
    }
}
