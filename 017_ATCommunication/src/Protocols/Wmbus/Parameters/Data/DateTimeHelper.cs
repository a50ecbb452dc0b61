namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    /// <summary>
    /// These checks test ranges arithmetically, so an invalid date is rejected with false instead
    /// of the exception a DateTime constructor would throw.
    /// </summary>
    internal static class DateTimeHelper
    {
        /// <summary>
        /// Each entry holds the days before that month. Neighbouring entries give the month length,
        /// for example February in a leap year is 60 - 31 = 29.
        /// </summary>
        static readonly int[] DaysToMonth365 = { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365 };
        static readonly int[] DaysToMonth366 = { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366 };

        /// <summary>
        /// Indicates whether the specified parameter is valid.
        /// </summary>
        /// <param name="hour">The hour (0-23)</param>
        /// <param name="minute">The minute (0-59)</param>
        /// <param name="second">The second (0-59)</param>
        /// <returns>True if the total number of seconds is within the supported range; false otherwise.</returns>
        public static bool IsTimeValid(int hour, int minute, int second)
        {
            // Only the total number of seconds is bounded, which is about the TimeSpan range in
            // seconds, so single fields such as hour 25 are not rejected here.
            long totalSeconds = (hour*3600L) + (minute*60L) + second;
            return (totalSeconds <= 922337203685L) && (totalSeconds >= -922337203685L);
        }

        /// <summary>
        /// Indicates whether the specified parameter is valid.
        /// </summary>
        /// <param name="year">The year (1-9999)</param>
        /// <param name="month">The month (1-12)</param>
        /// <param name="day">The day (1-[days in the month]</param>
        /// <returns>True if the parameters represent valid date; false otherwise.</returns>
        public static bool IsDateValid(int year, int month, int day)
        {
            if ((1 <= year && year <= 9999) && 1 <= month && month <= 12)
            {
                // This is the Gregorian leap rule: 1900 is not a leap year, while 2000 and 2024
                // are.
                int[] col = year%4 == 0 && (year%100 != 0 || year%400 == 0) ? DaysToMonth366 : DaysToMonth365;
                if (1 <= day && day <= col[month] - col[month - 1])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Indicates whether the specified parameter is valid.
        /// </summary>
        /// <param name="year">The year (1-9999)</param>
        /// <param name="month">The month (1-12)</param>
        /// <param name="day">The day (1-[days in the month]</param>
        /// <param name="hour">The hour (0-23)</param>
        /// <param name="minute">The minute (0-59)</param>
        /// <param name="second">The second (0-59)</param>
        /// <returns>True if the parameters represent valid time; false otherwise.</returns>
        public static bool IsValid(int year, int month, int day, int hour, int minute, int second)
        {
            return IsTimeValid(hour, minute, second) && IsDateValid(year, month, day);
        }
    }
}
