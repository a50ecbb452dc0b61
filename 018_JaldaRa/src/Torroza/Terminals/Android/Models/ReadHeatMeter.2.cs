/*
 * Converts a heat meter row into read records. ReadHeatMeter validates the row, sets the device
 * and timing fields, and fills Data with a HeatMeterRead. Rows with both a manufacturer code and a
 * software value also get a DiagnosticRead. HeatMeterRead is a plain holder of nullable
 * measurements, and fields left null mean the source column was absent. The requested read type
 * selects the heating columns; any other type falls back to the cooling columns and throws when no
 * cooling energy exists. Volume and flow columns are divided by 1000 on the way in, while energy
 * and temperatures are copied unchanged.
 */
namespace Torroza.Terminals.Android.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Torroza.Models.Reads;
    using Torroza.Models.Routes;
    using AT.Models.Devices;

    /// <summary>
    /// Heat meter read data.
    /// </summary>
    public class HeatMeterRead : ReadData, IHeatMeterRead
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets HeatMeterReadType.
        /// </summary>
        public HeatMeterReadTypes? HeatMeterReadType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Volume.
        /// </summary>
        public decimal? Volume { get; set; }

        /// <summary>
        /// Gets or sets Energy.
        /// </summary>
        public decimal? Energy { get; set; }

        /// <summary>
        /// Gets or sets FlowTemperature.
        /// </summary>
        public decimal? FlowTemperature { get; set; }

        /// <summary>
        /// Gets or sets ReturnTemperature.
        /// </summary>
        public decimal? ReturnTemperature { get; set; }

        /// <summary>
        /// Gets or sets Volume1.
        /// </summary>
        public decimal? Volume1 { get; set; }

        /// <summary>
        /// Gets or sets Volume2.
        /// </summary>
        public decimal? Volume2 { get; set; }

        /// <summary>
        /// Gets or sets Flow.
        /// </summary>
        public decimal? Flow { get; set; }

        /// <summary>
        /// ReadHeatMeter does not assign this, so it stays null unless other code sets it.
        /// </summary>
        public long? ClientNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Taken from NR_MIERNIKA when present, in both the heating and the cooling branch.
        /// </summary>
        public long? ManufacturerNumber
        {
            get;
            set;
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HeatMeterRead"/> class.
        /// </summary>
        public HeatMeterRead(IRead read)
            : base(read)
        {
        }

        #endregion
    }

    /// <summary>
    /// Heat meter read.
    /// </summary>
    public class ReadHeatMeter : DataRowModelBase<DataSetIS.ReadHeatMeterRow>, IRead
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets DeviceType.
        /// </summary>
        public AT.Models.Devices.Types DeviceType { get; set; }

        /// <summary>
        /// Gets or sets RadioNumber.
        /// </summary>
        public uint RadioNumber { get; set; }

        /// <summary>
        /// Gets or sets ReadType.
        /// </summary>
        public ReadTypes ReadType { get; set; }

        /// <summary>
        /// Gets or sets MeasurementDate.
        /// </summary>
        public DateTime MeasurementDate { get; set; }

        /// <summary>
        /// Gets or sets Data.
        /// </summary>
        public ICollection<IReadData> Data { get; set; }

        /// <summary>
        /// Gets or sets MeasurementPoint.
        /// </summary>
        public IMeasurementPoint MeasurementPoint { get; set; }

        /// <summary>
        /// Gets or sets SureReading.
        /// </summary>
        public bool? SureReading { get; set; }

        /// <summary>
        /// Gets or sets HasAlarmsStandingMeters.
        /// </summary>
        public bool? HasAlarmsStandingMeters { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadHeatMeter"/> class.
        /// </summary>
        /// <param name="readRow">
        /// The read row.
        /// </param>
        /// <param name="measurementPoint">
        /// The measurement Point.
        /// </param>
        public ReadHeatMeter(DataSetIS.ReadHeatMeterRow readRow, IMeasurementPoint measurementPoint, HeatMeterReadTypes heatMeterReadTypes)
            : base(readRow)
        {
            // A row must have a radio number and a read date. The radio number is checked first so
            // that the missing-date message can include it.
            if (readRow == null)
            {
                throw new ArgumentNullException("readRow");
            }

            if (measurementPoint == null)
            {
                throw new ArgumentNullException("measurementPoint");
            }

            if (readRow.IsNR_RADIOWYNull())
            {
                throw new Classes.ParseRowException(Properties.Resources.AT_NoDeviceRadioNumber);
            }

            if (readRow.IsDATA_ODCZYTUNull())
            {
                throw new Classes.ParseRowException(string.Format(Properties.Resources.AT_NoReadDateForDevice, readRow.NR_RADIOWY));
            }

            MeasurementPoint = measurementPoint;

            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;

            // A manufacturer code plus a software value marks the row as an installation preview,
            // otherwise as a plain installation read. The same pair gates the diagnostic record
            // below.
            if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
            {
                ReadType = ReadTypes.IstallationPreview;
            }
            else
            {
                ReadType = ReadTypes.Installation;
            }

            var measurementDate = readRow.DATA_ODCZYTU;
            // The earlier IsDATA_ODCZYTUNull check guards this cast; measurementDate keeps the raw
            // value for the cooling branch's adjustment.
            MeasurementDate = (DateTime)measurementDate;

            var list = new List<IReadData>();
            SureReading = true;

            // Heating branch: every column is optional, so a row with none of them still yields a
            // HeatMeterRead with only its type set.
            if (heatMeterReadTypes == HeatMeterReadTypes.HeatMeter)
            {
                var heatMeterRead = new HeatMeterRead(this);
                if (!readRow.IsPOMIAR_OBJĘTOŚĆNull())
                {
                    // Volume columns are scaled down by 1000, e.g. a raw 12345 becomes 12.345;
                    // Volume1, Volume2 and Flow follow the same rule. The en-US culture fixes '.'
                    // as the decimal separator.
                    heatMeterRead.Volume = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ, new System.Globalization.CultureInfo("en-US")) / 1000.0M;
                }

                if (!readRow.IsPOMIAR_ENERGIANull())
                {
                    // Energy and both temperatures keep their raw scale.
                    heatMeterRead.Energy = Convert.ToDecimal(readRow.POMIAR_ENERGIA, new System.Globalization.CultureInfo("en-US"));
                }

                if (!readRow.IsTEMPERATURA_ZASILANIANull())
                {
                    heatMeterRead.FlowTemperature = Convert.ToDecimal(readRow.TEMPERATURA_ZASILANIA, new System.Globalization.CultureInfo("en-US"));
                }

                if (!readRow.IsTEMPERATURA_POWROTUNull())
                {
                    heatMeterRead.ReturnTemperature = Convert.ToDecimal(readRow.TEMPERATURA_POWROTU, new System.Globalization.CultureInfo("en-US"));
                }

                if (!readRow.IsPOMIAR_OBJĘTOŚĆ_1Null())
                {
                    heatMeterRead.Volume1 = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_1, new System.Globalization.CultureInfo("en-US")) / 1000.0M;
                }

                if (!readRow.IsPOMIAR_OBJĘTOŚĆ_2Null())
                {
                    heatMeterRead.Volume2 = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_2, new System.Globalization.CultureInfo("en-US")) / 1000.0M;
                }

                if (!readRow.IsPOMIAR_PRZEPŁYWNull())
                {
                    heatMeterRead.Flow = Convert.ToDecimal(readRow.POMIAR_PRZEPŁYW, new System.Globalization.CultureInfo("en-US")) / 1000.0M;
                }

                if (!readRow.IsNR_MIERNIKANull())
                {
                    heatMeterRead.ManufacturerNumber = readRow.NR_MIERNIKA;
                }

                heatMeterRead.HeatMeterReadType = HeatMeterReadTypes.HeatMeter;

                list.Add(heatMeterRead);

                // This repeats the ReadType condition, so only installation-preview rows get a
                // diagnostic record, which is added after the measurement.
                if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
                {
                    var diagnosticRead = new DiagnosticRead(this);

                    if (!readRow.IsAFCNull())
                    {
                        diagnosticRead.Afc = (decimal)readRow.AFC;
                    }

                    if (!readRow.IsRSSINull())
                    {
                        diagnosticRead.Rssi = readRow.RSSI;
                    }

                    if (!readRow.IsKOD_PRODUCENTANull())
                    {
                        diagnosticRead.ManufacturerCode = readRow.KOD_PRODUCENTA;
                    }

                    if (!readRow.IsDNI_BATERIINull())
                    {
                        // Whole battery days become a TimeSpan, e.g. 30 gives a 30-day span.
                        diagnosticRead.BatteryWorkTime = TimeSpan.FromDays(readRow.DNI_BATERII.Value);
                    }

                    // An alarm value takes precedence; the error code column is used only when no
                    // alarm is present.
                    if (!readRow.IsALARMYNull())
                    {
                        diagnosticRead.ErrorCode = (int)readRow.ALARMY;
                    }
                    else if (!readRow.IsKOD_BLEDUNull())
                    {
                        diagnosticRead.ErrorCode = readRow.KOD_BLEDU;
                    }

                    if (!readRow.IsNAPIĘCIE_BATERIINull())
                    {
                        diagnosticRead.BatteryVoltage = Convert.ToDecimal(readRow.NAPIĘCIE_BATERII, new System.Globalization.CultureInfo("en-US"));
                    }

                    list.Add(diagnosticRead);
                }
            }
            else if (!readRow.IsPOMIAR_ENERGIA_CHLODUNull())
            {
                // Cooling branch: it runs for any requested type other than HeatMeter, as long as
                // cooling energy is present. It reuses the same temperature, partial volume and
                // flow columns as the heating branch.
                var heatMeterRead = new HeatMeterRead(this);
                if (!readRow.IsPOMIAR_OBJETOSC_CHLODUNull())
                {
                    heatMeterRead.Volume = Convert.ToDecimal(readRow.POMIAR_OBJETOSC_CHLODU, new System.Globalization.CultureInfo("en-US")) / 1000.0M;
                }
                // Needs no null check, because the branch condition already required cooling
                // energy; unlike the heating branch, Energy is always set here.
                heatMeterRead.Energy = Convert.ToDecimal(readRow.POMIAR_ENERGIA_CHLODU, new System.Globalization.CultureInfo("en-US"));
                if (!readRow.IsTEMPERATURA_ZASILANIANull())
                {
                    heatMeterRead.FlowTemperature = Convert.ToDecimal(readRow.TEMPERATURA_ZASILANIA, new System.Globalization.CultureInfo("en-US"));
                }

                if (!readRow.IsTEMPERATURA_POWROTUNull())
                {
                    heatMeterRead.ReturnTemperature = Convert.ToDecimal(readRow.TEMPERATURA_POWROTU, new System.Globalization.CultureInfo("en-US"));
                }

                if (!readRow.IsPOMIAR_OBJĘTOŚĆ_1Null())
                {
                    heatMeterRead.Volume1 = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_1, new System.Globalization.CultureInfo("en-US")) / 1000.0M;
                }

                if (!readRow.IsPOMIAR_OBJĘTOŚĆ_2Null())
                {
                    heatMeterRead.Volume2 = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_2, new System.Globalization.CultureInfo("en-US")) / 1000.0M;
                }

                if (!readRow.IsPOMIAR_PRZEPŁYWNull())
                {
                    heatMeterRead.Flow = Convert.ToDecimal(readRow.POMIAR_PRZEPŁYW, new System.Globalization.CultureInfo("en-US")) / 1000.0M;
                }

                if (!readRow.IsNR_MIERNIKANull())
                {
                    heatMeterRead.ManufacturerNumber = (long)readRow.NR_MIERNIKA;
                }

                // Records from this branch are tagged ThermoGun whatever type the caller passed.
                heatMeterRead.HeatMeterReadType = HeatMeterReadTypes.ThermoGun;

                list.Add(heatMeterRead);

                // The read time moves one second later, so this MeasurementDate differs from that
                // of a heating read built from the same row.
                MeasurementDate = measurementDate.Value.AddSeconds(1);
            }
            else
            {
                // Reached when a non-heating type is requested and the row has no cooling energy;
                // nothing is stored.
                throw new Exception("no HeatMeterReadType");
            }

            // Data holds one or two records: the HeatMeterRead, plus the DiagnosticRead in the
            // heating branch for preview rows.
            Data = list.ToArray();
        }

        #endregion
    }
}
