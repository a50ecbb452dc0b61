/*
 * Decodes the 5-byte monthly volume record: one month byte followed by a 4-byte pulse count. It
 * dates the reading from the month byte and the reference time, and flags the date as invalid when
 * the validator rejects it. It returns the pulse count and the volume in m3 as a scheduled
 * ReadData. Encoding writes the same layout back from a ReadData.
 */
using System;
using System.Collections.Generic;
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
    /// Miesięczny odczyt wolumenu, wersja Plus.
    /// </summary>
    public class MonthlyVolumePlus : AT_Wmbus_08.Registers.MonthlyVolume
    {
        public MonthlyVolumePlus(decimal pulseWeight, AT_Wmbus_08.Registers.Clock deviceClock)
            : base(pulseWeight, deviceClock)
        {
        }

        protected MonthlyVolumePlus(AT_Wmbus_08.Registers.Clock deviceClock)
            : base(deviceClock)
        {
        }

        #region Overrides of AtRegisterBase<ReadData>

        /// <summary>
        /// długość liczba bajtów liczby impulsów
        /// </summary>
        public override byte Length
        {
            get { return 5; }
        }

        /// <summary>
        /// Czy tylko do odczytu
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Dekodowanie tablicy bajtów do danych logowanych.
        /// </summary>
        /// <param name="data">Ciąg bajtów</param>
        /// <param name="dateTime">Czas</param>
        /// <returns>Dane logowane</returns>
        protected override ReadData InternalDecode(byte[] data, DateTime dateTime, bool isSureReading)
        {
            var month = data[0];
            // The pulse count is kept in NumberOfPulses as well as in the returned parameters, so
            // decoding also changes this object's state.
            NumberOfPulses = BitConverterExtension.ToInt32(data, 1, true);

            var readDate = AT_Wmbus_08.Registers.VolumeHistory.GetReadDate(dateTime, month, 255);
            var nextReadDate = DateTimeExtension.AddMonths(readDate, 1);
            // The reading is treated as covering one month, from readDate up to the same day of
            // the next month, and the validator checks dateTime against that range.
            IsReadDateInvalid = !LoggedReadDateValidator.IsValid(dateTime, readDate, nextReadDate);

            // Example: 1500 pulses with a weight of 0.01 give a volume of 15 m3.
            var pulses = NumberOfPulses*PulseWeight;

            var parameters = new List<ParameterBase>
                             {
                                 new Numeric(Types.NumberOfPulses, NumberOfPulses, "1.1", null),
                                 new Numeric(Types.Volume, pulses, default(SiPrefixes?), Units.M3, "1.1", null)
                             };
            var readData = new ReadData(readDate, ReadTypes.Scheduled, parameters, isSureReading);
            // The decoded reading also becomes the register's Value.
            Value = readData;
            return readData;
        }

        /// <summary>
        /// Kodowanie odczytu logowanego do tablicy bajtów.
        /// </summary>
        /// <param name="value">Dane logowane</param>
        /// <returns>Ciąg bajtów</returns>
        protected override byte[] OnEncode(ReadData value)
        {
            if (value != null)
            {
                var data = new byte[5];
                data[0] = (byte) value.ReadDate.Month;
                // Only the NumberOfPulses parameter is written back. The volume parameter is
                // ignored, and the count is cast to int before it is stored.
                var p = value.Parameters.FirstOrDefault(p1 => p1.Type == Types.NumberOfPulses) as Numeric;
                if (p == null) throw new Exception(string.Format("cant't find parameter {0}", Types.NumberOfPulses));
                BitConverterExtension.GetBytes((int) p.Value, 4, true, data, 1);
                return data;
            }
            // A null value encodes as month 1 with a pulse count of zero.
            return new byte[] { 0x01, 0x00, 0x00, 0x00, 0x00 };
        }

        #endregion
    }
}
