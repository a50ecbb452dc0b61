/*
 * Packs a date-time into four bytes and back. Bytes 0 and 1 hold minute, hour and day as in
 * RtcClock3B; byte 2 holds month, a summer-time flag and a three-bit ISO day-of-week number; byte
 * 3 holds ActivateTimeChange in bit 7 and the year minus 2000 in the low seven bits, so years 2000
 * to 2127 fit. A null Clock encodes as four zero bytes.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public class RtcClock4B
    {
        public bool ActivateTimeChange { get; set; }
        public Clock Clock { get; set; }
        public bool SaveSystemTime { get; set; }
        public bool SummerTime { get; set; }

        public RtcClock4B()
        {
            Clock = null;            
        }

        public RtcClock4B(DateTime dateTime, DayOfWeek dayOfWeek, bool summerTime, bool activateTimeChange, bool saveSystemTime)
        {
            Clock = new Clock
            {
                DateAndTime = dateTime,
                DayOfWeek = dayOfWeek
            };
            SummerTime = summerTime;
            ActivateTimeChange = activateTimeChange;
            SaveSystemTime = saveSystemTime;
        }

        public RtcClock4B(byte[] encodedData)
        {
            Decode(encodedData);
        }       

        public void Decode(byte[] encodedData)
        {
            byte hour = (byte)(((encodedData[0] & 0xC0) >> 6) | (encodedData[1] & 0xE0) >> 3);
            byte minute = (byte)(encodedData[0] & 0x3F);
            byte day = (byte)(encodedData[1] & 0x1F);            
            byte dayOfWeek = (byte)((encodedData[2] & 0xE0) >> 5);
            
            SummerTime = (encodedData[2] & 0x10) != 0;
            byte month = (byte)(encodedData[2] & 0x0F);

            ActivateTimeChange = (encodedData[3] & 0x80) != 0;
            // Clearing bit 7 leaves the year offset, so 0x98 reads as 2024 with the time-change
            // flag set.
            byte year = (byte) (encodedData[3] & ~0x80L);            

            // Month or day zero, as in the all-zero block Encode writes for a null Clock, makes
            // the DateTime constructor throw.
            Clock = new Clock
                            {
                                DateAndTime = new DateTime((int)(year + 2000), month, day, hour, minute, 0),
                                DayOfWeek = DayOfWeekConverter.ToDayOfWeek((DayOfWeekIso8601)dayOfWeek)
                            };
        }

        public byte[] Encode()
        {
            var result = new byte[4];
            if (Clock == null)
                return result;           
            
            byte dayOfWeek = (byte)Clock.DayOfWeek.ToToDayOfWeekIso8601();

            // With SaveSystemTime the current system time is written, but the day of week still
            // comes from Clock.DayOfWeek.
            var dateTime = SaveSystemTime ? DateTime.Now : Clock.DateAndTime;          

            result[0] = (byte)(dateTime.Minute & 0x3F | ((dateTime.Hour << 6) & 0xC0));
            result[1] = (byte)(dateTime.Day & 0x1F | ((dateTime.Hour << 3) & 0xE0));
            result[2] = (byte)(dateTime.Month & 0x0F | (SummerTime ? 0x10 : 0) | ((dayOfWeek << 5) & (0xE0)));
            result[3] = (byte)(dateTime.Year - 2000 & ~0x80L | (ActivateTimeChange ? 0x80 : 0));
            return result;
        }

        public override string ToString()
        {
            return string.Format("{0}, ST: {1}, ATC: {2}", Clock.DateAndTime, SummerTime, ActivateTimeChange);
        }
    }
}
