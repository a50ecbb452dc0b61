/*
 * Holds an optional date and time with a matching day of week, and converts implicitly to and from
 * DateTime and nullable DateTime. While SaveSystemTime is set, DateAndTime returns the current
 * local time instead of the stored value. The flag can be cleared only when a value is stored.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters.Data;

namespace AT.Communication.Protocols.Wmbus.Oms.Data
{
    public class SystemClock
    {
        DateTime? _dateAndTime;
        private bool _saveSystemTime;

        public static implicit operator DateTime?(SystemClock d)
        {
            return d.DateAndTime;
        }

        public static implicit operator DateTime(SystemClock d)
        {
            // Reads .Value on the nullable, so converting a clock that has no time to DateTime
            // throws InvalidOperationException. With SaveSystemTime set, it returns the current
            // time instead.
            return d.DateAndTime.Value;
        }

        public static implicit operator SystemClock(DateTime d)
        {
            return new SystemClock
            {
                DateAndTime = d,
                DayOfWeek = DayOfWeekConverter.ToToDayOfWeekIso8601(d.DayOfWeek)
            };
        }

        public static implicit operator SystemClock(DateTime? d)
        {
            return new SystemClock
            {
                DateAndTime = d,
                DayOfWeek = d.HasValue ? DayOfWeekConverter.ToToDayOfWeekIso8601(d.Value.DayOfWeek) : DayOfWeekIso8601.NotSpecified
            };
        }

        public DateTime? DateAndTime
        {
            get
            {
                if (SaveSystemTime)
                {
                    // The stored value is hidden, not replaced, and DayOfWeek still belongs to the
                    // stored value.
                    return DateTime.Now;
                }

                return _dateAndTime;
            }
            set
            {
                _dateAndTime = value;
            }
        }

        public DayOfWeekIso8601 DayOfWeek { get; internal set; }
        public bool SaveSystemTime
        {
            get { return _saveSystemTime; }
            set
            {
                if (!value && !_dateAndTime.HasValue)
                {
                    throw new Exception("DateAndTime must be set");
                }

                _saveSystemTime = value;
            }
        }

        public override string ToString()
        {
            return String.Format("SaveSystemTime: {0}, DateAndTime: {1} ",
                SaveSystemTime,
                DateAndTime.HasValue ? DateAndTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : String.Empty);
        }
    }
}
