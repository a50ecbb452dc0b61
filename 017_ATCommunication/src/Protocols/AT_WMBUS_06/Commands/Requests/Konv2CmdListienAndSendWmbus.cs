/*
 * Declares a request that overrides only Code, returning CommandCode.Konv2CmdListienAndSendWmbus;
 * it carries no fields and no encode or decode logic.
 */
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.AT_WMBUS_06.Data;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdListienAndSendWmbus : CommandDataRequest<CommandCode>
    {
        /* Must be overridden */
        #region Overrided Methods

        public override CommandCode Code
        {
            get { return  CommandCode.Konv2CmdListienAndSendWmbus; }
        }

        #endregion Overrided Methods
    }
}
