/*
 * Request UscSignals, which keeps the base's empty payload so only the command byte is sent.
 * GetResponse supplies a new UscSignalsResponse for the nine-byte reply.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UscSignalsRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UscSignals;

        #endregion Public Properties

        #region Public Methods

        public override ResponseBase GetResponse()
        {
            return new UscSignalsResponse();
        }

        #endregion Public Methods
    }
}
