/*
 * Decodes a ten-byte event record: packed three-byte timestamps for the first and last occurrence,
 * a one-byte occurrence count, and a three-byte little-endian duration in ten-second units. The
 * device's current date-time goes to each RtcClock3B so it can rebuild the year, of which the
 * timestamp keeps three bits.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData1 : EventDataBase
    {
        public byte Count;
        public TimeSpan Duration;
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
                throw new ArgumentNullException("deviceDateTimeProvider");
            var deviceDateTime = deviceDateTimeProvider.DateAndTime;
            FirstOccurence = new RtcClock3B(deviceDateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(deviceDateTime, 3, encodedData);
            Count = encodedData[6];
            uint time = encodedData.ToUInt32(7, 3, true);
            // Example: bytes 06 00 00 give 6, so 60 seconds.
            Duration = TimeSpan.FromSeconds(time * 10);
        }

        public override string ToString()
        {
            return string.Format("first: {0}, last: {1}, count: {2}, duration: {3}",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty, Count, Duration.TotalSeconds);
        }
    }
}
