using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    /// <summary>
    /// Event record with two timestamps and three tip counters.
    /// </summary>
    public class EventData7 : EventDataBase
    {
        #region Fields

        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;
        public byte TipErrorStatusCounter;
        public byte TipInaccuratesCounter;
        public byte TipSkipCounter;

        #endregion

        #region Methods

        /// <summary>
        ///   <para>Decodes raw bytes received from evice into logical values of fields.</para>
        /// </summary>
        /// <param name="encodedData">Raw data received from devices to be decoded.</param>
        /// <param name="deviceDateTimeProvider">Device date and time provider to determine an approximate date.</param>
        /// <exception cref="ArgumentNullException">deviceDateTimeProvider is a null reference.</exception>
        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            if (deviceDateTimeProvider == null) throw new ArgumentNullException("deviceDateTimeProvider");

            var dateTime = deviceDateTimeProvider.DateAndTime;

            FirstOccurence = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(dateTime, 3, encodedData);
            // The counters follow the timestamps at bytes 6 to 8 in the order skip, inaccurate,
            // error status, so the array needs at least 9 bytes.
            TipSkipCounter = encodedData[6];
            TipInaccuratesCounter = encodedData[7];
            TipErrorStatusCounter = encodedData[8];
        }

        #endregion

        public override string ToString()
        {
            // Prints the counters in the reverse of their byte order. Null timestamps, as before
            // Decode has run, print as empty text.
            return string.Format("first: {0}, last: {1}, tip [errors: {2}, inaccurates: {3}, skippings: {4}]",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty,
                TipErrorStatusCounter,
                TipInaccuratesCounter,
                TipSkipCounter);
        }

    }
}
