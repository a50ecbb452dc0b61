/*
 * Decodes and encodes a 49-byte record of twelve monthly pulse counts. Byte 0 holds the month of
 * the newest reading. Each calendar month then has a fixed 4-byte slot at offset (month − 1) × 4 +
 * 1. Decoding walks back twelve months from the newest reading and returns the readings newest
 * first. Encoding puts each reading into its calendar-month slot and records the latest month in
 * byte 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using AT.Communication.Reads;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using AT.Models.Reads;
using Apt.Utils;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>
    /// Historyczne odczyty miesięczne Plus.
    /// </summary>
    public class VolumeHistoryPlus : AT_Wmbus_08.Registers.VolumeHistory
    {
        public VolumeHistoryPlus(decimal pulseWeight, AT_Wmbus_08.Registers.Clock deviceClock)
            : base(pulseWeight, deviceClock)
        {
        }

        #region Implementation of AtRegisterBase

        /// <summary>
        /// Długość rejestru
        /// </summary>
        public override byte Length
        {
            // 1 month byte + 12 slots × 4 bytes = 49.
            get { return 49; }
        }

        /// <summary>
        /// Czy tylko do odczytu
        /// </summary>
        public override bool IsReadOnly { get { return true; } }

        #endregion

        #region Implementation of VolumeHistory

        /// <summary>
        /// Dekodowanie tablicy bajtów do historycznych odczytów miesięcznych.
        /// </summary>
        /// <param name="data">Ciąg bajtów</param>
        /// <param name="dateTime">Czas</param>
        /// <returns>Odczyty miesięczne</returns>
        protected override ReadData[] InternalDecode(byte[] data, DateTime dateTime, bool isSureReading)
        {
            var month = data[0];
            var readDate = GetReadDate(dateTime, month, 255);
            var nextReadDate = DateTimeExtension.AddMonths(readDate, 1);
            // Only the newest reading's date is checked. IsReadDateInvalid covers the whole
            // record.
            IsReadDateInvalid = !LoggedReadDateValidator.IsValid(dateTime, readDate, nextReadDate);

            var readDatas = new ReadData[12];

            // Readings are ordered by age, but each one is read from its calendar-month slot.
            // Example: if the newest reading is in March, i = 0 reads offset 9 and i = 3, December
            // of the year before, reads offset 45.
            for (var i = 0; i < 12; i++)
            {
                var dataReadDate = DateTimeExtension.AddMonths(readDate, -i);
                var monthIndex = dataReadDate.Month - 1;

                var numberOfPulses = BitConverterExtension.ToInt32(data, 1 + monthIndex * 4, true);
                // Volumes are rounded to three decimals, so 1234 pulses at 0.0001 give 0.123.
                var pulses = (numberOfPulses * PulseWeight).Round(3);

                var parameters = new List<ParameterBase>
                                 {
                                     new Numeric(Types.NumberOfPulses, numberOfPulses, "1.1", null),
                                     new Numeric(Types.Volume, pulses, default(SiPrefixes?), Units.M3, "1.1", null)
                                 };

                readDatas[i] = new ReadData(dataReadDate, ReadTypes.Scheduled, parameters, isSureReading);
            }

            Value = readDatas;
            return readDatas;
        }

        /// <summary>
        /// Kodowanie odczytów miesięcznych do tablicy bajtów.
        /// </summary>
        /// <param name="value">Odczyty miesięczne</param>
        /// <returns>Ciąg bajtów</returns>
        [Pure]
        protected override byte[] OnEncode(ReadData[] value)
        {
            var data = new byte[49];

            if (value != null && value.Length > 0)
            {
                // The array is copied before sorting, so the caller's array keeps its order.
                value = value.ToArray();
                Array.Sort(value, new ReadDataComparer());

                // The loop replaces max with any later date it finds, so byte 0 gets the latest
                // month whatever order the comparer sorts in.
                var max = value[0].ReadDate;

                foreach (var d in value)
                {
                    // Readings from the same calendar month in different years share one slot, and
                    // the last one in sorted order overwrites the others.
                    var startIndex = (d.ReadDate.Month - 1) * 4 + 1;

                    var p = d.Parameters.FirstOrDefault(p1 => p1.Type == Types.NumberOfPulses) as Numeric;
                    if (p == null) throw new Exception(string.Format("cant't find parameter {0}", Types.NumberOfPulses));
                    BitConverterExtension.GetBytes((int) p.Value, 4, true, data, startIndex);

                    if (d.ReadDate.CompareTo(max) > 0) max = d.ReadDate;
                }

                data[0] = (byte) max.Month;
            }
            else
            {
                // Null or empty input gives month 1 with all twelve counts set to zero.
                data[0] = 0x01;
            }

            return data;
        }

        #endregion
    }
}
