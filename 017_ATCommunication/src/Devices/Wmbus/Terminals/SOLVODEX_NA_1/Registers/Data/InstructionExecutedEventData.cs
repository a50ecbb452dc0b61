using System;

using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Instruction execution event data.
    /// </summary>
    public class InstructionExecutedEventData : EventDataBase
    {
        /// <summary>
        /// Last registered event occurence for the instruction 1.
        /// </summary>
        public RtcClock3B LastOccurence1;

        /// <summary>
        /// Last registered event occurence for the instruction 2.
        /// </summary>
        public RtcClock3B LastOccurence2;

        /// <summary>
        /// Last registered event occurence for the instruction 3.
        /// </summary>
        public RtcClock3B LastOccurence3;

        /// <summary>
        /// The count of the triggered instructions.
        /// </summary>
        public byte Count1;
        /// <summary>
        /// The count of the triggered instructions.
        /// </summary>
        public byte Count2;
        /// <summary>
        /// The count of the triggered instructions.
        /// </summary>
        public byte Count3;

        /// <summary>
        /// Decodes data.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        /// <param name="deviceDateTimeProvider">Time in the device provider.</param>
        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            // The three timestamps are resolved against the device clock, so it is required.
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            // The clock is read once, so all three timestamps share one reference moment.
            var dateTime = deviceDateTimeProvider.DateAndTime;
            var index = 0;

            // Three 3-byte timestamps sit at offsets 0, 3 and 6. The counts follow at 9, 10 and
            // 11, so 12 bytes are needed.
            LastOccurence1 = new RtcClock3B(dateTime, index, encodedData);
            index += 3;
            LastOccurence2 = new RtcClock3B(dateTime, index, encodedData);
            index += 3;
            LastOccurence3 = new RtcClock3B(dateTime, index, encodedData);
            index += 3;

            // The counts use fixed offsets, not index. If the timestamp width changes, these
            // offsets must change with it.
            Count1 = encodedData[9];
            Count2 = encodedData[10];
            Count3 = encodedData[11];
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Null timestamps print as empty text, and counts are always printed.
            return string.Format("last 1: {0}, last 2: {1},  last 3: {2}, count 1: {3}, count 2: {4}, count 3: {5}",
                LastOccurence1 != null ? LastOccurence1.ToString() : string.Empty,
                LastOccurence2 != null ? LastOccurence2.ToString() : string.Empty,
                LastOccurence3 != null ? LastOccurence3.ToString() : string.Empty,
                Count1,
                Count2,
                Count3);
        }
    }
}
