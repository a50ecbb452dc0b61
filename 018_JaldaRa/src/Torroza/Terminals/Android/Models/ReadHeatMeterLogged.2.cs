/*
 * Turns a heat meter read row into a logged read with at most one energy value. The value is taken
 * from the end-of-month energy when month is true and that energy is present, and otherwise from
 * the energy at a selected date. The chosen source also sets MeasurementDate, moved back to the
 * last second before the period it belongs to. Rows without manufacturer code or software data
 * yield an object with only the measurement point, device type and radio number set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Classes;

namespace Torroza.Terminals.Android.Models
{
    public class ReadHeatMeterLogged : DataRowModelBase<DataSetIS.ReadHeatMeterRow>, IRead
    {
        /// <summary>
        /// Typ urządzenia pomiarowego
        /// </summary>
        public AT.Models.Devices.Types DeviceType { get; set; }
        /// <summary>
        /// Numer radiowy urządzenia
        /// </summary>
        public uint RadioNumber { get; set; }
        /// <summary>
        /// Rodzaj odczytu
        /// </summary>
        public ReadTypes ReadType { get; set; }
        /// <summary>
        /// Data pomiaru
        /// </summary>
        public DateTime MeasurementDate { get; set; }
        /// <summary>
        /// Dane w odczycie
        /// </summary>
        public ICollection<IReadData> Data { get; set; }
        /// <summary>
        /// Punkt pomiarowy, w którym wykonywany jest odczyt
        /// </summary>
        public IMeasurementPoint MeasurementPoint { get; set; }
        /// <summary>
        /// Czy pomiar wykonany z miernika jest pewny?
        /// </summary>
        public bool? SureReading { get; set; }
        /// <summary>
        /// Czy staty miernika wskazują na błedny odczyt?
        /// </summary>
        public bool? HasAlarmsStandingMeters { get; set; }
        
        /// <summary>
        /// Tworzy nowy obiekt odczytu
        /// </summary>
        /// <param name="readRow">Wiersz zawierający dane odczytu</param>
        /// <param name="measurementPoint">Punkt pomiarowy, w którym wykonywany jest odczyt</param>
        /// <param name="month">Czy użyć odczytu arch sprintu miesiecznego?</param>
        public ReadHeatMeterLogged(DataSetIS.ReadHeatMeterRow readRow, IMeasurementPoint measurementPoint, bool month)
            : base(readRow)
        {
            if (readRow == null)
            {
                throw new ArgumentNullException("readRow");
            }

            if (measurementPoint == null)
            {
                throw new ArgumentNullException("measurementPoint");
            }

            MeasurementPoint = measurementPoint;
            // Device type and radio number are copied from the measurement point, not read from
            // the row.
            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;

            // Both columns must be present for a logged read. Otherwise the constructor returns
            // here, leaving ReadType at its default and Data null.
            if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
            {
                ReadType = ReadTypes.Logged;
            }
            else
            {
                return;
            }

            // A logged read without a reading date cannot be parsed and fails with
            // ParseRowException.
            if (readRow.IsDATA_ODCZYTUNull())
            {
                throw new ParseRowException(Properties.Resources.AT_NoReadDate);
            }

            List<IReadData> readData = new List<IReadData> { };
            // This value is kept as the measurement date when neither energy value is used; in
            // that case Data ends as an empty array.
            MeasurementDate = (DateTime)readRow.DATA_ODCZYTU;
            
            SureReading = true;

            DateTime dataMiesiaca = Convert.ToDateTime(readRow.DATA_ODCZYTU);
            // Gives the last second of the month before the reading: a read on the 15th at 10:00
            // becomes 23:59:59 on the last day of the previous month.
            DateTime dataMiesiacaLast = new DateTime(dataMiesiaca.Year, dataMiesiaca.Month, 1);
            dataMiesiacaLast = dataMiesiacaLast.AddSeconds(-1);

            // When month is true but the monthly energy is null, the selected-date energy is used
            // instead.
            if (month && !readRow.IsENERGIA_OSTATNI_MIESIĄCNull())
            {
                HeatMeterRead read = new HeatMeterRead(this);

                // The en-US culture makes a period the decimal separator when the value is text.
                read.Energy = Convert.ToDecimal(readRow.ENERGIA_OSTATNI_MIESIĄC, new System.Globalization.CultureInfo("en-US"));
                // ManufacturerNumber is left unset when the meter number column is null.
                if (!readRow.IsNR_MIERNIKANull())
                {
                    read.ManufacturerNumber = readRow.NR_MIERNIKA == null ? (long?)null : (long)readRow.NR_MIERNIKA;
                }
                read.HeatMeterReadType = HeatMeterReadTypes.HeatMeasurement;
                                       
                readData.Add(read);
                MeasurementDate = dataMiesiacaLast;
            }
            else if (!readRow.IsENERGIA_WYBRANA_DATANull())
            {                                
                // Expects day.month.two-digit-year text, and any other format makes ParseExact
                // throw FormatException. Subtracting one second then gives the last second of the
                // previous day.
                dataMiesiacaLast = DateTime.ParseExact(readRow.DATA_WYBRANA_DATA, "dd.MM.yy",
                                     System.Globalization.CultureInfo.InvariantCulture);
                dataMiesiacaLast = dataMiesiacaLast.AddSeconds(-1);

                HeatMeterRead read = new HeatMeterRead(this);

                read.Energy = Convert.ToDecimal(readRow.ENERGIA_WYBRANA_DATA, new System.Globalization.CultureInfo("en-US"));
                if (!readRow.IsNR_MIERNIKANull())
                {
                    read.ManufacturerNumber = readRow.NR_MIERNIKA == null ? (long?)null : (long)readRow.NR_MIERNIKA;
                }
                read.HeatMeterReadType = HeatMeterReadTypes.HeatMeasurement;
                                       
                readData.Add(read);
                MeasurementDate = dataMiesiacaLast;
            }


            // Data is assigned only on the logged path, after the optional energy read has been
            // added.
            Data = readData.ToArray();
        }

    }
}
