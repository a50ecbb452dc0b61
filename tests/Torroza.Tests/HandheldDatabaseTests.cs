/*
 * Tests the handheld database file. The tests create a file with one route, one building and two
 * meters, open it under matching and non-matching versions, delete reads and routes, and look up
 * AES keys. xUnit builds a new instance for each test, so each test gets its own temporary folder,
 * created in the constructor and deleted in Dispose. CreateDatabase and CopySqliteEngine are
 * internal static so DeviceFactoryTests can build the same file.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Torroza.Terminals.WindowsMobile.Database;
using HandheldDatabase = Torroza.Terminals.WindowsMobile.Database.Database;
using Xunit;

namespace Torroza.Tests
{
    public class HandheldDatabaseTests : IDisposable
    {
        /// <summary>
        /// Files are created and accepted under 1.8.8, and software version 1.9.0 is refused.
        /// </summary>
        private static readonly Version Software = new Version(1, 8, 8);
        /// <summary>
        /// The bytes 1 to 16, stored on the first meter only.
        /// </summary>
        private static readonly byte[] Key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "handheld-" + Guid.NewGuid());

        public HandheldDatabaseTests()
        {
            Directory.CreateDirectory(_dir);
            CopySqliteEngine();
        }

        /// <summary> xunit runs shadow copies of the assemblies; SQLite's native engine stays in the output folder. </summary>
        internal static void CopySqliteEngine()
        {
            // The SQL Server Compact stand-in copies it once, in its static constructor.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(System.Data.SqlServerCe.SqlCeConnection).TypeHandle);
        }

        public void Dispose()
        {
            // Recursive, so the database files inside the folder go with it.
            Directory.Delete(_dir, true);
        }

        /// <summary> A new file with one route, one building and two water meters of the given radio numbers. </summary>
        internal static string CreateDatabase(string dir, int deviceType = 13, long radio1 = 12345678, long radio2 = 87654321)
        {
            // A new GUID name per file, so several calls in one folder don't collide.
            var path = Path.Combine(dir, Guid.NewGuid() + ".sdf");
            using (var db = new HandheldDatabase(path, Software))
            {
                // The file reports a supported database version only after Save, as the assertions
                // before and after it show.
                Assert.False(db.DatabaseIsSupportVersion);
                var ds = db.DataSet;
                // Rows are given by column position. Child rows refer to their parents through the
                // Id values the parent rows hold after Add.
                var route = ds.Tables["Route"].Rows.Add(null, "Route 1", null, false, "", false, false, true);
                var node = ds.Tables["Node"].Rows.Add(null, route["Id"], null, (byte)5, "Building 1", null, 1, null, "Main St 1", null);
                var device = ds.Tables["Device"].Rows.Add(null, route["Id"], node["Id"], (byte)7, null, "Flat 1", deviceType, null, Key, radio1, "W1", false, false, false, null);
                // Only the first meter gets a read. The second meter, added next, gets no AES key.
                ds.Tables["Read"].Rows.Add(null, route["Id"], device["Id"], null, (byte)1, DateTime.Now, DateTime.Today, false, false, false, false);
                ds.Tables["Device"].Rows.Add(null, route["Id"], node["Id"], (byte)7, null, "Flat 2", deviceType, null, null, radio2, "W2", false, false, false, null);
                db.Save();
                Assert.True(db.DatabaseIsSupportVersion);
            }
            return path;
        }

        [Fact]
        public void NewDatabaseOpensWithItsRoutesAndIsRefusedOnOtherVersions()
        {
            var path = CreateDatabase(_dir);
            using (var db = new HandheldDatabase(path, Software))
            {
                // Both version checks pass when the file was written by the same software version.
                Assert.True(db.DatabaseIsSupportVersion && db.SoftwareIsSupportVersion);
                db.Load();
                var route = db.DataSet.Tables["Route"].Rows.Cast<DataSet.RouteRow>().Single();
                Assert.Equal("Route 1", route.Name);
                Assert.Equal(new[] { "W1", "W2" }, route.GetNodeRows().Single().GetDeviceRows().Select(d => d.SerialNumber));
            }
            // Newer software refuses the file even though the file itself is unchanged.
            using (var db = new HandheldDatabase(path, new Version(1, 9, 0)))
                Assert.False(db.SoftwareIsSupportVersion);

            using (var connection = new SqlCeConnection("Data Source=" + path))
            {
                connection.Open();
                // Writes an old database version straight into the file so the check fails on the
                // next open.
                new SqlCeCommand("UPDATE [Version] SET [Database] = '1.0.0'", connection).ExecuteNonQuery();
            }
            using (var db = new HandheldDatabase(path, Software))
            {
                Assert.False(db.DatabaseIsSupportVersion);
                // xUnit's Throws<Exception> demands exactly that type, not a subclass.
                Assert.Throws<Exception>(() => { db.Load(); });
            }
        }

        [Fact]
        public void DeviceReadsAndRoutesAreDeletedFromTheFile()
        {
            var path = CreateDatabase(_dir);
            using (var db = new HandheldDatabase(path, Software))
            {
                db.Load();
                var device = (DataSet.DeviceRow)db.DataSet.Tables["Device"].Rows[0];
                Assert.Single(device.GetReadRows());
                // Deleting the reads also empties the in-memory read rows of the loaded device.
                db.DeleteDeviceReads(device.Id);
                Assert.Empty(device.GetReadRows());
            }
            using (var db = new HandheldDatabase(path, Software))
            {
                db.Load();
                // Reopening the file shows that the deletion was saved, not only made in memory.
                Assert.Equal(0, db.DataSet.Tables["Read"].Rows.Count);
                // Deleting the route takes its nodes and devices with it, as the next reopen
                // shows.
                db.DeleteRoute(((DataSet.RouteRow)db.DataSet.Tables["Route"].Rows[0]).Id);
            }
            using (var db = new HandheldDatabase(path, Software))
            {
                db.Load();
                Assert.Equal(0, db.DataSet.Tables["Route"].Rows.Count + db.DataSet.Tables["Node"].Rows.Count + db.DataSet.Tables["Device"].Rows.Count);
            }
        }

        [Fact]
        public void AesKeyIsFoundByDeviceTypeAndRadioNumber()
        {
            using (var db = new HandheldDatabase(CreateDatabase(_dir), Software))
            {
                // The first meter's stored key is found by device type and radio number.
                Assert.Equal(Key, db.GetAesKeyByDevice((AT.Models.Devices.Types)13, 12345678));
                // A meter that exists without a key gives an empty result, while an unknown radio
                // number gives null, so callers can tell the two apart.
                Assert.Empty(db.GetAesKeyByDevice((AT.Models.Devices.Types)13, 87654321));
                Assert.Null(db.GetAesKeyByDevice((AT.Models.Devices.Types)13, 1));
            }
        }
    }
}
