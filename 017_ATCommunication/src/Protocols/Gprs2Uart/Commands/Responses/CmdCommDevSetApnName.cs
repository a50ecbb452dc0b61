/*
 * Decodes the reply to the APN-name command. Only the first byte is read, as the status code; any
 * further bytes are ignored.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Responses
{
    public class CmdCommDevSetApnName: CommandDataResponse<CommandCodes, StatusCodes>
    {
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetApnName; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            StatusCode = (StatusCodes)encodedData[0];
        }
    }
}
