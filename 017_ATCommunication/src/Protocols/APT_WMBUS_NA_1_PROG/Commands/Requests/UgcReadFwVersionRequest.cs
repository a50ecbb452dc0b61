/*
 * Request UgcReadFwVersion with no payload, so it encodes as the command byte alone. GetResponse
 * supplies a new UgcReadFwVersionResponse for the reply.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UgcReadFwVersionRequest : RequestBase
    {
        public override RequestTypes Type => RequestTypes.UgcReadFwVersion;

        protected override byte[] EncodeCommandData()
        {
            return new byte[] { };
        }

        public override ResponseBase GetResponse()
        {
            return new UgcReadFwVersionResponse();
        }
    }
}
