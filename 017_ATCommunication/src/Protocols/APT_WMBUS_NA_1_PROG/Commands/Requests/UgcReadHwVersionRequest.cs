/*
 * Request UgcReadHwVersion with no payload, so it encodes as the command byte alone. GetResponse
 * supplies a new UgcReadHwVersionResponse for the reply.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UgcReadHwVersionRequest : RequestBase
    {
        public override RequestTypes Type => RequestTypes.UgcReadHwVersion;

        protected override byte[] EncodeCommandData()
        {
            return new byte[] { };
        }

        public override ResponseBase GetResponse()
        {
            return new UgcReadHwVersionResponse();
        }
    }
}
