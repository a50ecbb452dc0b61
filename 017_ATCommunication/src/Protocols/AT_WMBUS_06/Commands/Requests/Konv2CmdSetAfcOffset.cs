/*
 * Carries a signed 16-bit AFC offset guarded by a CRC-16: OnEncode writes the two offset bytes and
 * appends the CRC, and OnDecode checks the CRC over the whole buffer before reading the offset.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;
using AT.Checksum;
using Apt.Utils.Checksum;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Requests
{
    public class Konv2CmdSetAfcOffset : CommandDataRequest<CommandCode>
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
            get { return  CommandCode.Konv2CmdSetAfcOffset; }
        }

        #endregion overrided methods

        #endregion Public Properties

        /* Public Properties */
        #region Public Properties

        public Int16 OffsetAfc { get; set; }

        #endregion

        /* Class Constructor */
        #region Constructors
        public Konv2CmdSetAfcOffset(Int16 offsetAfc)
        {
            OffsetAfc = offsetAfc;
        }

        public Konv2CmdSetAfcOffset()
        {
        }
        #endregion Constructors

        #region Overrided Methods

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentException("encodedData");

            // A CRC mismatch throws FormatException and leaves OffsetAfc unchanged.
            if (!Crc16.CheckCrc(encodedData))
                throw new FormatException("Invalid CRC");

            // The offset occupies the first two bytes; the CRC bytes after it are not part of the
            // value.
            OffsetAfc = BitConverterExtension.ToInt16(encodedData, 0, true);
        }

        protected override byte[] OnEncode()
        {
            byte[] encodedData = BitConverter.GetBytes(OffsetAfc);
            // The result is the two offset bytes followed by the CRC that AppendCrc adds.
            encodedData = Crc16.AppendCrc(encodedData);

            return encodedData;
        }

        #endregion
    }
}
