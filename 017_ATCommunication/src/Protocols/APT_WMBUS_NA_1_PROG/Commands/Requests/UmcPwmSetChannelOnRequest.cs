/*
 * Request UmcPwmSetChannelOn carrying one byte, NumberOfChannel, fixed at construction. The frame
 * is the command byte then that byte, and no response object is supplied.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcPwmSetChannelOnRequest : RequestBase
    {
        public byte NumberOfChannel { get; private set; }

        public override RequestTypes Type => RequestTypes.UmcPwmSetChannelOn;

        public UmcPwmSetChannelOnRequest(byte numberOfChannel)
        {
            NumberOfChannel = numberOfChannel;
        }

        protected override byte[] EncodeCommandData()
        {
            return new[] { NumberOfChannel };
        }
    }
}
