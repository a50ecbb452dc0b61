/*
 * Decodes a six-byte logged record into a ReadData. Byte 0 is the day, byte 1 the month, and bytes
 * 2 to 5 the pulse count, which is multiplied by the pulse weight to give a volume in cubic
 * metres. The full read date is rebuilt from a reference date and then validated. That reference
 * comes from DecodeManually or, on a first decode, from the device clock. A failed check sets
 * IsReadDateInvalid, so Decode returns false with IncorrectReadDate and SetAlarmDetails raises
 * InvalidReadDate. Encoding writes day, month and pulse count back in the same layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Communication.Exceptions;
using AT.Communication.Reads;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using Apt.Utils;
using EventTypes = AT.Models.Events.Types;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class MonthlyVolume : RegisterClockDependent<ReadData>
    {
        #region Fields

        /// <summary>
        /// Reference date for rebuilding the read date. Once it is set, by DecodeManually or by the
        /// first OnDecode, later decodes keep using it.
        /// </summary>
        private DateTime? _readDateTime;
        /// <summary>
        /// Outcome of the last read-date check made in InternalDecode; both Decode and
        /// SetAlarmDetails read it.
        /// </summary>
        protected bool IsReadDateInvalid;

        #endregion Fields

        #region Properties
        public override byte Number
        {
            get
            {
                return 0x05; //5
            }
        }

        public override byte Length
        {
            get
            {
                return 6;
            }
            set
            {
            }
        }

                
        public override bool IsReadOnly
        {
            get { return false; }
        }

        public int NumberOfPulses { get; protected set; }

        public virtual decimal PulseWeight { get; protected set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// PulseWeight is assigned before the check, but a weight of zero or less still aborts
        /// construction with an exception.
        /// </summary>
        public MonthlyVolume(decimal pulseWeight,Clock deviceClock) : base(deviceClock)
        {
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        /// <summary>
        /// Leaves PulseWeight at 0 unless a derived type sets it, which would make every decoded
        /// volume 0.
        /// </summary>
        protected MonthlyVolume(Clock deviceClock) : base(deviceClock)
        {
        }

        protected MonthlyVolume(Clock deviceClock, INotifyPropertyChanged other) : base(deviceClock, other)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Sets the reference date first, so OnDecode uses it instead of the clock, then re-decodes
        /// the stored raw Data.
        /// </summary>
        internal void DecodeManually(DateTime readDateTime)
        {
            _readDateTime = readDateTime;
            Decode(Data);
        }
        
        protected override ReadData OnDecode(byte[] data)
        {
            var isCurrentReadType = false;
            // Only a decode without a reference date falls back to ClockValue and is marked as a
            // sure reading. The clock value is then stored, so later decodes reuse it and pass
            // false.
            if (_readDateTime == null)
            {
                _readDateTime = ClockValue;
                isCurrentReadType = true;
            }
            return InternalDecode(data, _readDateTime.Value, isCurrentReadType);
        }

        public override bool Decode(byte[] data)
        {
            // IsReadDateInvalid is set inside InternalDecode, so it is checked after the base
            // decode; when set, the error overrides the base result.
            var result = base.Decode(data);
            if (IsReadDateInvalid)
            {
                Error = new AtException(AtErrorCodes.IncorrectReadDate);
                return false;
            }
            return result;
        }

        protected virtual ReadData InternalDecode(byte[] data, DateTime dateTime, bool isSureReading)
        {
            var day = data[0];
            var month = data[1];

            NumberOfPulses = BitConverterExtension.ToInt32(data, 2, true);
            var readDateTime = VolumeHistory.GetReadDate(dateTime, month, day);
            var assignedPeriodEndDate = DateTimeExtension.AddMonths(readDateTime, 1);
            IsReadDateInvalid = !LoggedReadDateValidator.IsValid(dateTime, readDateTime, assignedPeriodEndDate);

            // Example: 12345 pulses with a pulse weight of 0.01 give 123.45, rounded to three
            // decimals.
            var volume = MathExtensions.Round(NumberOfPulses * PulseWeight, 3);
            var parameters = new List<ParameterBase>
                                 {
                                     new Numeric(Types.NumberOfPulses,NumberOfPulses,"1.1"),
                                     new Numeric(Types.Volume, volume,null, Units.M3, "1.1")
                                 };

            return new ReadData(readDateTime, ReadTypes.VolumeHistory, parameters, isSureReading);
        }

        protected override byte[] OnEncode(ReadData value)
        {
            // Only the day, the month and the NumberOfPulses parameter are written; the year and
            // the Volume parameter are not stored.
            if (value != null)
            {
                var result = new byte[6];
                result[0] = (byte)(value.ReadDate.Day);
                result[1] = (byte)(value.ReadDate.Month);

                var parameter = value.Parameters.FirstOrDefault(p => p.Type == Types.NumberOfPulses) as Numeric;
                if (parameter == null)
                {
                    throw new Exception(string.Format("cant't find parameter {0}", Types.NumberOfPulses));
                }
                ((int)parameter.Value).GetBytes(4, true, result, 2);

                return result;
            }

            // A null value encodes as day 1, month 1 and zero pulses.
            return new byte[] { 0x01, 0x01, 0x00, 0x00, 0x00, 0x00 };
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // The InvalidReadDate alarm is raised only when the last decode failed the read-date
            // check; otherwise the collection is untouched.
            if (IsReadDateInvalid)
            {
                var leakage = collection.GetOrCreateAlarm(EventTypes.InvalidReadDate);
                leakage.Occurred = true;
                leakage.IsCurrent = true;
            }
        }

        #endregion Methods
    }
}
