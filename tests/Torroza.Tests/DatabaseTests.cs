/*
 * Tests of the local database Model. Each test builds address nodes, measurement points and reads
 * as import models through the static helpers, writes them with the Add/Modify/Remove methods or
 * AddModelsSet, and reads them back through the entity sets, views, usage calculation, water
 * balance report or version lookup. Every test opens its own Model over _dir and disposes it
 * before it ends. The class's Dispose then deletes that directory with whatever files the test
 * saved there. Tests that touch program settings or reports call TestProgram.Start first.
 */
using System;
using System.Collections.Generic;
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
using Imported = Torroza.Import.Models;
using RouteLink = Torroza.Controls.RoutesManager.ViewModels.RouteAddressNode;
using Docs = Torroza.Database.Reports.DocumentData;

namespace Torroza.Tests
{
    /// <summary>
    /// xUnit makes a fresh instance for each test, so every test gets its own _dir and Dispose runs
    /// after each one.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        // The models an import hands the database (007), a water read's data as the database's own
        // WaterMeterRead, and the route manager's link of a building to a route (009).
        internal static Imported.AddressNode NewNode(string name, AddressNodeTypes type, IAddressNode parent = null)
            => new Imported.AddressNode { Name = name, Type = type, Parent = parent };

        /// <summary>
        /// Every point made here has the same device type and model; only name, radio number, node
        /// and measured value vary. That is why FindAndUpdateMeasurementPoint can look one up with
        /// Types.AtWmbus01 and a radio number alone.
        /// </summary>
        internal static Imported.MeasurementPoint NewPoint(string name, uint radioNumber, IAddressNode node, MeasuredValue value = MeasuredValue.ColdWaterVolume)
            => new Imported.MeasurementPoint { Name = name, RadioNumber = radioNumber, AddressNode = node, Type = Types.AtWmbus01,
                Model = AT.Models.Devices.Models.AtWmbus01.Basic, MeasuredValue = value };

        /// <summary>
        /// Each read is Instant and carries a single WaterMeterRead holding the volume. Usage and
        /// alarm code filtered on ReadTypes.Instant therefore counts these reads, and a Logged
        /// filter skips them all (see the empty result at the end of the water balance test).
        /// </summary>
        private static Imported.Read NewRead(IMeasurementPoint point, DateTime date, decimal volume)
            => new Imported.Read { MeasurementPoint = point, MeasurementDate = date, ReadType = ReadTypes.Instant,
                Data = new List<IReadData> { new WaterMeterRead { Volume = volume } } };

        /// <summary>
        /// Only the path is made here. Dispose checks that the directory exists, so a test that
        /// never writes to it still disposes without error.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "torroza-db-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The recursive delete also removes the .sdf files the tests saved with SaveAs.
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void NewDatabaseKeepsNodesPointsAndReadsAfterSaveAndReopen()
        {
            // The file sits inside _dir, so Dispose removes it with the directory.
            var file = Path.Combine(_dir, "data.sdf");
            // The street is the building's parent, so storing the building stores the street with
            // it; after reopening, the street is reached as stored.AddressNode.AddressNode2.
            var building = NewNode("5", AddressNodeTypes.Building, NewNode("Main", AddressNodeTypes.Street));
            var point = NewPoint("WM1", 1234, building);
            var model = new Model(_dir);
            {
                model.AddAddressNode(building);
                model.AddMeasurementPoint(point);
                model.AddRead(NewRead(point, new DateTime(2024, 1, 1), 10.5m));
                model.AddRead(NewRead(point, new DateTime(2024, 2, 1), 12.25m));
                model.SaveAs(file, false);
                // A second SaveAs with the same false flag onto the file just written must throw.
                Assert.Throws<Exception>(() => model.SaveAs(file, false));
                // The model is disposed before the version is read and the file reopened, so
                // nothing still holds the file.
                model.Dispose();
            }

            // A freshly saved database carries exactly the version the program requires, parsed
            // from the same string.
            Assert.Equal(new System.Version(Torroza.Models.Program.RequiredInkasentPc3DatabaseVersion), Model.GetDatabaseVersion(file));
            // The two-argument constructor opens the saved file instead of starting a new
            // database.
            model = new Model(_dir, file);
            {
                var stored = model.MeasurementPoint.Single(e => e.RadioNumber == 1234);
                Assert.Equal("Main", stored.AddressNode.AddressNode2.Name);
                // The reads are sorted by date because the stored order is not asserted: January
                // gives 10.5, February gives 12.25.
                Assert.Equal(new[] { 10.5m, 12.25m }, stored.Read.OrderBy(e => e.MeasurementDate).Select(e => e.WaterMeterRead.Volume.Value));
                // The ReadType is read through the IRead interface of the stored entity, and it
                // keeps the Instant type the helper set.
                Assert.Equal(ReadTypes.Instant, ((IRead)stored.Read.First()).ReadType);
                // A read for the same point on a date that already holds one (1 January) is
                // refused with InvalidDataException, even on a reopened database.
                Assert.Throws<InvalidDataException>(() => model.AddRead(NewRead(point, new DateTime(2024, 1, 1), 1m)));
                model.Dispose();
            }
        }
    
        [Fact]
        public void AddModelsSetWritesTheWholeSetAndReportsProgress()
        {
            // The set mirrors an import: one street, three buildings under it, one point per
            // building (radio numbers 100 to 102), a route R1 linking the buildings in order 0 to
            // 2, and two reads per point.
            var set = new Torroza.Import.Classes.Objects();
            var street = NewNode("Main", AddressNodeTypes.Street);
            var buildings = Enumerable.Range(1, 3).Select(i => NewNode(i.ToString(), AddressNodeTypes.Building, street)).ToList();
            var points = buildings.Select((b, i) => NewPoint("WM" + i, (uint)(100 + i), b)).ToList();
            var route = new Imported.Route { Name = "R1" };
            set.AddressNodes.AddRange(new[] { street }.Concat(buildings));
            set.MeasurementPoints.AddRange(points);
            set.Routes.Add(route);
            set.RouteAddressNodes.AddRange(buildings.Select((b, i) => new RouteLink(route, b, i)));
            set.Reads.AddRange(points.SelectMany(p => new[] { NewRead(p, new DateTime(2024, 1, 1), 1m), NewRead(p, new DateTime(2024, 1, 2), 2m) }));
            var model = new Model(_dir);
            var progress = new List<Dictionary<Enum, decimal>>();
            // Every progress report is kept, so the asserts can check that both the Read and the
            // AddressNode collections reached 100 at some point.
            model.Progress += (sender, p) => progress.Add(p.ProgressStatus);

            model.AddModelsSet(set);

            // Four nodes: the street plus the three buildings.
            Assert.Equal(4, model.AddressNode.Count());
            Assert.Equal(3, model.MeasurementPoint.Count(e => e.AddressNode.AddressNode2.Name == "Main"));
            Assert.Equal(new[] { 0, 1, 2 }, model.Route.Single().AddressNodeRoute.OrderBy(e => e.OrderNumer).Select(e => e.OrderNumer));
            // Three points times two reads each gives six water rows.
            Assert.Equal(6, model.WaterMeterRead.Count());
            Assert.Contains(progress, p => p.TryGetValue(Progress.Collections.Read, out var v) && v == 100m);
            Assert.Contains(progress, p => p.TryGetValue(Progress.Collections.AddressNode, out var v) && v == 100m);
            model.Dispose();
        }

        [Fact]
        public void DisposedWaterMeterViewRowLeavesTheAlarmCollectionItPointsAt()
        {
            // The collection holds one alarm before its view row is disposed, and it must still
            // hold that alarm afterwards.
            var alarms = new System.Data.Entity.Core.Objects.DataClasses.EntityCollection<AlarmRead> { new AlarmRead { Id = Guid.NewGuid() } };
            new Torroza.Database.Local.Views.ViewWaterMeterRead { AlarmReads = alarms }.Dispose();
            Assert.Single(alarms);
        }
    
        [Fact]
        public void AddModelsSetAddsANodeUnderANewParentThoughARootHasItsName()
        {
            var model = new Model(_dir);
            // A root street named Main already exists before the set arrives.
            model.AddAddressNode(NewNode("Main", AddressNodeTypes.Street));
            var street = NewNode("Main", AddressNodeTypes.Street, NewNode("Town", AddressNodeTypes.Locality));
            var set = new Torroza.Import.Classes.Objects();
            // The parent is listed before its child, so the set carries Town and then Main under
            // it.
            set.AddressNodes.AddRange(new[] { street.Parent, street });

            model.AddModelsSet(set);

            // AddModelsSet must create a new Main under Town rather than reuse the root Main, so
            // Town ends up with exactly one child, named Main.
            Assert.Equal(new[] { "Main" }, model.AddressNode.Where(e => e.AddressNode2.Name == "Town").Select(e => e.Name));
            model.Dispose();
        }
    
        [Fact]
        public void AddressStructureRoutesAndAesKeysAreEdited()
        {
            var streetA = NewNode("A", AddressNodeTypes.Street);
            var streetB = NewNode("B", AddressNodeTypes.Street);
            var building = NewNode("1", AddressNodeTypes.Building, streetA);
            var point = NewPoint("WM", 7, building);
            var route = new Imported.Route { Name = "R" };
            var model = new Model(_dir);
            model.AddAddressNode(building);
            model.AddAddressNode(streetB);
            model.AddMeasurementPoint(point);
            model.AddRoute(route);

            // The building is linked to the route with order number 3, and the stored link must
            // keep that number.
            model.AddAddressNodeRoute(new RouteLink(route, building, 3));
            model.MoveAddressNode(building, streetB);
            // MoveAddressNode is followed by setting Parent on the import object by hand, so later
            // calls that pass building describe it under B.
            building.Parent = streetB;
            point.Name = "WM-2";
            // The point object still carries radio number 7 while the new number 8 goes as an
            // argument. The stored row ends up named WM-2 with radio 8.
            model.ModifyMeasurementPoint(point, newRadionumber: 8);
            // The key is 16 bytes, the values 1 to 16.
            var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();

            // The lookup by device type and radio number finds the point only under its new number
            // 8; the old number 7 matches nothing, so the second call returns false.
            Assert.True(model.FindAndUpdateMeasurementPoint((int)Types.AtWmbus01, 8, key));
            Assert.False(model.FindAndUpdateMeasurementPoint((int)Types.AtWmbus01, 7, key));
            var stored = model.MeasurementPoint.Single();
            // Name, radio number, parent street and route order are checked together after all the
            // edits.
            Assert.Equal(new object[] { "WM-2", 8, "B", 3 }, new object[] { stored.Name, stored.RadioNumber, stored.AddressNode.AddressNode2.Name, model.AddressNodeRoute.Single().OrderNumber });
            Assert.Equal(key, model.MeasurementPoint.Single().AesKey);
            // The AddressNodeChildren row whose AddressNode1 is building 1 must name B in its
            // AddressNode, so the move also updated this link table.
            Assert.Equal("B", model.AddressNodeChildren.Single(e => e.AddressNode1.Name == "1").AddressNode.Name);

            // The import object is brought to the stored radio number before removal, so it
            // matches the row that now holds 8.
            point.RadioNumber = 8;
            model.RemoveMeasurementPoint(point);
            // A new RouteLink with the same route, building and order is enough to remove the
            // stored link.
            model.RemoveAddressNodeRoute(new RouteLink(route, building, 3));
            // Removing the building leaves both streets behind, the empty one and the one it was
            // moved from.
            model.RemoveAddressNode(building);
            Assert.Empty(model.MeasurementPoint);
            Assert.Equal(new[] { "A", "B" }, model.AddressNode.Select(e => e.Name).OrderBy(e => e));
            model.Dispose();
        }
        
        [Fact]
        public void ReadsPanelViewsReturnTheReadsPutIn()
        {
            var building = NewNode("1", AddressNodeTypes.Building);
            var model = new Model(_dir);
            model.AddAddressNode(building);
            // AddMeasurementPoint returns the stored entity, and its Id becomes the foreign key of
            // the reads built below.
            var point = model.AddMeasurementPoint(NewPoint("P", 9, building));
            var date = new DateTime(2024, 3, 1);
            TestProgram.Start();
            var alarmType = AT.Models.Events.Types.MagneticField;
            // The available alarms are set to the one type the alarm read uses, before the alarm
            // view is queried.
            Torroza.Assets.Settings.SettingsManager.Current.AvailableAlarms = new[] { alarmType };
            // Each entity is Logged, dated date plus the given number of days, and tied to the
            // stored point. Offsets 0 to 4 give five reads on consecutive days.
            Read NewEntity(int day) => new Read { Id = Guid.NewGuid(), MeasurementDate = date.AddDays(day), SystemDate = date, ReadType_Id = (int)ReadTypes.Logged, MeasurementPoint_Id = point.Id };
            // Each of the five reads gets a different kind of data below, so every view must
            // return exactly one row.
            var reads = Enumerable.Range(0, 5).Select(NewEntity).ToList();
            reads[0].WaterMeterRead = new WaterMeterRead { Volume = 1.5m, ManufacturerNumber = "W1" };
            reads[1].HeatMeterRead = new HeatMeterRead { Energy = 2.5m, ClientNumber = 42 };
            reads[2].GasMeterRead = new GasMeterRead { Volume = 3.5m, VolumeTariff2 = 0.5m };
            reads[3].HeatDivisorRead.Add(new HeatDivisorRead { AccountingPeriodType_Id = 1, Indication = 77, AverageCurrentTemperature = 21.5m });
            reads[4].DiagnosticRead = new DiagnosticRead { Rssi = -70, BatteryTimeLeft = 3600, ManufacturerCode = "ATM" };
            reads[0].AlarmRead.Add(new AlarmRead { Id = Guid.NewGuid(), AlarmType_Id = (int)alarmType, Count = 2, Duration = 90, IsActive = true });
            // The entities go straight into the Read set and are written by SaveChanges, bypassing
            // AddRead.
            reads.ForEach(e => model.Read.Add(e));
            model.SaveChanges();

            Assert.Equal(new object[] { 1.5m, "W1", "P" }, model.GetViewWaterMeterReads().AsEnumerable().Select(e => new object[] { e.Volume, e.WatermeterNumber, e.MeasurementPointName }).Single());
            // The client number comes back as a long (42L) and must be boxed as one for Equal to
            // match.
            Assert.Equal(new object[] { 2.5m, 42L }, model.GetViewHeatMeterReads().AsEnumerable().Select(e => new object[] { e.Energy, e.ClientNumber }).Single());
            Assert.Equal(new object[] { 3.5m, 0.5m }, model.GetViewGasMeterReads().AsEnumerable().Select(e => new object[] { e.Volume, e.VolumeTariff2 }).Single());
            var divisor = model.GetViewHeatDivisorReads().Single();
            // The divisor view returns the temperature as a double (21.5, not 21.5m) and the date
            // of reads[3], which is date plus three days.
            Assert.Equal(new object[] { 77, 21.5, date.AddDays(3) }, new object[] { divisor.Indication, divisor.AverageCurrentTemperature, divisor.MeasuredDate });
            // The battery time appears as BatterySecondLeft, a long.
            Assert.Equal(new object[] { -70, 3600L, "ATM" }, model.GetViewDiagnosticReads().AsEnumerable().Select(e => new object[] { e.Rssi, e.BatterySecondLeft, e.ManufacturerCode }).Single());
            var alarm = model.GetViewAlarmReads().Single();
            // The alarm row's Id is the Id of the read that holds the alarm (reads[0]), not the Id
            // of the AlarmRead itself.
            Assert.Equal(new object[] { alarmType, 2, reads[0].Id }, new object[] { alarm.AlarmType, alarm.Count, alarm.Id });
            model.Dispose();
        }
    
        [Fact]
        public void StandingWaterMeterAlarmsAreGeneratedThenCleared()
        {
            var building = NewNode("1", AddressNodeTypes.Building);
            // S will stand still and M will move, both in the same building.
            var standing = NewPoint("S", 1, building);
            var moving = NewPoint("M", 2, building);
            var model = new Model(_dir);
            model.AddAddressNode(building);
            model.AddMeasurementPoint(standing);
            model.AddMeasurementPoint(moving);
            var day = new DateTime(2024, 1, 1);
            model.AddRead(NewRead(standing, day, 10m));
            // Over 30 days S changes by 0.002, which is below the 0.003 DiffVolume, so its newer
            // read counts as standing.
            model.AddRead(NewRead(standing, day.AddDays(30), 10.002m));
            model.AddRead(NewRead(moving, day, 10m));
            model.AddRead(NewRead(moving, day.AddDays(30), 11m));
            // M changes by 1 over 30 days, then by 0 over just 1 day, which is shorter than the
            // 20-day DiffDays. Neither gap flags M.
            model.AddRead(NewRead(moving, day.AddDays(31), 11m));
            var settings = new Torroza.Assets.Settings.Models.AlarmsStandingWaterMetersSettings { IsGenerateAlarm = true, IsInstantRead = true, DiffDays = 20, DiffVolume = 0.003m };

            model.GenerateStandingWaterMetersAlarms(settings);

            // AsNoTracking queries the database instead of the entities already in memory, so the
            // flags written by the alarm generation are what gets seen.
            var flagged = model.Read.AsNoTracking().Where(e => e.HasAlarmsStandingMeters == true).ToList();
            Assert.Equal(new[] { "S" }, flagged.Select(e => model.MeasurementPoint.Find(e.MeasurementPoint_Id).Name));
            // Only the later read of the standing pair is flagged: 1 January plus 30 days.
            Assert.Equal(day.AddDays(30), flagged.Single().MeasurementDate);
            // After clearing, no read may still carry the flag.
            model.ClearStandingWaterMetersAlarms();
            Assert.DoesNotContain(model.Read.AsNoTracking(), e => e.HasAlarmsStandingMeters == true);
            model.Dispose();
        }
    
        [Fact]
        public void StandingWaterMeterAlarmOfAnImportedSetFlagsTheNewestRead()
        {
            var point = NewPoint("S", 1, NewNode("1", AddressNodeTypes.Building));
            var day = new DateTime(2024, 1, 1);
            // The reads fall on days 0, 30 and 60 with volumes 10, 11 and 11. Only the 30-to-60
            // gap has zero change across at least 20 days.
            foreach (var (days, volume) in new[] { (0, 10m), (30, 11m), (60, 11m) }) point.Reads.Add(NewRead(point, day.AddDays(days), volume));
            var set = new Torroza.Import.Classes.Objects();
            set.MeasurementPoints.Add(point);

            // The constructor does the work on the set's points and sets the flags on their reads;
            // the object itself is not kept.
            new Torroza.Database.Helpers.GenerateAlarmsStandingWaterMeters(set, new Torroza.Assets.Settings.Models.AlarmsStandingWaterMetersSettings { IsGenerateAlarm = true, IsInstantRead = true, DiffDays = 20, DiffVolume = 0.003m });

            // Only the newest read of the standing gap, day 60, is flagged. The day-30 read, which
            // ends a rise of 1, is not.
            Assert.Equal(new[] { day.AddDays(60) }, point.Reads.Where(e => e.HasAlarmsStandingMeters == true).Select(e => e.MeasurementDate));
        }
    
        [Fact]
        public void WaterBalanceOfAMainMeterIsCalculatedAndWrittenAsPdf()
        {
            TestProgram.Start();
            var building = NewNode("1", AddressNodeTypes.Building, NewNode("Main", AddressNodeTypes.Street));
            var main = NewPoint("M", 1, building);
            // Only the main meter has MainMeter set; the two sub-meters are tied to it by
            // AssignMainMeasurementPoint below.
            main.MainMeter = true;
            var subs = new[] { NewPoint("S1", 2, building), NewPoint("S2", 3, building) };
            var model = new Model(_dir);
            model.AddAddressNode(building);
            foreach (var point in subs.Prepend(main)) model.AddMeasurementPoint(point);
            model.AssignMainMeasurementPoint(subs, main);
            DateTime from = new DateTime(2024, 1, 1), to = new DateTime(2024, 1, 31);
            // The main meter runs 100 to 130, S1 runs 10 to 20 and S2 runs 5 to 20.
            foreach (var (point, first, last) in new[] { (main, 100m, 130m), (subs[0], 10m, 20m), (subs[1], 5m, 20m) })
            {
                model.AddRead(NewRead(point, from.AddDays(1), first));
                model.AddRead(NewRead(point, to, last));
                // Each point also gets a zero read on day 11, between its first and last read. The
                // asserted usages below show that this read leaves the usage unchanged.
                model.AddRead(NewRead(point, from.AddDays(10), 0m));
            }
            var points = model.MeasurementPoint.ToList();
            var reads = model.Read.ToList();
            var readTypes = new List<ReadTypes> { ReadTypes.Instant };

            // Usage is last minus first volume: 130 − 100 = 30, 20 − 10 = 10 and 20 − 5 = 15.
            var usages = Torroza.Database.Usage.Usages.Calculate(points, reads, readTypes, from, to, 10m, 10m);
            var report = new Torroza.Database.Reports.WaterBilance("Balance", points, reads, readTypes, from, to);
            report.Serve();

            Assert.Equal(new decimal?[] { 30m, 10m, 15m }, new[] { "M", "S1", "S2" }.Select(n => usages.Single(e => e.MeasurementPoint.Name == n).Usage));
            // After AssignMainMeasurementPoint, both sub-meters name M as their MeasurementPoint2.
            Assert.Equal(2, points.Count(e => e.MeasurementPoint2?.Name == "M"));
            // The PDF output starts with the PDF signature bytes.
            Assert.StartsWith("%PDF-", System.Text.Encoding.ASCII.GetString(report.PdfResultFile, 0, 5));
            using (var xlsx = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(new MemoryStream(report.XlsxResultFile), false))
            {
                var values = xlsx.WorkbookPart.WorksheetParts.Select(e => e.Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.CellValue>().Select(v => v.Text).ToList()).ToList();
                Assert.Equal(2, values.Count);
                // The first sheet begins with 2 (the number of sub-meters), 30 for the main meter,
                // 25 (10 + 15) for the subs and the difference 5.
                Assert.Equal(new[] { "2", "30", "25", "5" }, values[0].Take(4));
            }
            // Every read here is Instant, so asking only for Logged reads leaves every usage null.
            Assert.Empty(Torroza.Database.Usage.Usages.Calculate(points, reads, new List<ReadTypes> { ReadTypes.Logged }, from, to, 10m, 10m).Where(e => e.Usage != null));
            model.Dispose();
        }
    
        [Fact]
        public void WaterBalanceSumsTheSubMetersThoughAnUnrelatedMeterHasNoUsage()
        {
            TestProgram.Start();
            var building = NewNode("1", AddressNodeTypes.Building);
            var main = NewPoint("M", 1, building);
            main.MainMeter = true;
            var sub = NewPoint("S", 2, building);
            var model = new Model(_dir);
            model.AddAddressNode(building);
            // X is added with no main meter and no reads, so it has no usage.
            foreach (var point in new[] { main, sub, NewPoint("X", 3, building) }) model.AddMeasurementPoint(point);
            model.AssignMainMeasurementPoint(new[] { sub }, main);
            DateTime from = new DateTime(2024, 1, 1), to = new DateTime(2024, 1, 31);
            foreach (var (point, first, last) in new[] { (main, 100m, 130m), (sub, 10m, 30m) })
            {
                model.AddRead(NewRead(point, from, first));
                model.AddRead(NewRead(point, to, last));
            }
            var report = new Torroza.Database.Reports.WaterBilance("Balance", model.MeasurementPoint.ToList(), model.Read.ToList(), new List<ReadTypes> { ReadTypes.Instant }, from, to);

            report.Serve();

            using (var xlsx = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(new MemoryStream(report.XlsxResultFile), false))
                Assert.Equal(new[] { "1", "30", "20", "10" }, xlsx.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.CellValue>().Select(v => v.Text).Take(4));
            model.Dispose();
        }
    
        [Fact]
        public void ReportDocumentWithAnImageAndAChartWithoutAxesIsWrittenAndReadBack()
        {
            var document = new Docs.DocumentData();
            document.AddElement(new Docs.ImageData(false, true, "Logo", new byte[] { 1, 2 }));
            // The chart is left with no axis set, so its SourceDataAxis must survive the round
            // trip as null.
            document.AddElement(new Docs.ChartData());

            // The document goes through a full byte round trip with the report serializer before
            // its elements are checked.
            var loaded = Docs.Serializer.DeserializeFromBytes<Docs.DocumentData>(Docs.Serializer.SerializeToBytes(document));

            Assert.Equal(new byte[] { 1, 2 }, loaded.Elements.OfType<Docs.ImageData>().Single().Data);
            Assert.Null(loaded.Elements.OfType<Docs.ChartData>().Single().SourceDataAxis);
        }
    
        [Fact]
        public void UpdateKeepsACurrentFileAndVersionsOfOtherFiles()
        {
            var file = Path.Combine(_dir, "current.sdf");
            var model = new Model(_dir);
            model.SaveAs(file, false);
            // The model is disposed so the saved file is closed before UpdateDatabase opens it.
            model.Dispose();
            var foreign = Path.Combine(_dir, "foreign.sdf");
            File.WriteAllText(foreign, "not a database file, just some text long enough to fill the header of one");

            // Updating a file already at the required version must leave that version in place.
            Model.UpdateDatabase(file);

            Assert.Equal(new System.Version(Torroza.Models.Program.RequiredInkasentPc3DatabaseVersion), Model.GetDatabaseVersion(file));
            // A file that is not a database gives a null version rather than an exception.
            Assert.Null(Model.GetDatabaseVersion(foreign));
            var empty = Path.Combine(_dir, "empty.sdf");
            // SqlCeEngine.CreateDatabase makes an empty SQL Server Compact database with none of
            // the program's tables, and its version reads as 0.0.0.
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + empty).CreateDatabase();
            Assert.Equal(new System.Version(0, 0, 0), Model.GetDatabaseVersion(empty));
        }
    }
}
