/*
 * Keeps a typed DataSet in step with a SQL Server Compact file of routes, devices, employees,
 * faults, notes, nodes and meter reads, through one table adapter per table. Construction reads
 * the Version table and sets support flags, and nearly every later operation first calls
 * ThrowNoSuportVersion, so a file with the wrong database version cannot be loaded or written.
 * Fill methods pull rows into the DataSet; UpdateDateSet, SaveDevice and SaveReads push changes
 * back. Delete, erase and device-flag methods run queries straight against the file, and some of
 * them also remove matching rows from the DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using AT.Models.Devices;
using Torroza.Terminals.WindowsMobile.Database.DataSetTableAdapters;
using DbConnection = System.Data.Common.DbConnection;

namespace Torroza.Terminals.WindowsMobile.Database
{
    public class Database : DataSetBase<DataSet>
    {
        #region Fields

        /// <summary>
        /// Each adapter maps one table of the file, and SetAdaptersConnections points all eleven of
        /// them at the same connection.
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

        #endregion

        #region Properties

        /// <summary>
        /// DatabaseVersion is read from the file's Version table, SupportDatabaseVersion is this
        /// assembly's version, and the flag says whether their first three parts match.
        /// </summary>
        public bool DatabaseIsSupportVersion { get; private set; }
        public Version DatabaseVersion { get; private set; }
        public Version SupportDatabaseVersion { get; private set; }

        /// <summary>
        /// SoftwareVersion is read from the file's Version table and is checked against the version
        /// passed to the constructor.
        /// </summary>
        public bool SoftwareIsSupportVersion { get; private set; }
        public Version SoftwareVersion { get; private set; }
        public Version SupportSoftwareVersion { get; private set; }

        #endregion

        #region Constructor

        public Database(string fileName, Version softwareVersion)
            : base(fileName)
        {
            // Only Major, Minor and Build are kept. The caller's version needs a build part,
            // because Version's constructor rejects the -1 that a two-part version reports for
            // Build.
            SupportSoftwareVersion = new Version(softwareVersion.Major, softwareVersion.Minor, softwareVersion.Build);
            CheckVersion();
        }

        #endregion

        private void CheckVersion()
        {
            try
            {
                // Opens the shared connection only when needed, but closes it after the fill
                // whatever its state was on entry.
                if (((DbConnection)Connection).State != ConnectionState.Open)
                    ((DbConnection)Connection).Open();
                _versionTableAdapter.Fill(DataSet.Version);
                ((DbConnection)Connection).Close();

                SupportDatabaseVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                if (DataSet != null && DataSet.Version != null)
                {
                    // The Version table has no key, so only the first row counts, and an empty or
                    // blank value leaves the property unchanged.
                    var dataBaseVersion = DataSet.Version.Select(s => s.Database).FirstOrDefault();
                    if (!string.IsNullOrEmpty(dataBaseVersion))
                        DatabaseVersion = new Version(dataBaseVersion);

                    var softwareVersion = DataSet.Version.Select(s => s.Software).FirstOrDefault();
                    if (!string.IsNullOrEmpty(softwareVersion))
                        SoftwareVersion = new Version(softwareVersion);
                }

                // DataBase
                DatabaseIsSupportVersion = SupportDatabaseVersion.Major == DatabaseVersion.Major &&
                                           SupportDatabaseVersion.Minor == DatabaseVersion.Minor &&
                                           SupportDatabaseVersion.Build == DatabaseVersion.Build;

                //Software
                SoftwareIsSupportVersion = SupportSoftwareVersion.Major == SoftwareVersion.Major &&
                                           SupportSoftwareVersion.Minor == SoftwareVersion.Minor &&
                                           SupportSoftwareVersion.Build == SoftwareVersion.Build;
            }
            catch (Exception)
            {
                // A missing Version table, an empty table that leaves DatabaseVersion null, or an
                // unparsable string all end here. The database flag is cleared and the software
                // flag keeps its previous value.
                DatabaseIsSupportVersion = false;
            }
        }

        /// <summary>
        /// Guard called first by the load, save, delete and query methods, so they throw before
        /// touching the file when the database version does not match.
        /// </summary>
        private void ThrowNoSuportVersion()
        {
            if (!DatabaseIsSupportVersion)
                throw new Exception("Database is not support version");
        }

        #region Implemented abstract members of DataSetBase

        /// <summary>
        /// Loads every table without a route filter, starting with Route, then the route's child
        /// tables, then the read tables.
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
        /// The Route table is always loaded whole so that every route can be listed, while nodes,
        /// devices, employees, faults and notes are limited to routeId. Example: with routeId 5 and
        /// loadReads false, the read tables keep whatever they held before this call.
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

            if (!loadReads)
                return;

            _readTableAdapter.FillByRouteId(DataSet.Read, routeId);
            _readDataTableAdapter.FillByRouteId(DataSet.ReadData, routeId);
            _readAlarmTableAdapter.FillByRouteId(DataSet.ReadAlarm, routeId);
            _readAdditionsTableAdapter.FillByRouteId(DataSet.ReadAdditions, routeId);
        }

        /// <summary>
        /// Loads only the Read table, filtered by device, and leaves every other table as it is.
        /// </summary>
        protected override void FillDataReadSet(int deviceId)
        {
            ThrowNoSuportVersion();
            _readTableAdapter.FillByDevice(DataSet.Read, deviceId);
        }

        /// <summary>
        /// Walks the routes currently in the DataSet, so routes that were never loaded are not
        /// deleted. DeleteRoute works on the file only, so the loop does not change the collection
        /// it enumerates.
        /// </summary>
        public void DeleteAllRoutes()
        {
            ThrowNoSuportVersion();
            foreach (var route in DataSet.Route)
            {
                DeleteRoute(route.Id);
            }
        }

        /// <summary>
        /// Writes pending changes table by table, with Route first and the read child tables after
        /// Read.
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
        /// Deletes children before parents: read additions, alarms and data, then reads, then the
        /// route's devices, nodes, faults, employees and notes, and the route row last.
        /// ReadAdditions has no foreign key, so no cascade would remove it. Rows already in the
        /// DataSet are not touched.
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
        /// Clears a device's reads in two places: in the DataSet, when the device is loaded, and
        /// then in the file with delete queries that run either way.
        /// </summary>
        public void DeleteDeviceReads(int deviceId)
        {
            ThrowNoSuportVersion();

            var deviceRow = DataSet.Device.FirstOrDefault(e => e.Id == deviceId);
            if (deviceRow != null)
            {
                // The reads and their child rows are copied into lists before removal, so the
                // joins are not evaluated while their source tables change.
                var reads = deviceRow.GetReadRows().ToList();
                var readAdditions = (from read in reads
                    join readAdditionsRow in DataSet.ReadAdditions on read.Id equals readAdditionsRow.Read_Id
                    select readAdditionsRow).ToList();

                var readsData = (from read in reads
                    join readData in DataSet.ReadData on read.Id equals readData.Read_Id
                    select readData).ToList();

                var readAlarmData = (from read in reads
                    join readAlarm in DataSet.ReadAlarm on read.Id equals readAlarm.Read_Id
                    select readAlarm).ToList();

                // The typed Remove methods take rows out of their tables rather than marking them
                // deleted, so a later Update issues no delete for them. The delete queries below
                // handle the file side.
                reads.ForEach(r => DataSet.Read.RemoveReadRow(r));
                readsData.ForEach(r => DataSet.ReadData.RemoveReadDataRow(r));
                readAlarmData.ForEach(r => DataSet.ReadAlarm.RemoveReadAlarmRow(r));
                readAdditions.ForEach(r => DataSet.ReadAdditions.RemoveReadAdditionsRow(r));

                // The flags change only on the in-memory device row and reach the file when the
                // Device table is next saved.
                deviceRow.HasReads = false;
                deviceRow.HasReadErrors = false;
                deviceRow.HasReadEvent = false;
            }

            // Child tables first and Read last, matching the foreign keys from ReadData and
            // ReadAlarm to Read.
            _readDataTableAdapter.DeleteDeviceReads(deviceId);
            _readAlarmTableAdapter.DeleteDeviceReads(deviceId);
            _readAdditionsTableAdapter.DeleteDeviceReads(deviceId);
            _readTableAdapter.DeleteDeviceReads(deviceId);
        }

        /// <summary>
        /// Counts, per device on the route, the reads whose ReadType_Id is 3. The inner join drops
        /// devices with no such read. Example: device 10 with two such reads and device 11 with
        /// none gives {10: 2}. GROUP BY gives one row per device id, so Dictionary.Add never sees a
        /// duplicate key. Unlike the other queries, this method does not check the version.
        /// </summary>
        public Dictionary<int, int> GetDevicesInstantCountRead(int routeId)
        {
            var connection = new SqlCeConnection(ConnectionString);
            var command = new SqlCeCommand { Connection = connection };
            command.CommandText = @"SELECT d.[Id] AS ID ,COUNT(r.Id) AS InstantReadCount
                                    FROM [Device] AS d
                                    JOIN [Read] AS r ON r.ReadType_Id = 3 AND d.Id = r.Device_Id
                                    WHERE (d.Route_Id = @RouteId)
                                    GROUP BY  d.[Id]";
            command.Parameters.Add("RouteId", routeId);
            connection.Open();
            try
            {
                // If this first execution fails, the connection is closed and disposed before the
                // exception is rethrown, so the reader below is never opened.
                command.ExecuteNonQuery();
            }
            catch (Exception exp)
            {
                connection.Close();
                connection.Dispose();
                throw exp;
            }

            var result = new Dictionary<int, int>();
            var reader = command.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    result.Add(reader.GetInt32(0), reader.GetInt32(1));
                }
            }
            catch (Exception)
            {
                // Any error while reading rows is replaced by a new exception with a fixed
                // message; the finally block still releases the connection, reader and command.
                throw new Exception("Błąd pobierania odzczytów dla urządzeń");
            }
            finally
            {
                connection.Close();
                connection.Dispose();
                reader.Close();
                command.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Writes the device flags straight to the file on its own connection. The Device row in
        /// the DataSet is left as it was.
        /// </summary>
        public void UpdateDevice(int deviceId, bool hasReadEvent, bool hasReadErrors, bool hasReads)
        {
            ThrowNoSuportVersion();

            var connection = new SqlCeConnection(ConnectionString);
            var command = new SqlCeCommand { Connection = connection };
            command.CommandText = @"UPDATE [Device]
                                    SET
                                     HasReads=@HasReads,
                                     HasReadErrors=@HasReadErrors,
                                     HasReadEvent=@HasReadEvent
                                    WHERE Id=@Id";
            // HasReads is stored as the OR of all three flags. Example: hasReads false with
            // hasReadErrors true stores HasReads as true.
            command.Parameters.Add("HasReads", (hasReads | hasReadErrors | hasReadEvent));
            command.Parameters.Add("HasReadErrors", hasReadErrors);
            command.Parameters.Add("HasReadEvent", hasReadEvent);
            command.Parameters.Add("Id", deviceId);
            connection.Open();
            // A freshly built command has no transaction, so a new one is started on this
            // connection. It is committed on success and rolled back before the exception is
            // rethrown.
            var transaction = command.Transaction ?? connection.BeginTransaction();
            try
            {
                command.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (Exception exp)
            {
                transaction.Rollback();
                throw exp;
            }
            finally
            {
                connection.Close();
                connection.Dispose();
            }
        }

        /// <summary>
        /// Saves only Device table changes, for example the flags that DeleteDeviceReads resets.
        /// </summary>
        public void SaveDevice()
        {
            ThrowNoSuportVersion();
            _deviceTableAdapter.Update(DataSet.Device);
        }

        /// <summary>
        /// Read is written before its child tables, so a newly added read reaches the file before
        /// the rows that refer to it by Read_Id.
        /// </summary>
        public void SaveReads()
        {
            ThrowNoSuportVersion();
            _readTableAdapter.Update(DataSet.Read);
            _readAdditionsTableAdapter.Update(DataSet.ReadAdditions);
            _readDataTableAdapter.Update(DataSet.ReadData);
            _readAlarmTableAdapter.Update(DataSet.ReadAlarm);
        }
        #endregion


        protected override void CreateTables()
        {
            // Route is the root table. Device, Employee, Faults, Node, Notes and Read refer to it
            // with cascading updates and deletes, and ReadAlarm and ReadData refer to Read the
            // same way. ReadAdditions, GasMeterRead, HeatMeterRead and Version have no foreign
            // key. Splitting on a newline followed by GO with empty entries removed drops the
            // empty piece after the last GO.
            var commands = @"
                           CREATE TABLE [Route] (
	[Id] int NOT NULL PRIMARY KEY, 
	[Name] nvarchar(100), 
	[Data] binary(300)
)
GO

CREATE TABLE [Device] (
	[Id] int NOT NULL PRIMARY KEY, 
	[Route_Id] int NOT NULL, 
	[Node_Id] int NOT NULL, 
	[MeterType] tinyint NOT NULL, 
	[Number] bigint NOT NULL, 
	[Adres] nvarchar(100) NOT NULL, 
	[Location] nvarchar(100), 
	[DeviceType] tinyint NOT NULL, 
	[AesKey] varbinary(16), 
	[RadioNumber] bigint NOT NULL, 
	[HasReadEvent] bit NOT NULL, 
	[HasReadErrors] bit NOT NULL, 
	[HasReads] bit NOT NULL, 
	FOREIGN KEY ([Route_Id])
		REFERENCES [Route] ([Id])
		ON UPDATE CASCADE ON DELETE CASCADE
)
GO
CREATE UNIQUE INDEX [UQ__Device__000000000000031A]
	ON [Device] (
	[Id]
)
GO

CREATE TABLE [Employee] (
	[Id] int NOT NULL PRIMARY KEY, 
	[Route_Id] int NOT NULL, 
	[EmployeeId] int, 
	[Name] nvarchar(100) NOT NULL, 
	[LastName] nvarchar(100) NOT NULL, 
	[PasswordMd5] nvarchar(100), 
	FOREIGN KEY ([Route_Id])
		REFERENCES [Route] ([Id])
		ON UPDATE CASCADE ON DELETE CASCADE
)
GO
CREATE UNIQUE INDEX [UQ__Employee__000000000000034C]
	ON [Employee] (
	[Id]
)
GO

CREATE TABLE [Faults] (
	[Id] int NOT NULL PRIMARY KEY, 
	[Route_Id] int NOT NULL, 
	[FaultId] int, 
	[Value] nvarchar(100) NOT NULL, 
	FOREIGN KEY ([Route_Id])
		REFERENCES [Route] ([Id])
		ON UPDATE CASCADE ON DELETE CASCADE
)
GO
CREATE UNIQUE INDEX [UQ__Faults__000000000000035C]
	ON [Faults] (
	[Id]
)
GO

CREATE TABLE [GasMeterRead] (
	[Id] int NOT NULL PRIMARY KEY, 
	[Route_Id] int NOT NULL, 
	[Read_Id] int NOT NULL, 
	[Volume] numeric(18, 3), 
	[VolumeCorrected] numeric(18, 0), 
	[Energy] numeric(18, 0), 
	[BatteryDaysLeft] numeric(18, 0), 
	[VolumeTariff1] numeric(18, 0), 
	[VolumeTariff2] numeric(18, 0)
)
GO
CREATE UNIQUE INDEX [UQ__GasMeterRead__000000000000036C]
	ON [GasMeterRead] (
	[Id]
)
GO

CREATE TABLE [HeatMeterRead] (
	[Id] int NOT NULL PRIMARY KEY, 
	[Route_Id] int NOT NULL, 
	[Read_Id] int NOT NULL, 
	[Volume] numeric(18, 3), 
	[Energy] numeric(18, 3), 
	[BatteryDaysLeft] numeric(18, 0), 
	[FlowTemperature] numeric(18, 3), 
	[ReturnTemperature] numeric(18, 3), 
	[ExternalTemperature] numeric(18, 3), 
	[Voltage] numeric(18, 3)
)
GO
CREATE UNIQUE INDEX [UQ__GasMeterRead__000000000000037C]
	ON [HeatMeterRead] (
	[Id]
)
GO

CREATE TABLE [Node] (
	[Id] int NOT NULL PRIMARY KEY, 
	[Route_Id] int NOT NULL, 
	[Node_Id] int, 
	[Type] tinyint NOT NULL, 
	[Name] nvarchar(100) NOT NULL, 
	[Description] nvarchar(100) NOT NULL, 
	[Comment] nvarchar(100), 
	[Order] int, 
	[Owner] nvarchar(100), 
	FOREIGN KEY ([Route_Id])
		REFERENCES [Route] ([Id])
		ON UPDATE CASCADE ON DELETE CASCADE
)
GO

CREATE TABLE [Notes] (
	[Id] int NOT NULL PRIMARY KEY, 
	[Route_Id] int NOT NULL, 
	[NoteId] int, 
	[Value] nvarchar(100) NOT NULL, 
	FOREIGN KEY ([Route_Id])
		REFERENCES [Route] ([Id])
		ON UPDATE CASCADE ON DELETE CASCADE
)
GO
CREATE UNIQUE INDEX [UQ__Notes__000000000000038E]
	ON [Notes] (
	[Id]
)
GO

CREATE TABLE [Read] (
	[Id] uniqueidentifier NOT NULL PRIMARY KEY, 
	[Route_Id] int NOT NULL, 
	[Device_Id] int NOT NULL, 
	[Employee_Id] int, 
	[Fault_Id] int, 
	[Note_Id] int, 
	[ReadType_Id] tinyint NOT NULL, 
	[SystemDate] datetime NOT NULL, 
	[MeterDate] datetime, 
	[HasError] bit NOT NULL, 
	[Note] nvarchar(100), 
	FOREIGN KEY ([Route_Id])
		REFERENCES [Route] ([Id])
		ON UPDATE CASCADE ON DELETE CASCADE
)
GO

CREATE TABLE [ReadAlarm] (
	[Id] uniqueidentifier NOT NULL, 
	[Read_Id] uniqueidentifier NOT NULL, 
	[Type] int NOT NULL, 
	[Duration] bigint, 
	[Count] int, 
	[Volume] numeric(38, 3), 
	[FirstOcurence] datetime, 
	[LastOcurence] datetime, 
	FOREIGN KEY ([Read_Id])
		REFERENCES [Read] ([Id])
		ON UPDATE CASCADE ON DELETE CASCADE
)
GO

CREATE TABLE [ReadData] (
	[Id] uniqueidentifier NOT NULL PRIMARY KEY, 
	[Read_Id] uniqueidentifier NOT NULL, 
	[ParameterType_Id] int NOT NULL, 
	[Value] nvarchar(50), 
	FOREIGN KEY ([Read_Id])
		REFERENCES [Read] ([Id])
		ON UPDATE CASCADE ON DELETE CASCADE
)
GO

CREATE TABLE [ReadAdditions] (
	[Read_Id] uniqueidentifier NOT NULL, 
	[Fault_Id] int, 
	[Note_Id] int, 
	[Note] nvarchar(100), 
	[Route_Id] int NOT NULL
)
GO

CREATE TABLE [Version] (
	[Database] nvarchar(20) NOT NULL, 
	[Software] nvarchar(20) NOT NULL
)
GO";

            // SQL Server Compact runs one statement a command, so the script runs one batch at a time.
            foreach (var batch in commands.Split(new[] { "\nGO" }, StringSplitOptions.RemoveEmptyEntries))
                ExecuteNonQuery(batch);
            // A new file carries this assembly's database version and the caller's software version.
            Command.Parameters.Add("Database", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3));
            // The software version is written as its first three parts, the same parts
            // CheckVersion compares.
            Command.Parameters.Add("Software", SupportSoftwareVersion.ToString(3));
            ExecuteNonQuery("INSERT INTO [Version] ([Database], [Software]) VALUES (@Database, @Software)");
            // The parameters are removed so that later statements run through the same Command do
            // not carry @Database and @Software.
            Command.Parameters.Clear();
            // Rerunning the check reads back the row just written. Its database value equals this
            // assembly's version and its software value equals SupportSoftwareVersion, so both
            // support flags become true.
            CheckVersion();
        }

        /// <summary>
        /// Gives every adapter the same connection, including the version adapter used by
        /// CheckVersion, so fills and updates all work against one file.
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
        /// Reads the whole Read table into a separate data table, not the DataSet, and filters it
        /// by route in memory, lazily, when the result is enumerated.
        /// </summary>
        public IEnumerable<DataSet.ReadRow> GetRead(int routeId)
        {
            ThrowNoSuportVersion();
            return _readTableAdapter.GetData().Where(e => e.Route_Id == routeId);
        }

        public DataSet.ReadDataDataTable GetReadData(int readId)
        {
            ThrowNoSuportVersion();
            return _readDataTableAdapter.GetReadData(readId);
        }

        /// <summary>
        /// Same query as GetReadData, returned as a plain array of typed rows.
        /// </summary>
        public DataSet.ReadDataRow[] LoadReadData(int readId)
        {
            ThrowNoSuportVersion();
            return _readDataTableAdapter.GetReadData(readId).Rows.Cast<DataSet.ReadDataRow>().ToArray();
        }

        /// <summary>
        /// Looks up the key column of one device on its own short-lived connection. It returns null
        /// when no device matches, an empty array when the column is NULL, and the stored bytes
        /// otherwise. TOP (1) means that if several devices share the radio number and type, one of
        /// them is taken.
        /// </summary>
        public byte[] GetAesKeyByDevice(Devices.Types deviceType, uint radioNumber)
        {
            ThrowNoSuportVersion();

            var connection = new SqlCeConnection(ConnectionString);
            connection.Open();
            var command = new SqlCeCommand
            {
                Connection = connection,
                CommandText = @"SELECT TOP (1) [AesKey] 
                                    FROM [Device]
                                    WHERE
	                                    [RadioNumber] = @RadioNumber
                                    AND
	                                    [DeviceType] = @DeviceType"
            };
            // The enum is passed as a byte for the tinyint column, and the uint is widened to long
            // for the bigint column, which holds any uint value.
            command.Parameters.Add("DeviceType", (byte)deviceType);
            command.Parameters.Add("RadioNumber", (long)radioNumber);
            try
            {
                var r = command.ExecuteScalar();
                if (r == null)
                    return null;
                var k = r.GetType() != typeof(DBNull) ? (byte[])r : new byte[] { };
                return k;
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
        }

        /// <summary>
        /// Returns the alarm rows for one read as an array, loaded into a separate table rather
        /// than the DataSet.
        /// </summary>
        public DataSet.ReadAlarmRow[] LoadReadAlarmData(int readId)
        {
            ThrowNoSuportVersion();
            return _readAlarmTableAdapter.GetDataByReadId(readId).Rows.Cast<DataSet.ReadAlarmRow>().ToArray();
        }

        /// <summary>
        /// The version guard runs before the null check, so on an unsupported file a null row
        /// throws the version exception first.
        /// </summary>
        public void EraseRouteReads(DataSet.RouteRow routeRow)
        {
            ThrowNoSuportVersion();
            if (routeRow == null)
                throw new ArgumentNullException("routeRow");
            EraseRouteReads(routeRow.Id);
        }

        /// <summary>
        /// Removes every read of a route and the reads' child rows, first from the DataSet when the
        /// route is loaded, then from the file, while keeping the route, its devices and other
        /// route data. Unlike DeleteDeviceReads, it does not reset the device flags in memory; on
        /// the file side it calls CleanReadInDevice for the route after the deletes.
        /// </summary>
        public void EraseRouteReads(int routeId)
        {
            ThrowNoSuportVersion();

            var routeRow = DataSet.Route.FirstOrDefault(e => e.Id == routeId);

            if (routeRow != null)
            {
                // As in DeleteDeviceReads, the matching rows are collected into lists first and
                // then removed with the typed Remove methods, so no delete is left pending for a
                // later Update.
                var reads = routeRow.GetReadRows().ToList();
                var readAdditions = (from read in reads
                                     join readAdditionsRow in DataSet.ReadAdditions on read.Id equals readAdditionsRow.Read_Id
                                     select readAdditionsRow).ToList();

                var readsData = (from read in reads
                                 join readData in DataSet.ReadData on read.Id equals readData.Read_Id
                                 select readData).ToList();

                var readAlarmData = (from read in reads
                                     join readAlarm in DataSet.ReadAlarm on read.Id equals readAlarm.Read_Id
                                     select readAlarm).ToList();

                reads.ForEach(r => DataSet.Read.RemoveReadRow(r));
                readsData.ForEach(r => DataSet.ReadData.RemoveReadDataRow(r));
                readAlarmData.ForEach(r => DataSet.ReadAlarm.RemoveReadAlarmRow(r));
                readAdditions.ForEach(r => DataSet.ReadAdditions.RemoveReadAdditionsRow(r));
            }

            _readDataTableAdapter.DeleteRouteDataQuery(routeId);
            _readAlarmTableAdapter.DeleteRouteDataQuery(routeId);
            _readAdditionsTableAdapter.DeleteRouteDataQuery(routeId);
            _readTableAdapter.DeleteReadByRoute(routeId);
            _deviceTableAdapter.CleanReadInDevice(routeId);
        }

        /// <summary>
        /// Supplies the empty typed DataSet that the fill, update and delete methods work against.
        /// </summary>
        protected override DataSet CreateNewDataSet()
        {
            return new DataSet();
        }
    }
}
