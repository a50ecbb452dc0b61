/*
 * Decodes the server-list reply into four address and port pairs. The payload is read as four
 * consecutive 34-byte slots, each a 32-byte UTF-8 text followed by a two-byte port. At least 136
 * bytes are therefore required, and anything after offset 135 is ignored.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Responses
{
    public class CmdCommDevReadServerList : CommandDataResponse<CommandCodes, StatusCodes>
    {
        public string BasicServerAddressIp { get; set; }
        public UInt16 BasicServerPort { get; set; }

        public string AssistantServerAddressIp { get; set; }
        public UInt16 AssistantServerPort { get; set; }

        public string DefaultServerNameAddress { get; set; }
        public UInt16 DefaultServerPort { get; set; }

        public string ProgramServerNameAddress { get; set; }
        public UInt16 ProgramServerPort { get; set; }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevReadServerList; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // 136 = 4 slots x 34 bytes; the last port ends at offset 135.
            if (encodedData.Length < 136)
            {
                throw new ArgumentException("Data lenght isnt long enough.");
            }

            // The slots start at 0, 34, 68 and 102. Each port sits 32 bytes after its slot start,
            // at 32, 66, 100 and 134.
            BasicServerAddressIp = StringExtension.GetString(System.Text.Encoding.UTF8, encodedData, 0, 0, 32);
            BasicServerPort = BitConverterExtension.ToUInt16(encodedData, 32, true);

            AssistantServerAddressIp = StringExtension.GetString(System.Text.Encoding.UTF8, encodedData, 0, 34, 32);
            AssistantServerPort = BitConverterExtension.ToUInt16(encodedData, 66, true);

            DefaultServerNameAddress = StringExtension.GetString(System.Text.Encoding.UTF8, encodedData, 0, 68, 32);
            DefaultServerPort = BitConverterExtension.ToUInt16(encodedData, 100, true);

            ProgramServerNameAddress = StringExtension.GetString(System.Text.Encoding.UTF8, encodedData, 0, 102, 32);
            ProgramServerPort = BitConverterExtension.ToUInt16(encodedData, 134, true);
        }
    }
}
