/*
 * Decodes and encodes an 18-byte status response: hardware and software bytes, a little-endian
 * saved-device count, a six-byte BCD hub date and two 32-bit floats for voltage and temperature.
 * It has no CRC of its own. Unlike Konv2CmdReadDevices, an invalid date fails the whole decode
 * instead of becoming null. Encoding writes the fields back at the same offsets.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06.Commands.Responses
{
    public class Konv2CmdStatus : CommandDataResponse<CommandCode, StatusCodes>
    {
        #region Properties

        public Byte Hw { get; set; }
        public Byte Sw { get; set; }
        /// <summary>
        /// Bytes 2 and 3 of the payload.
        /// </summary>
        public UInt16 DevicesCountSaved { get; set; }
        /// <summary>
        /// Bytes 4 to 9, each a two-digit BCD value with the year counted from 2000.
        /// </summary>
        public DateTime? HubDate { get; set; }  // = base station time
        /// <summary>
        /// Bytes 10 to 13, read with BitConverter in the host's byte order.
        /// </summary>
        public float Voltage { get; set; }
        /// <summary>
        /// Bytes 14 to 17, read like Voltage.
        /// </summary>
        public float Temperature { get; set; }

        #endregion Properties

        #region Overrides

        public override CommandCode Code
            {
                get { return CommandCode.Konv2CmdStatus; }
            }

            /// <summary>
            /// Reads fixed offsets from 0 to 17, so a payload shorter than 18 bytes throws an index
            /// or argument exception.
            /// </summary>
            protected override void OnDecode(byte[] encodedData)
            {
                if (encodedData == null)
                {
                    throw new ArgumentException("encodedData");
                }

                Hw = encodedData[0];
                Sw = encodedData[1];

                // The saved device count is read little-endian.
                DevicesCountSaved = encodedData.ToUInt16(2, true);

                // Example: 0x24 0x03 0x15 0x08 0x30 0x00 decodes to 2024-03-15 08:30:00.
                int year = Bcd.ToInt8(encodedData[4]);
                year = 2000 + year;
                var month = Bcd.ToInt8(encodedData[5]);
                var day = Bcd.ToInt8(encodedData[6]);
                var hour = Bcd.ToInt8(encodedData[7]);
                var min = Bcd.ToInt8(encodedData[8]);
                var sec = Bcd.ToInt8(encodedData[9]);

                // Any invalid field, such as month 0 or day 32, surfaces as a general exception
                // rather than a null HubDate.
                try
                {
                    HubDate = new DateTime(year, month, day, hour, min, sec);
                }
                catch (Exception)
                {
                    throw new Exception("HubDate is incorrect");
                }

                Voltage = (BitConverter.ToSingle(encodedData, 10));
                Temperature = BitConverter.ToSingle(encodedData, 14);
            }

            /// <summary>
            /// Output is 18 bytes in the same order OnDecode reads.
            /// </summary>
            protected override byte[] OnEncode()
            {
                var hw = new[] {Hw};
                var sw = new[] { Sw };
                var devicesCountSaved = DevicesCountSaved.GetBytes(true);

                // nepotrebujeme konvertovat LSByte na MSByte a naopak

                byte bcdYear = 0;
                byte bcdMonth = 0 ;
                byte bcdDay = 0;
                byte bcdHour = 0;
                byte bcdMin = 0;
                byte bcdSec = 0;
                
                // A null HubDate is written as six zero bytes; decoding them throws, since month 0
                // is not a valid date.
                if (HubDate != null)
                {
                    bcdYear = Bcd.GetByte(HubDate.Value.Year - 2000);   // Bcd sa pouziva v tejto triede!
                    bcdMonth = Bcd.GetByte(HubDate.Value.Month);
                    bcdDay = Bcd.GetByte(HubDate.Value.Day);
                    bcdHour = Bcd.GetByte(HubDate.Value.Hour);
                    bcdMin = Bcd.GetByte(HubDate.Value.Minute);
                    bcdSec = Bcd.GetByte(HubDate.Value.Second);
                }
                byte[] hubDate = new byte[6]{
                                         bcdYear ,
                                         bcdMonth ,
                                         bcdDay ,
                                         bcdHour ,
                                         bcdMin ,
                                         bcdSec 
                                     };


                // Written little-endian, which matches the BitConverter read in OnDecode on
                // little-endian hosts.
                var voltage = BitConverterExtension.GetBytes(Voltage, true);
                var temperature = BitConverterExtension.GetBytes(Temperature, true);

                

                var result = hw.Merge(sw);
                result = result.Merge(devicesCountSaved);
                result = result.Merge(hubDate);
                result = result.Merge(voltage);
                result = result.Merge(temperature);

                return result;
            }

         #endregion Overrides
    }
}
