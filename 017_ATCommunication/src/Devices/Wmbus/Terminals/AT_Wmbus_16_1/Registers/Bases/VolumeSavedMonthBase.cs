/*
 * Decodes a read-only register of monthly logged readings. Byte 0 is the day of the month on which
 * logs are taken, and it is followed by one 4-byte pulse counter per month, newest first. The
 * reference date comes from the device's date and time provider or, when that has none, from
 * DecodeManually, and each counter becomes a ReadData dated one month earlier than the one before
 * it. If the computed log date fails LoggedReadDateValidator, Decode reports IncorrectReadDate and
 * SetAlarmDetails raises a MemoryOverflow alarm.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases
{
    using System;
    using DateTime = System.DateTime;
    using System.Collections.Generic;

    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Communication.Devices.Wmbus.Terminals.Watermeters;
    using AT.Communication.Exceptions;
    using AT.Communication.Reads;
    using AT.Communication.Registers;
    using Apt.Utils.Conversion;
    using AT.Enums;
    using AT.Events;
    using AT.Meters;
    using AT.Models.Parameters;
    using AT.Models.Reads;

    /// <summary>
    /// Zużycie.
    /// </summary>
    public abstract class VolumeSavedMonthBase : Register<ReadData[]>
    {
        private readonly IDateTimeProvider _deviceDateTimeProvider;

        /// <summary>
        /// Reference date for decoding, kept between calls. A date set by DecodeManually stays in
        /// use until the provider supplies one.
        /// </summary>
        private DateTime? _readDateTime;

        /// <summary>
        /// Set by InternalDecode and read by Decode and SetAlarmDetails, so it reflects the most
        /// recent decode.
        /// </summary>
        private bool _isReadDateInvalid;

        protected VolumeSavedMonthBase(IDateTimeProvider deviceDateTimeProvider)
        {
            this._deviceDateTimeProvider = deviceDateTimeProvider;
        }

        protected abstract WaterMeterPulseTypes PulseType { get; }

        public abstract Units Unit { get; }

        protected abstract int NumberOfMonths { get; }

        public override byte Length
        {
            get
            {
                // One header byte plus four bytes per month; for example, 12 months gives 49
                // bytes.
                return (byte)(1 + (this.NumberOfMonths * 4));
            }

            set
            {
            }
        }

        public override bool IsReadOnly => true;

        public decimal PulseWeight => WaterMeterPulse.GetPulseWeight(this.PulseType);

        public int[] NumbersOfPulses { get; private set; }

        /// <summary>
        /// Even when base decoding succeeds, a log date that failed validation turns the result
        /// into a failure with an IncorrectReadDate error.
        /// </summary>
        public override bool Decode(byte[] data)
        {
            bool r = base.Decode(data);

            if (this._isReadDateInvalid)
            {
                this.Error = new AtException(AtErrorCodes.IncorrectReadDate);
                return false;
            }

            return r;
        }

        /// <summary>
        /// Stores the given date and decodes the held Data again. If the provider has a date of its
        /// own, OnDecode replaces this one.
        /// </summary>
        internal void DecodeManually(DateTime readDateTime)
        {
            this._readDateTime = readDateTime;
            this.Decode(this.Data);
        }

        private ReadData[] InternalDecode(byte[] data, DateTime dateTime, bool isSureReading)
        {
            byte logNumber = data[0];
            // The log moment is one second before the log day, in the reference month or, if that
            // is still ahead, in the month before.
            DateTime logDateTime = GetReadDate(dateTime, logNumber);
            DateTime nextMonth = DateTimeExtension.AddMonths(logDateTime, 1);
            // The validator gets the reference date, the log date and the log date one month
            // later.
            this._isReadDateInvalid = !LoggedReadDateValidator.IsValid(dateTime, logDateTime, nextMonth);

            this.NumbersOfPulses = new int[this.NumberOfMonths];
            var readData = new ReadData[this.NumberOfMonths];

            for (int i = 0; i < this.NumberOfMonths; i++)
            {
                // Counter i starts at byte 1 + 4·i; for example, the third month (i = 2) reads
                // bytes 9 to 12.
                this.NumbersOfPulses[i] = data.ToInt32(1 + (i * 4));
                var volume = this.CalculateVolume(this.NumbersOfPulses[i]);

                List<ParameterBase> parameters = new List<ParameterBase>
                                          {
                                              new Numeric(Types.PulseCount, this.NumbersOfPulses[i]),
                                              new Numeric(Types.FlowVolume, volume, unit: this.Unit)
                                          };

                readData[i] = new ReadData(logDateTime, ReadTypes.AutomaticRead, parameters, isSureReading);

                // Each following entry is dated one month before the previous one.
                logDateTime = DateTimeExtension.AddMonths(logDateTime, -1);
            }

            return readData;
        }

        protected override ReadData[] OnDecode(byte[] data)
        {
            bool isSureReading = false;
            // A date from the device marks the readings as sure, while a date given through
            // DecodeManually does not.
            if (this._deviceDateTimeProvider.DateAndTime.HasValue)
            {
                this._readDateTime = this._deviceDateTimeProvider.DateAndTime;
                isSureReading = true;
            }

            if (!this._readDateTime.HasValue)
            {
                // Neither the provider nor DecodeManually supplied a date.
                throw new Exception("Date and time is needed");
            }

            return this.InternalDecode(data, this._readDateTime.Value, isSureReading);
        }

        private decimal CalculateVolume(int rawValue)
        {
            // Rounding is chosen from the pulse type and unit rather than from a fixed count of
            // decimal places.
            return VolumeCalculator.CalculateVolume(this.PulseType, this.Unit, rawValue).Round(this.PulseType, this.Unit);
        }

        protected override byte[] OnEncode(ReadData[] value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// For example, with the device date on day 20 and dayOfLog 15, the result is 23:59:59 on
        /// day 14 of the same month. With dayOfLog 25, that moment lies after the device date, so
        /// day 24 of the previous month is used. A dayOfLog of 0, or one larger than the month's
        /// length, makes the DateTime constructor throw.
        /// </summary>
        internal static DateTime GetReadDate(DateTime deviceDate, byte dayOfLog)
        {
            DateTime readDate =
                new DateTime(deviceDate.Year, deviceDate.Month, dayOfLog).AddSeconds(-1);

            if (readDate <= deviceDate)
            {
                return readDate;
            }

            DateTime lastMonth = deviceDate.AddMonths(-1);
            readDate = new DateTime(lastMonth.Year, lastMonth.Month, dayOfLog).AddSeconds(-1);
            return readDate;
        }

        internal override bool HasAlarmDetails => true;

        /// <summary>
        /// Adds or updates the alarm only when the flag is set, and never clears an existing alarm.
        /// </summary>
        internal override void SetAlarmDetails(EventsCollection collection)
        {
            if (this._isReadDateInvalid)
            {
                Event warning = collection.GetOrCreateAlarm(AT.Models.Events.Types.MemoryOverflow);
                warning.Occurred = true;
                warning.IsCurrent = true;
            }
        }
    }
}
