/*
 * Request that sets the date. Encoding formats HubDate as the payload, so the line becomes the
 * keyword, a space, the date and a carriage return.
 */
using System;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdSetDate : CommandDataRequest
    {
        public DateTime HubDate { get; set; }

        public Konv1CmdSetDate()
        {
        }

        public override string Code
        {
            get { return CommandStrings.Konv1SetDate; }
        }

        protected override void OnDecode(string encodedData)
        {
        }

        protected override string OnStringEncode()
        {
            // Gives a four-digit year, two-digit month and two-digit day separated by hyphens; the
            // hyphen is a literal in this custom format.
            return HubDate.ToString("yyyy-MM-dd");
        }
    }
}
