/*
 * Holds three last-occurrence times, an occurrence count and a profile byte.
 * SetDeviceDateTimeProvider must be called before Decode, because Decode reads the stored provider
 * and would fail on a null one. Decode reads byte offsets 0, 3 and 6 for the times, 9 for the
 * count and 10 for the profile, so the input needs at least 11 bytes.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
    public class EventData9
    {
        public byte Count;
        public RtcClock3B LastOccurence1;
        public RtcClock3B LastOccurence2;
        public RtcClock3B LastOccurence3;
        public byte ProfileIdentificator;

        private IDateTimeProvider _deviceDateTimeProvider;

        public void SetDeviceDateTimeProvider(IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            _deviceDateTimeProvider = deviceDateTimeProvider;
        }

        public void Decode(byte[] encodedData)
        {
            // All three timestamps use this single device-time snapshot, so they are interpreted
            // against the same moment.
            DateTime? deviceTime = _deviceDateTimeProvider.DateAndTime;
            LastOccurence1 = new RtcClock3B(deviceTime, 0, encodedData);
            LastOccurence2 = new RtcClock3B(deviceTime, 3, encodedData);
            LastOccurence3 = new RtcClock3B(deviceTime, 6, encodedData);
            Count = encodedData[9];
            ProfileIdentificator = encodedData[10];
        }

        public override string ToString()
        {
            // A null occurrence prints as empty text. ProfileIdentificator is not included.
            return string.Format("last 1: {0}, last 2: {1},  last 3: {2}, count: {3}",
                (LastOccurence1 != null ? LastOccurence1.ToString() : String.Empty),
                (LastOccurence2 != null ? LastOccurence2.ToString() : String.Empty),
                (LastOccurence3 != null ? LastOccurence3.ToString() : String.Empty),
                Count);
        }
    }
}
