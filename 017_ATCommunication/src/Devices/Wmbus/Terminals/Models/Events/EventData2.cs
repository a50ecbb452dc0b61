/*
 * Decodes a six-byte event record: a packed three-byte first-occurrence timestamp, whose year is
 * resolved against the device's current date-time, then a three-byte little-endian duration in
 * ten-second units. ToString prints the timestamp and the duration in seconds.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public class EventData2 : EventDataBase
    {
        public TimeSpan Duration;
        public RtcClock3B FirstOccurence;

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
                throw new ArgumentNullException("deviceDateTimeProvider");
            var deviceDateTime = deviceDateTimeProvider.DateAndTime;
            FirstOccurence = new RtcClock3B(deviceDateTime, 0, encodedData);
            uint time = encodedData.ToUInt32(3, 3, isLittleEndian: true);
            Duration = TimeSpan.FromSeconds(time * 10);
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", FirstOccurence, Duration.TotalSeconds);
        }
    }
}
