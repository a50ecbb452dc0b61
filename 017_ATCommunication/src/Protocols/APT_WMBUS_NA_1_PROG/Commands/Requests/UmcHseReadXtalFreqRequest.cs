/*
 * Request UmcHseReadXtalFreq with an empty payload, so only the command byte is sent. GetResponse
 * returns a new UmcHseReadXtalFreqResponse, which receives the device's reply.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcHseReadXtalFreqRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UmcHseReadXtalFreq;
        #endregion Public Properties
        protected override byte[] EncodeCommandData()
        {
            return new byte[] { };
        }

        public override ResponseBase GetResponse()
        {
            return new UmcHseReadXtalFreqResponse();
        }
    }
}
