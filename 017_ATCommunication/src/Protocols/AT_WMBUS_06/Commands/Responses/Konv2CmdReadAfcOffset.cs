/*
 * Handles a response whose payload is a signed 16-bit OffsetAfc value followed by a CRC-16.
 * Decoding rejects a bad CRC and reads the first two bytes; encoding writes two bytes and appends
 * the CRC.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    public class Konv2CmdReadAfcOffset : CommandDataResponse<CommandCode, StatusCodes>
    {
        /// <summary>
        /// Raw value as carried on the wire; unlike Afc properties elsewhere it is not scaled
        /// through the Afc class.
        /// </summary>
        public short OffsetAfc { get; set; }

        #region Overrides

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdReadAfcOffset; }
        }

        #endregion Overrides


        #region Overrides

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentException("encodedData");
            }

            // check crc
            var crc = new Crc16();
            if (!crc.CheckCrc(encodedData)) // check CRC
            {
                throw new FormatException("Invalic CRC");
            }

            // The offset is read little-endian.
            OffsetAfc = encodedData.ToInt16(0, true);
        }

        protected override byte[] OnEncode()
        {
            // BitConverter uses the platform byte order, which is the little-endian read of OnDecode
            // on little-endian hosts.
            var bytes = BitConverter.GetBytes(OffsetAfc);
            var crc = new Crc16();
            // Two value bytes plus the CRC give the layout OnDecode expects.
            return crc.AppendCrc(bytes);
        }

        #endregion Overrides
    }
}
