/*
 * Read-only bundle of four durations and two byte counters, filled once through the constructor
 * and never changed afterwards.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class TimeRecords
    {
        /// <summary>
        /// 4 Byte
        /// </summary>
        public TimeSpan WorkTime { get; private set; }

        /// <summary>
        /// 320 BIT
        /// </summary>
        public TimeSpan WorkTimeWithError { get; private set; }
        public TimeSpan WithErrorCurrentDay { get; private set; }
        public TimeSpan WithErrorCurrentMonth { get; private set; }
        /// <summary>
        /// As bytes, these two counters hold only 0 to 255, so any larger count must be reduced by
        /// the caller before it fits the constructor parameter.
        /// </summary>
        public byte WithErrorSecondsDay { get; private set; }
        public byte WithErrorSecondsMonth { get; private set; }

        /// <summary>
        /// Assignment order is free, since no property reads another.
        /// </summary>
        public TimeRecords(TimeSpan workTime, TimeSpan workTimeWithError, TimeSpan withErrorCurrentDay, TimeSpan withErrorCurrentMonth, byte withErrorSecondsDay, byte withErrorSecondsMonth)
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
