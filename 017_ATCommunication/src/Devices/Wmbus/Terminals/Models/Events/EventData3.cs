/*
 * Decodes a nine-byte event record: packed three-byte timestamps for the first and last occurrence
 * at offsets 0 and 3, then a three-byte little-endian duration in ten-second units at offset 6. A
 * null date-time provider is rejected before any byte is read, and ToString prints an empty string
 * for a missing timestamp.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData3 : EventDataBase
    {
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
            uint time = encodedData.ToUInt32(6, 3, isLittleEndian: true);
            Duration = TimeSpan.FromSeconds(time * 10);           
        }

        public override string ToString()
        {
            return string.Format("first: {0}, last: {1}, duration: {2}", FirstOccurence != null? FirstOccurence.ToString() : string.Empty, LastOccurence != null ? LastOccurence.ToString() : string.Empty, Duration.TotalSeconds);
        }
    }
}
