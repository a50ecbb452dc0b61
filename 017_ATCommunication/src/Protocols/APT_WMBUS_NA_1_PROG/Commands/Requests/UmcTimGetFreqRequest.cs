/*
 * Request UmcTimGetFreq with an empty payload, so the frame is just the command byte from Type.
 * GetResponse returns a new UmcTimGetFreqResponse into which the device's answer is decoded.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcTimGetFreqRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UmcTimGetFreq;

        #endregion Public Properties

        #region Public Methods

        protected override byte[] EncodeCommandData()
        {
            return new byte[] { };
        }

        public override ResponseBase GetResponse()
        {
            return new UmcTimGetFreqResponse();
        }

        #endregion Public Methods
    }
}
