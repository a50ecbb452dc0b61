using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    /// <summary>
    /// Event record holding two three-byte timestamps and an occurrence count.
    /// </summary>
    public class EventData5 : EventDataBase
    {
        #region Fields

        public byte Count;
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;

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

            // Read once, so both timestamps resolve against the same device date.
            var dateTime = deviceDateTimeProvider.DateAndTime;

            FirstOccurence = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(dateTime, 3, encodedData);
            // Byte 6 follows the timestamps at offsets 0 and 3, so the array needs at least 7
            // bytes.
            Count = encodedData[6];
        }

        #endregion

        public override string ToString()
        {
            // Null timestamps, as before Decode has run, print as empty text.
            return string.Format("first: {0}, last: {1}, count: {2}",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty,
                Count);
        }
    }
}
