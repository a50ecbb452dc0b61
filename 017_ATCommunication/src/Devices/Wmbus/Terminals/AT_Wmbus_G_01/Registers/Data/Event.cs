/*
 * Decodes one event record into a type bit, a packed date and time, and a duration in seconds. The
 * constructor decodes at once, and calling Decode again overwrites the properties.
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

        #region Properties

        public DateTime? DateAndTime { get; private set; }

        public TimeSpan? Duration { get; private set; }

        public byte Type { get; private set; }

        #endregion


        #region Functions

        /// <summary>
        /// Needs at least six bytes. Type is bit 7 of byte 3, and day is bits 0-4 of byte 0. Month
        /// combines bits 5-7 of byte 0 with bit 0 of byte 1 as its fourth bit, and year is 2000
        /// plus byte 1 shifted right once. Hour is bits 0-4 of byte 2, and minute combines bits 5-7
        /// of byte 2 with bits 1-3 of byte 3. For example, byte 0 = 0xA5 gives day 5, and month 5
        /// when bit 0 of byte 1 is clear.
        /// </summary>
        public void Decode(byte[] data)
        {
            Type = (byte)(data[3] >> 7);
            int year = 2000 + (data[1] >> 1);
            int month = ((data[0] & 0xE0) >> 5) | ((data[1] & 0x01) << 3);
            int day = (data[0] & 0x1F);

            int minute = ((data[2] & 0xE0) >> 5) | ((data[3] & 0x0E) << 3);
            int hour = (data[2] & 0x1F);

            // All-zero date fields yield a null DateAndTime. Any other combination that is not a
            // valid date, such as month 0 with a non-zero day, makes the DateTime constructor
            // throw.
            bool booblesOppLIsZero = (year == 2000 & month == 0 & day == 0 && minute == 0 && hour == 0);
            DateAndTime = booblesOppLIsZero ? (DateTime?)null : new DateTime(year, month, day, hour, minute, 0);

            int duration = BitConverterExtension.ToUInt16(data, 4, true);
            Duration = TimeSpan.FromSeconds(duration);
        }

        public override string ToString()
        {
            return String.Format("Type: {0}, DateAndTime: [{1}], Duration: [{2}]", Type, DateAndTime, Duration);
        }

        #endregion
    }
}
