using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.IO;
using System.Linq;
using AT.Models.Devices;
using Torroza.Database.Local;
using Torroza.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Xunit;
using Read = Torroza.Database.Local.Read;

namespace Torroza.Tests
{
    public class DatabaseTests : IDisposable
    {
        private class Node : IAddressNode
        {
            public string Name { get; set; }
            public IAddressNode Parent { get; set; }
            public ICollection<IAddressNode> Childrens { get; set; } = new List<IAddressNode>();
            public AddressNodeTypes Type { get; set; }
            public ICollection<IMeasurementPoint> MeasurementPoints { get; set; } = new List<IMeasurementPoint>();
            public string Comment { get; set; }
            public string Owner { get; set; }
            public ICollection<IRouteAddressNode> RouteAddressNode { get; set; } = new List<IRouteAddressNode>();
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
        }

        private class Point : IMeasurementPoint
        {
            public Types Type { get; set; } = Types.AtWmbus01;
            public Enum Model { get; set; } = AT.Models.Devices.Models.AtWmbus01.Basic;
            public uint RadioNumber { get; set; }
            public byte[] AesKey { get; set; }
            public string Name { get; set; }
            public MeasuredValue MeasuredValue { get; set; } = MeasuredValue.ColdWaterVolume;
            public string MeterNumber { get; set; }
            public IAddressNode AddressNode { get; set; }
            public LocationTypes Location { get; set; }
            public bool MainMeter { get; set; }
            public IMeasurementPoint MainMeasurementPoint { get; set; }
            public string Comments { get; set; }
            public ICollection<IRead> Reads { get; set; } = new List<IRead>();
            public decimal? Latitude { get; set; }
            public decimal? Longitude { get; set; }
        }

        private class WaterRead : IRead, IWaterMeterRead
        {
            public ReadTypes ReadType { get; set; } = ReadTypes.Instant;
            public DateTime MeasurementDate { get; set; }
            public ICollection<IReadData> Data { get; set; }
            public IMeasurementPoint MeasurementPoint { get; set; }
            public bool? SureReading { get; set; }
            public bool? HasAlarmsStandingMeters { get; set; }
            public decimal? Volume { get; set; }
            public decimal? ReversVolume { get; set; }
            public string ManufacturerNumber { get; set; }
            IRead IReadData.Read { get => this; set { } }
        }

        private class RouteModel : IRoute
        {
            public string Name { get; set; }
            public ICollection<IRouteAddressNode> Buildings { get; set; } = new List<IRouteAddressNode>();
        }

        private class RouteNode : IRouteAddressNode
        {
            public IRoute Route { get; set; }
            public IAddressNode AddressNode { get; set; }
            public int OrderNumer { get; set; }
        }

        private class Collection<T> : List<T>, IModelsCollection<T>
        {
            public Collection(IEnumerable<T> items) : base(items) { }
            public event NotifyCollectionChangedEventHandler CollectionChanged;
            void IModelsCollection<T>.Remove(T element) => Remove(element);
            public void Dispose() { }
        }

        private class ModelsSet : IModelsSet
        {
            public IEnumerable<IPinDeviceType> PinDeviceTypeCollection { get; set; }
            public IEnumerable<IRoute> RouteCollection { get; set; }
            public IEnumerable<IMeasurementPoint> MeasurementPointCollection { get; set; }
            public IEnumerable<IAddressNode> AddressNodeCollection { get; set; }
            public IEnumerable<IRouteAddressNode> RouteAddressNodeCollection { get; set; }
            public IEnumerable<IRead> ReadCollection { get; set; }
            public IEnumerable<IPinDeviceType> PinDeviceType => PinDeviceTypeCollection;
            public void Dispose() { }
        }

        // The program sets Program.Current; settings read it (an empty version: nothing is saved).
        private class TestProgram : Torroza.Models.Program
        {
            public TestProgram() { Current = this; }
            public override string AssemblyVersion { get; protected set; } = string.Empty;
            public override string FullSemVer { get; protected set; }
        }

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "torroza-db-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        private static WaterRead NewRead(Point point, DateTime date, decimal volume)
        {
            var read = new WaterRead { MeasurementPoint = point, MeasurementDate = date, Volume = volume };
            read.Data = new List<IReadData> { read };
            return read;
        }

        [Fact]
        public void NewDatabaseKeepsNodesPointsAndReadsAfterSaveAndReopen()
        {
            var file = Path.Combine(_dir, "data.sdf");
            var building = new Node { Name = "5", Type = AddressNodeTypes.Building, Parent = new Node { Name = "Main", Type = AddressNodeTypes.Street } };
            var point = new Point { Name = "WM1", RadioNumber = 1234, AddressNode = building };
            var model = new Model(_dir);
            {
                model.AddAddressNode(building);
                model.AddMeasurementPoint(point);
                model.AddRead(NewRead(point, new DateTime(2024, 1, 1), 10.5m));
                model.AddRead(NewRead(point, new DateTime(2024, 2, 1), 12.25m));
                model.SaveAs(file, false);
                Assert.Throws<Exception>(() => model.SaveAs(file, false));
                model.Dispose();
            }

            Assert.Equal(new System.Version(2, 0, 5), Model.GetDatabaseVersion(file));
            model = new Model(_dir, file);
            {
                var stored = model.MeasurementPoint.Single(e => e.RadioNumber == 1234);
                Assert.Equal("Main", stored.AddressNode.AddressNode2.Name);
                Assert.Equal(new[] { 10.5m, 12.25m }, stored.Read.OrderBy(e => e.MeasurementDate).Select(e => e.WaterMeterRead.Volume.Value));
                Assert.Equal(ReadTypes.Instant, ((IRead)stored.Read.First()).ReadType);
                Assert.Throws<InvalidDataException>(() => model.AddRead(NewRead(point, new DateTime(2024, 1, 1), 1m)));
                model.Dispose();
            }
        }
    
        [Fact]
        public void AddModelsSetWritesTheWholeSetAndReportsProgress()
        {
            var street = new Node { Name = "Main", Type = AddressNodeTypes.Street };
            var buildings = Enumerable.Range(1, 3).Select(i => new Node { Name = i.ToString(), Type = AddressNodeTypes.Building, Parent = street }).ToList();
            var points = buildings.Select((b, i) => new Point { Name = "WM" + i, RadioNumber = (uint)(100 + i), AddressNode = b, AesKey = new byte[16] }).ToList();
            var route = new RouteModel { Name = "R1" };
            var routeNodes = buildings.Select((b, i) => new RouteNode { Route = route, AddressNode = b, OrderNumer = i }).ToList();
            var reads = points.SelectMany(p => new[] { NewRead(p, new DateTime(2024, 1, 1), 1m), NewRead(p, new DateTime(2024, 1, 2), 2m) }).ToList();
            var set = new ModelsSet
            {
                AddressNodeCollection = new Collection<IAddressNode>(new[] { street }.Concat(buildings)),
                MeasurementPointCollection = new Collection<IMeasurementPoint>(points),
                RouteCollection = new Collection<IRoute>(new[] { route }),
                RouteAddressNodeCollection = new Collection<IRouteAddressNode>(routeNodes),
                ReadCollection = new Collection<IRead>(reads),
            };
            var model = new Model(_dir);
            var progress = new List<Dictionary<Enum, decimal>>();
            model.Progress += (sender, p) => progress.Add(p.ProgressStatus);

            model.AddModelsSet(set);

            Assert.Equal(4, model.AddressNode.Count());
            Assert.Equal(3, model.MeasurementPoint.Count(e => e.AddressNode.AddressNode2.Name == "Main"));
            Assert.Equal(new[] { 0, 1, 2 }, model.Route.Single().AddressNodeRoute.OrderBy(e => e.OrderNumer).Select(e => e.OrderNumer));
            Assert.Equal(6, model.WaterMeterRead.Count());
            Assert.Contains(progress, p => p.TryGetValue(Progress.Collections.Read, out var v) && v == 100m);
            Assert.Contains(progress, p => p.TryGetValue(Progress.Collections.AddressNode, out var v) && v == 100m);
            model.Dispose();
        }
    
        [Fact]
        public void AddressStructureRoutesAndAesKeysAreEdited()
        {
            var streetA = new Node { Name = "A", Type = AddressNodeTypes.Street };
            var streetB = new Node { Name = "B", Type = AddressNodeTypes.Street };
            var building = new Node { Name = "1", Type = AddressNodeTypes.Building, Parent = streetA };
            var point = new Point { Name = "WM", RadioNumber = 7, AddressNode = building };
            var route = new RouteModel { Name = "R" };
            var model = new Model(_dir);
            model.AddAddressNode(building);
            model.AddAddressNode(streetB);
            model.AddMeasurementPoint(point);
            model.AddRoute(route);

            model.AddAddressNodeRoute(new RouteNode { Route = route, AddressNode = building, OrderNumer = 3 });
            model.MoveAddressNode(building, streetB);
            building.Parent = streetB;
            point.Name = "WM-2";
            model.ModifyMeasurementPoint(point, newRadionumber: 8);
            var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();

            Assert.True(model.FindAndUpdateMeasurementPoint((int)Types.AtWmbus01, 8, key));
            Assert.False(model.FindAndUpdateMeasurementPoint((int)Types.AtWmbus01, 7, key));
            var stored = model.MeasurementPoint.Single();
            Assert.Equal(new object[] { "WM-2", 8, "B", 3 }, new object[] { stored.Name, stored.RadioNumber, stored.AddressNode.AddressNode2.Name, model.AddressNodeRoute.Single().OrderNumber });
            Assert.Equal(key, model.MeasurementPoint.Single().AesKey);
            Assert.Equal("B", model.AddressNodeChildren.Single(e => e.AddressNode1.Name == "1").AddressNode.Name);

            point.RadioNumber = 8;
            model.RemoveMeasurementPoint(point);
            model.RemoveAddressNodeRoute(new RouteNode { Route = route, AddressNode = building, OrderNumer = 3 });
            model.RemoveAddressNode(building);
            Assert.Empty(model.MeasurementPoint);
            Assert.Equal(new[] { "A", "B" }, model.AddressNode.Select(e => e.Name).OrderBy(e => e));
            model.Dispose();
        }
    
        [Fact]
        public void ReadsPanelViewsReturnTheReadsPutIn()
        {
            var building = new Node { Name = "1", Type = AddressNodeTypes.Building };
            var model = new Model(_dir);
            model.AddAddressNode(building);
            var point = model.AddMeasurementPoint(new Point { Name = "P", RadioNumber = 9, AddressNode = building });
            var date = new DateTime(2024, 3, 1);
            new TestProgram();
            var alarmType = AT.Models.Events.Types.MagneticField;
            Torroza.Assets.Settings.SettingsManager.Current.AvailableAlarms = new[] { alarmType };
            Read NewEntity(int day) => new Read { Id = Guid.NewGuid(), MeasurementDate = date.AddDays(day), SystemDate = date, ReadType_Id = (int)ReadTypes.Logged, MeasurementPoint_Id = point.Id };
            var reads = Enumerable.Range(0, 5).Select(NewEntity).ToList();
            reads[0].WaterMeterRead = new WaterMeterRead { Volume = 1.5m, ManufacturerNumber = "W1" };
            reads[1].HeatMeterRead = new HeatMeterRead { Energy = 2.5m, ClientNumber = 42 };
            reads[2].GasMeterRead = new GasMeterRead { Volume = 3.5m, VolumeTariff2 = 0.5m };
            reads[3].HeatDivisorRead.Add(new HeatDivisorRead { AccountingPeriodType_Id = 1, Indication = 77, AverageCurrentTemperature = 21.5m });
            reads[4].DiagnosticRead = new DiagnosticRead { Rssi = -70, BatteryTimeLeft = 3600, ManufacturerCode = "ATM" };
            reads[0].AlarmRead.Add(new AlarmRead { Id = Guid.NewGuid(), AlarmType_Id = (int)alarmType, Count = 2, Duration = 90, IsActive = true });
            reads.ForEach(e => model.Read.Add(e));
            model.SaveChanges();

            Assert.Equal(new object[] { 1.5m, "W1", "P" }, model.GetViewWaterMeterReads().AsEnumerable().Select(e => new object[] { e.Volume, e.WatermeterNumber, e.MeasurementPointName }).Single());
            Assert.Equal(new object[] { 2.5m, 42L }, model.GetViewHeatMeterReads().AsEnumerable().Select(e => new object[] { e.Energy, e.ClientNumber }).Single());
            Assert.Equal(new object[] { 3.5m, 0.5m }, model.GetViewGasMeterReads().AsEnumerable().Select(e => new object[] { e.Volume, e.VolumeTariff2 }).Single());
            var divisor = model.GetViewHeatDivisorReads().Single();
            Assert.Equal(new object[] { 77, 21.5, date.AddDays(3) }, new object[] { divisor.Indication, divisor.AverageCurrentTemperature, divisor.MeasuredDate });
            Assert.Equal(new object[] { -70, 3600L, "ATM" }, model.GetViewDiagnosticReads().AsEnumerable().Select(e => new object[] { e.Rssi, e.BatterySecondLeft, e.ManufacturerCode }).Single());
            var alarm = model.GetViewAlarmReads().Single();
            Assert.Equal(new object[] { alarmType, 2, reads[0].Id }, new object[] { alarm.AlarmType, alarm.Count, alarm.Id });
            model.Dispose();
        }
    
        [Fact]
        public void StandingWaterMeterAlarmsAreGeneratedThenCleared()
        {
            var building = new Node { Name = "1", Type = AddressNodeTypes.Building };
            var standing = new Point { Name = "S", RadioNumber = 1, AddressNode = building };
            var moving = new Point { Name = "M", RadioNumber = 2, AddressNode = building };
            var model = new Model(_dir);
            model.AddAddressNode(building);
            model.AddMeasurementPoint(standing);
            model.AddMeasurementPoint(moving);
            var day = new DateTime(2024, 1, 1);
            model.AddRead(NewRead(standing, day, 10m));
            model.AddRead(NewRead(standing, day.AddDays(30), 10.002m));
            model.AddRead(NewRead(moving, day, 10m));
            model.AddRead(NewRead(moving, day.AddDays(30), 11m));
            model.AddRead(NewRead(moving, day.AddDays(31), 11m));
            var settings = new Torroza.Assets.Settings.Models.AlarmsStandingWaterMetersSettings { IsGenerateAlarm = true, IsInstantRead = true, DiffDays = 20, DiffVolume = 0.003m };

            model.GenerateStandingWaterMetersAlarms(settings);

            var flagged = model.Read.AsNoTracking().Where(e => e.HasAlarmsStandingMeters == true).ToList();
            Assert.Equal(new[] { "S" }, flagged.Select(e => model.MeasurementPoint.Find(e.MeasurementPoint_Id).Name));
            Assert.Equal(day.AddDays(30), flagged.Single().MeasurementDate);
            model.ClearStandingWaterMetersAlarms();
            Assert.DoesNotContain(model.Read.AsNoTracking(), e => e.HasAlarmsStandingMeters == true);
            model.Dispose();
        }
    
        [Fact]
        public void WaterBalanceOfAMainMeterIsCalculatedAndWrittenAsPdf()
        {
            new TestProgram();
            var building = new Node { Name = "1", Type = AddressNodeTypes.Building, Parent = new Node { Name = "Main", Type = AddressNodeTypes.Street } };
            var main = new Point { Name = "M", RadioNumber = 1, AddressNode = building, MainMeter = true };
            var subs = new[] { new Point { Name = "S1", RadioNumber = 2, AddressNode = building }, new Point { Name = "S2", RadioNumber = 3, AddressNode = building } };
            var model = new Model(_dir);
            model.AddAddressNode(building);
            foreach (var point in subs.Prepend(main)) model.AddMeasurementPoint(point);
            model.AssignMainMeasurementPoint(subs, main);
            DateTime from = new DateTime(2024, 1, 1), to = new DateTime(2024, 1, 31);
            foreach (var (point, first, last) in new[] { (main, 100m, 130m), (subs[0], 10m, 20m), (subs[1], 5m, 20m) })
            {
                model.AddRead(NewRead(point, from.AddDays(1), first));
                model.AddRead(NewRead(point, to, last));
                model.AddRead(NewRead(point, from.AddDays(10), 0m));
            }
            var points = model.MeasurementPoint.ToList();
            var reads = model.Read.ToList();
            var readTypes = new List<ReadTypes> { ReadTypes.Instant };

            var usages = Torroza.Database.Usage.Usages.Calculate(points, reads, readTypes, from, to, 10m, 10m);
            var report = new Torroza.Database.Reports.WaterBilance("Balance", points, reads, readTypes, from, to);
            report.Serve();

            Assert.Equal(new decimal?[] { 30m, 10m, 15m }, new[] { "M", "S1", "S2" }.Select(n => usages.Single(e => e.MeasurementPoint.Name == n).Usage));
            Assert.Equal(2, points.Count(e => e.MeasurementPoint2?.Name == "M"));
            Assert.StartsWith("%PDF-", System.Text.Encoding.ASCII.GetString(report.PdfResultFile, 0, 5));
            using (var xlsx = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(new MemoryStream(report.XlsxResultFile), false))
            {
                var values = xlsx.WorkbookPart.WorksheetParts.Select(e => e.Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.CellValue>().Select(v => v.Text).ToList()).ToList();
                Assert.Equal(2, values.Count);
                Assert.Equal(new[] { "2", "30", "25", "5" }, values[0].Take(4));
            }
            Assert.Empty(Torroza.Database.Usage.Usages.Calculate(points, reads, new List<ReadTypes> { ReadTypes.Logged }, from, to, 10m, 10m).Where(e => e.Usage != null));
            model.Dispose();
        }
    
        [Fact]
        public void UpdateKeepsACurrentFileAndVersionsOfOtherFiles()
        {
            var file = Path.Combine(_dir, "current.sdf");
            var model = new Model(_dir);
            model.SaveAs(file, false);
            model.Dispose();
            var foreign = Path.Combine(_dir, "foreign.sdf");
            File.WriteAllText(foreign, "not a database file, just some text long enough to fill the header of one");

            Model.UpdateDatabase(file);

            Assert.Equal(new System.Version(2, 0, 5), Model.GetDatabaseVersion(file));
            Assert.Null(Model.GetDatabaseVersion(foreign));
            var empty = Path.Combine(_dir, "empty.sdf");
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + empty).CreateDatabase();
            Assert.Equal(new System.Version(0, 0, 0), Model.GetDatabaseVersion(empty));
        }
    }
}
