/*
 * Turns each row of the monthly water meter reads table into a logged water meter Read for the
 * measurement point matched by radio number. Each read is stamped at the last second of its read
 * day. GetFilledDataTable fills the table and builds the radio-number lookup that MigrateRecord
 * depends on. Cleanup discards the lookup so the next fill rebuilds it. Rows can also update the
 * meter number stored on their measurement point.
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
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Torroza.Import.Tasks.MdbTasks
{
    public class WatermeterLoggedReadsImportTask : MdbTaskViewModel
    {
        //====================================================================================================

        private Dictionary<uint, MeasurementPoint> _measurementPoints;

        //====================================================================================================

        public WatermeterLoggedReadsImportTask(Settings settings) : base(settings)
        { }

        //====================================================================================================

        public override string TaskShortName
        {
            get { return "WatermeterLoggedReadsImportTask"; }
        }

        //====================================================================================================

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            Inkasent2PcDataSet.ODCZYTY_MIESIECZNE_WODOMIERZYRow row = dataRow as Inkasent2PcDataSet.ODCZYTY_MIESIECZNE_WODOMIERZYRow;

            if (row == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("InvalidDataSetRow"));

            MeasurementPoint mp;
            // An unknown radio number stops the row, and the exception carries that radio number
            // as its last argument.
            if (!_measurementPoints.TryGetValue((uint)row.NR_RADIOWY, out mp))
                throw new MigrateException(rowNumber, string.Format(LanguageManager.Current.GetString("NoMeasurementPointWithRadioNumber"), row.NR_RADIOWY), row.NR_RADIOWY);

            // The timestamp comes from ROK, MIESIAC and DZIEŃ_ODCZYTU at 23:59:59: month 3, day 31
            // gives the 31st of month 3 at 23:59:59. A day missing from its month, such as 31 in
            // month 4, makes the DateTime constructor throw ArgumentOutOfRangeException. No source
            // id or diagnostic read is passed, and the returned Read is discarded.
            AddNewRead(rowNumber, null, mp, new DateTime((int)row.ROK, (int)row.MIESIAC, (int)row.DZIEŃ_ODCZYTU, 23, 59, 59), ReadTypes.Logged,
                new WaterMeterRead { Volume = (decimal)row.WARTOŚĆ, ManufacturerNumber = row.IsNR_MIERNIKANull() ? null : row.NR_MIERNIKA.ToString(CultureInfo.InvariantCulture) }, null);

            // MeterNumber on the shared measurement point is overwritten by every row that has
            // NR_MIERNIKA, so when several rows hit one point, the last row migrated wins.
            if (!row.IsNR_MIERNIKANull())
                mp.MeterNumber = row.NR_MIERNIKA.ToString(CultureInfo.InvariantCulture);
        }

        //====================================================================================================

        protected override DataTable GetFilledDataTable()
        {
            ODCZYTY_MIESIECZNE_WODOMIERZYTableAdapter odczyty_miesieczne_wodomierzyTableAdapter =
                new ODCZYTY_MIESIECZNE_WODOMIERZYTableAdapter();

            odczyty_miesieczne_wodomierzyTableAdapter.Connection = Settings.SourceDbConnection;
            Inkasent2PcDataSet.ODCZYTY_MIESIECZNE_WODOMIERZYDataTable result = new Inkasent2PcDataSet.ODCZYTY_MIESIECZNE_WODOMIERZYDataTable();

            odczyty_miesieczne_wodomierzyTableAdapter.Fill(result);

            // Unlike the heat read imports, the lookup is built regardless of
            // Settings.DatabaseVersion; ToDictionary throws ArgumentException on a duplicate
            // RadioNumber.
            if (_measurementPoints == null)
                _measurementPoints = Settings.Objects.MeasurementPoints.OfType<MeasurementPoint>()
                    .ToDictionary(e => e.RadioNumber);

            return result;
        }

        //====================================================================================================

        public override void Cleanup()
        {
            base.Cleanup();

            // Setting the field back to null lets a later GetFilledDataTable rebuild the lookup
            // from the current measurement points.
            if (_measurementPoints != null)
            {
                _measurementPoints.Clear();
                _measurementPoints = null;
            }
        }
    }
}
