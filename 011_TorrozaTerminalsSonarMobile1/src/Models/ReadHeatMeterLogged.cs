/*
 * Turns one logged heat-meter row from the terminal's data set into a read for a measurement
 * point, carrying at most one heat or cooling energy value. The constructor copies the device type
 * and radio number from the point and rejects rows that lack the manufacturer code or software
 * fields. It then picks between the last-month and the selected-date values by the month flag and
 * the requested kind. The chosen value's date becomes MeasurementDate, shifted back a few seconds
 * per case, and its HeatMeterRead entry is the single item in Data when one is found.
 */
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Classes;
using Torroza.Terminals.Android.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Id = Torroza.Assets.Languages.LanguageManager;
using AT;
using AT.Models.Devices;

namespace Torroza.Terminals.SonarMobile1.Models
{
    public class ReadHeatMeterLogged
        : DataRowModelBase<DataSetIS.ReadHeatMeterRow>, IRead
    {
        public AT.Models.Devices.Types DeviceType { get; set; }
        public uint RadioNumber { get; set; }
        public ReadTypes ReadType { get; set; }
        public DateTime MeasurementDate { get; set; }
        public ICollection<IReadData> Data { get; set; }
        public IMeasurementPoint MeasurementPoint { get; set; }
        public bool? SureReading { get; set; }
        public bool? HasAlarmsStandingMeters { get; set; }

        /// <summary>
        /// month chooses the last-month columns over the selected-date ones; heatMeterReadTypes
        /// chooses heat or cooling, and any other value leaves Data empty.
        /// </summary>
        public ReadHeatMeterLogged(DataSetIS.ReadHeatMeterRow readRow, IMeasurementPoint measurementPoint, bool month, HeatMeterReadTypes heatMeterReadTypes)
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

            this.MeasurementPoint = measurementPoint;

            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;

            // Both fields must be present; otherwise the constructor returns early, so ReadType,
            // MeasurementDate and Data keep their defaults and Data stays null.
            if ((!readRow.IsKOD_PRODUCENTANull()) && (!readRow.IsSOFTNull()))
            {
                ReadType = ReadTypes.Logged;
            }
            else
            {
                // do nothing, invalid read for heat meter log
                return;
            }

            // Checked before any date work, since the base month and the fallback dates come from
            // this value.
            if (readRow.IsDATA_ODCZYTUNull())
            {
                throw new ParseRowException(Id.String("AT_NoReadDate"));
            }

            this.MeasurementDate = (DateTime)readRow.DATA_ODCZYTU;

            var data = new List<IReadData>();

            this.SureReading = true;

            var tempDate = Convert.ToDateTime(readRow.DATA_ODCZYTU);
            // Both optional dates are text with a two-digit day, month and year separated by dots;
            // an empty or null field gives null, and any other form makes ParseExact throw
            // FormatException.
            DateTime? selectedDate = readRow.IsDATA_WYBRANA_DATANull() || String.IsNullOrEmpty(readRow.DATA_WYBRANA_DATA) ?
				null : (DateTime?)DateTime.ParseExact(readRow.DATA_WYBRANA_DATA, "dd.MM.yy", CultureInfo.InvariantCulture);
            DateTime? lastMonthDate = readRow.IsDATA_OSTATNI_MIESIACNull() || String.IsNullOrEmpty(readRow.DATA_OSTATNI_MIESIAC) ?
				null : (DateTime?)DateTime.ParseExact(readRow.DATA_OSTATNI_MIESIAC, "dd.MM.yy", CultureInfo.InvariantCulture);

            // Fallback date is the end of the month before the read: a read on the 15th at 10:00
            // gives midnight on the 1st, then 23:59:59 on the last day of the previous month.
            var tempReadDate = new DateTime(tempDate.Year, tempDate.Month, 1);
            var readDate = tempReadDate.AddSeconds(-1);

            // A found last-month or selected date replaces the fallback, with its time of day
            // dropped to midnight.
            if (month)
            {
                readDate = !lastMonthDate.HasValue ? readDate : new DateTime(lastMonthDate.Value.Year, lastMonthDate.Value.Month, lastMonthDate.Value.Day);
            }
            else
            {
                readDate = !selectedDate.HasValue ? readDate : new DateTime(selectedDate.Value.Year, selectedDate.Value.Month, selectedDate.Value.Day);
            }

            if (heatMeterReadTypes == HeatMeterReadTypes.HeatMeasurement)
            {
                // With month set but no last-month energy, the selected-date energy below is still
                // used, with its own date.
                if (month && !readRow.IsENERGIA_OSTATNI_MIESIĄCNull())
                {
                    // Each case takes its own number of seconds off its base. From a day at
                    // midnight, last-month heat lands on 23:59:57 of the day before, selected-date
                    // heat on 23:59:59, last-month cooling on 23:59:56 and selected-date cooling
                    // on 23:59:58.
                    readDate = readDate.AddSeconds(-3);

                    // Energy and volume are converted with the en-US number format, so text values
                    // need a point as the decimal separator; a missing volume stays null.
                    var heatRead = new HeatMeterRead(this)
                    {
                        Energy = Convert.ToDecimal(readRow.ENERGIA_OSTATNI_MIESIĄC, new CultureInfo("en-US")),
                        Volume = readRow.IsOBJETOSC_OSTATNI_MIESIACNull() ? null : (decimal?)Convert.ToDecimal(readRow.OBJETOSC_OSTATNI_MIESIAC, new CultureInfo("en-US")),
                        Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA
                    };
                    if (!readRow.IsNR_MIERNIKANull())
                    {
                        // Set only when the meter number is present, so a missing one leaves
                        // ManufacturerNumber at the object's default.
                        heatRead.ManufacturerNumber = (long?)readRow.NR_MIERNIKA;
                    }
                    heatRead.HeatMeterReadType = HeatMeterReadTypes.HeatMeasurement;
                    data.Add(heatRead);

                    // The read's date becomes the energy's date, replacing DATA_ODCZYTU; if no
                    // energy column matches, MeasurementDate stays the raw read date.
                    MeasurementDate = readDate;
                }
                else if (!readRow.IsENERGIA_WYBRANA_DATANull())
                {
                    // This energy belongs to the selected date, not the last-month one.
                    if (month)
                    {
                        // With month set, readDate holds the last-month date at this point, so it
                        // is rebuilt from the selected date, or from the end of the previous month
                        // if there is none.
                        readDate = !selectedDate.HasValue ? tempReadDate.AddSeconds(-1) : new DateTime(selectedDate.Value.Year, selectedDate.Value.Month, selectedDate.Value.Day);
                    }
                    readDate = readDate.AddSeconds(-1);

                    var heatRead = new HeatMeterRead(this)
                    {
                        Energy = Convert.ToDecimal(readRow.ENERGIA_WYBRANA_DATA, new CultureInfo("en-US")),
                        Volume = readRow.IsOBJETOSC_WYBRANA_DATANull() ? null : (decimal?)Convert.ToDecimal(readRow.OBJETOSC_WYBRANA_DATA, new CultureInfo("en-US")),
                        Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA
                    };
                    if (!readRow.IsNR_MIERNIKANull())
                    {
                        heatRead.ManufacturerNumber = (long?)readRow.NR_MIERNIKA;
                    }
                    heatRead.HeatMeterReadType = HeatMeterReadTypes.HeatMeasurement;
                    data.Add(heatRead);

                    MeasurementDate = readDate;
                }
            }
            else if (heatMeterReadTypes == HeatMeterReadTypes.CoolingMeasurement)
            {
                if (month && !readRow.IsENERGIA_CHLODU_OSTATNI_MIESIACNull())
                {
                    readDate = readDate.AddSeconds(-4);

                    // Cooling values carry no volume, unlike the heat reads above.
                    var coldRead = new HeatMeterRead(this)
                    {
                        Energy = Convert.ToDecimal(readRow.ENERGIA_CHLODU_OSTATNI_MIESIAC, new CultureInfo("en-US")),
                        Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA
                    };
                    if (!readRow.IsNR_MIERNIKANull())
                    {
                        coldRead.ManufacturerNumber = (long?)readRow.NR_MIERNIKA;
                    }
                    coldRead.HeatMeterReadType = HeatMeterReadTypes.CoolingMeasurement;
                    data.Add(coldRead);

                    MeasurementDate = readDate;
                }
                else if (!readRow.IsENERGIA_CHLODU_WYBRANA_DATANull())
                {
                    // This energy belongs to the selected date, not the last-month one.
                    if (month)
                    {
                        readDate = !selectedDate.HasValue ? tempReadDate.AddSeconds(-1) : new DateTime(selectedDate.Value.Year, selectedDate.Value.Month, selectedDate.Value.Day);
                    }
                    readDate = readDate.AddSeconds(-2);

                    var coldRead = new HeatMeterRead(this)
                    {
                        Energy = Convert.ToDecimal(readRow.ENERGIA_CHLODU_WYBRANA_DATA, new CultureInfo("en-US")),
                        Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA
                    };
                    if (!readRow.IsNR_MIERNIKANull())
                    {
                        coldRead.ManufacturerNumber = (long?)readRow.NR_MIERNIKA;
                    }
                    coldRead.HeatMeterReadType = HeatMeterReadTypes.CoolingMeasurement;
                    data.Add(coldRead);

                    MeasurementDate = readDate;
                }
            }

            // Each branch adds at most one entry, so Data holds zero or one read.
            Data = data.ToArray();
        }
    }
}
