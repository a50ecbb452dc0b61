using System;
using System.Linq;

using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Remote diagnosis test event data.
    /// </summary>
    public class AutotestEventData : EventDataBase
    {
        /// <summary>
        /// Gets the value of the self-diagnostics record from the test memory.
        /// </summary>
        public readonly EeAutotest EeAutoTest;

        /// <summary>
        /// First registered occurence of the event.
        /// </summary>
        public RtcClock3B FirstOccurence;

        /// <summary>
        /// Last registered occurence of the event.
        /// </summary>
        public RtcClock3B LastOccurence;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutotestEventData"/> class.
        /// </summary>
        internal AutotestEventData()
        {
            // EeAutoTest is readonly and created once. Decode fills it in place, so repeated
            // decodes reuse one object.
            EeAutoTest = new EeAutotest();
        }

        /// <summary>
        /// Decodes data.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        /// <param name="deviceDateTimeProvider">Device's internal date and time provider.</param>
        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            // Both timestamps are resolved against the device clock, so decoding cannot go on
            // without it.
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            // The device clock is read once, so both timestamps resolve against the same reference
            // moment.
            var dateTime = deviceDateTimeProvider.DateAndTime;
            var index = 0;

            // Each RtcClock3B takes 3 bytes: first at 0, last at 3. EeAutotest then reads bytes
            // 6..9, so at least 10 bytes are needed.
            FirstOccurence = new RtcClock3B(dateTime, index, encodedData);
            index += 3;

            LastOccurence = new RtcClock3B(dateTime, index, encodedData);
            index += 3;

            EeAutoTest.Decode(encodedData, index);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Fields that are null print as empty text instead of throwing.
            return string.Format("first: {0}, last: {1} {2}",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty,
                EeAutoTest != null ? EeAutoTest.ToString() : string.Empty);
        }
    }
}
