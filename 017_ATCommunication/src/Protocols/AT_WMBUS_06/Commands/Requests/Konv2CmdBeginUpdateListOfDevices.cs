/*
 * Request whose only override is its command code; Frame copies that code into byte 1 of the
 * header.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdBeginUpdateListOfDevices : CommandDataRequest<CommandCode>
    {
        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdBeginUpdateListOfDevices; }
        }
    }
}
