/*
 * Holds a device date and an optional time of day, stores the date at midnight and builds the full
 * timestamp on demand.
 */
using System;

namespace CALRIVAN.Communication.Devices.Wmbus
{
    public class DeviceDateAndTime
    {
        public DateTime? Date { get; private set; }
        public TimeSpan? TimeOfDay { get; private set; }

        public DateTime DateAndTime
        {
            get
            {
                if (TimeOfDay.HasValue)
                {
                    return Combine(Date.Value, TimeOfDay.Value);
                }

                // Date.Value throws InvalidOperationException when the object was built with a
                // null date.
                return Date.Value;
            }
        }

        public DeviceDateAndTime(DateTime? date, TimeSpan? timeOfDay)
        {
            // Removes any time part, so a date given at 14:30 is stored at 00:00 of the same day.
            Date = date == null ? null : (DateTime?)date.Value.Add(-date.Value.TimeOfDay);
            TimeOfDay = timeOfDay;
        }

        public static DateTime Combine(DateTime date, TimeSpan time)
        {
            // Any existing time on date is replaced: a date at 09:15 combined with 06:00 gives
            // that day at 06:00.
            var combined = date.Add(-date.TimeOfDay);
            combined = combined.Add(time);

            return combined;
        }
    }
}
