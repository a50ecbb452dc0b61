/*
 * Declares a request that overrides only Code, returning
 * CommandCode.Konv2CmdEndUpdateListOfDevices; it adds no fields and no encode or decode logic of
 * its own.
 */
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.AT_WMBUS_06.Data;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdEndUpdateListOfDevices : CommandDataRequest<CommandCode>
    {
        /* Must be overridden */
        #region Overrided Methods

        public override CommandCode Code
        {
            get { return  CommandCode.Konv2CmdEndUpdateListOfDevices; }
        }  

        #endregion Overrided Methods
    }
}
