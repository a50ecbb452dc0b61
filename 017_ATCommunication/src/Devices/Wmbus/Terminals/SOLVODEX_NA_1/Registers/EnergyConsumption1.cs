/*
 * Decodes the header-and-history record of the monthly energy consumption profile and turns it
 * into reads and instant parameters. OnDecode splits the bytes into header fields and passes the
 * month bytes to DecodeValues, which trims them to the record count and scales each one through
 * CalculateValue. DecodeValues and ToReads are static and internal, so the later history registers
 * reuse them with their own starting read number. Setting Value raises PropertyChanged for
 * observers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Reads;
using AT.Models.Parameters;
using AT.Models.Reads;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// First energy-consumption register (0x70), 16 bytes: record count, current number of
    /// settings (16 bits), number of settings changes, then the twelve newest monthly values,
    /// newest first. Registers 0x71 to 0x7E carry the older months.
    /// </summary>
    public class EnergyConsumption1 : WmbusRegister<Data.EnergyConsumption1>, INotifyPropertyChanged
    {
        internal EnergyConsumption1() { }

        public override Data.EnergyConsumption1 Value
        {
            get { return base.Value; }
            // The base value is stored before the event fires, so handlers that read Value see the
            // new record.
            protected set
            {
                base.Value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Four header bytes plus twelve one-byte monthly values; OnDecode takes the month count as
        /// Length - 4.
        /// </summary>
        public override byte Length { get { return 16; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_VARIABLE_LENGTH; } }
        internal override VariableLengthTypes? VariableLengthType { get { return VariableLengthTypes.LVAR_BINARY_NUMBER_16_32; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        public override byte Number { get { return RegisterCodes.EnergyConsumption1; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
        public override bool IsEnergyProfile { get { return true; } }

        public override Data.EnergyConsumption1 OnDecode(Parameter parameter)
        {
            // The payload arrives as a byte array in DataValue: byte 0 is the record count, bytes
            // 1-2 the settings number, byte 3 the changes count.
            var data = (byte[])parameter.DataValue;
            var value = new Data.EnergyConsumption1
                {
                    Count = data[0],
                    CurrentNumberOfSettings = BitConverterExtension.ToUInt16(data, 1),
                    NumberOfSettingsChanges = data[3]
                };
            // Month bytes start at offset 4 and are reads 0 to 11; a record count of 5 keeps only
            // the first five of them.
            value.Values = DecodeValues(data, 4, Length - 4, 0, value.Count);
            return value;
        }

        /// <summary>
        /// Decodes the monthly values of reads firstReadNumber onwards, stopping at totalReadsCount.
        /// </summary>
        internal static decimal[] DecodeValues(byte[] data, int idx, int length, int firstReadNumber, int totalReadsCount)
        {
            // Clamps the slice so no read at or past totalReadsCount is decoded: with
            // firstReadNumber 12, length 16 and a count of 20, only 8 values are taken.
            if (length + firstReadNumber > totalReadsCount) length = totalReadsCount - firstReadNumber;
            var values = new decimal[length];
            for (int i = 0; i < length; i++)
            {
                values[i] = CalculateValue(data[idx + i]);
            }
            return values;
        }

        /// <summary>
        /// Each raw step is 46603 * 0.01 / 1000 = 0.46603, rounded to 3 decimals.
        /// </summary>
        private static decimal CalculateValue(byte rawValue)
        {
            // Decimal arithmetic keeps the factor exact: a raw value of 10 gives 4.6603 before
            // rounding to three decimals.
            return MathExtensions.Round(46603 * 0.01m * rawValue / 1000, 3);
        }

        /// <summary>
        /// The twelve newest monthly values as reads, dated back month by month from the first of
        /// readDate's month. Null until the register is read.
        /// </summary>
        public ReadData[] GetReads(DateTime readDate, bool isSureReading)
        {
            return Value == null ? null : ToReads(readDate, isSureReading, Value.Values, 0);
        }

        /// <summary>
        /// Value i is read firstReadNumber + i, dated that many months before readDate's month.
        /// </summary>
        internal static ReadData[] ToReads(DateTime readDate, bool isSureReading, decimal[] values, int firstReadNumber)
        {
            // Anchoring to the first of the month drops readDate's day and time, so every read
            // lands on a month start.
            var month = new DateTime(readDate.Year, readDate.Month, 1);
            var reads = new ReadData[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Each read holds one volume parameter with the Mili prefix and M3 unit plus the
                // isSureReading flag; value 0 of the first register is dated in readDate's own
                // month.
                reads[i] = new ReadData(DateTimeExtension.AddMonths(month, -(firstReadNumber + i)), ReadTypes.EnergyConsumption,
                    new List<ParameterBase> { new Numeric(Types.Volume, values[i], SiPrefixes.Mili, Units.M3, "1.1") }) { SureReading = isSureReading };
            }
            return reads;
        }

        protected override byte[] OnEncode(Data.EnergyConsumption1 value)
        {
            throw new NotSupportedException();
        }

        internal override bool HasInstantReadParameters { get { return true; } }

        /// <summary>
        /// Exposes the header fields as three numeric parameters, the current number of settings as
        /// LogID, the record count and the settings-changes count; Value is read directly, so the
        /// register has to be decoded first.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(Types.LogID, Value.CurrentNumberOfSettings),
                new Numeric(Types.RecordsCount_13, Value.Count),
                new Numeric(Types.NumberOfSettingsChanges, Value.NumberOfSettingsChanges),
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check keeps a handler removed
            // between the check and the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
