/*
 * Generic base for processor reset events. Decode reads first and last occurrence times at offsets
 * 0 and 3. It then hands the four bytes starting at offset 6 to the EeReset object, whose type T
 * does its own decoding.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public abstract class ProcessorResetEventDataBase<T> : EventDataBase
        where T : DecodingDataBase, new()
    {
        public readonly T EeReset;
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;

        protected ProcessorResetEventDataBase()
            : base()
        {
            // The new() constraint lets each instance create its own T once, and every Decode call
            // reuses this readonly field.
            EeReset = new T();
        }

        public override string ToString()
        {
            return string.Format("first: {0}, last: {1}, {2}",
                FirstOccurence != null
                    ? FirstOccurence.ToString()
                    : string.Empty,
                LastOccurence != null
                    ? LastOccurence.ToString()
                    : string.Empty,
                EeReset != null
                    ? EeReset.ToString()
                    : string.Empty);
        }

        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null)
            {
                throw new ArgumentNullException("deviceDateTimeProvider");
            }

            DateTime? dateTime = deviceDateTimeProvider.DateAndTime;

            FirstOccurence = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(dateTime, 3, encodedData);

            // Records therefore need at least ten bytes.
            EeReset.Decode(encodedData.GetSubArray(6, 4));
        }
    }
}
