/*
 * Parses the reply to a clear-RAM request. After splitting on line breaks and spaces, only the
 * first remaining token is looked at.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdClearRam : CommandDataResponse
    {
        public override string Code
        {
            get { return CommandStrings.Konv1ClearRam; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            var lines = encodedData.Split(new[] { '\r', '\n', ' ' }).ToList();
            lines.RemoveAll(string.IsNullOrEmpty);

            // A first token of exactly "OK" gives StatusOk and anything else gives StatusError. An
            // empty or whitespace-only payload throws ArgumentException, which CommandData.Decode
            // catches.
            if (lines.Count >= 1)
            {
                Status = lines[0] == "OK" ? StatusCodes.StatusOk : StatusCodes.StatusError;
            }
            else
            {
                throw new ArgumentException("encodedData length is incorrect");
            }
        }
    }
}
