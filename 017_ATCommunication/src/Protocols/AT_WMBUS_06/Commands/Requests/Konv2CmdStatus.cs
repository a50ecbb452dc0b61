using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    /// <summary>
    /// Request with no payload of its own; the command code alone asks for the converter status.
    /// </summary>
    public class Konv2CmdStatus : CommandDataRequest<CommandCode>
    {
        /* Must be overridden */
        #region Overrided Methods

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdStatus; }
        }

        #endregion Overrided Methods
    }
}
