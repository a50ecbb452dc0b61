/*
 * Decodes the reply to clearing buffered telegrams with the same rule as the address-clear reply:
 * the first non-empty token, split on line breaks and spaces, decides between Ok (exactly "OK")
 * and Warning.
 */
using System;
using System.Linq;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    /// <summary>
    /// Delete buffered telegrams from the module. Stored address entries are kept.
    /// </summary>
    public class Konv1CmdClearRam : Data.CommandDataResponse
    {
        public override string Code { get { return "#clearram"; } }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            var splits = encodedData.Split(new[] { '\r', '\n', ' ' }).ToList();
            splits.RemoveAll(string.IsNullOrEmpty);

            // Empty or whitespace-only input leaves no token and throws ArgumentException, so
            // Status is not set.
            if (splits.Count >= 1)
            {
                Status = splits[0] == "OK" ? StatusCodes.Ok : StatusCodes.Warning;
            }
            else
                throw new ArgumentException("encodedData length is incorrect");
        }
    }
}
