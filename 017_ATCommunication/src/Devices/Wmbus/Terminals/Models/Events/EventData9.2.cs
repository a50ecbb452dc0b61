using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    /// <summary>
    /// Event record holding three timestamps, a count and a profile identifier.
    /// </summary>
    public class EventData9 : EventDataBase
    {
        public byte Count;
        public byte ProfileIdentificator;
        public RtcClock3B LastOccurence1;
        public RtcClock3B LastOccurence2;
        public RtcClock3B LastOccurence3;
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


            // One device date anchors all three timestamps.
            var dateTime = deviceDateTimeProvider.DateAndTime;
            LastOccurence1 = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence2 = new RtcClock3B(dateTime, 3, encodedData);
            // The third timestamp ends at byte 8, so the count and profile identifier sit at bytes
            // 9 and 10, and the array needs at least 11 bytes.
            LastOccurence3 = new RtcClock3B(dateTime, 6, encodedData);

            Count = encodedData[9];
            ProfileIdentificator = encodedData[10];
        }

        #endregion

        public override string ToString()
        {
            // ProfileIdentificator is decoded but left out of this text.
            return string.Format("last 1: {0}, last 2: {1},  last 3: {2}, count: {3}",
                LastOccurence1 != null ? LastOccurence1.ToString() : string.Empty,
                LastOccurence2 != null ? LastOccurence2.ToString() : string.Empty,
                LastOccurence3 != null ? LastOccurence3.ToString() : string.Empty,
                Count);
        }
    }
}
