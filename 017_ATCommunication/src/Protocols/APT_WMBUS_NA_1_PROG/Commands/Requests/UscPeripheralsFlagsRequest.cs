/*
 * Request UscPeripheralsFlags, which keeps the base's empty payload so only the command byte is
 * sent. GetResponse supplies a new UscPeripheralsFlagsResponse for the reply.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UscPeripheralsFlagsRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UscPeripheralsFlags;

        #endregion Public Properties

        #region Public Methods

        public override ResponseBase GetResponse()
        {
            return new UscPeripheralsFlagsResponse();
        }

        #endregion Public Methods
    }
}
