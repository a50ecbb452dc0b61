/*
 * Converts a 7-byte writable clock register, number 0, to and from a Models.Clock holding a
 * timestamp and a weekday, and raises PropertyChanged each time the stored value is set. The byte
 * order is second, minute, hour, weekday, day, month, year-minus-2000, and OnDecode and OnEncode
 * use the same order. The current time is exposed as a nullable DateTime and as a single
 * parameter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Configurations;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;
using AT.Models.Parameters;

using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    [DebuggerDisplay(Strings.Constants.Communication.DebuggerDisplay + "{" + Strings.Constants.Devices._74.Wmbus.Transceivers.AT_Wmbus_08.Registers.Clock.DebuggerDisplay + ", nq}")]
    public class Clock : Register<Models.Clock>, IDateTimeProvider, INotifyPropertyChanged
    {
        #region Properties

        public override Byte Number
        {
            get { return 0; }
        }

        public override Byte Length
        {
            get { return 7; }
            // Assignments are ignored, so the length stays 7 to match the seven bytes that
            // OnDecode reads and OnEncode builds.
            set { }
        }

        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        public override Models.Clock Value
        {
            get
            {
                return base.Value;
            }
            protected set
            {
                base.Value = value;

                // Raised after the base stores the value, so listeners that read Value or
                // DateAndTime see the new clock.
                OnPropertyChanged("Value");
            }
        }

        public DateTime? DateAndTime
        {
            // Null until a value has been decoded or set.
            get { return Value == null ? (DateTime?)null : Value.DateAndTime; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The weekday comes from byte 3 as is and is not computed from the date. For example,
        /// {30,15,8,3,25,12,23} gives 2023-12-25 08:15:30 with Tuesday. Out-of-range fields make
        /// the DateTime constructor throw.
        /// </summary>
        protected override Models.Clock OnDecode(Byte[] data)
        {
            return new Models.Clock
            {
                DateAndTime = new DateTime(data[6] + 2000, data[5], data[4], data[2], data[1], data[0]),
                DayOfWeek = GetDayOfWeek(data[3]),
            };
        }

        protected override Byte[] OnEncode(Models.Clock value)
        {
            var timestamp = value.DateAndTime;

            // The year is stored as an offset from 2000, so 2023 becomes 23.
            return new [] { (Byte)timestamp.Second, (Byte)timestamp.Minute, (Byte)timestamp.Hour, GetByte(value.DayOfWeek), (Byte)timestamp.Day, (Byte)timestamp.Month, (Byte)(timestamp.Year - 2000) };
        }

        /// <summary>
        /// The device numbers weekdays from Sunday=1 to Saturday=7, which is one more than the
        /// System.DayOfWeek value.
        /// </summary>
        private Byte GetByte(DayOfWeek value)
        {
            switch (value)
            {
                case DayOfWeek.Sunday:
                    return 1;
                case DayOfWeek.Monday:
                    return 2;
                case DayOfWeek.Tuesday:
                    return 3;
                case DayOfWeek.Wednesday:
                    return 4;
                case DayOfWeek.Thursday:
                    return 5;
                case DayOfWeek.Friday:
                    return 6;
                case DayOfWeek.Saturday:
                    return 7;
            }

            throw new ArgumentOutOfRangeException("value");
        }

        /// <summary>
        /// This is the inverse of GetByte, so a weekday byte of 0 or above 7 makes decoding throw.
        /// </summary>
        private DayOfWeek GetDayOfWeek(Byte value)
        {
            switch (value)
            {
                case 1:
                    return DayOfWeek.Sunday;
                case 2:
                    return DayOfWeek.Monday;
                case 3:
                    return DayOfWeek.Tuesday;
                case 4:
                    return DayOfWeek.Wednesday;
                case 5:
                    return DayOfWeek.Thursday;
                case 6:
                    return DayOfWeek.Friday;
                case 7:
                    return DayOfWeek.Saturday;
            }

            throw new ArgumentOutOfRangeException("value");
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Copying to a local keeps an unsubscribe between the null check and the call from
            // invoking null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region InstantRead

        internal override Boolean HasInstantReadParameters
        {
            get { return true; }
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Wraps the current timestamp in one DateTime parameter tagged with the Clock type.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new AT.Models.Parameters.DateTime(Types.Clock, Value.DateAndTime, null)
            };
        }

        #endregion
    }
}
