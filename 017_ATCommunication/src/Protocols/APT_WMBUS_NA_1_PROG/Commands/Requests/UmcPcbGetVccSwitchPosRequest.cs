/*
 * Request UmcPcbGetVccSwitchPos with no payload. Its reply is decoded into the new
 * UmcPcbGetVccSwitchPosResponse that GetResponse returns.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcPcbGetVccSwitchPosRequest : RequestBase
    {
        public override RequestTypes Type => RequestTypes.UmcPcbGetVccSwitchPos;
        public override ResponseBase GetResponse()
        {
            return new UmcPcbGetVccSwitchPosResponse();
        }
    }
}
