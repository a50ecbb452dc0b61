/*
 * Decodes register 112, the head of a monthly consumption history: a 16-byte block with a record
 * count, two settings counters and the 12 most recent monthly values. Decoding needs a reference
 * date, taken from the DateTimeProvider given as notifier or, failing that, from a date supplied
 * through DecodeManually. The static Decode turns raw bytes into dated ReadData entries, one month
 * back per byte, and EnergyConsumptionX reuses it for later blocks. Setting Value raises
 * PropertyChanged.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using Apt.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AT.Models.Parameters;
using BaseTypes = AT.Models.Parameters.Types;
using AT.Models.Reads;
using AT.Communication.Reads;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class EnergyConsumption1 : WmbusRegisterDependent<Data.EnergyConsumption1>, INotifyPropertyChanged
    {
        /// <summary>
        /// Fallback reference date set by DecodeManually; used only when the device clock has no
        /// value.
        /// </summary>
        private DateTime? _readDateTime;

        /// <summary>
        /// The constructor passes the provider to the base, and this cast relies on it being the
        /// first notifier.
        /// </summary>
        internal DateTimeProvider DeviceDateTimeProvider { get { return (DateTimeProvider)Notifiers[0]; } }

        public override IRegister[] IsDependentOnAny
        {
            get { return DeviceDateTimeProvider.Registers; }
        }

        internal EnergyConsumption1(DateTimeProvider deviceDateTimeProvider)
            : base(deviceDateTimeProvider)
        {
        }

        public override Data.EnergyConsumption1 Value
        {
            get
            {
                return base.Value;
            }
            protected set
            {
                base.Value = value;
                OnPropertyChanged("Value");
            }
        }

        public override byte Length
        {
            get { return 16; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
        }

        internal override VariableLengthTypes? VariableLengthType
        {
            get { return VariableLengthTypes.LVAR_BINARY_NUMBER_16_32; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override byte Number
        {
            get { return 112; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        public override bool IsAvailableInT1Mode
        {
            get { return true; }
        }

        public override Data.EnergyConsumption1 OnDecode(Parameter parameter)
        {
            // A device clock value wins and marks the reads as sure; a manually supplied date is
            // the fallback and marks them as not sure; with neither, decoding throws.
            if (DeviceDateTimeProvider.DateAndTime.HasValue) return InternalDecode(parameter, DeviceDateTimeProvider.DateAndTime.Value, true);
            if (_readDateTime.HasValue) return InternalDecode(parameter, _readDateTime.Value, false);

            throw new Exception("Date time is needed");
        }

        internal void DecodeManually(DateTime readDateTime)
        {
            _readDateTime = readDateTime;
            // Stores the date before re-decoding the current Parameter so the fallback branch of
            // OnDecode can use it.
            Decode(Parameter);
        }

        protected virtual Data.EnergyConsumption1 InternalDecode(Parameter parameter, DateTime deviceDateTime, bool isSureReading)
        {
            Data.EnergyConsumption1 value = new Data.EnergyConsumption1();

            var data = (byte[])parameter.DataValue;

            // Layout: byte 0 is the record count, bytes 1-2 the current settings number, byte 3
            // the settings-change count, and bytes 4-15 the first 12 monthly values (Length - 4),
            // starting at read 0.
            value.Count = data[0];
            value.CurrentNumberOfSettings = BitConverterExtension.ToUInt16(data, 1);
            value.NumberOfSettingsChanges = data[3];

            value.Values = Decode(deviceDateTime, isSureReading, data, 4, Length - 4, 0, value.Count);

            return value;
        }

        internal static ReadData[] Decode(DateTime deviceDateTime, bool isSureReading, byte[] data, int idx, int length, int firstReadNumber, int totalReadsCount)
        {
            // Truncates the reference to day 1 of its month, so every read date falls on a month
            // start.
            deviceDateTime = new DateTime(deviceDateTime.Year, deviceDateTime.Month, 1);

            // Clamps the run to records that exist: with 5 records, first read 0 and 12 bytes,
            // only 5 entries are made; with 0 records the result is empty.
            if (length + firstReadNumber > totalReadsCount) length = totalReadsCount - firstReadNumber;

            ReadData[] rds = new ReadData[length];

            for (int i = 0; i < length; i++)
            {
                // Read k is dated k months before the reference month, so read 0 is that month and
                // read 2 two months earlier.
                DateTime readDate = DateTimeExtension.AddMonths(deviceDateTime, -(firstReadNumber + i));
                decimal value = CalculateValue(data[idx + i]);

                rds[i] = new ReadData(readDate, ReadTypes.EnergyConsumption, new List<ParameterBase>() { new Numeric(BaseTypes.Volume, value, SiPrefixes.Mili, Units.M3, "1.1") }) { SureReading = isSureReading };
            }

            return rds;
        }

        private static decimal CalculateValue(byte rawValue)
        {
            // Each raw unit is worth 46603 * 0.01 / 1000 = 0.46603, rounded to 3 decimals; a raw
            // 10 gives 4.6603, stored as 4.660.
            return MathExtensions.Round(46603 * 0.01m * rawValue / 1000, 3);
        }

        protected override byte[] OnEncode(Data.EnergyConsumption1 value)
        {
            throw new NotSupportedException();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        internal override bool HasInstantReadParameters { get { return true; } }

        /// <summary>
        /// Reports only the header counters of the last decoded Value, not the monthly reads.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(BaseTypes.LogID, Value.CurrentNumberOfSettings),
                new Numeric(BaseTypes.RecordsCount_13, Value.Count),
                new Numeric(BaseTypes.NumberOfSettingsChanges, Value.NumberOfSettingsChanges),
            };
        }
    }
}
