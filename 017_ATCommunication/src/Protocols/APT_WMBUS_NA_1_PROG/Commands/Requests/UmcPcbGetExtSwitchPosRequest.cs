/*
 * Request UmcPcbGetExtSwitchPos with no payload. Its reply is decoded into the new
 * UmcPcbGetExtwitchPosResponse that GetResponse returns.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcPcbGetExtSwitchPosRequest : RequestBase
    {
        public override RequestTypes Type => RequestTypes.UmcPcbGetExtSwitchPos;

        public override ResponseBase GetResponse()
        {
            return new UmcPcbGetExtwitchPosResponse();
        }
    }
}
