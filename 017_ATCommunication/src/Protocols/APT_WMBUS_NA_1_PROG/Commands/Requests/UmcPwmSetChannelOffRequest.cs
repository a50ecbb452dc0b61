/*
 * Request UmcPwmSetChannelOff with a single payload byte, NumberOfChannel, set once in the
 * constructor. The encoded frame is the command byte followed by that byte, and no response is
 * supplied.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcPwmSetChannelOffRequest : RequestBase
    {
        public byte NumberOfChannel { get; private set; }

        public override RequestTypes Type => RequestTypes.UmcPwmSetChannelOff;

        public UmcPwmSetChannelOffRequest(byte numberOfChannel)
        {
            NumberOfChannel = numberOfChannel;
        }

        protected override byte[] EncodeCommandData()
        {
            return new[] { NumberOfChannel };
        }
    }
}
