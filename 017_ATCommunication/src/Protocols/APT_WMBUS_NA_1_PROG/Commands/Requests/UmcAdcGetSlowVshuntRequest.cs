/*
 * Request UmcAdcGetSlowVshunt with no payload. EncodeCommandData returns an empty array, so the
 * encoded frame is only the command byte from Type. GetResponse hands back a new
 * UmcAdcGetSlowVshuntResponse for the device's answer to be decoded into.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcAdcGetSlowVshuntRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UmcAdcGetSlowVshunt;

        #endregion Public Properties

        #region Protected Methods

        protected override byte[] EncodeCommandData()
        {
            return new byte[] { };
        }

        #endregion Protected Methods

        #region Public Methods

        public override ResponseBase GetResponse()
        {
            return new UmcAdcGetSlowVshuntResponse();
        }

        #endregion Public Methods
    }
}
