/*
 * Request with no payload fields that only supplies the connection-status command code, for a
 * frame to send or decode.
 */
using AT.Communication.Protocols.CommandsData;


namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    public class CmdCommDevConnectionStatus : CommandDataRequest<CommandCodes>
    {
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevConnectionStatus; }
        }
    }
}
