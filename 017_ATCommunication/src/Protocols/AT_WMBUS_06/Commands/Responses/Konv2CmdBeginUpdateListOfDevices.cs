/*
 * Response marked only by its command code; Frame picks this class when a response header carries
 * that code.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    public class Konv2CmdBeginUpdateListOfDevices : CommandDataResponse<CommandCode, StatusCodes>
    {
        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdBeginUpdateListOfDevices; }
        }
    }
}
