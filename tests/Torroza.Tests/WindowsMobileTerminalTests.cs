/*
 * Exercises the Windows Mobile terminals against handheld database files created in a temporary
 * folder for each test. TestTerminal opens a given file, while Terminal watches the folder named
 * by RAPI_DEVICE_FOLDER. Connect and Disconnect wait on the terminal's events and then check its
 * Error. Each test changes routes or reads through the TerminalDatabase, saves or rejects the
 * changes and disconnects. It then reopens the file directly with the handheld Database class to
 * see what was written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AT.Models.Devices;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals;
using Torroza.Terminals.WindowsMobile;
using Xunit;
using HandheldDatabase = Torroza.Terminals.WindowsMobile.Database.Database;
using DataSet = Torroza.Terminals.WindowsMobile.Database.DataSet;

namespace Torroza.Tests
{
    [Collection("Settings")]
    public class WindowsMobileTerminalTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test, so every test gets a fresh folder, which Dispose
        /// removes with its contents.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "terminal-" + Guid.NewGuid());

        public WindowsMobileTerminalTests()
        {
            Directory.CreateDirectory(_dir);
            HandheldDatabaseTests.CopySqliteEngine();
            TestProgram.Start();
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        internal static IRoute DesktopRoute()
        {
            // One building holding one flat of type Local with one hot-water point in the kitchen;
            // the first test reads these values back from the file.
            var building = DatabaseTests.NewNode("Oak St 5", AddressNodeTypes.Building);
            var flat = DatabaseTests.NewNode("7", AddressNodeTypes.Local, building);
            building.Childrens.Add(flat);
            flat.MeasurementPoints.Add(new Torroza.Import.Models.MeasurementPoint
            {
                Name = "555", RadioNumber = 555, Type = AT.Models.Devices.Types.CalviVo, Model = AT.Models.Devices.Models.CalviVo._02_21_1_1_01,
                MeasuredValue = MeasuredValue.HotWaterVolume, Location = LocationTypes.Kitchen, AddressNode = flat
            });
            var route = new Torroza.Import.Models.Route { Name = "Desktop route" };
            route.Buildings.Add(new Torroza.Controls.RoutesManager.ViewModels.RouteAddressNode(route, building, 1));
            return route;
        }

        private static TerminalDatabase Connect(TerminalBase terminal)
        {
            DatabaseBase connected = null;
            using (var done = new ManualResetEventSlim())
            {
                // Disconnected also releases the wait, so a failed connect stops at the Error
                // assertion instead of timing out; the database handed to Connected must be the
                // one the terminal exposes.
                terminal.Connected += (t, db) => { connected = db; done.Set(); };
                terminal.Disconnected += t => done.Set();
                terminal.Connect();
                Assert.True(done.Wait(10000));
            }
            Assert.True(terminal.Error == null, terminal.Error?.ToString());
            Assert.Same(terminal.Database, connected);
            return (TerminalDatabase)connected;
        }

        private static void Disconnect(TerminalBase terminal)
        {
            using (var done = new ManualResetEventSlim())
            {
                // The handler is attached before Disconnect is called, so the event cannot be
                // missed.
                terminal.Disconnected += t => done.Set();
                terminal.Disconnect();
                Assert.True(done.Wait(10000));
            }
            Assert.Null(terminal.Error);
        }

        private static string[] RouteNames(string path)
        {
            // Opens the file outside any terminal and sorts the names, so comparisons do not
            // depend on row order.
            using (var db = new HandheldDatabase(path, new Version(1, 8, 8)))
            {
                db.Load();
                return db.DataSet.Tables["Route"].Rows.Cast<DataSet.RouteRow>().Select(r => r.Name).OrderBy(n => n).ToArray();
            }
        }

        [Fact]
        public void TestTerminalListsAddsAndDeletesRoutesOfADatabaseFile()
        {
            var source = HandheldDatabaseTests.CreateDatabase(_dir);
            using (var terminal = new TestTerminal(source))
            {
                var db = Connect(terminal);
                var route = db.GetRoutes().Single();
                Assert.Equal("Route 1", route.Name);
                // The generated file holds one route with two points: one with a 16-byte key of 1
                // to 16 and one with no key.
                Assert.Equal(new[] { "12345678", "87654321" }, route.Buildings.Single().AddressNode.MeasurementPoints.Select(p => p.Name));
                Assert.Equal(new[] { Enumerable.Range(1, 16).Select(i => (byte)i).ToArray(), null }, route.Buildings.Single().AddressNode.MeasurementPoints.Select(p => p.AesKey));

                // Adding and deleting stay pending until SaveChanges; after that and Disconnect,
                // the file holds only the added route.
                db.AddRoute(DesktopRoute());
                db.DeleteRoute(route);
                db.SaveChanges();
                Disconnect(terminal);
            }
            Assert.Equal(new[] { "Desktop route" }, RouteNames(source));

            using (var terminal = new TestTerminal(source))
            {
                // A second terminal on the same file must read the added route back with flat
                // type, measured value and location intact.
                var added = Connect(terminal).Routes.Single();
                var flat = added.Buildings.Single().AddressNode.Childrens.Single();
                Assert.Equal(AddressNodeTypes.Local, flat.Type);
                var point = flat.MeasurementPoints.Single();
                Assert.Equal(MeasuredValue.HotWaterVolume, point.MeasuredValue);
                Assert.Equal(LocationTypes.Kitchen, point.Location);
                Assert.Equal(new byte[16], ((Torroza.Terminals.WindowsMobile.Models.MeasurementPoint)point).Row.AesKey);
                Disconnect(terminal);
            }
        }

        [Fact]
        public void ClearReadsEmptiesTheRouteReadsInTheFile()
        {
            var source = HandheldDatabaseTests.CreateDatabase(_dir);
            using (var terminal = new TestTerminal(source))
            {
                var db = Connect(terminal);
                var route = db.GetRoutes().Single();
                var points = route.Buildings.Single().AddressNode.MeasurementPoints;
                // The generated route starts with one read; ClearReads empties the in-memory lists
                // at once, and the file's Read table is checked empty after saving and
                // disconnecting.
                Assert.Equal(1, points.Sum(p => p.Reads.Count));
                db.ClearReads(route);
                Assert.Equal(0, points.Sum(p => p.Reads.Count));
                db.SaveChanges();
                Disconnect(terminal);
            }
            using (var db = new HandheldDatabase(source, new Version(1, 8, 8)))
            {
                db.Load();
                Assert.Equal(0, db.DataSet.Tables["Read"].Rows.Count);
            }
        }

        [Fact]
        public void TerminalCopiesTheDatabaseFromTheHandheldAndWritesItBackOnDisconnect()
        {
            var storage = Path.Combine(_dir, "handheld");
            // The variable is set before the terminal is created, and the folder does not exist
            // yet, so the terminal starts unavailable.
            Environment.SetEnvironmentVariable("RAPI_DEVICE_FOLDER", storage);
            using (var terminal = new Torroza.Terminals.WindowsMobile.Terminal())
            using (var appeared = new ManualResetEventSlim())
            {
                Assert.False(terminal.IsAvaible);
                terminal.IsAvaibleChanged += t => appeared.Set();
                var folder = Path.Combine(_dir, "staging", "Program Files", "Nornelin Telemetria", "Inkasent mobile");
                Directory.CreateDirectory(folder);
                File.Move(HandheldDatabaseTests.CreateDatabase(_dir), Path.Combine(folder, "Baza danych.sdf"));
                // The database is prepared in a staging folder and moved into place in one step,
                // so the folder appears complete; IsAvaibleChanged must fire within 10 seconds.
                Directory.Move(Path.Combine(_dir, "staging"), storage);
                Assert.True(appeared.Wait(10000));
                Assert.True(terminal.IsAvaible);

                var db = Connect(terminal);
                db.DeleteRoute(db.GetRoutes().Single());
                db.SaveChanges();
                Disconnect(terminal);
            }
            // After disconnect, the deletion must be in the file at the device path, and that
            // folder must hold exactly one file.
            Assert.Empty(RouteNames(Path.Combine(storage, "Program Files", "Nornelin Telemetria", "Inkasent mobile", "Baza danych.sdf")));
            Assert.Single(Directory.GetFiles(Path.Combine(storage, "Program Files", "Nornelin Telemetria", "Inkasent mobile")));
        }

        [Fact]
        public void RejectedChangesAreNotWrittenBack()
        {
            var source = HandheldDatabaseTests.CreateDatabase(_dir);
            using (var terminal = new TestTerminal(source))
            {
                var db = Connect(terminal);
                db.DeleteRoute(db.GetRoutes().Single());
                using (var rejected = new ManualResetEventSlim())
                {
                    db.RejectChangesCompleted += d => rejected.Set();
                    // RejectChanges finishes asynchronously and signals RejectChangesCompleted;
                    // after disconnect, Route 1 must still be in the file.
                    db.RejectChanges();
                    Assert.True(rejected.Wait(10000));
                }
                Disconnect(terminal);
            }
            Assert.Equal(new[] { "Route 1" }, RouteNames(source));
        }
    }
}
