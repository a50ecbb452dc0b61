/*
 * Imports gas meter reads. GetFilledDataTable fills the source read table and, on first use,
 * builds a lookup of imported measurement points keyed by RadioNumber. MigrateRecord finds each
 * row's point by its radio number, builds a gas meter read and a diagnostic read from the nullable
 * columns, and passes them to AddNewRead. The returned read then receives the meter number and
 * software version as parameters when they are present. The lookup must exist before rows are
 * migrated, and Cleanup drops it so the next run rebuilds it.
 */
using AT.Models.Parameters;
using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Models.Reads;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Torroza.Import.Tasks.MdbTasks
{

        public class GasmetersReadsImportTask : MdbTaskViewModel
        {
            private Dictionary<uint, Models.MeasurementPoint> _measurementPoints;

            public GasmetersReadsImportTask(Settings settings)
                : base(settings) { }

            #region Overrides of MdbTaskViewModel

            public override string TaskShortName
            {
                get { return "GasmetersReadsImportTask"; }
            }

            protected override void MigrateRecord(int rowNumber, DataRow dataRow)
            {
                var row = dataRow as DataSets.Inkasent2PcDataSet.ODCZYTY_GAZOMIERZYRow;

                if (row == null) throw new MigrateException(rowNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidDataSetRow", false));

                #region Walidacja parametrów

                // The radio number is the only link between a read and its measurement point, so a
                // row without one cannot be placed and is rejected.
                if (row.IsNR_RADIOWYNull()) throw new MigrateException(rowNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("RadioNumberColumnIsNull", false), row.ID_ODCZYTU);

                Models.MeasurementPoint measurementPoint;

                // NR_RADIOWY is cast to uint to match the RadioNumber key type; the message is
                // formatted with the radio number that had no match.
                if (!_measurementPoints.TryGetValue((uint)row.NR_RADIOWY, out measurementPoint)) throw new MigrateException(rowNumber, string.Format(Torroza.Assets.Languages.LanguageManager.Current.GetString("NoMeasurementPointWithRadioNumber", false), row.NR_RADIOWY), row.ID_ODCZYTU);

                #endregion

                #region Model odczytu

                // Each null column stays null in the model instead of becoming zero.
                var gasMeterRead = new Models.GasMeterRead
                {
                    Energy = !row.IsENERGIANull() ? (decimal?)row.ENERGIA : null,
                    Volume = !row.IsOBJETOSCNull() ? (decimal?)row.OBJETOSC : null,
                    VolumeCorrected = !row.IsOBJETOSC_SKORYGOWANANull() ? (decimal?)row.OBJETOSC_SKORYGOWANA : null,
                    VolumeTariff1 = !row.IsOBJETOSC_TARYFA_1Null() ? (decimal?)row.OBJETOSC_TARYFA_1: null,
                    VolumeTariff2 = !row.IsOBJETOSC_TARYFA_2Null() ? (decimal?)row.OBJETOSC_TARYFA_2 : null,
                };

                // ZOSTALO_DNI_BATERII counts whole days, so 365 becomes a TimeSpan of 365 days; a
                // null column leaves BatteryTimeLeft null.
                var diagnosticRead = new Models.DiagnosticRead
                {
                    Afc = !row.IsAFCNull() ? (decimal?)row.AFC : null,
                    Rssi = !row.IsRSSINull() ? (int?)row.RSSI : null,
                    BatteryTimeLeft = !row.IsZOSTALO_DNI_BATERIINull() ? (TimeSpan?)new TimeSpan((int)row.ZOSTALO_DNI_BATERII, 0, 0, 0) : (TimeSpan?)null,
                    ManufacturerCode = !row.IsKOD_PRODUCENTANull() ? row.KOD_PRODUCENTA : null
                };

                #endregion

                // An ODCZYT_ZAPAMIETANY value of true gives a Logged read; false or null gives an
                // Instant read.
                var read = AddNewRead(rowNumber, row.ID_ODCZYTU, measurementPoint, row.DATA_ODCZYTU, row.IsODCZYT_ZAPAMIETANYNull() || !row.ODCZYT_ZAPAMIETANY ? ReadTypes.Instant : ReadTypes.Logged, gasMeterRead, diagnosticRead);

                // Both numeric parameters are stored as invariant-culture strings, so the text
                // does not depend on the machine's regional settings.
                if (!row.IsNR_MIERNIKANull()) AddReadParameter(read, Types.MeasurementDeviceNumber, null, ValueTypes.Numeric, row.NR_MIERNIKA.ToString(System.Globalization.CultureInfo.InvariantCulture));

                if (!row.IsWERSJA_OPROGRAMOWANIANull()) AddReadParameter(read, Types.SoftwareVersion, null, ValueTypes.Numeric, row.WERSJA_OPROGRAMOWANIA.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            protected override DataTable GetFilledDataTable()
            {
                var adapter = new ODCZYTY_GAZOMIERZYTableAdapter { Connection = Settings.SourceDbConnection };

                var table = new DataSets.Inkasent2PcDataSet.ODCZYTY_GAZOMIERZYDataTable();

                adapter.Fill(table);

                // The lookup is built only when null, so it reflects the measurement points
                // present at the first fill; ToDictionary requires each RadioNumber to be unique.
                if (_measurementPoints == null) _measurementPoints = Settings.Objects.MeasurementPoints.OfType<Import.Models.MeasurementPoint>().ToDictionary(e => e.RadioNumber);

                return table;
            }

            public override void Cleanup()
            {
                base.Cleanup();

                if (_measurementPoints != null)
                {
                    _measurementPoints.Clear();

                    _measurementPoints = null;
                }
            }

            #endregion
        }
   
}
