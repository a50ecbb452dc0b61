/*
 * Decodes the reply to the set-server command. Only the first byte is read, as the status code;
 * any further bytes are ignored.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Responses
{
    public class CmdCommDevSetServer : CommandDataResponse<CommandCodes, StatusCodes>
    {
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetServer; }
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
