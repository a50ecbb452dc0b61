/*
 * Decodes the address list reply into DeviceAddress entries by reading the text as one flat stream
 * of tokens taken in groups of four.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    /// <summary>
    /// Prints the list of all addresses and types stored in the module‘s internal address memory.
    /// </summary>
    public class Konv1CmdAddressList : Data.CommandDataResponse
    {
        public List<DeviceAddress> DeviceAddresses { get; set; }

        public override string Code { get { return "#addresslist"; } }

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            var splits = encodedData.Split(new[] {' ', ';', '\r', '\n'}).ToList();
            splits.RemoveAll(string.IsNullOrEmpty);

            DeviceAddresses = new List<DeviceAddress>(splits.Count/4);

            // Each group is an ignored token, then the radio number, the manufacturer and the
            // device code. For example, tokens "x 12345678;ABC;7" give the radio number 12345678
            // passed through UIntToBCDUint, "ABC" and 7. A token count that is not a multiple of
            // four reads past the list and throws. A manufacturer that is not three characters
            // long throws in DeviceAddress.
            for (int i = 0; i < splits.Count; i += 4)
            {
                DeviceAddresses.Add(new DeviceAddress(uint.Parse(splits[i + 1]).UIntToBCDUint(), splits[i + 2],
                    int.Parse(splits[i + 3])));
            }
        }

    }
}
