/*
 * Tests the import paths: CSV files in the PC3 and PC2 forms, AES key CSVs, and the tasks of the
 * Access database migration. Each test builds one or more Models in subfolders of its own
 * temporary folder, and the constructor installs a container whose ISonarServerService refuses
 * every access. Run calls an import's worker body directly on the test thread and returns the
 * first task's objects, which AddModelsSet then writes into a model. The Access tasks are
 * subclassed so they read rows the test puts into typed DataTables. Several tests compare the
 * warnings and error lines, which report the file line or table row together with the reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Autofac;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Files.Export.Exports;
using Torroza.Import.Classes;
using Torroza.Import.DataSets;
using Torroza.Import.Imports;
using Torroza.Import.Tasks;
using Torroza.Import.Tasks.MdbTasks;
using Torroza.Import.Tasks.AesTasks;
using Torroza.Models.Models.SonarServer;
using Xunit;
using Types = AT.Models.Devices.Types;

namespace Torroza.Tests
{
    [Collection("Settings")]
    public class ImportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "torroza-import-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every model created is kept so Dispose can dispose it before the folder is deleted.
        /// </summary>
        private readonly List<Model> _models = new List<Model>();

        public ImportTests()
        {
            // Imports that ask the licence service get refusals.
            DesktopProgram.Use(b => b.RegisterInstance(new RefusingSonarServer()).As<ISonarServerService>());
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _models.ForEach(e => e.Dispose());
            Directory.Delete(_dir, true);
        }

        private Model NewModel()
        {
            // The subfolder is named by the count before adding, so the models go into 0, 1 and so
            // on.
            var model = new Model(Path.Combine(_dir, _models.Count.ToString()));
            _models.Add(model);
            return model;
        }

        private string WriteFile(string name, params string[] lines)
        {
            var path = Path.Combine(_dir, name);
            // Lines are encoded with the ANSI code page of the UI culture rather than UTF-8.
            File.WriteAllLines(path, lines, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage));
            return path;
        }

        // The import's own worker body (ImportBase.Run starts it on a BackgroundWorker): it reads the file and loops
        // over the import's tasks.
        private static IObjects Run(ImportBase import)
        {
            // The worker body is private, so it is reached by reflection with a null sender.
            // Exceptions it throws arrive wrapped in TargetInvocationException.
            typeof(ImportBase).GetMethod("WorkerDoWork", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(import, new object[] { null, new DoWorkEventArgs(null) });
            // Only the first task's objects are returned.
            return import.Tasks[0].Settings.Objects;
        }

        /// <summary>
        /// Twenty columns. The rows below are read against this order.
        /// </summary>
        private const string Pc3Header = "Group;Building;Staircase;Local;Owner;RadioNumber;MeterType;Location;MediumKind;Note;DeviceType;DeviceModel;MeterNumber;Name;BuildingComment;StaircaseComment;LocalComment;Route;Latitude;Longitude";

        [Fact]
        public void Pc3CsvImportBuildsTheAddressStructureAndSkipsALineWithAMissingColumn()
        {
            var model = NewModel();
            var file = WriteFile("pc3.csv", Pc3Header,
                "North;B1;S1;L1;Smith;1001;2;1;0;n1;AT-WMBUS-01;Basic;W-1001;;bc;sc;lc;R1;;",
                "North;B1;S1;L2;Jones;1002;2;1;1;n2;AT-WMBUS-01;Basic;W-1002;Kitchen;bc;sc;lc;R1;;",
                "North;B2;S1;L1;Brown;1003;2;1;0;n3;AT-WMBUS-01;Basic");

            // With RadioNumber as the name source, an empty Name column falls back to the radio
            // number. That is why the first point is called "1001" and the second "Kitchen".
            var objects = (Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, file, MeasurementPointNameSource.RadioNumber, false, model));
            model.AddModelsSet(objects);

            Assert.Equal(new[] { 4 }, objects.Warnings.Select(e => ((MigrateException)e.Exception).LineNumber));
            var points = model.MeasurementPoint.OrderBy(e => e.RadioNumber).ToList();
            Assert.Equal(new[] { "1001", "Kitchen" }, points.Select(e => e.Name));
            Assert.Equal(new[] { "W-1001", "W-1002" }, points.Select(e => e.MeterNumber));
            // MediumKind 0 gives cold water and 1 gives hot water.
            Assert.Equal(new[] { (int)MeasuredValue.ColdWaterVolume, (int)MeasuredValue.HotWaterVolume }, points.Select(e => e.MeasuredValue_Id));
            Assert.Equal(new[] { "L1", "L2" }, points.Select(e => e.AddressNode.Name));
            // AddressNode2 is the parent: local, staircase, building, group.
            Assert.Equal(new[] { "S1", "B1", "North" }, new[] { points[0].AddressNode.AddressNode2, points[0].AddressNode.AddressNode2.AddressNode2, points[0].AddressNode.AddressNode2.AddressNode2.AddressNode2 }.Select(e => e.Name));
            // The two rows in building B1 share a single node.
            Assert.Single(model.AddressNode.Where(e => e.Name == "B1"));
            // Both rows name R1, so only one route is created.
            Assert.Equal("R1", model.Route.Single().Name);
        }

        [Fact]
        public void EachBuildingIsPutOnceOnTheRouteItsRowsName()
        {
            var model = NewModel();
            var file = WriteFile("pc3.csv", Pc3Header,
                "G;B1;;L1;;1001;2;1;0;;AT-WMBUS-01;Basic;M;;;;;R1;;",
                "G;B1;;L2;;1002;2;1;0;;AT-WMBUS-01;Basic;M;;;;;R1;;",
                "G;B2;;L1;;1003;2;1;0;;AT-WMBUS-01;Basic;M;;;;;R1;;");

            model.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, file, MeasurementPointNameSource.RadioNumber, false, model)));

            // B1's two rows give one route entry. Order numbers 1 and 2 follow the buildings'
            // first appearance in the file.
            Assert.Equal(new[] { "B1 1", "B2 2" }, model.AddressNodeRoute.ToList().OrderBy(e => e.OrderNumer).Select(e => e.AddressNode.Name + " " + e.OrderNumer));
        }

        [Fact]
        public void RowsBreakingTheRulesAndDuplicatesInFileOrDatabaseAreReportedNotImported()
        {
            var model = NewModel();
            // File a imports radio 7 first, so the row with radio 7 in file b meets a duplicate
            // already in the database.
            model.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, WriteFile("a.csv", Pc3Header, "G;B;;;;7;2;1;0;;AT-WMBUS-01;Basic;M;;;;;;;"),
                MeasurementPointNameSource.RadioNumber, false, model)));
            var file = WriteFile("b.csv", Pc3Header,
                ";B;;;;8;2;1;0;;AT-WMBUS-01;Basic;M;;;;;;;",
                "G;B;;;;8;9;1;0;;AT-WMBUS-01;Basic;M;;;;;;;",
                "G;B;;;;8;0;1;0;;AT-WMBUS-01;Basic;M;;;;;;;",
                "G;B;;;;8;2;1;0;;AT-WMBUS-01;Basic;M;;;;;;;",
                "G;B;;;;8;2;1;0;;AT-WMBUS-01;Basic;M;;;;;;;",
                "G;B;;;;7;2;1;0;;AT-WMBUS-01;Basic;M;;;;;;;");

            var objects = (Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, file, MeasurementPointNameSource.RadioNumber, false, model));

            Assert.Equal(new[] { "2 GroupColumnIsNull", "3 InvalidMeterType", "4 InvalidDeviceType", "6 DeviceWithRadioNumberExists", "7 DeviceWithRadioNumberExistsInDataBase" },
                objects.Warnings.Select(e => ((MigrateException)e.Exception).LineNumber + " " + e.Exception.Message));
            // Radio 8 is imported once, and only from its first row.
            Assert.Equal(new uint[] { 8 }, objects.MeasurementPoints.Select(e => e.RadioNumber));
        }

        [Fact]
        public void Pc2CsvImportReadsTheTwelveColumnFormThePc2ExportWrites()
        {
            var source = NewModel();
            source.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, WriteFile("pc3.csv", Pc3Header, "North;B1;S1;L1;Smith;1001;2;1;1;n1;AT-WMBUS-01;Basic;W;;;;;;;"),
                MeasurementPointNameSource.RadioNumber, false, source)));
            var file = Path.Combine(_dir, "pc2.csv");
            // The data line is compared only up to its last ';', so its final column is not
            // checked.
            var lines = ExportTests.RunExport(new ExportTorrozaPc2AddressStructure(file, source), file);
            Assert.Equal("North;B1;S1;L1;Smith;1001;2;1;1;n1;AT-WMBUS-01;", lines[1].Substring(0, lines[1].LastIndexOf(';') + 1));

            // The header is the resource text, which this build has no values for (its key is written): the file's
            // check is left out and the header row is turned down as a row.
            var target = NewModel();
            // With Note as the name source, the point is named "n1". The PC2 form brings no meter
            // number back, so MeterNumber is null.
            target.AddModelsSet((Objects)Run(new ImportPc2FromCsv(ImportTypes.TorrozaPc2Csv, file, MeasurementPointNameSource.Note, false, target, false)));

            var point = target.MeasurementPoint.Single();
            Assert.Equal(new object[] { "n1", 1001, (int)MeasuredValue.HotWaterVolume, null, "L1", "Smith" },
                new object[] { point.Name, point.RadioNumber, point.MeasuredValue_Id, point.MeterNumber, point.AddressNode.Name, point.AddressNode.Owner });
        }

        [Fact]
        public void Pc3ExportIsReadBackByThePc3Import()
        {
            var source = NewModel();
            source.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, WriteFile("pc3.csv", Pc3Header,
                "North;B1;S1;L1;Smith;1001;2;1;0;n1;AT-WMBUS-01;Basic;W-1;Kitchen;bc;sc;lc;R1;;"), MeasurementPointNameSource.RadioNumber, false, source)));
            var file = Path.Combine(_dir, "export.csv");
            ExportTests.RunExport(new ExportTorrozaPc3AddressStructure(file, source), file);

            var target = NewModel();
            // Reads the exported file back into a separate model, so nothing is shared with the
            // source model.
            target.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, file, MeasurementPointNameSource.RadioNumber, false, target, false)));

            var point = target.MeasurementPoint.Single();
            // The name, meter number, radio, local, local comment and route all survive the round
            // trip.
            Assert.Equal(new object[] { "Kitchen", "W-1", 1001, "L1", "lc", "R1" },
                new object[] { point.Name, point.MeterNumber, point.RadioNumber, point.AddressNode.Name, point.AddressNode.Comment, target.Route.Single().Name });
        }

        [Fact]
        public void AesKeyImportUpdatesThePointsAndReportsBadKeysAndDuplicates()
        {
            var model = NewModel();
            model.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, WriteFile("pc3.csv", Pc3Header, "G;B;;;;501;2;1;0;;AT-WMBUS-16-1;Basic;M;;;;;;;"),
                MeasurementPointNameSource.RadioNumber, false, model)));
            // The key as text: sixteen two-digit hex bytes, 01 to 10, separated by spaces.
            var key = string.Join(" ", Enumerable.Range(1, 16).Select(e => e.ToString("X2")));
            // Radio 501 has a valid key, 502 has a two-byte key, and 503 appears twice. Only 501
            // exists in the model.
            var import = new ImportPc2FromCsv(ImportTypes.TorrozaAes, WriteFile("aes.csv", "DeviceType;SerialNumber;AesKey",
                "AT-WMBUS-16-1;501;" + key, "AT-WMBUS-16-1;502;12 AB", "AT-WMBUS-16-1;503;" + key, "AT-WMBUS-16-1;503;" + key));

            var objects = (Torroza.Import.Aes.Objects)Run(import);
            var task = (AesImportTask)import.CsvImportTask;
            // The caller removes the duplicates from AesKeys before updating, so neither row for
            // radio 503 reaches the model.
            foreach (var duplicate in task.Duplicates) objects.AesKeys.Remove(duplicate);
            // FindAndUpdateMeasurementPoint returns true only when a point of that type and radio
            // exists. Here that is radio 501 alone, which gives 1.
            var updated = objects.AesKeys.Count(e => model.FindAndUpdateMeasurementPoint((int)e.DeviceType, e.RadioNumber, e.AesKey));

            Assert.Equal(1, updated);
            Assert.Equal(Enumerable.Range(1, 16).Select(e => (byte)e), model.MeasurementPoint.Single().AesKey);
            // Each error line holds the file line, the row's fields and a reason. Both occurrences
            // of the duplicate are reported: the earlier with its key written with hyphens, the
            // later as it appears in the file.
            Assert.Equal(new[] { "3;AT-WMBUS-16-1;502;12 AB;IncorrectAes", "4;AT-WMBUS-16-1;503;" + key.Replace(' ', '-') + ";MessageValidationDeviceAlreadyExist",
                "5;AT-WMBUS-16-1;503;" + key + ";MessageValidationDeviceAlreadyExist" }, task.ErrorLines);
        }

        // The tasks of the Access migration, each reading the rows the test put in its table (no Jet here).
        private class Routes : RoutesImportTask { public DataTable Rows; public Routes(Settings s) : base(s) { } protected override DataTable GetFilledDataTable() { base.GetFilledDataTable(); return Rows; } }
        /// <summary>
        /// Each override still calls the base method, then returns the test's Rows in place of its
        /// table.
        /// </summary>
        private class Cooperatives : CooperativesImportTask { public DataTable Rows; public Cooperatives(Settings s) : base(s) { } protected override DataTable GetFilledDataTable() { base.GetFilledDataTable(); return Rows; } }
        private class Buildings : BuildingsImportTask { public DataTable Rows; public Buildings(Settings s) : base(s) { } protected override DataTable GetFilledDataTable() { base.GetFilledDataTable(); return Rows; } }
        private class Locals : LocalsImportTask { public DataTable Rows; public Locals(Settings s) : base(s) { } protected override DataTable GetFilledDataTable() { base.GetFilledDataTable(); return Rows; } }
        private class BuildingsLists : BuildingsListsImportTask { public DataTable Rows; public BuildingsLists(Settings s) : base(s) { } protected override DataTable GetFilledDataTable() { base.GetFilledDataTable(); return Rows; } }
        private class Devices : DevicesImportTask { public DataTable Rows; public Devices(Settings s) : base(s) { } protected override DataTable GetFilledDataTable() { base.GetFilledDataTable(); return Rows; } }
        private class WaterReads : WatermetersInstantReadsImportTask { public DataTable Rows; public WaterReads(Settings s) : base(s) { } protected override DataTable GetFilledDataTable() { base.GetFilledDataTable(); return Rows; } }

        /// <summary>
        /// Adds each array as one row in column order and returns the same typed table for the
        /// task's Rows.
        /// </summary>
        private static T Table<T>(T table, params object[][] rows) where T : DataTable
        {
            foreach (var row in rows) table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void MdbTasksTurnTheRowsOfRoutesBuildingsDevicesAndReadsIntoTheModelsSetTheDatabaseTakes()
        {
            // Every device type and model setting is the same Basic AtWmbus01, so the device type
            // chosen for a row doesn't affect the result.
            var settings = new Settings(ImportTypes.TorrozaPc2Mdb, "pc2.mdb", MeasurementPointNameSource.RadioNumber, false, Types.AtWmbus01, Types.AtWmbus01, Types.AtWmbus01, Types.AtWmbus01,
                AT.Models.Devices.Models.AtWmbus01.Basic, AT.Models.Devices.Models.AtWmbus01.Basic, AT.Models.Devices.Models.AtWmbus01.Basic, AT.Models.Devices.Models.AtWmbus01.Basic);
            // DBNull stands for an empty column in the typed tables.
            var n = DBNull.Value;
            // The order matters. Buildings must exist before building lists refer to them, and
            // devices before reads, because the later tasks look up what the earlier ones put into
            // settings.Objects.
            var tasks = new TaskBase[]
            {
                new Routes(settings) { Rows = Table(new Inkasent2PcDataSet.TrasyDataTable(), new object[] { 1, "R1" }) },
                new Cooperatives(settings) { Rows = Table(new Inkasent2PcDataSet.SpółdzielnieDataTable(), new object[] { 1, "Coop" }) },
                new Buildings(settings) { Rows = Table(new Inkasent2PcDataSet.BudynkiDataTable(), new object[] { 10, 1, "B1", "corner" }) },
                new Locals(settings) { Rows = Table(new Inkasent2PcDataSet.LokaleDataTable(), new object[] { 100, 10, n, "7", null, "Smith" }) },
                new BuildingsLists(settings) { Rows = Table(new Inkasent2PcDataSet.Lista_budynkówDataTable(), new object[] { 1, 10, 1, 3 }, new object[] { 2, 99, 1, 4 }) },
                new Devices(settings) { Rows = Table(new Inkasent2PcDataSet.UrządzeniaDataTable(), new object[] { 1000, n, n, 100, 4242, 2, 1, 1, false, "bath" }, new object[] { 1001, 10, n, n, 4243, 9, 0, 1, false, n }) },
                new WaterReads(settings) { Rows = Table(new Inkasent2PcDataSet.ODCZYTY_WODOMIERZYDataTable(),
                    new object[] { 5, 4242, new DateTime(2020, 5, 1), 12.5, n, (short)1, (short)-32768, n, -70, n, 300, 3.6, n, "APT", 77, 3 },
                    new object[] { 6, 9999, new DateTime(2020, 5, 1), 1.0, n, n, n, n, n, n, n, n, n, n, n, n }) }
            };
            // The tasks run one after another on the test thread with this worker passed in, and
            // its DoWork is never started.
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            foreach (var task in tasks) task.Run(worker);
            var objects = settings.Objects;

            // Each error names the second row of its table: a building list row pointing at
            // building 99, device 1001 with meter type 9, and a read for radio 9999, which no
            // device has.
            Assert.Equal(new[] { "#2 (Id:2) - InvalidBuildingId", "#2 (Id:1001) - InvalidMeterType", "#2 (Id:6) - NoMeasurementPointWithRadioNumber" }, tasks.SelectMany(t => t.Errors).Select(e => e.ToString()));
            var model = NewModel();
            model.AddModelsSet(objects);
            var point = model.MeasurementPoint.Single();
            // Meter number "77" appears only in the read row, so the read task is what writes it
            // onto the point.
            Assert.Equal(new object[] { "4242", (int)MeasuredValue.HotWaterVolume, "77", "7", "Smith", "B1", "Coop" },
                new object[] { point.Name, point.MeasuredValue_Id, point.MeterNumber, point.AddressNode.Name, point.AddressNode.Owner, point.AddressNode.AddressNode2.Name, point.AddressNode.AddressNode2.AddressNode2.Name });
            Assert.Equal("R1", model.AddressNodeRoute.Select(e => e.Route.Name).Single());
            var read = model.Read.Single();
            // The error column's -32768 is the 16-bit pattern 0x8000, and together with flag 1 it
            // gives 0x8001.
            Assert.Equal(new object[] { 12.5m, new DateTime(2020, 5, 1), 0x8001 }, new object[] { read.WaterMeterRead.Volume, read.MeasurementDate, read.DiagnosticRead.ErrorCode });
        }

        /// <summary>
        /// The same settings as above, with the name source chosen by the caller.
        /// </summary>
        private static Settings MdbSettings(MeasurementPointNameSource source) => new Settings(ImportTypes.TorrozaPc2Mdb, "pc2.mdb", source, false, Types.AtWmbus01, Types.AtWmbus01, Types.AtWmbus01,
            Types.AtWmbus01, AT.Models.Devices.Models.AtWmbus01.Basic, AT.Models.Devices.Models.AtWmbus01.Basic, AT.Models.Devices.Models.AtWmbus01.Basic, AT.Models.Devices.Models.AtWmbus01.Basic);

        private static void RunTasks(params TaskBase[] tasks)
        {
            // Each task gets a new worker and runs on the test thread.
            foreach (var task in tasks) task.Run(new BackgroundWorker { WorkerReportsProgress = true });
        }

        [Fact]
        public void DevicesNamedByTheNoteAreTakenAlsoWithoutARadioNumber()
        {
            var settings = MdbSettings(MeasurementPointNameSource.Note);
            var n = DBNull.Value;
            // The second device has no radio number, yet with Note as the name source both devices
            // are taken and named by their notes.
            var devices = new Devices(settings) { Rows = Table(new Inkasent2PcDataSet.UrządzeniaDataTable(),
                new object[] { 1000, n, n, n, 4242, 2, 1, 1, false, "bath" }, new object[] { 1001, n, n, n, n, 2, 1, 1, false, "hall" }) };
            RunTasks(devices);

            Assert.Empty(devices.Errors);
            Assert.Equal(new[] { "bath", "hall" }, settings.Objects.MeasurementPoints.Select(e => e.Name));
        }

        [Fact]
        public void AWaterReadWithFlagsButNoErrorColumnKeepsTheFlagsAsItsErrorCode()
        {
            var settings = MdbSettings(MeasurementPointNameSource.RadioNumber);
            var n = DBNull.Value;
            RunTasks(new Devices(settings) { Rows = Table(new Inkasent2PcDataSet.UrządzeniaDataTable(), new object[] { 1000, n, n, n, 4242, 2, 1, 1, false, n }) },
                new WaterReads(settings) { Rows = Table(new Inkasent2PcDataSet.ODCZYTY_WODOMIERZYDataTable(),
                    new object[] { 5, 4242, new DateTime(2020, 5, 1), 12.5, n, (short)1, n, n, n, n, n, n, n, n, n, n }) });

            // With no error column the code is the flag value alone, 1.
            Assert.Equal(1, ((Objects)settings.Objects).DiagnosticReads.Single().ErrorCode);
        }

        [Fact]
        public void ARejectedDoubledReadLeavesNoDiagnosticData()
        {
            var settings = MdbSettings(MeasurementPointNameSource.RadioNumber);
            var n = DBNull.Value;
            // Two reads for the same radio and date: only one of them is kept.
            RunTasks(new Devices(settings) { Rows = Table(new Inkasent2PcDataSet.UrządzeniaDataTable(), new object[] { 1000, n, n, n, 4242, 2, 1, 1, false, n }) },
                new WaterReads(settings) { Rows = Table(new Inkasent2PcDataSet.ODCZYTY_WODOMIERZYDataTable(),
                    new object[] { 5, 4242, new DateTime(2020, 5, 1), 12.5, n, n, n, n, n, n, n, n, n, n, n, n },
                    new object[] { 6, 4242, new DateTime(2020, 5, 1), 13.5, n, n, n, n, n, n, n, n, n, n, n, n }) });

            var objects = (Objects)settings.Objects;
            // The single diagnostic read belongs to the kept read, so the rejected one leaves no
            // diagnostic entry behind.
            Assert.Equal(objects.Reads.Single(), objects.DiagnosticReads.Single().Read);
        }
    }
}
