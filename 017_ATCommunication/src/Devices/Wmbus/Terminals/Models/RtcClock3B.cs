/*
 * Packs a date-time into three bytes and back, keeping minute, hour, day, month, a summer-time
 * flag and the low three bits of the year. An all-zero block means no date, and decoding needs the
 * device's current date-time to rebuild the full year.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public class RtcClock3B
    {
        public DateTime? Date;
        public bool SummerTime;
        public bool SaveSystemTime;

        public override string ToString()
        {
            if (Date == null)
                return string.Empty;
            return Date.Value.ToString("yyyy-MM-dd HH:mm");
        }

        internal RtcClock3B(DateTime? deviceDateTime, int index, byte[] encodedData)
        {
            Decode(deviceDateTime, index, encodedData);
        }

        private void Decode(DateTime? deviceDateTime, int index, byte[] encodedData)
        {
            // The hour is split: its low two bits sit in bits 7-6 of byte 0 and its high three
            // bits in bits 7-5 of byte 1, so hour 13 is stored as 0x40 and 0x60.
            byte hour = (byte)(((encodedData[index] & 0xC0) >> 6) | ((encodedData[index + 1] & 0xE0) >> 3));
            byte minute = (byte)(encodedData[index] & 0x3F);
            byte day = (byte)(encodedData[index + 1] & 0x1F);
            if (encodedData[index] == 0 && encodedData[index + 1] == 0 & encodedData[index + 2] == 0)
                return;            

            SummerTime = (encodedData[index + 2] & 0x10) != 0;                       

            if (deviceDateTime == null)
                return;

            // Puts the three stored bits into the device year rounded down to a multiple of eight
            // and steps back eight years if that lands in the future: device year 2021 with bits 6
            // gives 2022, so 2014; bits 5 give 2021.
            int year = ((encodedData[index + 2] & 0xE0) >> 5) | (deviceDateTime.Value.Year & ~0x7);
            if (year > deviceDateTime.Value.Year)
                year = year - 8;
            byte month = (byte)(encodedData[index + 2] & 0xF);
            Date = new DateTime((int)year, month, day, hour, minute, 0);
        }

        /// <summary>
        /// Without SaveSystemTime or a Date, three zero bytes are returned, which decode back to no
        /// date.
        /// </summary>
        internal byte[] Encode()
        {
            DateTime dateTime;
            if (SaveSystemTime)
                dateTime = DateTime.Now;
            else if (Date != null)
                dateTime = Date.Value;
            else
                return new byte[3];

            var encoded = new byte[3];
            encoded[0] = (byte)((dateTime.Hour << 6) & 0xC0 | dateTime.Minute & 0x3F);
            encoded[1] = (byte)((dateTime.Hour << 3) & 0xE0 | dateTime.Day & 0x1F);
            encoded[2] = (byte)((dateTime.Year << 5) & 0xE0 | dateTime.Month & 0x0F);

            if (SummerTime)
            {
                encoded[2] = (byte)(encoded[2] | 0x10);
            }

            return encoded;
        }
    }
}
