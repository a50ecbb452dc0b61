/*
 * Immutable holder of four TimeSpan durations and two byte counters, all assigned once by the
 * constructor and exposed through properties with private setters.
 */
using System;


namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class TimeRecords
    {
        public TimeSpan WorkTime { get; private set; }

        public TimeSpan WorkTimeWithError { get; private set; }

        public TimeSpan WithErrorCurrentDay { get; private set; }

        public TimeSpan WithErrorCurrentMonth { get; private set; }

        public byte WithErrorSecondsDay { get; private set; }

        public byte WithErrorSecondsMonth { get; private set; }

        /// <summary>
        /// Performs no validation: negative TimeSpans and any byte value are stored as given, each
        /// under the property of the matching name.
        /// </summary>
        public TimeRecords(TimeSpan workTime, TimeSpan workTimeWithError, TimeSpan withErrorCurrentDay,
            TimeSpan withErrorCurrentMonth, byte withErrorSecondsDay, byte withErrorSecondsMonth)
        {
            WithErrorSecondsMonth = withErrorSecondsMonth;
            WithErrorSecondsDay = withErrorSecondsDay;
            WithErrorCurrentMonth = withErrorCurrentMonth;
            WithErrorCurrentDay = withErrorCurrentDay;
            WorkTimeWithError = workTimeWithError;
            WorkTime = workTime;
        }
    }
}
