/*
 * Unpacks a bit-packed event record into a one-bit type, an optional timestamp and a duration;
 * Decode can be called again to overwrite all three.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class Event
    {

        public Event(byte[] data)
        {
            Decode(data);
        }

        /// <summary>
        /// 0 - event passed, 1 event began
        /// </summary>
        public byte Type { get; private set; }
        public DateTime? DateAndTime { get; private set; }
        public TimeSpan? Duration { get; private set; }
        /// <summary>
        /// Needs six bytes or more; bytes 4 and 5 give the duration in seconds.
        /// </summary>
        public void Decode(byte[] data)
        {
            Type = (byte)(data[3] >> 7);

            int year = 2000 + (data[1] >> 1); // data = "[](>>1)01234567 [0](&1)01"      01234567  01 <==
            // For example, bytes 0x43 and 0x15 give day 3, month 2 plus 8 from bit 0 of byte 1,
            // which is 10, and year 2000 + 10.
            int month = ((data[0] & 224) >> 5) | ((data[1] & 1) << 3);
            int day = data[0] & 31;
            int hour = data[2] & 31;
            int min = ((data[2] & 224) >> 5) | ((data[3] & 14) << 3);

            // All-zero fields mean no timestamp; other invalid field values make the DateTime
            // constructor throw.
            DateAndTime = (year == 2000 && month == 0 && day == 0 && min == 0 && hour == 0)
                ? null
                : (DateTime?)new DateTime(year, month, day, hour, min, 0);
            var seconds = BitConverterExtension.ToUInt16(data, 4, true);
            Duration = TimeSpan.FromSeconds(seconds);
        }

        public override string ToString()
        {
            return String.Format("Type: {0}, DateAndTime: [{1}], Duration: [{2}]", Type, DateAndTime, Duration);
        }
    }
}
