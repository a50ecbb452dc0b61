/*
 * Decodes a record of at least 12 bytes: three timestamps start at bytes 0, 3 and 6, then three
 * byte counters are read from bytes 9, 10 and 11.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public class InstructionExecutedEventData : EventDataBase
	{
		public RtcClock3B LastOccurence1;
		public RtcClock3B LastOccurence2;
		public RtcClock3B LastOccurence3;
		public byte Count1;
		public byte Count2;
		public byte Count3;

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            // A null provider throws before any byte is read.
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            // Reading the time once gives all three timestamps the same reference time.
            DateTime? deviceTime = deviceDateTimeProvider.DateAndTime;
            this.LastOccurence1 = new RtcClock3B(deviceTime, 0, encodedData);
			this.LastOccurence2 = new RtcClock3B(deviceTime, 3, encodedData);
			this.LastOccurence3 = new RtcClock3B(deviceTime, 6, encodedData);
			this.Count1 = encodedData[9];
			this.Count2 = encodedData[10];
			this.Count3 = encodedData[11];
		}

        public override string ToString()
        {
            // Null timestamps print as empty text.
            return string.Format("last 1: {0}, last 2: {1},  last 3: {2}, count 1: {3}, count 1: {4}, count 1: {5}"
                , LastOccurence1 != null ? LastOccurence1.ToString() : string.Empty
                , LastOccurence2 != null ? LastOccurence2.ToString() : string.Empty
                , LastOccurence3 != null ? LastOccurence3.ToString() : string.Empty
				, Count1
				, Count2
				, Count3);
        }
    }
}
