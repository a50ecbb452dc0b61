/*
 * Decodes the one-byte reply to the switch-to-programming command into its status code.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Responses
{
    public class CmdCommDevSwitchToProg : CommandDataResponse<CommandCodes, StatusCodes>
    {
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSwitchToProg; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            // Longer payloads are rejected; the single byte is the status.
            if (encodedData.Length > 1)
            {
                throw new ArgumentException("Incorrect data lenght");
            }

            StatusCode = (StatusCodes)encodedData[0];
        }
    }
}
