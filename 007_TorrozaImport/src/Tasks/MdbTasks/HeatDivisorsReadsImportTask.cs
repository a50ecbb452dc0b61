/*
 * Turns each row of the heat divisor reads table in the source database into an instant Read
 * carrying heat divisor and diagnostic data. Each read is attached to the measurement point whose
 * radio number matches the row. GetFilledDataTable fills the table and builds a radio-number
 * lookup of Settings.Objects.MeasurementPoints. MigrateRecord reads that lookup for every row, so
 * it depends on the table having been filled first. Cleanup drops the lookup, and the next fill
 * rebuilds it.
 */
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Import.DataSets;
using Torroza.Import.Models;
using Torroza.Import.Tasks.MdbTasks;
using Torroza.Models.Reads;
using System;
using DateTime = System.DateTime;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using AT.Models.Parameters;
using ParameterTypes = AT.Models.Parameters.Types;
using ParameterValueTypes = AT.Models.Parameters.ValueTypes;
using BillingPeriodType = AT.Models.Reads.BillingPeriodType;

namespace Torroza.Import.Tasks.MdbTasks
{
    public class HeatDivisorsReadsImportTask : MdbTaskViewModel
    {
        //====================================================================================================

        private Dictionary<uint, MeasurementPoint> _measurementPoints;

        //====================================================================================================

        public HeatDivisorsReadsImportTask(Settings settings) : base(settings)
        { }

        //====================================================================================================

        public override string TaskShortName
        {
            get { return "HeatDivisorsReadsImportTask"; }
        }

        //====================================================================================================

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            // A row of any other type fails the as-cast and becomes null, so it is reported as an
            // invalid row rather than raising a cast exception.
            Inkasent2PcDataSet.ODCZYTY_PODZIELNIKOWRow row = dataRow as Inkasent2PcDataSet.ODCZYTY_PODZIELNIKOWRow;

            if (row == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            // The radio number is the only link to a measurement point, so a row without one is
            // rejected, reporting the read's ID_ODCZYTU.
            if (row.IsNR_RADIOWYNull())
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("RadioNumberColumnIsNull"), row.ID_ODCZYTU);

            MeasurementPoint mp;
            // A radio number with no matching measurement point rejects the row; the lookup must
            // already exist here, since it stays null until GetFilledDataTable has run.
            if (!_measurementPoints.TryGetValue((uint)row.NR_RADIOWY, out mp))
                throw new MigrateException(rowNumber, string.Format(LanguageManager.Current.GetString("NoMeasurementPointWithRadioNumber"), row.NR_RADIOWY), row.ID_ODCZYTU);

            // Each nullable source column maps to null rather than zero. Day, month and start date
            // all come from POCZATEK_OKRESU_ROZLICZENIOWEGO, so they are null together.
            // AccountingPeriodType is Year for every row, whatever the source holds.
            Read read = AddNewRead(rowNumber, row.ID_ODCZYTU, mp, row.DATA_ODCZYTU, ReadTypes.Instant,
                new HeatDivisorRead
                {
                    AccountingPeriodDay = row.IsPOCZATEK_OKRESU_ROZLICZENIOWEGONull() ?
                        (byte?)null : (byte)row.POCZATEK_OKRESU_ROZLICZENIOWEGO.Day,
                    AccountingPeriodMonth = row.IsPOCZATEK_OKRESU_ROZLICZENIOWEGONull() ?
                        (byte?)null : (byte)row.POCZATEK_OKRESU_ROZLICZENIOWEGO.Month,
                    AverageCurrentTemperature = row.IsSR_TEMP_OBECNY_OKRESNull() ?
                        (decimal?)null : (decimal)row.SR_TEMP_OBECNY_OKRES,
                    AccountingPeriodStartDate = row.IsPOCZATEK_OKRESU_ROZLICZENIOWEGONull() ?
                        (DateTime?)null : row.POCZATEK_OKRESU_ROZLICZENIOWEGO,
                    Indication = row.IsWSKAZANIA_PODZIELNIKANull() ?
                        (uint?)null : (uint)row.WSKAZANIA_PODZIELNIKA,
                    PreviousAccountingPeriodIndication = row.IsWSKAZANIA_POPRZEDNI_OKRESNull() ?
                        (uint?)null : (uint)row.WSKAZANIA_POPRZEDNI_OKRES,
                    PreviousAccountingAverageTemperature = row.IsSR_TEMP_POPRZEDNI_OKRESNull() ?
                        (decimal?)null : (decimal)row.SR_TEMP_POPRZEDNI_OKRES,
                    SealRemovalDateTime = row.IsDATA_NARUSZENIA_PLOMBYNull() ?
                        (DateTime?)null : row.DATA_NARUSZENIA_PLOMBY,
                    AccountingPeriodType = BillingPeriodType.Year
                },
                new DiagnosticRead
                {
                    Afc = row.IsAFCNull() ? (decimal?)null : (decimal)row.AFC,
                    Rssi = row.IsRSSINull() ? (int?)null : (int)row.RSSI,
                    ManufacturerCode = row.IsKOD_PRODUCENTANull() ? null : row.KOD_PRODUCENTA
                });

            // Meter number and software version each become a read parameter only when present,
            // with Numeric type and invariant-culture formatting so the text does not vary with
            // locale.
            if (!row.IsNR_MIERNIKANull())
                AddReadParameter(read, ParameterTypes.MeasurementDeviceNumber, null, ParameterValueTypes.Numeric,
                    row.NR_MIERNIKA.ToString(CultureInfo.InvariantCulture));

            if (!row.IsWERSJA_OPROGRAMOWANIANull())
                AddReadParameter(read, ParameterTypes.SoftwareVersion, null, ParameterValueTypes.Numeric,
                    row.WERSJA_OPROGRAMOWANIA.ToString(CultureInfo.InvariantCulture));
        }
        //====================================================================================================

        protected override DataTable GetFilledDataTable()
        {
            // Rows are loaded only when Settings.DatabaseVersion equals 5; for any other version
            // nothing is read, no lookup is built and null is returned.
            if (Settings.DatabaseVersion == 5)
            {
                ODCZYTY_PODZIELNIKOWTableAdapter odczyty_podzielnikowTableAdapter =
                    new ODCZYTY_PODZIELNIKOWTableAdapter();

                odczyty_podzielnikowTableAdapter.Connection = Settings.SourceDbConnection;
                Inkasent2PcDataSet.ODCZYTY_PODZIELNIKOWDataTable result =
                    new Inkasent2PcDataSet.ODCZYTY_PODZIELNIKOWDataTable();

                odczyty_podzielnikowTableAdapter.Fill(result);

                // Built only once while the field is null; OfType skips entries that are not
                // MeasurementPoint, and ToDictionary throws ArgumentException if two points share
                // a RadioNumber.
                if (_measurementPoints == null)
                    _measurementPoints = Settings.Objects.MeasurementPoints.OfType<MeasurementPoint>()
                        .ToDictionary(e => e.RadioNumber);

                return result;
            }
            else
                return null;
        }

        //====================================================================================================

        public override void Cleanup()
        {
            base.Cleanup();

            // Clearing and nulling the lookup makes the next GetFilledDataTable rebuild it from
            // the measurement points current at that time.
            if (_measurementPoints != null)
            {
                _measurementPoints.Clear();
                _measurementPoints = null;
            }
        }
    }
}
