using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    /// <summary>
    /// Shared layout for reset events: two timestamps followed by a four-byte block decoded by T.
    /// </summary>
    public abstract class ProcessorResetEventDataBase<T> : EventDataBase where T : DecodingDataBase, new()
    {
        #region Fields

        public readonly T EeReset;
        public RtcClock3B FirstOccurence;
        public RtcClock3B LastOccurence;

        #endregion

        #region Constructor(s)

        protected ProcessorResetEventDataBase()
        {
            // The new() constraint makes this possible. The readonly instance is created once and
            // decoded again in place on every Decode call.
            EeReset = new T();
        }

        #endregion

        public override string ToString()
        {
            return string.Format("first: {0}, last: {1}, {2}",
                FirstOccurence != null ? FirstOccurence.ToString() : string.Empty,
                LastOccurence != null ? LastOccurence.ToString() : string.Empty,
                EeReset != null ? EeReset.ToString() : string.Empty);
        }

        #region Methods

        /// <summary>
        ///   <para>Decodes raw bytes received from evice into logical values of fields.</para>
        /// </summary>
        /// <param name="encodedData">Raw data received from devices to be decoded.</param>
        /// <param name="deviceDateTimeProvider">Device date and time provider to determine an approximate date.</param>
        /// <exception cref="ArgumentNullException">deviceDateTimeProvider is a null reference.</exception>
        internal override void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider)
        {
            // Checked before any field is written, so a null provider leaves the previous values
            // untouched.
            if (deviceDateTimeProvider == null)
                throw new ArgumentNullException("deviceDateTimeProvider");

            DateTime? dateTime = deviceDateTimeProvider.DateAndTime;
            FirstOccurence = new RtcClock3B(dateTime, 0, encodedData);
            LastOccurence = new RtcClock3B(dateTime, 3, encodedData);
            // Passes only bytes 6 to 9, so the record needs at least 10 bytes.
            EeReset.Decode(ArrayExtension.GetSubArray(encodedData, 6, 4));
        }

        #endregion
    }
}
