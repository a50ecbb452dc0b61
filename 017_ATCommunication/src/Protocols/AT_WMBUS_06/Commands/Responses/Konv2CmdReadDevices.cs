/*
 * Decodes and encodes a response that ends a Wmbus frame with a fixed 14-byte trailer: signed
 * RSSI, Afc byte, a 32-bit read count, a six-byte BCD timestamp and a CRC-16. Decoding works from
 * the end of the payload, so the frame length is whatever precedes the trailer. Encoding writes
 * the properties back in the same order and appends a new CRC, using the raw Afc byte kept from
 * decoding.
 */
using System;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.AT_WMBUS_06.Data;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;


namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    // jedna sa o response
    public class Konv2CmdReadDevices : CommandDataResponse<CommandCode, StatusCodes>
    {
        #region Overrides

        public override CommandCode Code
        {
            get { return CommandCode.Konv2CmdReadDevices; }
        }
        #endregion Overrides

        #region Properties

        public global::AT.Communication.Protocols.Wmbus.Frame WmbusFrame { get; set; }

        /// <summary>
        /// Read as a signed byte, so 0xC8 on the wire becomes -56.
        /// </summary>
        public SByte Rssi { get; set; }

        /// <summary>
        /// Keeps the received byte so OnEncode can write it back unchanged; setting Afc does not
        /// update it.
        /// </summary>
        private byte _afc { get; set; }
        /// <summary>
        /// Computed as (_afc - 128) * 0.29, so 120 gives -2.32.
        /// </summary>
        public decimal Afc { get; set; }

        /// <summary>
        /// Taken little-endian from the four bytes right after the Afc byte.
        /// </summary>
        public UInt32 ReadsCount { get; set; }

        /// <summary>
        /// Null when the six date bytes do not form a valid date.
        /// </summary>
        public DateTime? LastReadDateTime { get; set; }

        #endregion Properties

        #region Overrides
        
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentException("encodedData");
            }
            // check crc
            if (encodedData.Length == 0)
            {
                // An empty payload is accepted and leaves every property at its default, including
                // a null WmbusFrame.
                return;
            }

            var crc = new Crc16();
            if (!crc.CheckCrc(encodedData)) // check CRC
            {
                throw new FormatException("Invalid CRC");
            }

            // Trailer offsets from the end: -14 RSSI, -13 Afc, -12..-9 read count, -8..-3 date,
            // -2..-1 CRC.
            var fullFrame = encodedData.GetSubArray(0, encodedData.Length - 14);
            WmbusFrame = new Wmbus.Frame(fullFrame, false);  // trailer right =false

            Rssi = (SByte)encodedData[encodedData.Length - 14];

            _afc = encodedData[encodedData.Length - 13];
            Afc = Data.Afc.CalculateAfcFromOafc(_afc);   // Afc

            // The read count is a little-endian 32-bit value.
            ReadsCount = encodedData.ToUInt32(encodedData.Length - 12, true);

            // Year is stored as two BCD digits after 2000; 0x24 decodes to 24, giving 2024.
            int year = Bcd.ToInt8(encodedData[encodedData.Length - 8]);
            year = 2000 + year;
            var month = Bcd.ToInt8(encodedData[encodedData.Length - 7]);
            var day = Bcd.ToInt8(encodedData[encodedData.Length - 6]);
            var hour = Bcd.ToInt8(encodedData[encodedData.Length - 5]);
            var min = Bcd.ToInt8(encodedData[encodedData.Length - 4]);
            var sec = Bcd.ToInt8(encodedData[encodedData.Length - 3]);

            // Any field out of range, such as month 0 or 0xFF bytes, makes DateTime throw; that
            // case yields null instead of failing the decode.
            try
            {
                LastReadDateTime = new DateTime(year, month, day, hour, min, sec);  
            }
            catch (ArgumentOutOfRangeException)
            {
                LastReadDateTime = null; // if 255 = DateTime not set
            }
        }

        /// <summary>
        /// Rebuilds frame, RSSI, Afc byte, read count, date and CRC in the order OnDecode reads
        /// them.
        /// </summary>
        protected override byte[] OnEncode()
            {
                var rssiBs = new[] {(byte) Rssi};  // Rssi
                var afcBs = new[] { _afc };         // Afc

                var readCountBs = ReadsCount.GetBytes(true);

                byte bcdYear = 0;
                byte bcdMonth = 0;
                byte bcdDay = 0;
                byte bcdHour = 0;
                byte bcdMin = 0;
                byte bcdSec = 0;

                    // A null date is written as six zero bytes; decoding those gives month 0,
                    // which DateTime rejects, so it comes back as null.
                    if (LastReadDateTime != null)
                    {
                        // Only years 2000 to 2099 give a two-digit value here, matching the 2000
                        // offset added on decode.
                        bcdYear = Bcd.GetByte(LastReadDateTime.Value.Year - 2000);   // Bcd sa pouziva v tejto triede!
                        bcdMonth = Bcd.GetByte(LastReadDateTime.Value.Month);
                        bcdDay = Bcd.GetByte(LastReadDateTime.Value.Day);
                        bcdHour = Bcd.GetByte(LastReadDateTime.Value.Hour);
                        bcdMin = Bcd.GetByte(LastReadDateTime.Value.Minute);
                        bcdSec = Bcd.GetByte(LastReadDateTime.Value.Second);
                    }
                

                var lastRead = new[]
                                  {
                                     bcdYear ,
                                     bcdMonth ,
                                     bcdDay ,
                                     bcdHour ,
                                     bcdMin ,
                                     bcdSec 
                                  };
                
                var encoded = WmbusFrame.EncodedData.Merge(rssiBs);  // dopne tealo FRaminu na aditional data a na crc (nad celymm)
                encoded = encoded.Merge(afcBs);
                encoded = encoded.Merge(readCountBs);
                encoded = encoded.Merge(lastRead);

                // dopne crc a vrati
                var crc = new Crc16();
                // The CRC covers the frame and all trailer fields before it.
                var result = crc.AppendCrc(encoded);
            
                return result;
            }

        #endregion Overrides
    }
}
