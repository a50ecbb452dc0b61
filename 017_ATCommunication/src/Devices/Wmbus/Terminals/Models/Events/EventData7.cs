/*
 * Decodes a tip-counter event: first and last occurrence times at offsets 0 and 3, then skip,
 * inaccurate and error counters in bytes 6, 7 and 8.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData7 : EventDataBase
    {
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;
        public byte TipErrorStatusCounter;
        public byte TipInaccuratesCounter;
        public byte TipSkipCounter;

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            // Both timestamps are built against the same device date, read once here.
            DateTime? dateTime = deviceDateTimeProvider.DateAndTime;

            FirstOccurence = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(dateTime, 3, encodedData);

            TipSkipCounter = encodedData[6];
            TipInaccuratesCounter = encodedData[7];
            TipErrorStatusCounter = encodedData[8];
        }

        public override string ToString()
        {
            // Prints the counters in reverse byte order, errors first, and empty text for
            // timestamps that were never decoded.
            return string.Format(
                "first: {0}, last: {1}, tip [errors: {2}, inaccurates: {3}, skippings: {4}]",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty,
                TipErrorStatusCounter,
                TipInaccuratesCounter,
                TipSkipCounter);
        }
    }
}
