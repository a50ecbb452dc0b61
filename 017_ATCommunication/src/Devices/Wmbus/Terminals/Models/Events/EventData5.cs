/*
 * Decodes an event record with first and last occurrence times at offsets 0 and 3 and a count byte
 * at offset 6, using the device clock passed to Decode.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData5 : EventDataBase
    {
        public byte Count;
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            // The provider is checked before any byte is read.
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            DateTime? dateTime = deviceDateTimeProvider.DateAndTime;

            FirstOccurence = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(dateTime, 3, encodedData);

            Count = encodedData[6];
        }

        public override string ToString()
        {
            // A null timestamp, possible only before Decode runs, prints as an empty string.
            return string.Format(
                "first: {0}, last: {1}, count: {2}",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty,
                Count);
        }
    }
}
