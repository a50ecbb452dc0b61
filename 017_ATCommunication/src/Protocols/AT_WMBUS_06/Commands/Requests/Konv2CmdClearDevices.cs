/*
 * Request defined only by its command code, which Frame places unchanged in the header's command
 * byte.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdClearDevices : CommandDataRequest<CommandCode>
    {
        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdClearDevices; }
        }
    }
}
