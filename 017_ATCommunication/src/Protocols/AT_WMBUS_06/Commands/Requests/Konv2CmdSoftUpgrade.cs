/*
 * Wraps a block of upgrade data with a CRC-16: OnEncode appends the CRC to DataToUpgrade, and
 * OnDecode checks the CRC over the received buffer and keeps everything before its last two bytes.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;
using AT.Checksum;
using Apt.Utils.Checksum;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdSoftUpgrade : CommandDataRequest<CommandCode>
    {
        /// <summary>
        /// A single static Crc16 instance is shared by every instance of this class.
        /// </summary>
        private static readonly Crc16 Crc16 = new Crc16();

        /* Public Properties */
        #region Public Properties

        /* Must be overridden */
        #region Overrided Methods

        public override CommandCode Code
        {
            get { return  CommandCode.Konv2CmdSoftUpgrade; }
        }

        #endregion overrided methods

        #endregion Public Properties

        /* Public Properties */
        #region Public Properties

        public byte[] DataToUpgrade { get; set; }
        #endregion

        /* Class Constructor */
        #region Constructors
        public Konv2CmdSoftUpgrade(byte[] dataToUpgrade)
        {
            // The array reference is stored, not copied, so later changes by the caller appear in
            // the next encoding.
            DataToUpgrade = dataToUpgrade;            
        }

        public Konv2CmdSoftUpgrade()
        {
        }
        #endregion Constructors

        #region Overrided Methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentException("encodedData");

            // The CRC is checked before anything is copied, so a corrupt buffer throws
            // FormatException and DataToUpgrade keeps its previous value.
            if (!Crc16.CheckCrc(encodedData))
                throw new FormatException("Invalid CRC");

            // Drops the final two CRC bytes: a 130-byte buffer yields 128 bytes of upgrade data.
            DataToUpgrade = encodedData.GetSubArray(0, encodedData.Length - 2);
        }

        protected override byte[] OnEncode()
        {
            // DataToUpgrade is passed on to AppendCrc, and the array it returns (the data
            // followed by the CRC) is the payload.
            byte[] encodedData = DataToUpgrade;
            encodedData = Crc16.AppendCrc(encodedData);

            return encodedData;
        }

        #endregion
    }
}
