/*
 * Request with no payload fields that only supplies the set-server command code, for a frame to
 * send or decode.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    public class CmdCommDevSetServer : CommandDataRequest<CommandCodes>
    {
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSetServer; }
        }
    }
}
