/*
 * Response defined only by its code; Frame selects it when the header byte minus bit 0x80 equals
 * this code.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    public class Konv2CmdEndUpdateListOfDevices : CommandDataResponse<CommandCode, StatusCodes>
    {
        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdEndUpdateListOfDevices; }
        }
    }
}
