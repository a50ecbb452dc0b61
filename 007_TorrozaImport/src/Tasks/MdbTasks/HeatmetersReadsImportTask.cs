/*
 * Turns each row of the heat meter reads table into an instant Read with heat meter and diagnostic
 * data, attached to the measurement point matched by radio number. GetFilledDataTable fills the
 * table and builds the radio-number lookup that MigrateRecord needs for every row. Device,
 * software and factory numbers from the row are stored as read parameters. Cleanup discards the
 * lookup so a later fill rebuilds it.
 */
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Import.DataSets;
using Torroza.Import.Models;
using Torroza.Import.Tasks.MdbTasks;
using Torroza.Models.Reads;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using AT.Models.Parameters;
using ParameterTypes = AT.Models.Parameters.Types;
using ParameterValueTypes = AT.Models.Parameters.ValueTypes;

namespace Torroza.Import.Tasks.MdbTasks
{
    public class HeatmetersReadsImportTask : MdbTaskViewModel
    {
        //====================================================================================================

        private Dictionary<uint, MeasurementPoint> _measurementPoints;

        //====================================================================================================

        public HeatmetersReadsImportTask(Settings settings) : base(settings)
        { }

        //====================================================================================================

        public override string TaskShortName
        {
            get { return "HeatmetersReadsImportTask"; }
        }

        //====================================================================================================

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            // Rows of another type become null through the as-cast and are reported as invalid.
            Inkasent2PcDataSet.ODCZYTY_CIEPLOMIERZYRow row = dataRow as Inkasent2PcDataSet.ODCZYTY_CIEPLOMIERZYRow;

            if (row == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            // Without a radio number the read cannot be linked to a measurement point, so the row
            // is rejected with its ID_ODCZYTU.
            if (row.IsNR_RADIOWYNull())
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("RadioNumberColumnIsNull"), row.ID_ODCZYTU);

            MeasurementPoint mp;
            // An unknown radio number rejects the row; the lookup must already exist, as it is
            // null until GetFilledDataTable runs.
            if (!_measurementPoints.TryGetValue((uint)row.NR_RADIOWY, out mp))
                throw new MigrateException(rowNumber, string.Format(LanguageManager.Current.GetString("NoMeasurementPointWithRadioNumber"), row.NR_RADIOWY), row.ID_ODCZYTU);

            // Each reading maps to a nullable property that is null when its column is null.
            // Unlike the heat divisor import, the diagnostic part also carries battery voltage
            // from NAPIECIE_BATERII.
            Read read = AddNewRead(rowNumber, row.ID_ODCZYTU, mp, row.DATA_ODCZYTU, ReadTypes.Instant,
                new HeatMeterRead
                {
                    Energy = row.IsENERGIANull() ? (decimal?)null : (decimal)row.ENERGIA,
                    Flow = row.IsPRZEPLYWNull() ? (decimal?)null : (decimal)row.PRZEPLYW,
                    FlowTemperature = row.IsTZNull() ? (decimal?)null : (decimal)row.TZ,
                    ReturnTemperature = row.IsTPNull() ? (decimal?)null : (decimal)row.TP,
                    Volume = row.IsOBJETOSCNull() ? (decimal?)null : (decimal)row.OBJETOSC,
                    Volume1 = row.IsOBJ_1Null() ? (decimal?)null : (decimal)row.OBJ_1,
                    Volume2 = row.IsOBJ_2Null() ? (decimal?)null : (decimal)row.OBJ_2
                },
                new DiagnosticRead
                {
                    Afc = row.IsAFCNull() ? (decimal?)null : (decimal)row.AFC,
                    Rssi = row.IsRSSINull() ? (int?)null : (int)row.RSSI,
                    BatteryVoltage = row.IsNAPIECIE_BATERIINull() ? (decimal?)null : (decimal)row.NAPIECIE_BATERII,
                    ManufacturerCode = row.IsKOD_PRODUCENTANull() ? null : row.KOD_PRODUCENTA
                });

            // Each parameter is added only when its column is non-null, formatted with the
            // invariant culture.
            if (!row.IsNR_MIERNIKANull())
                AddReadParameter(read, ParameterTypes.MeasurementDeviceNumber, null, ParameterValueTypes.Numeric,
                    row.NR_MIERNIKA.ToString(CultureInfo.InvariantCulture));

            // The software version is stored with the Alphanumeric value type, while the measurement
            // device and factory numbers use Numeric.
            if (!row.IsWERSJA_OPROGRAMOWANIANull())
                AddReadParameter(read, ParameterTypes.SoftwareVersion, null, ParameterValueTypes.Alphanumeric,
                    row.WERSJA_OPROGRAMOWANIA.ToString(CultureInfo.InvariantCulture));

            if (!row.IsNR_FABRYCZNYNull())
                AddReadParameter(read, ParameterTypes.MeterFabricalNumber, null, ParameterValueTypes.Numeric,
                    row.NR_FABRYCZNY.ToString(CultureInfo.InvariantCulture));
        }

        //====================================================================================================

        protected override DataTable GetFilledDataTable()
        {
            // Only Settings.DatabaseVersion equal to 5 loads rows; any other version returns null
            // without filling the table or building the lookup.
            if (Settings.DatabaseVersion == 5)
            {
                ODCZYTY_CIEPLOMIERZYTableAdapter odczyty_cieplomierzyTableAdapter =
                    new ODCZYTY_CIEPLOMIERZYTableAdapter();

                odczyty_cieplomierzyTableAdapter.Connection = Settings.SourceDbConnection;
                Inkasent2PcDataSet.ODCZYTY_CIEPLOMIERZYDataTable result =
                    new Inkasent2PcDataSet.ODCZYTY_CIEPLOMIERZYDataTable();

                odczyty_cieplomierzyTableAdapter.Fill(result);

                // OfType skips entries that are not MeasurementPoint; ToDictionary throws
                // ArgumentException if two points share a RadioNumber.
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

            // Dropping the lookup forces the next GetFilledDataTable to rebuild it from the
            // current measurement points.
            if (_measurementPoints != null)
            {
                _measurementPoints.Clear();
                _measurementPoints = null;
            }
        }
    }
}
