/*
 * Declares a request that overrides only Code, returning CommandCode.Konv2CmdListienWmbus, with no
 * fields or encoding of its own.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdListienWmbus : CommandDataRequest<CommandCode>
    {
        /* Must be overridden */
        #region Overrided Methods

        public override CommandCode Code
        {
            get { return  CommandCode.Konv2CmdListienWmbus; }
        }

        #endregion Overrided Methods
    }
}
