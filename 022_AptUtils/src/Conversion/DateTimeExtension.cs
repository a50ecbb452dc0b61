/*
 * Converts DateTime and TimeSpan values to and from three encodings, and adds calendar helpers.
 * The encodings are BCD byte fields with the year stored as an offset from 2000, a 32-bit packed
 * timestamp, and Unix seconds. The BCD readers and writers use the field order year, month, day,
 * optionally day of week, hour, minute, second, and call Bcd for each field. Several helpers set
 * or keep a DateTimeKind without shifting the clock value.
 */
using System;

namespace Apt.Utils.Conversion
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// Only the Hours, Minutes and Seconds components are written, so whole days in the span
        /// are dropped.
        /// </summary>
        public static byte[] TimeSpanToBcdBytes(this TimeSpan timespan)
        {
            var buffer = new byte[3];

            buffer[0] = Bcd.GetByte(timespan.Hours);
            buffer[1] = Bcd.GetByte(timespan.Minutes);
            buffer[2] = Bcd.GetByte(timespan.Seconds);

            return buffer;
        }

        /// <summary>
        /// The TimeSpan constructor accepts minutes or seconds above 59 and carries them over
        /// instead of failing.
        /// </summary>
        public static TimeSpan BcdToTimeSpan(this byte[] arr, int index)
        {
            var hours = Bcd.ToInt32(arr[index]);
            var minutes = Bcd.ToInt32(arr[index + 1]);
            var seconds = Bcd.ToInt32(arr[index + 2]);

            return new TimeSpan(hours, minutes, seconds);
        }

        /// <summary>
        /// Field values that do not form a valid date, such as month 13, make the DateTime
        /// constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime BcdToDateTime(this byte[] arr, int index)
        {
            var year = Bcd.ToInt32(arr[index]) + 2000;
            var month = Bcd.ToInt32(arr[index + 1]);
            var day = Bcd.ToInt32(arr[index + 2]);
            var hour = Bcd.ToInt32(arr[index + 3]);
            var minute = Bcd.ToInt32(arr[index + 4]);
            var second = Bcd.ToInt32(arr[index + 5]);

            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Not an extension method. Only the DateTime construction is inside the try, so reading
        /// past the end of arr still throws rather than returning null.
        /// </summary>
        public static DateTime? BcdToDateTimeWithDataCheck(byte[] arr, int index)
        {
            var year = Bcd.ToInt32(arr[index]) + 2000;
            var month = Bcd.ToInt32(arr[index + 1]);
            var day = Bcd.ToInt32(arr[index + 2]);
            var hour = Bcd.ToInt32(arr[index + 3]);
            var minute = Bcd.ToInt32(arr[index + 4]);
            var second = Bcd.ToInt32(arr[index + 5]);

            try
            {
                return new DateTime(year, month, day, hour, minute, second);
            }
            catch
            {
                return null;
            }
        }

        public static byte[] DateTimeToBcdBytes(this DateTime dateTime)
        {
            var buffer = new byte[6];
            DateTimeToBcdBytes(dateTime, buffer, 0);

            return buffer;
        }

        public static byte[] DateTimeWithDayOfWeekToBcdBytes(this DateTime dateTime)
        {
            var buffer = new byte[7];
            DateTimeWithDayOfWeekToBcdBytes(dateTime, buffer, 0);

            return buffer;
        }

        /// <summary>
        /// Writes six bytes; with a 10-byte array, destinationIndex may be 0 to 4.
        /// </summary>
        public static void DateTimeToBcdBytes(this DateTime dateTime, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex > destinationArray.Length - 6 || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            destinationArray[destinationIndex + 0] = Bcd.GetByte(dateTime.Year - 2000);
            destinationArray[destinationIndex + 1] = Bcd.GetByte(dateTime.Month);
            destinationArray[destinationIndex + 2] = Bcd.GetByte(dateTime.Day);
            destinationArray[destinationIndex + 3] = Bcd.GetByte(dateTime.Hour);
            destinationArray[destinationIndex + 4] = Bcd.GetByte(dateTime.Minute);
            destinationArray[destinationIndex + 5] = Bcd.GetByte(dateTime.Second);
        }

        public static void DateTimeWithDayOfWeekToBcdBytes(this DateTime dateTime, byte[] destinationArray, int destinationIndex)
        {
            if (destinationArray == null)
            {
                throw new ArgumentNullException("destinationArray");
            }

            if (destinationIndex > destinationArray.Length - 7 || destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            destinationArray[destinationIndex + 0] = Bcd.GetByte(dateTime.Year - 2000);
            destinationArray[destinationIndex + 1] = Bcd.GetByte(dateTime.Month);
            destinationArray[destinationIndex + 2] = Bcd.GetByte(dateTime.Day);
            // Writes the DayOfWeek enum value, Sunday 0 through Saturday 6, unlike the Monday 1 to
            // Sunday 7 numbering used by Set.
            destinationArray[destinationIndex + 3] = Bcd.GetByte((int) dateTime.DayOfWeek);
            destinationArray[destinationIndex + 4] = Bcd.GetByte(dateTime.Hour);
            destinationArray[destinationIndex + 5] = Bcd.GetByte(dateTime.Minute);
            destinationArray[destinationIndex + 6] = Bcd.GetByte(dateTime.Second);
        }

        /// <summary>
        /// Packs the fields into one int: second in bits 0–5, minute in 6–11, hour in 12–16, day in
        /// 17–21, month in 22–25, and the year offset from 2000 from bit 26 up. Year offset 24,
        /// month 3, day 15, hour 10, minute 30, second 45 gives 1625204653; offsets of 32 or more
        /// set the sign bit.
        /// </summary>
        public static int FromDateTimeType1(this DateTime date)
        {
            int second = date.Second;
            int minute = date.Minute;
            int hour = date.Hour;
            int day = date.Day;
            int month = date.Month;
            int year = date.Year - 2000;

            int temp = 0;
            temp |= year;
            temp <<= 4;
            temp |= month;
            temp <<= 5;
            temp |= day;
            temp <<= 5;
            temp |= hour;
            temp <<= 6;
            temp |= minute;
            temp <<= 6;
            temp |= second;
            return temp;
        }

        /// <summary>
        /// Reverses FromDateTimeType1. Masking the year to six bits discards the sign extension
        /// from the arithmetic shifts, so negative packed values still decode to years 2032 to
        /// 2063.
        /// </summary>
        public static DateTime ToDateTimeType1(this int value)
        {
            int second = value & 0b111111;
            value >>= 6;

            int minute = value & 0b111111;
            value >>= 6;

            int hour = value & 0b11111;
            value >>= 5;

            int day = value & 0b11111;
            value >>= 5;

            int month = value & 0b1111;
            value >>= 4;

            int year = value & 0b111111;

            return new DateTime(2000 + year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Keeps month ends at month ends: when the next day is the 1st, that day is moved and then
        /// one day is taken back. So the last day of a 30-day month plus one month gives the 31st.
        /// DateTime has an instance AddMonths, so the calls inside and any dateTime.AddMonths(...)
        /// resolve to the built-in method; this one is reached only by a static call, as AddYears
        /// makes.
        /// </summary>
        public static DateTime AddMonths(this DateTime dateTime, int months)
        {
            var dt = dateTime.AddDays(1);
            if (dt.Day != 1)
            {
                return dateTime.AddMonths(months);
            }
            dt = dt.AddMonths(months);
            return dt.AddDays(-1);
        }

        /// <summary>
        /// Twelve months per year under the month-end rule above. Instance-call syntax reaches
        /// DateTime.AddYears instead of this method.
        /// </summary>
        public static DateTime AddYears(this DateTime dateTime, int years)
        {
            return AddMonths(dateTime, 12 * years);
        }

        public static DateTime AddWeeks(this DateTime dateTime, int weeks)
        {
            return dateTime.AddDays(weeks * 7);
        }

        public static DateTime Set(this DateTime dateTime, DayOfWeek dayOfWeek)
        {
            return Set(dateTime, ConvertToNumberOfTheDayOfTheWeek(dayOfWeek));
        }

        /// <summary>
        /// Moves to the given day of the same Monday-to-Sunday week, keeping the time of day. From
        /// Wednesday (3), the value 1 moves back two days and 7 moves forward four. The number is
        /// not range-checked.
        /// </summary>
        public static DateTime Set(this DateTime dateTime, int numberOfTheDayOfTheWeek)
        {
            var currentDayOfTheWeek = ConvertToNumberOfTheDayOfTheWeek(dateTime.DayOfWeek);
            var displayment = currentDayOfTheWeek > numberOfTheDayOfTheWeek
                ? -(currentDayOfTheWeek - numberOfTheDayOfTheWeek)
                : numberOfTheDayOfTheWeek - currentDayOfTheWeek;

            return (displayment == 0) ? dateTime : dateTime.AddDays(displayment);
        }

        /// <summary>
        /// True when the two values differ by at most threshold in either direction. In the second
        /// branch dateTime1 is not later, so the &gt;= test holds only when they are equal.
        /// </summary>
        public static bool AreSynchronized(this DateTime dateTime1, DateTime dateTime2, TimeSpan threshold)
        {
            return dateTime1.Ticks > dateTime2.Ticks
                ? (dateTime1.Ticks - dateTime2.Ticks) <= threshold.Ticks
                : dateTime1.Ticks >= dateTime2.Ticks || (dateTime2.Ticks - dateTime1.Ticks) <= threshold.Ticks;
        }

        public static DateTime UnixTimestampToDateTime(this uint timestamp)
        {
            return UnixEpoch.AddSeconds(timestamp);
        }

        /// <summary>
        /// Kind is ignored in the subtraction, and the cast drops fractional seconds.
        /// </summary>
        public static uint DateTimeToUnixTimestamp(this DateTime dateTime)
        {
            var elapsedTime = dateTime - UnixEpoch;
            return (uint) elapsedTime.TotalSeconds;
        }

        public static readonly DateTime MinValueLocal = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Local);

        /// <summary>
        /// Returns MinValueLocal instead of throwing when the components are invalid, such as day
        /// 31 in a 30-day month.
        /// </summary>
        public static DateTime GetDateTime(int year, int month, int day)
        {
            try { return new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Local); }
            catch (ArgumentOutOfRangeException) { return MinValueLocal; }
        }

        /// <summary>
        /// Only relabels Kind as Local; the clock value is not shifted, unlike
        /// DateTime.ToLocalTime.
        /// </summary>
        public static DateTime ToLocalTime(DateTime dateTime)
        {
            return DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
        }

        public static uint GetTimeStamp(this DateTime dateTime)
        {
            return (uint)FromDateTimeType1(dateTime);
        }

        public static DateTime DecodeTimeStamp(this uint timeStamp)
        {
            return ToDateTimeType1((int)timeStamp);
        }

        private static int ConvertToNumberOfTheDayOfTheWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return 1;

                case DayOfWeek.Tuesday:
                    return 2;

                case DayOfWeek.Wednesday:
                    return 3;

                case DayOfWeek.Thursday:
                    return 4;

                case DayOfWeek.Friday:
                    return 5;

                case DayOfWeek.Saturday:
                    return 6;

                case DayOfWeek.Sunday:
                    return 7;

                default:
                    throw new ArgumentOutOfRangeException("dayOfWeek");
            }
        }

        #region Fields

        /// <summary>
        /// Has Unspecified kind, so the results of UnixTimestampToDateTime are Unspecified too.
        /// </summary>
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

        #endregion Fields
    }
}
