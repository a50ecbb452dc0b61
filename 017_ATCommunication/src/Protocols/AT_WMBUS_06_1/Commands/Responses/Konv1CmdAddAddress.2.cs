/*
 * Parses the reply to an add-address request. The payload is split into non-empty lines. Each line
 * between the first and the last yields one radio number, and the last line alone decides Status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdAddAddress : CommandDataResponse
    {
        public List<int> ExistingRadioNumbers { get; set; }

        public override string Code
        {
            get { return CommandStrings.Konv1AddAddress; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            var lines = encodedData.Split(new[] { '\r', '\n' }).ToList();
            lines.RemoveAll(string.IsNullOrEmpty);
            if (lines.Count == 0)
            {
                throw new ArgumentOutOfRangeException("encodedData");
            }

            ExistingRadioNumbers = new List<int>();
            // Skips the first and last lines. With three lines only index 1 is read; with one or
            // two lines no number is collected.
            for (var iLine = 1; iLine < lines.Count - 1; iLine++)
            {
                // Keeps the text before the first ';' or space, parses it as a decimal int and
                // passes it through IntToBCDInt. A non-numeric line throws FormatException, which
                // CommandData.Decode catches.
                ExistingRadioNumbers.Add(int.Parse(lines[iLine].Split(new[] { ';', ' ' })[0]).IntToBCDInt());
            }
            Status = lines[lines.Count - 1] == "OK" ? StatusCodes.StatusOk : StatusCodes.StatusError;
        }
    }
}
