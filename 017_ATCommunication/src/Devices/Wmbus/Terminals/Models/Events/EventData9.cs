/*
 * Decodes an event record holding the three most recent occurrence times at offsets 0, 3 and 6,
 * followed by a count at byte 9 and a profile byte at byte 10. The record therefore needs at least
 * eleven bytes.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData9 : EventDataBase
    {
        public byte Count;
        public RtcClock3B LastOccurence1;
        public RtcClock3B LastOccurence2;
        public RtcClock3B LastOccurence3;
        public byte ProfileIdentificator;

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            // One device date read, shared by all three timestamps.
            DateTime? dateTime = deviceDateTimeProvider.DateAndTime;

            LastOccurence1 = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence2 = new RtcClock3B(dateTime, 3, encodedData);
            LastOccurence3 = new RtcClock3B(dateTime, 6, encodedData);
            Count = encodedData[9];
            ProfileIdentificator = encodedData[10];
        }

        public override string ToString()
        {
            // ProfileIdentificator is decoded but not part of this text, and unset timestamps
            // print as empty strings.
            return string.Format(
                "last 1: {0}, last 2: {1},  last 3: {2}, count: {3}",
                LastOccurence1 != null ? LastOccurence1.ToString() : string.Empty,
                LastOccurence2 != null ? LastOccurence2.ToString() : string.Empty,
                LastOccurence3 != null ? LastOccurence3.ToString() : string.Empty,
                Count);
        }
    }
}
