/*
 * Keeps a local SQL Server Compact file of routes and their nodes, devices, employees, faults and
 * notes, along with the reads taken on devices. It loads them into one typed DataSet and writes
 * changes back through one table adapter per table. The constructor keeps the caller's software
 * version and then compares the database and software versions stored in the file's Version table
 * with the expected ones. Most data operations begin with ThrowNoSuportVersion, so a file with an
 * unsupported or unreadable version fails when it is used, not when it is opened. Adapter calls
 * run on the one connection handed out by SetAdaptersConnections, while
 * GetDevicesInstantCountRead, UpdateDevice and GetAesKeyByDevice each open their own short-lived
 * connection from ConnectionString.
 */
using AT.Models.Devices;
using Torroza.Terminals.WindowsMobile.Database.DataSetTableAdapters;

namespace Torroza.Terminals.WindowsMobile.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlServerCe;
    using System.Linq;
    using System.Reflection;

    public class Database : DataSetBase<DataSet>
    {
        /// <summary>
        /// One adapter per table, all working against the shared DataSet; they get no connection
        /// here, only in SetAdaptersConnections, so they can't be used before the base class calls
        /// it.
        /// </summary>
        private readonly DeviceTableAdapter _deviceTableAdapter = new DeviceTableAdapter();
        private readonly EmployeeTableAdapter _employeeTableAdapter = new EmployeeTableAdapter();
        private readonly FaultsTableAdapter _faultsTableAdapter = new FaultsTableAdapter();
        private readonly NodeTableAdapter _nodeTableAdapter = new NodeTableAdapter();
        private readonly NotesTableAdapter _notesTableAdapter = new NotesTableAdapter();
        private readonly ReadTableAdapter _readTableAdapter = new ReadTableAdapter();
        private readonly ReadDataTableAdapter _readDataTableAdapter = new ReadDataTableAdapter();
        private readonly RouteTableAdapter _routeTableAdapter = new RouteTableAdapter();
        private readonly ReadAlarmTableAdapter _readAlarmTableAdapter = new ReadAlarmTableAdapter();
        private readonly VersionTableAdapter _versionTableAdapter = new VersionTableAdapter();
        private readonly ReadAdditionsTableAdapter _readAdditionsTableAdapter = new ReadAdditionsTableAdapter();

        /// <summary>
        /// Ustawia lub zwraca informację o wspieraniu obecnej wersji bazy reodzczytowej
        /// </summary>
        public bool DatabaseIsSupportVersion { get; private set; }

        /// <summary>
        /// Ustawia lub zwraca wersję wspieraną przez bazę danych
        /// </summary>
        public Version DatabaseVersion { get; private set; }

        /// <summary>
        /// Ustawia lub zwraca wersję wspieraną przez bazę danych
        /// </summary>
        public Version SupportDatabaseVersion { get; private set; }


        /// <summary>
        /// Ustawia lub zwraca informację o wspieraniu obecnej wersji oprogramoania
        /// </summary>
        public bool SoftwareIsSupportVersion { get; private set; }
        /// <summary>
        /// Ustawia lub zwraca wersję wspieraną przez program
        /// </summary>
        public Version SoftwareVersion { get; private set; }

        /// <summary>
        /// Ustawia lub zwraca wersję wspieraną przez program
        /// </summary>
        public Version SupportSoftwareVersion { get; private set; }

        public Database(string fileName, Version softwareVersion) : base(fileName)
        {
            SupportSoftwareVersion = new Version(softwareVersion.Major, softwareVersion.Minor, softwareVersion.Build);
            CheckVersion();
        }

        /// <summary>
        /// Fills the Version table and sets the version properties and the two support flags. Any
        /// exception inside the try ends with DatabaseIsSupportVersion false, which makes every
        /// guarded method throw.
        /// </summary>
        private void CheckVersion()
        {
            try
            {

                // The shared connection may already be open (CreateTables calls this on a new
                // file), so it is opened only when needed; it is closed again right after the
                // fill.
                if (Connection.State != ConnectionState.Open)
                {
                    Connection.Open();
                }

                _versionTableAdapter.Fill(DataSet.Version);
                Connection.Close();



                // The expected database version is this assembly's own version, so a database file
                // counts as supported only by a build with matching version parts.
                SupportDatabaseVersion = Assembly.GetExecutingAssembly().GetName().Version;
                if (DataSet != null)
                {
                    if (DataSet.Version != null)
                    {
                        // Only the first Version row is read; with no row the text is null, and
                        // the property keeps its old value (null on first use).
                        var databaseVersionText = DataSet.Version.Select(s => s.Database).FirstOrDefault();
                        if (!String.IsNullOrEmpty(databaseVersionText))
                            DatabaseVersion = new Version(databaseVersionText);
                        var softwareVersionText = DataSet.Version.Select(s => s.Software).FirstOrDefault();
                        if (!String.IsNullOrEmpty(softwareVersionText))
                            SoftwareVersion = new Version(softwareVersionText);
                    }
                }
                DatabaseIsSupportVersion = SupportDatabaseVersion.Major == DatabaseVersion.Major && SupportDatabaseVersion.Minor == DatabaseVersion.Minor && SupportDatabaseVersion.Build == DatabaseVersion.Build;
                // On the software side, a stored "3.0.1" against a caller's 3.0.1.x gives true,
                // while "3.0.2" gives false. The outcome of this check only shows in the property;
                // no method here throws because of it.
                SoftwareIsSupportVersion = SupportSoftwareVersion.Major == SoftwareVersion.Major &&
                     SupportSoftwareVersion.Minor == SoftwareVersion.Minor &&
                     SupportSoftwareVersion.Build == SoftwareVersion.Build;
            }
            catch (Exception)
            {
                // SoftwareIsSupportVersion isn't touched here, so after a failure it keeps
                // whatever it held before.
                DatabaseIsSupportVersion = false;
            }
        }

        /// <summary>
        /// Wyrzuca wyjątek, jeżeli baza nie jest supportowana
        /// </summary>
        private void ThrowNoSuportVersion()
        {
            // The guard used by most data methods; it reads only the flag set by CheckVersion and
            // does not query the file again.
            if (!DatabaseIsSupportVersion)
            {
                throw new Exception("Database is not support version");
            }
        }

        /// <summary>
        /// Loads every table in full. Route comes first, so the tables that carry Route_Id are
        /// loaded after the rows they point to.
        /// </summary>
        protected override void FillDataSet()
        {
            ThrowNoSuportVersion();
            _routeTableAdapter.Fill(DataSet.Route);
            _nodeTableAdapter.FillBy(DataSet.Node);
            _deviceTableAdapter.Fill(DataSet.Device);
            _employeeTableAdapter.FillBy(DataSet.Employee);
            _faultsTableAdapter.FillBy(DataSet.Faults);
            _notesTableAdapter.FillBy(DataSet.Notes);
            _readTableAdapter.Fill(DataSet.Read);
            _readDataTableAdapter.Fill(DataSet.ReadData);
            _readAlarmTableAdapter.Fill(DataSet.ReadAlarm);
            _readAdditionsTableAdapter.Fill(DataSet.ReadAdditions);
        }

        /// <summary>
        /// Route is always loaded in full, so the route list stays complete. The tables that belong
        /// to a route are filtered to routeId, and reads with their detail tables are added only
        /// when loadReads is true.
        /// </summary>
        protected override void FillDataSet(int routeId, bool loadReads)
        {
            ThrowNoSuportVersion();
            _routeTableAdapter.Fill(DataSet.Route);
            _nodeTableAdapter.Fill(DataSet.Node, routeId);
            _deviceTableAdapter.FillBy(DataSet.Device, routeId);
            _employeeTableAdapter.Fill(DataSet.Employee, routeId);
            _faultsTableAdapter.Fill(DataSet.Faults, routeId);
            _notesTableAdapter.Fill(DataSet.Notes, routeId);
            if (loadReads)
            {
                _readTableAdapter.FillByRouteId(DataSet.Read, routeId);
                _readDataTableAdapter.FillByRouteId(DataSet.ReadData, routeId);
                _readAlarmTableAdapter.FillByRouteId(DataSet.ReadAlarm, routeId);
                _readAdditionsTableAdapter.FillByRouteId(DataSet.ReadAdditions, routeId);
            }
        }

        /// <summary>
        /// Loads only the Read rows of one device into DataSet.Read; ReadData, ReadAlarm and
        /// ReadAdditions are not loaded here.
        /// </summary>
        protected override void FillDataReadSet(int deviceId)
        {
            ThrowNoSuportVersion();
            _readTableAdapter.FillByDevice(DataSet.Read, deviceId);
        }

        /// <summary>
        /// Walks the Route rows held in memory, so only routes already loaded into DataSet.Route
        /// are deleted from the file.
        /// </summary>
        public void DeleteAllRoutes()
        {
            ThrowNoSuportVersion();
            foreach (DataSet.RouteRow row in DataSet.Route)
            {
                DeleteRoute(row.Id);
            }
        }

        /// <summary>
        /// Writes back each table's pending changes, in the same parent-first order as the full
        /// load, with Route first and the read detail tables last.
        /// </summary>
        protected override void UpdateDateSet()
        {
            ThrowNoSuportVersion();
            _routeTableAdapter.Update(DataSet.Route);
            _nodeTableAdapter.Update(DataSet.Node);
            _deviceTableAdapter.Update(DataSet.Device);
            _employeeTableAdapter.Update(DataSet.Employee);
            _faultsTableAdapter.Update(DataSet.Faults);
            _notesTableAdapter.Update(DataSet.Notes);
            _readTableAdapter.Update(DataSet.Read);
            _readDataTableAdapter.Update(DataSet.ReadData);
            _readAlarmTableAdapter.Update(DataSet.ReadAlarm);
            _readAdditionsTableAdapter.Update(DataSet.ReadAdditions);
        }

        /// <summary>
        /// Deletes straight in the file, without touching the DataSet. Read, ReadData, ReadAlarm
        /// and ReadAdditions have no foreign key to Route in CreateTables, so the cascade doesn't
        /// reach them: the read detail rows go first, then reads, then the route's own tables, and
        /// the Route row last.
        /// </summary>
        public void DeleteRoute(int id)
        {
            ThrowNoSuportVersion();
            _readAdditionsTableAdapter.DeleteRouteDataQuery(id);
            _readAlarmTableAdapter.DeleteRouteDataQuery(id);
            _readDataTableAdapter.DeleteRouteDataQuery(id);
            _readTableAdapter.DeleteReadByRoute(id);
            _deviceTableAdapter.DeleteQuery(id);
            _nodeTableAdapter.DeleteQuery(id);
            _faultsTableAdapter.DeleteQuery(id);
            _employeeTableAdapter.DeleteQuery(id);
            _notesTableAdapter.DeleteQuery(id);
            _routeTableAdapter.DeleteRouteQuery(id);
        }

        /// <summary>
        /// Clears a device's reads in two places. If the device row is loaded, its reads and their
        /// detail rows are removed from the DataSet and its three flags are reset. The four tables
        /// are then cleared in the file by device Id in every case.
        /// </summary>
        public void DeleteDeviceReads(int deviceId)
        {
            ThrowNoSuportVersion();
            var dev = DataSet.Device.FirstOrDefault(e => e.Id == deviceId);
            if (dev != null)
            {
                var deviceReads = dev.GetReadRows().ToList();
                // The joins are turned into lists before any row is removed, so the removals below
                // don't change the collections they were built from.
                var readAdditionsRows = deviceReads.Join(DataSet.ReadAdditions, i => i.Id, o => o.Read_Id, (i, o) => o).ToList();
                var readDataRows = deviceReads.Join(DataSet.ReadData, i => i.Id, o => o.Read_Id, (i, o) => o).ToList();
                var readAlarmRows = deviceReads.Join(DataSet.ReadAlarm, i => i.Id, o => o.Read_Id, (i, o) => o).ToList();
                deviceReads.ForEach(r => DataSet.Read.RemoveReadRow(r));
                readDataRows.ForEach(r => DataSet.ReadData.RemoveReadDataRow(r));
                readAlarmRows.ForEach(r => DataSet.ReadAlarm.RemoveReadAlarmRow(r));
                readAdditionsRows.ForEach(r => DataSet.ReadAdditions.RemoveReadAdditionsRow(r));
                dev.HasReads = false;
                dev.HasReadErrors = false;
                dev.HasReadEvent = false;
            }
            // Detail tables are cleared in the file before Read, the parent table.
            _readDataTableAdapter.DeleteDeviceReads(deviceId);
            _readAlarmTableAdapter.DeleteDeviceReads(deviceId);
            _readAdditionsTableAdapter.DeleteDeviceReads(deviceId);
            _readTableAdapter.DeleteDeviceReads(deviceId);
        }

        /// <summary>
        /// Returns, for each device on the route, the number of its Read rows with ReadType_Id 3.
        /// Because of the inner join, a device with no such read has no entry at all, not an entry
        /// of 0. GROUP BY gives one row per device Id, so Add never meets a duplicate key. This
        /// method skips the version guard.
        /// </summary>
        public Dictionary<int, int> GetDevicesInstantCountRead(int routeId)
        {
            var connection = new SqlCeConnection(ConnectionString);
            var cmd = new SqlCeCommand() { Connection = connection };
            cmd.CommandText = @"SELECT d.[Id] AS ID ,COUNT(r.Id) AS InstantReadCount
                                    FROM [Device] AS d
                                    JOIN [Read] AS r ON r.ReadType_Id = 3 AND d.Id = r.Device_Id
                                    WHERE (d.Route_Id = @RouteId)
                                    GROUP BY  d.[Id]";
            cmd.Parameters.Add("RouteId", routeId);

            connection.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // If the first execution fails, the connection is released here before the
                // exception is rethrown, since the finally below is not reached.
                connection.Close();
                connection.Dispose();
                throw e;
            }
            var result = new Dictionary<int, int>();
            var reader = cmd.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    result.Add(reader.GetInt32(0), reader.GetInt32(1));
                }
            }
            catch (Exception)
            {
                // Any read or conversion error is replaced by a generic exception with a Polish
                // message, and the original exception is not kept.
                throw new Exception("Błąd pobierania odzczytów dla urządzeń");
            }
            finally
            {
                connection.Close();
                connection.Dispose();
                reader.Close();
                cmd.Dispose();
            }
            return result;
        }


        /// <summary>
        /// Writes the three flags of one device straight into the file inside its own transaction;
        /// the in-memory Device row is not changed.
        /// </summary>
        public void UpdateDevice(int deviceId, bool hasReadEvent, bool hasReadErrors, bool hasReads)
        {
            ThrowNoSuportVersion();
            var connection = new SqlCeConnection(ConnectionString);
            var cmd = new SqlCeCommand() { Connection = connection };
            cmd.CommandText = @"UPDATE [Device]
                                    SET
                                     HasReads=@HasReads,
                                     HasReadErrors=@HasReadErrors,
                                     HasReadEvent=@HasReadEvent
                                    WHERE Id=@Id";
            // HasReads is stored as true whenever any flag is set: hasReads false with
            // hasReadErrors true stores HasReads true.
            cmd.Parameters.Add("HasReads", hasReads || hasReadErrors || hasReadEvent);
            cmd.Parameters.Add("HasReadErrors", hasReadErrors);
            cmd.Parameters.Add("HasReadEvent", hasReadEvent);
            cmd.Parameters.Add("Id", deviceId);
            connection.Open();
            // A new command has no transaction, so in practice a new one begins on this
            // connection; on failure it is rolled back and the exception rethrown.
            var trans = cmd.Transaction ?? connection.BeginTransaction();
            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                throw e;
            }
            finally
            {
                connection.Close();
                connection.Dispose();
            }
        }

        /// <summary>
        /// Saves only Device changes; other tables' pending changes stay in the DataSet.
        /// </summary>
        public void SaveDevice()
        {
            ThrowNoSuportVersion();
            _deviceTableAdapter.Update(DataSet.Device);
        }

        /// <summary>
        /// Saves the Read table before its three detail tables.
        /// </summary>
        public void SaveReads()
        {
            ThrowNoSuportVersion();
            _readTableAdapter.Update(DataSet.Read);
            _readAdditionsTableAdapter.Update(DataSet.ReadAdditions);
            _readDataTableAdapter.Update(DataSet.ReadData);
            _readAlarmTableAdapter.Update(DataSet.ReadAlarm);
        }

        /// <summary>
        /// Builds the schema of a new file. Route holds the primary row; Node, Employee, Faults,
        /// Notes and Device reference it with cascading update and delete. The read tables store
        /// Route_Id without a foreign key, which is why DeleteRoute and EraseRouteReads clear them
        /// explicitly.
        /// </summary>
        protected override void CreateTables()
        {
            foreach (var table in new[]
            {
                "[Route] ([Id] int NOT NULL PRIMARY KEY, [Name] nvarchar(100), [Data] ntext, [DataExported] bit NOT NULL, [ClientName] nvarchar(100) NOT NULL, [IsExportByMetis] bit NOT NULL, [IsExportByInkasentMT] bit NOT NULL, [IsExportByInkasentPc3] bit NOT NULL)",
                "[Node] ([Id] int NOT NULL PRIMARY KEY, [Route_Id] int NOT NULL REFERENCES [Route] ([Id]) ON UPDATE CASCADE ON DELETE CASCADE, [Node_Id] int, [Type] tinyint NOT NULL, [Name] nvarchar(100) NOT NULL, [Comment] nvarchar(100), [Order] int, [Owner] nvarchar(100), [Description] nvarchar(100) NOT NULL, [Data] ntext)",
                "[Employee] ([Id] int NOT NULL PRIMARY KEY, [Route_Id] int NOT NULL REFERENCES [Route] ([Id]) ON UPDATE CASCADE ON DELETE CASCADE, [EmployeeId] int, [Name] nvarchar(100) NOT NULL, [LastName] nvarchar(100) NOT NULL, [PasswordMd5] nvarchar(100))",
                "[Faults] ([Id] int NOT NULL PRIMARY KEY, [Route_Id] int NOT NULL REFERENCES [Route] ([Id]) ON UPDATE CASCADE ON DELETE CASCADE, [FaultId] int, [Value] nvarchar(100) NOT NULL)",
                "[Notes] ([Id] int NOT NULL PRIMARY KEY, [Route_Id] int NOT NULL REFERENCES [Route] ([Id]) ON UPDATE CASCADE ON DELETE CASCADE, [NoteId] int, [Value] nvarchar(100) NOT NULL)",
                "[Device] ([Id] int NOT NULL PRIMARY KEY, [Route_Id] int NOT NULL REFERENCES [Route] ([Id]) ON UPDATE CASCADE ON DELETE CASCADE, [Node_Id] int NOT NULL, [MeterType] tinyint NOT NULL, [Location] nvarchar(100), [Adres] nvarchar(100) NOT NULL, [DeviceType] int NOT NULL, [DeviceModel] tinyint, [AesKey] varbinary(16), [RadioNumber] bigint NOT NULL, [SerialNumber] nvarchar(100) NOT NULL, [HasReadEvent] bit NOT NULL, [HasReadErrors] bit NOT NULL, [HasReads] bit NOT NULL, [Comment] nvarchar(100))",
                "[Read] ([Id] int NOT NULL PRIMARY KEY, [Route_Id] int NOT NULL, [Device_Id] int NOT NULL, [Employee_Id] int, [ReadType_Id] tinyint NOT NULL, [SystemDate] datetime NOT NULL, [MeterDate] datetime, [HasError] bit NOT NULL, [HasDiagnosticAlarm] bit NOT NULL, [HasDeviceAlarm] bit NOT NULL, [IsUncertain] bit NOT NULL)",
                "[ReadAlarm] ([Read_Id] int NOT NULL, [Type] int NOT NULL, [Duration] bigint, [Count] int, [Volume] numeric(38, 3), [FirstOcurence] datetime, [LastOcurence] datetime, [IsCurrent] bit, [DevicePath] nvarchar(200), [IsDeviceAlarm] bit, [IsService] bit, [IsStored] bit, [Occurred] bit, [Route_Id] int NOT NULL)",
                "[ReadData] ([Read_Id] int NOT NULL, [Type] tinyint NOT NULL, [Value] nvarchar(50), [ValueType] tinyint, [Unit] tinyint, [Tariff] tinyint, [Prefix] smallint, [DevicePath] nvarchar(200), [BillingPeriodType] tinyint, [Route_Id] int NOT NULL)",
                "[ReadAdditions] ([Read_Id] int NOT NULL, [Fault_Id] int, [Note_Id] int, [Note] nvarchar(100), [Route_Id] int NOT NULL)",
                "[Version] ([Database] nvarchar(20) NOT NULL, [Software] nvarchar(20) NOT NULL)"
            })
            {
                // Each entry is prefixed with CREATE TABLE and run through the base class's shared
                // command.
                ExecuteNonQuery("CREATE TABLE " + table);
            }
            // A new file carries this assembly's database version and the caller's software
            // version, and is then checked like an opened one.
            Command.Parameters.Add("Database", Assembly.GetExecutingAssembly().GetName().Version.ToString(3));
            Command.Parameters.Add("Software", SupportSoftwareVersion.ToString(3));
            ExecuteNonQuery("INSERT INTO [Version] ([Database], [Software]) VALUES (@Database, @Software)");
            // The shared Command is reused by later ExecuteNonQuery calls, so the parameters are
            // cleared so that none carry over.
            Command.Parameters.Clear();
            // CheckVersion closes the shared connection after filling Version, so the connection
            // is opened again afterwards.
            CheckVersion();
            OpenConnection();
        }

        /// <summary>
        /// Every adapter, including the version adapter that CheckVersion uses, gets the same
        /// connection, so their fills and updates share one open file.
        /// </summary>
        protected override void SetAdaptersConnections(SqlCeConnection connection)
        {
            _versionTableAdapter.Connection = connection;
            _deviceTableAdapter.Connection = connection;
            _employeeTableAdapter.Connection = connection;
            _faultsTableAdapter.Connection = connection;
            _readTableAdapter.Connection = connection;
            _readDataTableAdapter.Connection = connection;
            _nodeTableAdapter.Connection = connection;
            _notesTableAdapter.Connection = connection;
            _routeTableAdapter.Connection = connection;
            _readAlarmTableAdapter.Connection = connection;
            _readAdditionsTableAdapter.Connection = connection;
        }

        /// <summary>
        /// Loads the whole Read table from the file into a new table and filters it in memory; the
        /// filter is lazy and runs each time the result is enumerated. The shared DataSet is not
        /// used or changed.
        /// </summary>
        public IEnumerable<DataSet.ReadRow> GetRead(int routeId)
        {
            ThrowNoSuportVersion();
            return _readTableAdapter.GetData().Where(e => e.Route_Id == routeId);
        }

        /// <summary>
        /// Returns a new, detached table holding the ReadData rows of one read, queried straight
        /// from the file.
        /// </summary>
        public DataSet.ReadDataDataTable GetReadData(int readId)
        {
            ThrowNoSuportVersion();
            return _readDataTableAdapter.GetReadData(readId);
        }

        public DataSet.ReadDataRow[] LoadReadData(int readId)
        {
            ThrowNoSuportVersion();
            
            // The untyped row collection is cast to the typed row and copied into an array, so the
            // caller gets a fixed snapshot.
            var readDataRows = _readDataTableAdapter.GetReadData(readId).Rows.Cast<DataSet.ReadDataRow>();
            return readDataRows.ToArray();
        }

        /// <summary>
        /// Looks up a key by device type and radio number. It returns null when no device matches,
        /// an empty array when the matching row's AesKey is NULL, and the stored bytes otherwise.
        /// With more than one match, TOP (1) returns the key of a single row.
        /// </summary>
        public byte[] GetAesKeyByDevice(AT.Models.Devices.Types deviceType, uint radioNumber)
        {
            ThrowNoSuportVersion();
            byte[] aesKey;
            var connection = new SqlCeConnection(ConnectionString);
            connection.Open();
            var cmd = new SqlCeCommand
            {
                Connection = connection,
                CommandText = @"SELECT TOP (1) [AesKey] 
                                    FROM [Device]
                                    WHERE
	                                    [RadioNumber] = @RadioNumber
                                    AND
	                                    [DeviceType] = @DeviceType"
            };
            // The parameters are cast to types the engine maps: DeviceType to a byte and
            // RadioNumber to a 64-bit value, as its bigint column.
            cmd.Parameters.Add("DeviceType", (Byte)deviceType);
            cmd.Parameters.Add("RadioNumber", (long)radioNumber);
            try
            {
                var value = cmd.ExecuteScalar();
                // ExecuteScalar gives null when no row matches, and DBNull when a row matches with
                // a NULL column; the two cases lead to different results here.
                if (value == null) return null;
                aesKey = !(value.GetType() == typeof(DBNull)) ? (byte[])value : new byte[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connection.Close();
                connection.Dispose();
            }
            return aesKey;
        }

        /// <summary>
        /// Pobiera dane o alarmach dla odczytu
        /// </summary>
        /// <param name="readId">
        /// Id odczytu
        /// </param>
        /// <returns>
        /// Tablica wierszy Alarmu
        /// </returns>
        public DataSet.ReadAlarmRow[] LoadReadAlarmData(int readId)
        {
            // Same pattern as LoadReadData, for the alarm rows of one read.
            ThrowNoSuportVersion();

            var readAlarmRows = _readAlarmTableAdapter.GetDataByReadId(readId).Rows.Cast<DataSet.ReadAlarmRow>();
            return readAlarmRows.ToArray();
        }

        public void EraseRouteReads(DataSet.RouteRow routeRow)
        {
            ThrowNoSuportVersion();
            // The version check runs before the null check, so on an unsupported file a null row
            // still gives the version exception.
            if (routeRow == null) throw new ArgumentNullException("routeRow");
            EraseRouteReads(routeRow.Id);
        }

        /// <summary>
        /// Works like DeleteDeviceReads, but for a whole route. Reads are removed from the DataSet
        /// only when the route row is loaded, and are always deleted from the file. Afterwards
        /// CleanReadInDevice runs for the route. Unlike DeleteDeviceReads, it resets no Device
        /// flags in memory.
        /// </summary>
        public void EraseRouteReads(int routeId)
        {
            ThrowNoSuportVersion();
            var rout = DataSet.Route.FirstOrDefault(e => e.Id == routeId);
            if (rout != null)
            {
                // All joined rows are collected into lists before the removals, so the
                // enumerations aren't walked while rows leave their tables.
                var routeReads = rout.GetReadRows().ToList();
                var readAdditionsRows = routeReads.Join(DataSet.ReadAdditions, i => i.Id, o => o.Read_Id, (i, o) => o).ToList();
                var readDataRows = routeReads.Join(DataSet.ReadData, i => i.Id, o => o.Read_Id, (i, o) => o).ToList();
                var readAlarmRows = routeReads.Join(DataSet.ReadAlarm, i => i.Id, o => o.Read_Id, (i, o) => o).ToList();

                routeReads.ForEach(r => DataSet.Read.RemoveReadRow(r));
                readDataRows.ForEach(r => DataSet.ReadData.RemoveReadDataRow(r));
                readAlarmRows.ForEach(r => DataSet.ReadAlarm.RemoveReadAlarmRow(r));
                readAdditionsRows.ForEach(r => DataSet.ReadAdditions.RemoveReadAdditionsRow(r));
            }

            // The detail tables are cleared before Read, and the device cleanup runs only after
            // the reads are gone.
            _readDataTableAdapter.DeleteRouteDataQuery(routeId);
            _readAlarmTableAdapter.DeleteRouteDataQuery(routeId);
            _readAdditionsTableAdapter.DeleteRouteDataQuery(routeId);
            _readTableAdapter.DeleteReadByRoute(routeId);
            _deviceTableAdapter.CleanReadInDevice(routeId);
        }

        /// <summary>
        /// Gives the base class a fresh typed DataSet of this file's schema.
        /// </summary>
        protected override DataSet CreateNewDataSet()
        {
            return new DataSet();
        }


    }
}
