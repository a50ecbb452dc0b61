using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.Gprs2Uart.Commands.Requests
{
    /// <summary>
    /// Klasa reprezentuj¹ca polecenie do HB - CMD_COMM_DEV_STATUS
    /// </summary>
    public class CmdCommDevStatus : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// This request has no payload. The base class encodes it as an empty array.
        /// </summary>
        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevStatus; }
        }
    }
}
