/*
 * Request UmcPcbSetVccSwitchPos whose payload is three bytes in the fixed order Vs1, Vs2, Vs3, so
 * the encoded frame is four bytes long with the command byte first. No response object is
 * supplied, so GetResponse returns null.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcPcbSetVccSwitchPosRequest : RequestBase
    {
        public UmcPcbSetVccSwitchPosRequest(byte vs1, byte vs2, byte vs3)
        {
            Vs1 = vs1;
            Vs2 = vs2;
            Vs3 = vs3;
        }

        public byte Vs1 { get; private set; }
        public byte Vs2 { get; private set; }
        public byte Vs3 { get; private set; }
        protected override byte[] EncodeCommandData()
        {
            return new[] { Vs1, Vs2, Vs3 };
        }

        public override RequestTypes Type => RequestTypes.UmcPcbSetVccSwitchPos;
    }
}
