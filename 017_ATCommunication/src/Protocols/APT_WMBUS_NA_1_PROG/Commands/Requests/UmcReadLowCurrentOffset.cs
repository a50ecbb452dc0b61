/*
 * Internal request whose command byte comes from RequestTypes.UucReadLowCurrentOffset. It sends no
 * payload and pairs with a new UmcReadLowCurrentOffsetResponse for the reply.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    internal class UmcReadLowCurrentOffset : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UucReadLowCurrentOffset;

        #endregion Public Properties

        #region Public Methods

        public override ResponseBase GetResponse()
        {
            return new UmcReadLowCurrentOffsetResponse();
        }

        #endregion Public Methods
    }
}
