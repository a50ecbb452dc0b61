/*
 * Converts between DateTime values and whole seconds or minutes counted from midnight on
 * 2000-01-01.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    /// <summary>
    /// Converter methods for conversion a date and time from/to timestamp since 2000.1.1.
    /// </summary>
    internal static class DateTimeStamp2000Converter
    {
        private static readonly DateTime DateTime2000 = new DateTime(2000, 1, 1);

        public static DateTime FromSeconds(uint seconds)
        {
            return DateTime2000.AddSeconds(seconds);
        }

        public static UInt32 ToSeconds(DateTime value)
        {
            var timespan = value - DateTime2000;
            // The cast drops partial seconds.
            return (UInt32) timespan.TotalSeconds;
        }

        /// <summary>
        /// The argument is added as minutes: FromMin(90) gives 01:30 on 2000-01-01.
        /// </summary>
        public static DateTime FromMin(uint seconds)
        {
            return DateTime2000.AddMinutes(seconds);
        }

        /// <summary>
        /// The cast drops partial minutes: 2000-01-01 01:30:59 gives 90.
        /// </summary>
        public static UInt32 ToMin(DateTime value)
        {
            var timespan = value - DateTime2000;
            return (UInt32)timespan.TotalMinutes;
        }
    }
}
