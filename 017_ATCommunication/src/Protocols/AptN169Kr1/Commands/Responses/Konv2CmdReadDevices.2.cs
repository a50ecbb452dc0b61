/*
 * Decodes a read-devices reply into the raw OMS frame bytes and a signal strength in dBm. Encoding
 * is not supported, so the type only works on received data.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AptN169Kr1.Commands.Responses
{
    public class Konv2CmdReadDevices : CommandDataResponse<CommandCode, StatusCodes>
    {
        /// <summary>
        /// Surowa byte OMS
        /// </summary>
        public Byte[] OmsFrameData { get; private set; }

        /// <summary>
        /// W dBm, RSSI wyliczane ze wzoru RSSI[dBm] = rssi/2 - 134
        /// </summary>
        public SByte Rssi { get; private set; }

        /// <summary>
        /// Zwraca kod komendy KNV2
        /// </summary>
        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdReadDevices; }
        }

        #region Implementacja CommandDataResponse
        protected override void OnDecode(Byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentException("encodedData");
            // Empty input leaves both properties unset.
            if (encodedData.Length == 0) return;

            // The last three bytes are kept out of the OMS frame, and the first of those three
            // holds the raw RSSI.
            OmsFrameData = encodedData.Copy(0, encodedData.Length - 3);
            // Integer division truncates before the offset is applied: a raw byte of 201 gives 100
            // - 134 = -34 dBm.
            Rssi = (SByte)((encodedData[encodedData.Length - 3] / 2) - 134);
        }

        protected override Byte[] OnEncode()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
