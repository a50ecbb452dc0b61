/*
 * Response that splits a device-read payload into the OMS frame bytes and a signed RSSI value.
 * Only decoding is supported.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.AptN169Kr1.Commands;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AptN169Kr1.Commands.Responses
{
    public class Konv2CmdReadDevices : CommandDataResponse<CommandCode, StatusCodes>
    {
        public byte[] OmsFrameData { get; private set; }

        public sbyte Rssi { get; private set; }

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdReadDevices; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentException("encodedData");

            // Empty data leaves OmsFrameData null and Rssi zero.
            if (encodedData.Length == 0) return;

            // Everything except the last three bytes is frame data; of those three, only the first
            // is read, as the RSSI byte.
            OmsFrameData = encodedData.Copy(0, encodedData.Length - 3);
            // Halves the raw byte with integer division, then subtracts 134; for example, a raw
            // 100 gives 50 − 134 = −84.
            Rssi = (sbyte)((encodedData[encodedData.Length - 3] / 2) - 134);
        }

        protected override byte[] OnEncode()
        {
            throw new NotSupportedException();
        }
    }
}
