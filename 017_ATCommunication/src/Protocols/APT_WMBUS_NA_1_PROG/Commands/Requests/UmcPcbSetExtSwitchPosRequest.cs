/*
 * Request UmcPcbSetExtSwitchPos carrying one byte, Vs4, so the frame is the command byte followed
 * by Vs4. No response object is supplied.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcPcbSetExtSwitchPosRequest : RequestBase
    {
        public UmcPcbSetExtSwitchPosRequest(byte vs4)
        {
            Vs4 = vs4;
        }

        public byte Vs4 { get; private set; }

        protected override byte[] EncodeCommandData()
        {
            return new[] { Vs4 };
        }

        public override RequestTypes Type => RequestTypes.UmcPcbSetExtSwitchPos;
    }
}
