using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    public class Konv2CmdSetAfcOffset : CommandDataResponse<CommandCode, StatusCodes>
    {
        #region Overrides

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdSetAfcOffset; }
        }
        #endregion Overrides
    }
}
