/*
 * Internal request UmcMeasureHighCurrent. It keeps the base's empty payload, so only the command
 * byte is sent, and it pairs with a new UmcMeasureHighCurrentResponse for the reply.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    internal class UmcMeasureHighCurrentRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UmcMeasureHighCurrent;

        #endregion Public Properties

        #region Public Methods

        public override ResponseBase GetResponse()
        {
            return new UmcMeasureHighCurrentResponse();
        }

        #endregion Public Methods
    }
}
