/*
 * Decodes the converter's reply to adding an address. The text is split into lines; the lines
 * between the first and the last give radio numbers, and the last line sets the status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    /// <summary>
    /// Adds an address to the internal address memory of the converter.
    /// </summary>
    public class Konv1CmdAddAddress : Data.CommandDataResponse
    {
        public List<int> ExistingRadioNumbers { get; set; }

        public override string Code { get { return "#addaddress"; } }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            var splits = encodedData.Split(new[] { '\r', '\n' }).ToList();
            splits.RemoveAll(string.IsNullOrEmpty);

            if (splits.Count == 0)
                throw new ArgumentOutOfRangeException("encodedData");

            ExistingRadioNumbers = new List<int>();

            // Starting at 1 and stopping before the last line means the first line and the
            // trailing status line are never parsed as numbers; with one or two lines the list
            // stays empty.
            for (var i = 1; i < splits.Count - 1; i++)
            {
                // Takes the text before the first ';' or space, parses it as int and passes it
                // through IntToBCDInt. A non-numeric line throws, and Decode hands that exception
                // to OnExeceptionChanging.
                ExistingRadioNumbers.Add(int.Parse(splits[i].Split(new[] { ';', ' ' })[0]).IntToBCDInt());
            }

            // Only an exact "OK" line gives Ok; anything else gives Warning.
            Status = splits[splits.Count - 1] == "OK" ? StatusCodes.Ok : StatusCodes.Warning;
        }
    }
}
