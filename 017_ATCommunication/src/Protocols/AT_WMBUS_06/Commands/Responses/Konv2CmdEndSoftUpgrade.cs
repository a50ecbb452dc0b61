/*
 * Response known only by its command code; Frame maps the header byte, with bit 0x80 cleared, to
 * this class.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    public class Konv2CmdEndSoftUpgrade : CommandDataResponse<CommandCode, StatusCodes>
    {
        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdEndSoftUpgrade; }
        }
    }
}
