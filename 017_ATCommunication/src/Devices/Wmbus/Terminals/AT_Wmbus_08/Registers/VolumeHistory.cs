/*
 * Writable 50-byte register 6 holding twelve monthly pulse totals plus the day and month of the
 * latest logged reading. Decoding resolves that day and month to a full date against a reference
 * time: either a date given to DecodeManually or the device clock. It then walks back twelve
 * months, building one monthly archive ReadData per month with pulse count and volume. A logged
 * date that fails LoggedReadDateValidator sets IsReadDateInvalid, which makes Decode return false
 * with an error and makes SetAlarmDetails raise an invalid-reading-date alarm. Encoding rebuilds
 * the same layout from ReadData entries.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Communication.Exceptions;
using AT.Communication.Reads;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using Apt.Utils;
using Apt.Utils.Conversion;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class VolumeHistory : RegisterClockDependent<ReadData[]>
    {
        /// <summary>
        /// Set only by DecodeManually and never cleared, so once given it replaces the device clock
        /// for every later decode.
        /// </summary>
        private DateTime? _readDateTime;
        /// <summary>
        /// Result of the last validation done in InternalDecode.
        /// </summary>
        protected bool IsReadDateInvalid;

        public override byte Number { get { return 6; } }

        public override byte Length
        {
            get
            {
                return 50;
            }
            set
            {
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public virtual decimal PulseWeight { get; protected set; }

        public VolumeHistory(decimal pulseWeight, Clock deviceClock)
            : base(deviceClock)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        protected VolumeHistory(Clock deviceClock, INotifyPropertyChanged other)
            : base(deviceClock, other)
        {
        }

        /// <summary>
        /// The logged month belongs to the previous year when it is later than the system month, so
        /// system month 3 with logged month 11 gives the previous year's November; equal months
        /// stay in the current year. Day 0xFF means the last day of that month, and any other day
        /// must exist in the month. The result is moved to 23:59:59 of that day.
        /// </summary>
        internal static DateTime GetReadDate(DateTime systemDate, int month, int day)
        {
            var year = systemDate.Month < month
                ? systemDate.Year - 1
                : systemDate.Year;
            DateTime readDate;
            if (day == 0xFF)
            {
                var dayOfEndMonth = DateTime.DaysInMonth(year, month);
                readDate = new DateTime(year, month, dayOfEndMonth);
            }
            else
            {
                if (DateTime.DaysInMonth(year, month) < day)
                {
                    throw new Exception(string.Format("Last log date is invalid: month: {0} day: {1}", month, day));
                }
                readDate = new DateTime(year, month, day);
            }
            readDate = readDate.AddDays(1).AddSeconds(-1);
            return readDate;
        }

        internal void DecodeManually(DateTime readDateTime)
        {
            // Stores the date before decoding, so OnDecode uses it and marks the readings as not
            // sure.
            _readDateTime = readDateTime;
            Decode(Data);
        }

        protected override ReadData[] OnDecode(byte[] data)
        {
            var isSureReading = false;
            // Without a date from DecodeManually, the device clock is used and the readings are
            // marked sure. The clock date is not stored, so each later decode reads the clock again.
            var readDateTime = _readDateTime;
            if (!readDateTime.HasValue)
            {
                readDateTime = ClockValue;
                isSureReading = true;
            }
            return InternalDecode(data, readDateTime.Value, isSureReading);
        }

        public override bool Decode(byte[] data)
        {
            var decode=base.Decode(data);
            // A bad logged date makes this return false with IncorrectReadDate, even when the base
            // decode succeeded.
            if (IsReadDateInvalid)
            {
                Error = new AtException(AtErrorCodes.IncorrectReadDate);
                return false;
            }
            return decode;
        }

        protected virtual ReadData[] InternalDecode(byte[] data, DateTime dateTime, bool isSureReading)
        {
            var day = data[0];
            var month = data[1];
            var readDate = GetReadDate(dateTime, month, day);
            var nextReadDate = DateTimeExtension.AddMonths(readDate, 1);

            IsReadDateInvalid=!LoggedReadDateValidator.IsValid(dateTime, readDate, nextReadDate);
            var result = new ReadData[12];
            // Entry 0 is the logged month and each next entry is one month earlier. Slots are
            // placed by calendar month, not by age: with a March read date, entry 0 reads bytes
            // 10..13 and entry 3 (December) reads bytes 46..49.
            for (var i = 0; i < 12; i++)
            {
                var newDate = DateTimeExtension.AddMonths(readDate, -i);
                var index = (newDate.Month-1)*4;
                var rawValue = BitConverterExtension.ToInt32(data, 2+index, true);
                var value = MathExtensions.Round(rawValue*PulseWeight, 3);
                var parameters = new List<ParameterBase>{
                    new Numeric(Types.NumberOfPulses, rawValue),
                    new Numeric(Types.Volume, value, Units: Units.Meter3)
                };
                result[i] = new ReadData(newDate, ReadTypes.MonthlyArchive, parameters, isSureReading);
            }
            return result;
        }

        protected class ReadDataComparer : IComparer<ReadData>
        {
            public int Compare(ReadData x, ReadData y)
            {
                // The negated comparison sorts the newest date first.
                return -x.ReadDate.CompareTo(y.ReadDate);
            }
        }

        protected override byte[] OnEncode(ReadData[] value)
        {
            var data = new byte[50];
            if (value != null && value.Length > 0)
            {
                // Sorting a copy leaves the caller's array order untouched.
                var array = value.ToArray();
                Array.Sort(array, new ReadDataComparer());
                var firstDate = array[0].ReadDate;
                var allHasTheSameDay = true;
                var firstDay = firstDate.Day;
                foreach (var monthlyData in array)
                {
                    // Slot offset by calendar month, matching InternalDecode. When two entries
                    // share a month, the one later in sorted order (the older one) overwrites the
                    // slot.
                    var index = ((monthlyData.ReadDate.Month - 1) * 4) + 2;
                    var parameter =
                        monthlyData.Parameters.FirstOrDefault(p => p.Type == Types.NumberOfPulses) as Numeric;
                    if (parameter == null)
                    {
                        throw new Exception(string.Format("cant't find parameter {0}", Types.NumberOfPulses));
                    }
                    ((int) parameter.Value).GetBytes(4, true, data, index);
                    if (monthlyData.ReadDate.CompareTo(firstDate) > 0)
                    {
                        firstDate = monthlyData.ReadDate;
                    }
                    if (firstDay != monthlyData.ReadDate.Day)
                    {
                        allHasTheSameDay = false;
                    }
                }
                // The day byte is written only when every entry has the same day. Otherwise it is
                // 0xFF, which GetReadDate reads back as the last day of the month.
                if (allHasTheSameDay)
                {
                    data[0] = (byte) firstDay;
                }
                else
                {
                    data[0] = 0xFF;
                }
                data[1] = (byte) firstDate.Month;
            }
            else
            {
                // With no entries the header is day 1, month 1, and all twelve slots stay zero.
                data[0] = 0x01;
                data[1] = 0x01;
            }
            return data;
        }

        internal override bool HasAlarmDetails { get { return true; } }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Nothing is added when the date is valid; otherwise the alarm is marked as occurred
            // and current.
            if(IsReadDateInvalid)
            {
                var alarmKey = collection.GetOrCreateAlarm(AT.Models.Events.Types.InvalidReadingDate);
                alarmKey.Occurred = true;
                alarmKey.IsCurrent = true;
            }
        }
    }
}
