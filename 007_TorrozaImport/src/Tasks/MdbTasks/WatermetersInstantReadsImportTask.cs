/*
 * Imports instant water meter reads from the source database table ODCZYTY_WODOMIERZY.
 * GetFilledDataTable fills the table and builds a lookup of measurement points keyed by radio
 * number, so it must run before MigrateRecord. MigrateRecord then uses that lookup to resolve each
 * row's radio number. Each row becomes a new read with meter and diagnostic data, and extra read
 * parameters are added when the read is created. Cleanup drops the lookup, so the next fill
 * rebuilds it from the current objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using AT.Models.Parameters;
using DateTime = System.DateTime;
using Types = AT.Models.Parameters.Types;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using Torroza.Import.DataSets;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Import.Models;
using Torroza.Models.Reads;

// ReSharper disable once CheckNamespace

namespace Torroza.Import.Tasks.MdbTasks
{
    /// <summary>
    ///     Command for importing consumption from INKASENT 2.0 database - table "ODCZYTY_WODOMIERZY"
    /// </summary>
    public class WatermetersInstantReadsImportTask : MdbTaskViewModel
    {
        /// <summary>
        /// Maps radio number to measurement point. It is null until the first GetFilledDataTable
        /// call and is null again after Cleanup.
        /// </summary>
        private Dictionary<UInt32, MeasurementPoint> _measurementPoints;

        public WatermetersInstantReadsImportTask(Settings settings) : base(settings)
        {
        }

        public override string TaskShortName
        {
            get { return "WatermetersInstantReadsImportTask"; }
        }

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            var row = dataRow as Inkasent2PcDataSet.ODCZYTY_WODOMIERZYRow;
            if (row == null) throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            // A row without a radio number cannot be tied to a measurement point, so it is
            // rejected with the read id for reference.
            if (row.IsNR_RADIOWYNull()) throw new MigrateException(rowNumber, LanguageManager.Current.GetString("RadioNumberColumnIsNull"), row.ID_ODCZYTU);
            MeasurementPoint measurementPoint;
            if (_measurementPoints.TryGetValue((UInt32) row.NR_RADIOWY, out measurementPoint) == false)
                throw new MigrateException(rowNumber, string.Format(LanguageManager.Current.GetString("NoMeasurementPointWithRadioNumber"), row.NR_RADIOWY), row.ID_ODCZYTU);

            int? informations = null;
            int? error = null;

            // Negative source values are reinterpreted as unsigned 16-bit. For example, -1 gives
            // (-1 & 32767) | 32768 = 65535, and -32768 gives 0 | 32768 = 32768. Non-negative
            // values pass through unchanged.
            if (row.IsINFORMACJENull() == false)
                informations = row.INFORMACJE < 0 ? (row.INFORMACJE & Int16.MaxValue) | 32768 : row.INFORMACJE;
            if (row.IsBŁĄDNull() == false)
                error = row.BŁĄD < 0 ? (row.BŁĄD & Int16.MaxValue) | 32768 : row.BŁĄD;

            // ReSharper disable once PossibleInvalidOperationException
            int? errorCode = informations == null && error == null ? (int?) null : (informations ?? 0) | (error ?? 0);

            // DeviceDate and DeviceTime both come from CZAS_NAKLADKI. DNI_BATERII is read as whole
            // days of battery work. A merged code of 0 is stored as no error in the diagnostic
            // data.
            var read = AddNewRead(rowNumber, row.ID_ODCZYTU, measurementPoint, row.DATA_ODCZYTU, ReadTypes.Instant, new WaterMeterRead
            {
                Volume = (decimal) row.OBJĘTOŚĆ,
                ReversVolume = row.IsOBJ_WSTECZNANull() ? new decimal?() : (decimal) row.OBJ_WSTECZNA,
                ManufacturerNumber = row.IsNR_MIERNIKANull() ? null : row.NR_MIERNIKA.ToString(CultureInfo.InvariantCulture)
            }, new DiagnosticRead
            {
                Afc = row.IsAFCNull() ? new decimal?() : (decimal) row.AFC,
                Rssi = row.IsRSSINull() ? new Int32?() : row.RSSI,
                DeviceDate = row.IsCZAS_NAKLADKINull() ? new DateTime?() : row.CZAS_NAKLADKI,
                ErrorCode = errorCode == 0 ? new int?() : errorCode,
                BatteryWorkTime = row.IsDNI_BATERIINull() ? new TimeSpan?() : new TimeSpan(row.DNI_BATERII, 0, 0, 0),
                DeviceTime = row.IsCZAS_NAKLADKINull() ? new DateTime?() : row.CZAS_NAKLADKI,
                ManufacturerCode = row.IsKOD_PRODUCENTANull() ? null : row.KOD_PRODUCENTA,
                BatteryVoltage = row.IsU1Null() ? new decimal?() : (decimal) row.U1,
            });

            // AddNewRead can return null. In that case none of the extra fields, meter number or
            // parameters are set.
            if (read != null)
            {
                read.ManufacturerCode = row.IsKOD_PRODUCENTANull() ? null : row.KOD_PRODUCENTA;
                read.SoftwareVersion = row.IsWERSJA_OPROGRAMOWANIANull() ? new Int32?() : row.WERSJA_OPROGRAMOWANIA;
                // Unlike the diagnostic data, the read keeps the merged code even when it is 0.
                read.ErrorCode = errorCode;

                if (row.IsNR_MIERNIKANull() == false)
                    measurementPoint.MeterNumber = row.NR_MIERNIKA.ToString(CultureInfo.InvariantCulture);

                if (!row.IsWERSJA_OPROGRAMOWANIANull())
                    AddReadParameter(read, Types.SoftwareVersion, null, ValueTypes.Numeric, row.WERSJA_OPROGRAMOWANIA.ToString(CultureInfo.InvariantCulture));

                if (!row.IsU1Null())
                    AddReadParameter(read, Types.BatteryVoltage, Units.V, ValueTypes.Numeric, row.U1.ToString(CultureInfo.InvariantCulture));

                if (!row.IsU2Null())
                    AddReadParameter(read, Types.VoltageBeforeFrameSent, Units.V, ValueTypes.Numeric, row.U2.ToString(CultureInfo.InvariantCulture));
            }
        }

        protected override DataTable GetFilledDataTable()
        {
            var adapter = new ODCZYTY_WODOMIERZYTableAdapter {Connection = Settings.SourceDbConnection};
            var table = new Inkasent2PcDataSet.ODCZYTY_WODOMIERZYDataTable();
            adapter.Fill(table);

            // The lookup is built once and reused on later fills until Cleanup. ToDictionary
            // throws if two measurement points share a radio number.
            if (_measurementPoints == null) _measurementPoints = Settings.Objects.MeasurementPoints.OfType<MeasurementPoint>().ToDictionary(e => e.RadioNumber);

            return table;
        }

        /// <summary>
        /// Builds a single-occurrence alarm whose first and last occurrence are both the given
        /// date. A duration or volume of null or 0 is stored as null. The alarm is attached to the
        /// read and also added to the shared alarm collection.
        /// </summary>
        private void AddAlarm(Read read, AT.Models.Events.Types alarmType, DateTime date, int? duration, double? volume)
        {
            var alarm = new AlarmRead
            {
                AlarmType = alarmType,

                Count = 1,
                FirstOcurence = date,
                LastOcurence = date,

                Duration = duration == null || duration.Value == 0 ? (TimeSpan?) null : TimeSpan.FromSeconds(duration.Value),
                Read = read,
                Volume = volume == null || volume.Value == 0 ? (decimal?) null : (decimal) volume.Value,
                IsActive = null,
                IsStored = true
            };

            read.Data.Add(alarm);
            Settings.Objects.AlarmReads.Add(alarm);
        }

        public override void Cleanup()
        {
            base.Cleanup();

            // The lookup is cleared and released so that a later run rebuilds it instead of
            // reusing stale measurement points.
            if (_measurementPoints != null)
            {
                _measurementPoints.Clear();
                _measurementPoints = null;
            }
        }
    }
}
