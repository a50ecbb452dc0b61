/*
 * Request UmcPwmSetDuty, which sends the Duty byte unchanged after the command byte. The value
 * range is not checked here, and GetResponse stays null.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcPwmSetDutyRequest : RequestBase
    {
        public byte Duty { get; private set; }

        public override RequestTypes Type => RequestTypes.UmcPwmSetDuty;

        public UmcPwmSetDutyRequest(byte duty)
        {
            Duty = duty;
        }

        protected override byte[] EncodeCommandData()
        {
            return new[] { Duty };
        }
    }
}
