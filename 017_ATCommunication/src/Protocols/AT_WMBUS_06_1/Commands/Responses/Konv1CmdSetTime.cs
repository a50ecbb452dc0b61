/*
 * Reads the outcome of a set-time request from the second token, after splitting the reply on line
 * breaks and spaces.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdSetTime : CommandDataResponse
    {
        public override string Code
        {
            get { return CommandStrings.Konv1SetTime; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            var lines = encodedData.Split( new[] { '\r', '\n', ' ' }).ToList();
            lines.RemoveAll(string.IsNullOrEmpty);

            // A second token of exactly "OK" gives StatusOk. A reply with only one token, even
            // "OK", or with none gives StatusError.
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
