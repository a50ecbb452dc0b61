/*
 * Request with no payload fields that only supplies the switch-to-programming command code, for a
 * frame to send or decode.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    public class CmdCommDevSwitchToProg : CommandDataRequest<CommandCodes>
    {
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevSwitchToProg; }
        }
    }
}
