/*
 * Decodes the SIM-info reply: the first byte is the status, and every remaining byte is read as
 * text.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Responses
{
    public class CmdCommDevReadSimInfo : CommandDataResponse<CommandCodes, StatusCodes>
    {
        public string Text { get; private set; }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevReadSimInfo; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            StatusCode = (StatusCodes)encodedData[0];
            // Example: a 17-byte payload gives a status plus 16 characters of text.
            Text = BitConverterExtension.ToAsciiString(encodedData, 1, encodedData.Length -1);
        }
    }
}
