/*
 * Parses the address-list reply into DeviceAddress objects. The payload is split on spaces,
 * semicolons and line breaks, and the tokens are read in groups of four.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdAddressList : CommandDataResponse
    {
        public List<DeviceAddress> DeviceAddresses { get; set; }

        public override string Code
        {
            get { return CommandStrings.Konv1AddressList; }
        }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            var lines = encodedData.Split(new[] { ' ', ';', '\r', '\n' }).ToList();
            lines.RemoveAll(string.IsNullOrEmpty);
            DeviceAddresses = new List<DeviceAddress>(lines.Count / 4);

            // In each group the first token is skipped, then come radio number, manufacturer and
            // code. For example, tokens 1, 1234, ABC, 7 give DeviceAddress(IntToBCDInt(1234),
            // "ABC", 7). A token count not divisible by four reads past the end and throws.
            for (var iAddr = 0; iAddr < lines.Count; iAddr += 4)
            {
                DeviceAddresses.Add(new DeviceAddress(int.Parse(lines[iAddr + 1]).IntToBCDInt(), lines[iAddr + 2], int.Parse(lines[iAddr + 3])));
            }

        }
    }
}
