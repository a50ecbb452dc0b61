/*
 * Decodes an autotest event record: two timestamps start at bytes 0 and 3, and bytes 6-9 go to
 * EeAutotest, so at least 10 bytes are needed. The device time is read once and given to both
 * timestamps.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class AutotestEventData : EventDataBase
    {
        public readonly EeAutotest EeAutoTest;
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;

        internal AutotestEventData()
        {
            this.EeAutoTest = new EeAutotest();
        }

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            // A null provider throws before any byte is read.
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            DateTime? deviceTime = deviceDateTimeProvider.DateAndTime;
            this.FirstOccurence = new RtcClock3B(deviceTime, 0, encodedData);
            this.LastOccurence = new RtcClock3B(deviceTime, 3, encodedData);
            this.EeAutoTest.Decode(encodedData, 6);
        }

        public override string ToString()
        {
            // Null parts print as empty text.
            return string.Format("first: {0}, last: {1} {2}"
                , FirstOccurence != null ? FirstOccurence.ToString() : string.Empty
                , LastOccurence != null ? LastOccurence.ToString() : string.Empty
                , EeAutoTest != null ? EeAutoTest.ToString() : string.Empty);
        }
    }
}
