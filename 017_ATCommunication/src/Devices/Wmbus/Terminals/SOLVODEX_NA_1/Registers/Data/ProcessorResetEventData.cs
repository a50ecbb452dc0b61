using System;

using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Remote diagnosis test event data.
    /// </summary>
    public class ProcessorResetEventData : EventDataBase
    {
        /// <summary>
        /// Gets number of possible resets.
        /// </summary>
        public readonly EeReset EeReset;

        /// <summary>
        /// First registered event occurence.
        /// </summary>
        public RtcClock3B FirstOccurence;

        /// <summary>
        /// Last registered event occurence.
        /// </summary>
        public RtcClock3B LastOccurence;

        /// <summary>
        /// Gets position in the program where the location had last registered event.
        /// </summary>
        public byte ProgramPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessorResetEventData"/> class.
        /// </summary>
        internal ProcessorResetEventData()
        {
            // EeReset is readonly and created once, so SetEventDetails can read EeReset.AllResets
            // before or after any decode.
            EeReset = new EeReset();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("first: {0}, last: {1}, {2}",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty,
                EeReset != null ? EeReset.ToString() : string.Empty);
        }

        /// <summary>
        /// Decodes data.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        /// <param name="deviceDateTimeProvider">Device's internal date and time provider.</param>
        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            // The clock is read once, so both timestamps share one reference moment.
            var dateTime = deviceDateTimeProvider.DateAndTime;
            var index = 0;

            // Layout: bytes 0..2 first, 3..5 last, 6..9 reset counters, 10 program position. That
            // is 11 bytes, matching ProcessorResetEvent.Length.
            FirstOccurence = new RtcClock3B(dateTime, index, encodedData);
            index += 3;

            LastOccurence = new RtcClock3B(dateTime, index, encodedData);
            index += 3;

            // The four counter bytes are taken as their own array, so EeReset.Decode reads them
            // from index 0.
            EeReset.Decode(ArrayExtension.GetSubArray(encodedData, index, 4));
            index += 4;

            // The program position is the last byte, at offset 10.
            ProgramPosition = encodedData[index];
        }
    }
}
