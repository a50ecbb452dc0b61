/*
 * Decodes and encodes a response that carries a received Wmbus frame followed by an RSSI byte, an
 * Oafc byte and a CRC-16. Decoding checks the CRC over the whole payload before splitting it.
 * Encoding rebuilds the same layout from the properties and appends a fresh CRC.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.AT_WMBUS_06.Data;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    public class Konv2CmdListienAndSendWmbus : CommandDataResponse<CommandCode, StatusCodes>
    {
        #region Properties

        public global::AT.Communication.Protocols.Wmbus.Frame WmbusFrame { get; set; }

        public Byte Rssi { get; set; }

        public Byte Oafc { get; set; }

        /// <summary>
        /// Set on decode as (Oafc - 128) * 0.29, so 138 gives 2.90 and 128 gives 0; encoding writes
        /// Oafc, never this value.
        /// </summary>
        public decimal Afc { get; set; }
        #endregion Properties

        #region Overrides

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdListienAndSendWmbus; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentException("encodedData");
            }

            // check crc   (crcsize = 2)
            var crc = new Crc16();
            // The check runs before any slicing, so a bad payload throws FormatException with no
            // property changed.
            if (!crc.CheckCrc(encodedData))
            {
                throw new FormatException("Invalid CRC");
            }

            // The last four bytes are the trailer: RSSI, offset byte, then the CRC; the rest is
            // the radio frame.
            var fullFrame = encodedData.GetSubArray(0, encodedData.Length - 4);
            WmbusFrame = new Wmbus.Frame(fullFrame, false);

            Rssi = encodedData[encodedData.Length - 4];
            Oafc = encodedData[encodedData.Length - 3];

            Afc = Data.Afc.CalculateAfcFromOafc(Oafc);

            // CRC = 2B
        }

        protected override byte[] OnEncode()
        {
            var rssiBytes = new[] { Rssi };
            var oafcBytes = new[] { Oafc };
            
            // The frame bytes go first, so RSSI and Oafc land at the same end offsets OnDecode
            // reads them from.
            var encoded = ArrayExtension.Merge(WmbusFrame.EncodedData, rssiBytes);
            encoded = ArrayExtension.Merge(encoded, oafcBytes);

            var crc = new Crc16();
            // The CRC is computed over frame, RSSI and Oafc together.
            return crc.AppendCrc(encoded);
        }

        #endregion Overrides
    }
}
