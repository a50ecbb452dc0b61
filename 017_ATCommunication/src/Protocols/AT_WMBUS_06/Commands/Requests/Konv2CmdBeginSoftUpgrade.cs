/*
 * Request identified only by its command code, which Frame writes into the header's command byte.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdBeginSoftUpgrade : CommandDataRequest<CommandCode>
    {
        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdBeginSoftUpgrade; }
        }
    }
}
