using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Autofac;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Files.Export.Exports;
using Torroza.Import.Classes;
using Torroza.Import.Imports;
using Torroza.Import.Tasks.AesTasks;
using Torroza.Models.Models.SonarServer;
using Xunit;

namespace Torroza.Tests
{
    public class ImportTests : IDisposable
    {
        private class SonarServer : ISonarServerService
        {
            public event EventHandler LicenseChanged;
            public bool MapAccessGranted { get; set; }
            public string Email => null;
            public bool RemoteTerminalAccessGranted => false;
            public void Authenticate(string email, string password, string appName, bool rememberMe) { }
            public bool GetMapAccess() => MapAccessGranted;
            public bool GetRemoteTerminalAccess() => false;
            public void Initialize() { }
            public void SetCredentials(string userName, string password, bool rememberMe) { }
            public Tuple<string, string, bool> GetCredentials() => null;
        }

        private class TestProgram : Torroza.Models.Program
        {
            public TestProgram(ISonarServerService sonarServer)
            {
                Current = this;
                var builder = new ContainerBuilder();
                builder.RegisterInstance(sonarServer).As<ISonarServerService>();
                Container = builder.Build();
            }
            public override string AssemblyVersion { get; protected set; } = string.Empty;
            public override string FullSemVer { get; protected set; }
        }

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "torroza-import-" + Guid.NewGuid().ToString("N"));
        private readonly List<Model> _models = new List<Model>();

        public ImportTests()
        {
            WpfConverters.Register();
            new TestProgram(new SonarServer());
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            _models.ForEach(e => e.Dispose());
            Directory.Delete(_dir, true);
        }

        private Model NewModel()
        {
            var model = new Model(Path.Combine(_dir, _models.Count.ToString()));
            _models.Add(model);
            return model;
        }

        private string WriteFile(string name, params string[] lines)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllLines(path, lines, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage));
            return path;
        }

        // ImportBase.Run announces each task through Dispatcher.BeginInvoke, which Mono's WindowsBase does not
        // implement: this reads the file and runs the import's own task list as its worker does (LoopTasks).
        private static IObjects Run(ImportBase import)
        {
            var tasks = import.Tasks;
            var settings = tasks[0].Settings;
            settings.Lines.AddRange(File.ReadAllLines(settings.FilePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage)));
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            foreach (var task in tasks)
            {
                task.Run(worker);
                if (task.HasErrors) break;
            }
            return settings.Objects;
        }

        private const string Pc3Header = "Group;Building;Staircase;Local;Owner;RadioNumber;MeterType;Location;MediumKind;Note;DeviceType;DeviceModel;MeterNumber;Name;BuildingComment;StaircaseComment;LocalComment;Route;Latitude;Longitude";

        [Fact]
        public void Pc3CsvImportBuildsTheAddressStructureAndSkipsALineWithAMissingColumn()
        {
            var model = NewModel();
            var file = WriteFile("pc3.csv", Pc3Header,
                "North;B1;S1;L1;Smith;1001;2;1;0;n1;AT-WMBUS-01;Basic;W-1001;;bc;sc;lc;R1;;",
                "North;B1;S1;L2;Jones;1002;2;1;1;n2;AT-WMBUS-01;Basic;W-1002;Kitchen;bc;sc;lc;R1;;",
                "North;B2;S1;L1;Brown;1003;2;1;0;n3;AT-WMBUS-01;Basic");

            var objects = (Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, file, MeasurementPointNameSource.RadioNumber, false, model));
            model.AddModelsSet(objects);

            Assert.Equal(new[] { 4 }, objects.Warnings.Select(e => ((MigrateException)e.Exception).LineNumber));
            var points = model.MeasurementPoint.OrderBy(e => e.RadioNumber).ToList();
            Assert.Equal(new[] { "1001", "Kitchen" }, points.Select(e => e.Name));
            Assert.Equal(new[] { "W-1001", "W-1002" }, points.Select(e => e.MeterNumber));
            Assert.Equal(new[] { (int)MeasuredValue.ColdWaterVolume, (int)MeasuredValue.HotWaterVolume }, points.Select(e => e.MeasuredValue_Id));
            Assert.Equal(new[] { "L1", "L2" }, points.Select(e => e.AddressNode.Name));
            Assert.Equal(new[] { "S1", "B1", "North" }, new[] { points[0].AddressNode.AddressNode2, points[0].AddressNode.AddressNode2.AddressNode2, points[0].AddressNode.AddressNode2.AddressNode2.AddressNode2 }.Select(e => e.Name));
            Assert.Single(model.AddressNode.Where(e => e.Name == "B1"));
            Assert.Equal("R1", model.Route.Single().Name);
        }

        [Fact]
        public void RowsBreakingTheRulesAndDuplicatesInFileOrDatabaseAreReportedNotImported()
        {
            var model = NewModel();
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
            Assert.Equal(new uint[] { 8 }, objects.MeasurementPoints.Select(e => e.RadioNumber));
        }

        [Fact]
        public void Pc2CsvImportReadsTheTwelveColumnFormThePc2ExportWrites()
        {
            var source = NewModel();
            source.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, WriteFile("pc3.csv", Pc3Header, "North;B1;S1;L1;Smith;1001;2;1;1;n1;AT-WMBUS-01;Basic;W;;;;;;;"),
                MeasurementPointNameSource.RadioNumber, false, source)));
            var file = Path.Combine(_dir, "pc2.csv");
            var lines = ExportTests.RunExport(new ExportTorrozaPc2AddressStructure(file, source), file);
            Assert.Equal("North;B1;S1;L1;Smith;1001;2;1;1;n1;AT-WMBUS-01;", lines[1].Substring(0, lines[1].LastIndexOf(';') + 1));

            // The header is the resource text, which this build has no values for (its key is written): the file's
            // check is left out and the header row is turned down as a row.
            var target = NewModel();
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
            target.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, file, MeasurementPointNameSource.RadioNumber, false, target, false)));

            var point = target.MeasurementPoint.Single();
            Assert.Equal(new object[] { "Kitchen", "W-1", 1001, "L1", "lc", "R1" },
                new object[] { point.Name, point.MeterNumber, point.RadioNumber, point.AddressNode.Name, point.AddressNode.Comment, target.Route.Single().Name });
        }

        [Fact]
        public void AesKeyImportUpdatesThePointsAndReportsBadKeysAndDuplicates()
        {
            var model = NewModel();
            model.AddModelsSet((Objects)Run(new ImportPc3FromCsv(ImportTypes.TorrozaPc3Csv, WriteFile("pc3.csv", Pc3Header, "G;B;;;;501;2;1;0;;AT-WMBUS-16-1;Basic;M;;;;;;;"),
                MeasurementPointNameSource.RadioNumber, false, model)));
            var key = string.Join(" ", Enumerable.Range(1, 16).Select(e => e.ToString("X2")));
            var import = new ImportPc2FromCsv(ImportTypes.TorrozaAes, WriteFile("aes.csv", "DeviceType;SerialNumber;AesKey",
                "AT-WMBUS-16-1;501;" + key, "AT-WMBUS-16-1;502;12 AB", "AT-WMBUS-16-1;503;" + key, "AT-WMBUS-16-1;503;" + key));

            var objects = (Torroza.Import.Aes.Objects)Run(import);
            var task = (AesImportTask)import.CsvImportTask;
            foreach (var duplicate in task.Duplicates) objects.AesKeys.Remove(duplicate);
            var updated = objects.AesKeys.Count(e => model.FindAndUpdateMeasurementPoint((int)e.DeviceType, e.RadioNumber, e.AesKey));

            Assert.Equal(1, updated);
            Assert.Equal(Enumerable.Range(1, 16).Select(e => (byte)e), model.MeasurementPoint.Single().AesKey);
            Assert.Equal(new[] { "3;AT-WMBUS-16-1;502;12 AB;IncorrectAes", "4;AT-WMBUS-16-1;503;" + key.Replace(' ', '-') + ";MessageValidationDeviceAlreadyExist",
                "5;AT-WMBUS-16-1;503;" + key + ";MessageValidationDeviceAlreadyExist" }, task.ErrorLines);
        }
    }
}
