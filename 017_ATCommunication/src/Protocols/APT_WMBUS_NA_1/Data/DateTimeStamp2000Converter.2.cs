/*
 * Converts between DateTime and unsigned counts of seconds or minutes since midnight on 1 January
 * 2000. The event date-time fields use the minute pair.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    internal static class DateTimeStamp2000Converter
    {
        private static readonly DateTime DateTime2000 = new DateTime(2000,1,1);

        #region Static Methods

        public static DateTime FromSeconds(uint seconds)
        {
            return DateTime2000.AddSeconds(seconds);
        }

        public static uint ToSeconds(DateTime value)
        {
            return (uint)(value - DateTime2000).TotalSeconds;
        }

        /// <summary>
        /// Despite the parameter name, the argument counts minutes. For example, FromMin(90)
        /// returns 01:30 on 1 January 2000.
        /// </summary>
        public static DateTime FromMin(uint seconds)
        {
            return DateTime2000.AddMinutes(seconds);
        }

        public static uint ToMin(DateTime value)
        {
            // The cast truncates any seconds, so 00:01:59 gives 1.
            return (uint)(value - DateTime2000).TotalMinutes;
        }

        #endregion
    }
}
