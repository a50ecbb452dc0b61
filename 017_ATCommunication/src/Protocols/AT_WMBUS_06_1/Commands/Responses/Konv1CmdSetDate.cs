/*
 * Reads the outcome of a set-date request from the second token of the reply, after splitting on
 * line breaks and spaces.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdSetDate : CommandDataResponse
    {
        public override string Code
        {
            get { return CommandStrings.Konv1SetDate; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            var lines = encodedData.Split(new[] { '\r', '\n', ' ' }).ToList();
            lines.RemoveAll(string.IsNullOrEmpty);

            // Tokens [value, "OK"] give StatusOk. A lone "OK" gives StatusError because it sits at
            // index 0, and so does any reply with fewer than two tokens.
            if (lines.Count >= 2)
            {
                Status = lines[1] == "OK" ? StatusCodes.StatusOk : StatusCodes.StatusError;
            }
            else
            {
                Status = StatusCodes.StatusError;
            }
        }
    }
}
