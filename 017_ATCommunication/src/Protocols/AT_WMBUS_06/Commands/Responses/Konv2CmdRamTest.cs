/*
 * Response for Konv2CmdRamTest, known only by its code; Frame strips bit 0x80 from the header byte
 * to select it.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    public class Konv2CmdRamTest : CommandDataResponse<CommandCode, StatusCodes>
    {
        #region Overrides

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdRamTest; }
        }
        #endregion Overrides
    }
}
