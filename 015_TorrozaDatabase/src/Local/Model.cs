/*
 * Keeps an Entity Framework context open on a working copy of a SQL Server Compact database file
 * held in a temporary directory, and writes that copy back to a chosen file on save. Each
 * constructor points the context at a temporary .sdf path; Initialize then fills that path by
 * copying a source file or by building a new database from an embedded script, unless a refresh
 * reuses a file that already exists. Static helpers open their own connections on a file path to
 * read its Version table and to apply the embedded "updateTo_" upgrade scripts in version order
 * inside one transaction. AddModelsSet bulk-imports collections through per-entity reflection
 * helpers while holding AllowDisposeEvent reset, so a concurrent Dispose waits until the import
 * ends. The address-node methods resolve nodes by parent chain, type and name, add missing
 * ancestors first, and report each change through CollectionChanged, which also sets HasChanges.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Threading;
using Torroza.Assets.Settings;
using Torroza.Assets.Settings.Models;
using Torroza.Database.Local.Reflections;
using Torroza.Database.Properties;
using Torroza.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Read = Torroza.Database.Local.Reflections.Read;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {
        #region -> ClearStandingWaterMetersAlarms
        /// <summary>
        /// Plain SQL Server Compact connection string with the file path substituted for {0}; used
        /// by the static helpers and Initialize, which open their own connections outside the
        /// Entity Framework context. Max Database Size is given in megabytes, and 4091 is the
        /// largest size the engine accepts.
        /// </summary>
        private const string ConnStringPattern = "Data source=\"{0}\"; Max Database Size=4091;";

        /// <summary>
        /// Sets HasAlarmsStandingMeters to 0 on every row of [Read] in the file at filePath, on a
        /// connection of its own and with no transaction, so it does not touch entities tracked by
        /// any open context.
        /// </summary>
        private static void ClearStandingWaterMetersAlarms(string filePath)
        {
            using (var dbConnection = new SqlCeConnection(string.Format(ConnStringPattern, filePath)))
            {
                dbConnection.Open();
                var dbCommandReadValue = (DbCommand)dbConnection.CreateCommand();

                dbCommandReadValue.CommandText = "UPDATE [Read] SET HasAlarmsStandingMeters = 0";
                dbCommandReadValue.ExecuteNonQuery();

                dbConnection.Close();
            }
        }
        #endregion

        #region -> GetDatabaseVersion

        /// <summary>
        /// Reads the single VersionNumber from [Version] and parses it, so a stored "1.0.4" yields
        /// Version(1,0,4).
        /// </summary>
        public static System.Version GetDatabaseVersion(string filePath)
        {
            using (var dbConnection = new SqlCeConnection(string.Format(ConnStringPattern, filePath)))
            {
                dbConnection.Open();

                System.Version version;

                var dbCommand = dbConnection.CreateCommand();

                dbCommand.CommandText = "SELECT [VersionNumber] FROM [Version]";

                try
                {
                    var versionObject = dbCommand.ExecuteScalar();
                    // An empty Version table makes ExecuteScalar return null, and the ToString
                    // call then throws a NullReferenceException, which this catch does not handle.
                    version           = new System.Version(versionObject.ToString());
                }
                catch (SqlCeException exception)
                {
                    // A SqlCeException with NativeError 0 is reported as version 0.0.0; any other
                    // SQL Compact error yields null rather than an exception, unlike
                    // UpdateDatabase, which rethrows it.
                    if (exception.NativeError == 0) version = new System.Version(0, 0, 0);
                    else version                            = null;
                }

                dbConnection.Close();

                return version;
            }
        }
        #endregion

        #region -> UpdateDatabase

        /// <summary>
        /// Entity Framework connection string that loads the model metadata from embedded
        /// resources; the constructors replace the [C_DATA_DATABASE_FILENAME] token with the
        /// temporary file path.
        /// </summary>
        private const string ConnectionStringPattern = "metadata=res://*/;provider=System.Data.SqlServerCe.4.0;provider connection string=\"data source=[C_DATA_DATABASE_FILENAME]; Max Database Size=4091; \";";

        /// <summary>
        /// Brings the file at filePath up to the newest embedded upgrade script: reads its version,
        /// collects every resource named updateTo_&lt;major&gt;_&lt;minor&gt;_&lt;build&gt;, and
        /// runs those newer than the file's version in ascending order inside one transaction.
        /// </summary>
        public static void UpdateDatabase(string filePath)
        {
            string connectionString = string.Format(ConnStringPattern, filePath);

            using (var dbConnection = new SqlCeConnection(connectionString))
            {
                System.Version version;

                dbConnection.Open();

                var dbCommand = dbConnection.CreateCommand();

                dbCommand.CommandText = "SELECT [VersionNumber] FROM [Version]";

                try
                {
                    var versionObject = dbCommand.ExecuteScalar();
                    version = new System.Version(versionObject.ToString());
                }
                catch (SqlCeException exception)
                {
                    if (exception.NativeError == 0) version = new System.Version(0, 0, 0);
                    else version = null;

                    // Only the NativeError 0 case continues, treated as version 0.0.0, so every
                    // script is then newer than the file; other errors propagate before any
                    // transaction is started.
                    if (version == null) throw;
                }

                // Every statement below is bound to this transaction and Commit comes only after
                // the last script, so an exception in any batch skips the commit and none of the
                // upgrade is committed.
                var transaction = dbConnection.BeginTransaction();

                var dictionaryEnumerator =
                    Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true)
                             .GetEnumerator();

                // Keyed by the version parsed from the resource name; two resource names that
                // parse to the same version make Add throw.
                Dictionary<System.Version, object> scriptValues = new Dictionary<System.Version, object>();

                while (dictionaryEnumerator.MoveNext())
                {
                    if (dictionaryEnumerator.Key.ToString().StartsWith("updateTo_"))
                    {
                        // Substring(9) removes the 9-character "updateTo_" prefix and the
                        // underscores become dots, so "updateTo_1_0_5" gives key Version(1,0,5).
                        scriptValues.Add(new System.Version(dictionaryEnumerator.Key.ToString().Substring(9).Replace('_', '.')), dictionaryEnumerator.Value);
                    }
                }

                bool skipScript105 = false;

                // A file still marked 1.0.2 whose [Read] table already has the SureReading column
                // is treated as 1.0.3, so the 1.0.3 script is not run a second time.
                if (version == new System.Version(1, 0, 2) && SureReadingColumnExists(dbConnection)) version = new System.Version(1, 0, 3);

                // Files older than 1.0.5, counted after the adjustment above, never get the 1.0.5
                // script; for example a file at 1.0.3 runs the scripts newer than 1.0.3 except
                // 1.0.5.
                if (version < new System.Version(1, 0, 5))
                {
                    skipScript105 = true;
                }

                // Checked once before any script runs, so a PinDeviceType table created by an
                // earlier script in this same run is not seen by the placeholder handling below.
                bool pinDeviceTypeTableExists = PinDeviceTypeTableExists(dbConnection);

                foreach (string script in scriptValues
                                              .OrderBy(e => e.Key)
                                              .Where(e => e.Key > version)
                                              .Where(e => !skipScript105 || e.Key != new System.Version(1, 0, 5))
                                              .Select(e => e.Value as string))
                {
                    // Each script is cut into batches wherever the literal text GO occurs, and
                    // blank pieces are dropped before each batch is run as its own command.
                    script.Split(new[] { "GO" }, StringSplitOptions.None)
                           .Where(e => !string.IsNullOrWhiteSpace(e))
                           .ToList()
                           .ForEach(e =>
                           {
                               // This marker line in a script is not sent to the database; it is
                               // replaced by dropping the HeatDivisorRead primary key under
                               // whatever name the file actually gives it, and when no such key is
                               // found nothing runs for this batch.
                               if (e.Trim() == "--Here insert Drop HeatDivisorRead Constraint")
                               {
                                   var contraintName = GetHeatDivisorReadContraint(dbConnection);

                                   if (!string.IsNullOrEmpty(contraintName))
                                   {
                                       DbCommand dbCommandUpdate = dbConnection.CreateCommand();

                                       dbCommandUpdate.Transaction = transaction;
                                       // Any "]" in the constraint name is doubled so the name
                                       // stays inside the bracketed identifier.
                                       dbCommandUpdate.CommandText = string.Format("ALTER TABLE HeatDivisorRead DROP CONSTRAINT [{0}]", contraintName.Replace("]", "]]"));
                                       dbCommandUpdate.ExecuteNonQuery();

                                       return;
                                   }
                               }
                               else if (e.Trim() == "-- DROP TABLE [PinDeviceType] IF EXISTS")
                               {
                                   if (pinDeviceTypeTableExists)
                                   {
                                       DbCommand dbCommandUpdate = dbConnection.CreateCommand();

                                       dbCommandUpdate.Transaction = transaction;
                                       dbCommandUpdate.CommandText = "DROP TABLE [PinDeviceType]";
                                       dbCommandUpdate.ExecuteNonQuery();

                                       return;
                                   }
                               }
                               else
                               {
                                   DbCommand dbCommandUpdate = dbConnection.CreateCommand();

                                   dbCommandUpdate.Transaction = transaction;
                                   // Any other batch is sent as-is, trimmed, inside the shared
                                   // transaction.
                                   dbCommandUpdate.CommandText = e.Trim();
                                   dbCommandUpdate.ExecuteNonQuery();
                               }
                           });
                }

                transaction.Commit();

                dbConnection.Close();
            }
        }

        /// <summary>
        /// Returns true as soon as INFORMATION_SCHEMA lists a SureReading column on [Read], false
        /// when the query returns no row.
        /// </summary>
        private static bool SureReadingColumnExists(SqlCeConnection dbConnection)
        {
            var dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText = "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Read' AND COLUMN_NAME = 'SureReading'";

            var dataReader = dbCommand.ExecuteReader();
            while (dataReader.Read()) return true;

            return false;
        }

        /// <summary>
        /// Returns the name of the HeatDivisorRead primary-key constraint from the first row found,
        /// or null when the table has none.
        /// </summary>
        private static string GetHeatDivisorReadContraint(SqlCeConnection dbConnection)
        {
            var dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText = "SELECT CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE TABLE_NAME='HeatDivisorRead' AND CONSTRAINT_TYPE='PRIMARY KEY'";

            var dataReader = dbCommand.ExecuteReader();
            while (dataReader.Read()) return dataReader[0] as string;

            return null;
        }

        /// <summary>
        /// Returns true when INFORMATION_SCHEMA.TABLES lists a table named PinDeviceType.
        /// </summary>
        private static bool PinDeviceTypeTableExists(SqlCeConnection dbConnection)
        {
            var dbCommand = dbConnection.CreateCommand();
            dbCommand.CommandText = "SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'PinDeviceType'";

            var dataReader = dbCommand.ExecuteReader();
            while (dataReader.Read()) return true;

            return false;
        }
        #endregion

        #region -> Fields

        /// <summary>
        /// Path of the file this model was loaded from or last saved to; null for a model created
        /// empty, which makes Save throw until SaveAs has given it a file.
        /// </summary>
        private string _originalFileName;
        /// <summary>
        /// Full path of the temporary .sdf the context works on, taken from the connection's
        /// DataSource; Dispose deletes it by default.
        /// </summary>
        private readonly string _tmpFileName;

        /// <summary>
        /// Created signaled; AddModelsSet resets it for the length of an import and Dispose waits
        /// on it, so disposal cannot run in the middle of an import.
        /// </summary>
        internal ManualResetEvent AllowDisposeEvent;
        /// <summary>
        /// Created signaled; Dispose resets it at the start of teardown.
        /// </summary>
        internal ManualResetEvent AllowImportEvent;

        /// <summary>
        /// Progress state sent with the Progress event; AddModelsSet replaces it with one sized to
        /// the imported collections.
        /// </summary>
        public Progress ProgressObject;

        /// <summary>
        /// Per-entity import helpers used by AddModelsSet; each is built with this context in
        /// Initialize and released in Dispose.
        /// </summary>
        internal Reflections.MeasurementPoint MeasurementPointReflection;
        internal Reflections.AddressNode AddressNodeReflection;
        internal Reflections.Route RouteReflection;
        internal Reflections.AddressNodeRoute AddressNodeRouteReflection;
        internal Reflections.Read ReadReflection;
        internal Reflections.PinDeviceType PinDeviceTypeReflection;

        private bool _isPreloaded;
        #endregion

        #region -> Properties

        public string OriginalFileName
        {
            get { return _originalFileName; }
        }

        /// <summary>
        /// Directory holding the temporary database file; Initialize creates it when it is missing.
        /// </summary>
        public string TemporaryPath { get; private set; }

        /// <summary>
        /// Initialize sets this to true.
        /// </summary>
        public bool ActivateCollectionChangedEvents { get; set; }

        /// <summary>
        /// Set by OnCollectionChange and by the restore constructor, and cleared by a successful
        /// SaveAs.
        /// </summary>
        public bool HasChanges { get; internal set; }

        public bool FileNameSpecified
        {
            get { return _originalFileName != null; }
        }

        /// <summary>
        /// The store connection underneath the Entity Framework ObjectContext; SaveAs closes and
        /// reopens it around the file copy.
        /// </summary>
        public DbConnection Connection
        {
            get { return ((IObjectContextAdapter)this).ObjectContext.Connection; }
        }

        public string TempFileName
        {
            get { return _tmpFileName; }
        }
        #endregion

        #region -> Events
        public event ProgressEventHandler Progress;

        public event AddModelsSetBeginEventHandler AddModelsSetBegin;

        public event AddModelsSetEndEventHandler AddModelsSetEnd;

        public event CollectionChangedEventHandler CollectionChanged;

        public event DisposingEventHandler Disposing;
        #endregion

        /// <summary>
        /// Raises Progress with the current ProgressObject; called from code that updates progress
        /// during an import.
        /// </summary>
        internal void ProgressEvent()
        {
            if (this.Progress != null) Progress(this, ProgressObject);
        }

        private void OnAddModelsSetBegin()
        {
            if (AddModelsSetBegin != null)
                AddModelsSetBegin(this);
        }

        private void OnAddModelsSetEnd()
        {
            if (AddModelsSetEnd != null)
                AddModelsSetEnd(this);
        }

        /// <summary>
        /// Any collection change marks the model as changed before subscribers are notified, even
        /// when CollectionChanged has no subscribers.
        /// </summary>
        internal void OnCollectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            HasChanges = true;

            if (CollectionChanged != null) CollectionChanged(sender, e);
        }

        internal void OnDisposing()
        {
            var handler = Disposing;

            if (handler != null) handler(this);
        }

        #region -> ctor
        /// <summary>
        /// Creates an empty database: the base context gets a path of the form
        /// &lt;temporaryPath&gt;\&lt;yyyyMMddHHmmssffff&gt;.sdf, and Initialize then creates and
        /// scripts that file because no original file is set.
        /// </summary>
        public Model(string temporaryPath)
            : base(ConnectionStringPattern.Replace("[C_DATA_DATABASE_FILENAME]", 
                   string.Format("{0}\\{1}.sdf",
                        temporaryPath,
                        DateTime.Now.ToString("yyyyMMddHHmmssffff"))))
        {
            // These checks run after the base constructor has already built its connection string;
            // null or empty gives ArgumentNullException, whitespace only gives ArgumentException.
            if (string.IsNullOrEmpty(temporaryPath))
                throw new ArgumentNullException("temporaryPath");

            if (string.IsNullOrWhiteSpace(temporaryPath))
                throw new ArgumentException("temporaryPath");

            if (Connection == null)
                throw new Exception("Unable to create proper connection.");

            if (Connection.DataSource == null)
                throw new Exception("Unable to retrieve connection data source.");

            _originalFileName = null;
            // The temporary file path is read back from the connection so it matches exactly what
            // the context will open.
            _tmpFileName = Connection.DataSource;

            TemporaryPath = temporaryPath;

            ProgressObject = new Progress();

            Initialize(false);
        }

        /// <summary>
        /// Opens an existing database file by copying it to a new timestamped .sdf in
        /// temporaryPath, unless refreshData is true, in which case no copy is made.
        /// </summary>
        public Model(string temporaryPath, string fileName, bool refreshData = false)
            : base(ConnectionStringPattern.Replace("[C_DATA_DATABASE_FILENAME]", 
                   string.Format("{0}\\{1}.sdf", 
                        temporaryPath, 
                        DateTime.Now.ToString("yyyyMMddHHmmssffff"))))
        {
            if (string.IsNullOrEmpty(temporaryPath))
                throw new ArgumentNullException("temporaryPath");

            if (string.IsNullOrWhiteSpace(temporaryPath))
                throw new ArgumentException("temporaryPath");

            if (fileName == null)
                throw new ArgumentNullException("fileName");

            // The source must exist here, since Initialize copies it to the temporary path when
            // refreshData is false.
            if (!File.Exists(fileName))
                throw new ArgumentException(string.Format("File {0} does not exist.", fileName));

            if (Connection == null)
                throw new Exception("Unable to create proper connection.");

            if (Connection.DataSource == null)
                throw new Exception("Unable to retrieve connection data source.");

            _originalFileName = fileName;
            _tmpFileName = Connection.DataSource;

            TemporaryPath = temporaryPath;

            ProgressObject = new Progress();

            Initialize(refreshData);
        }

        /// <summary>
        /// Reattaches to a temporary file that already exists (tempFileName) and keeps fileName as
        /// the save target, which may be null; hasChanges restores the unsaved flag.
        /// </summary>
        public Model(string temporaryPath, string tempFileName, string fileName, bool hasChanges, bool refreshData = false)
            : base(ConnectionStringPattern.Replace("[C_DATA_DATABASE_FILENAME]", tempFileName))
        {
            if (string.IsNullOrEmpty(temporaryPath))
                throw new ArgumentNullException("temporaryPath");

            if (string.IsNullOrWhiteSpace(temporaryPath))
                throw new ArgumentException("temporaryPath");

            if (Connection == null)
                throw new Exception("Unable to create proper connection.");

            if (Connection.DataSource == null)
                throw new Exception("Unable to retrieve connection data source.");

            _originalFileName = fileName;
            _tmpFileName = Connection.DataSource;

            TemporaryPath = temporaryPath;

            ProgressObject = new Progress();

            // With refreshData false and a non-null fileName, Initialize copies fileName onto
            // tempFileName, and File.Copy throws if that temporary file already exists, so callers
            // reusing an existing working copy pass refreshData true.
            Initialize(refreshData, hasChanges);
        }
        #endregion

        #region -> Dispose

        public void Dispose()
        {
            // Closes the context and deletes the temporary file.
            Dispose(true);
        }

        /// <summary>
        /// Tears the model down: notifies Disposing subscribers, blocks until any running
        /// AddModelsSet has finished, then closes the connection, disposes the context, optionally
        /// deletes the working file, and drops all helpers and event subscribers.
        /// </summary>
        public void Dispose(bool disposing, bool deleteTemporaryFile = true)
        {
            OnDisposing();

            AllowImportEvent.Reset();
            // Waits with no timeout; if AllowDisposeEvent is never set again, this call never
            // returns.
            AllowDisposeEvent.WaitOne(-1);

            if (disposing)
            {
                Connection.Close();
                // The context is disposed before the file is touched, since the delete below needs
                // the database file no longer held open.
                base.Dispose(true);

                if (_tmpFileName != null && File.Exists(_tmpFileName))
                {
                    // Forces a collection and waits for pending finalizers so objects released
                    // only by finalizers let go of the file before File.Delete; this runs even
                    // when the file is kept.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    if (deleteTemporaryFile)
                        File.Delete(_tmpFileName);
                }

                if (MeasurementPointReflection != null) MeasurementPointReflection.Dispose();
                if (AddressNodeReflection != null) AddressNodeReflection.Dispose();
                if (RouteReflection != null) RouteReflection.Dispose();
                if (AddressNodeReflection != null) AddressNodeReflection.Dispose();
                if (ReadReflection != null) ReadReflection.Dispose();
            }

            MeasurementPointReflection    = null;
            AddressNodeReflection         = null;
            RouteReflection               = null;
            AddressNodeReflection         = null;
            ReadReflection                = null;

            // Clearing the events drops every subscriber, so no handler is called after disposal.
            Progress           = null;
            AddModelsSetBegin  = null;
            AddModelsSetEnd    = null;
            CollectionChanged  = null;
            Disposing          = null;
        }
        #endregion

        #region -> FileInUse

        /// <summary>
        /// Reports whether the temporary file can be opened for writing; an IOException counts as
        /// in use, and because of OpenOrCreate a missing file is created by the check.
        /// </summary>
        private bool FileInUse()
        {
            bool inUse = false;

            try
            {
                using (var fileStream = new FileStream(_tmpFileName, FileMode.OpenOrCreate))
                {
                    inUse = !fileStream.CanWrite;
                }
            }
            catch (IOException)
            {
                inUse = true;
            }

            Console.WriteLine(string.Format("file in use: {0}", inUse));

            return inUse;
        }
        #endregion

        #region -> Initialize

        /// <summary>
        /// Prepares the working file and per-instance state; the constructors call it last, after
        /// _tmpFileName and TemporaryPath are set.
        /// </summary>
        private void Initialize(bool refreshData, bool hasChanges = false)
        {
            if (!string.IsNullOrEmpty(TemporaryPath) && !Directory.Exists(TemporaryPath))
            {
                try
                {
                    Directory.CreateDirectory(TemporaryPath);
                }
                catch (Exception exception)
                {
                    // Any failure to create the directory is wrapped, with the original exception
                    // kept as the inner exception.
                    throw new Exception("Unable to create temporary directory.", exception);
                }
            }

            // When refreshData is true the working file is neither copied nor created here, so it
            // must already exist at _tmpFileName.
            if (!refreshData)
            {
                if (_originalFileName != null)
                {
                    // File.Copy without overwrite, so an existing file at the temporary path makes
                    // this throw.
                    File.Copy(_originalFileName, _tmpFileName);
                }
                else
                {
                    // The empty database is an SQLite script: a new file is created and the script run on it.
                    using (var dbConnection = new SqlCeConnection(string.Format(ConnStringPattern, _tmpFileName)))
                    {
                        // Creates a new SQL Server Compact file at the temporary path, then runs
                        // the embedded TorrozaDatabase resource, decoded as UTF-8, as a single
                        // command to build the schema.
                        new SqlCeEngine(dbConnection.ConnectionString).CreateDatabase();
                        dbConnection.Open();
                        var dbCommand = dbConnection.CreateCommand();
                        dbCommand.CommandText = System.Text.Encoding.UTF8.GetString(Resources.TorrozaDatabase);
                        dbCommand.ExecuteNonQuery();
                    }
                }
            }

            ActivateCollectionChangedEvents = true;
            HasChanges = hasChanges;

            // Each reflection helper receives this context, so its SaveDictionary writes into this
            // database.
            MeasurementPointReflection    = new Reflections.MeasurementPoint(this);
            AddressNodeReflection         = new Reflections.AddressNode(this);
            RouteReflection               = new Reflections.Route(this);
            AddressNodeRouteReflection    = new Reflections.AddressNodeRoute(this);
            ReadReflection                = new Reflections.Read(this);
            PinDeviceTypeReflection = new Reflections.PinDeviceType(this);

            // Both events start signaled, so Dispose does not block unless an import is in
            // progress.
            AllowDisposeEvent             = new ManualResetEvent(true);
            AllowImportEvent              = new ManualResetEvent(true);
        }
        #endregion
        #region -> Save

        /// <summary>
        /// Writes the working copy back over the file it came from; a model created empty must go
        /// through SaveAs first.
        /// </summary>
        public void Save()
        {
            if (_originalFileName == null)
                throw new Exception("Originnal database filename is not specified.");

            SaveAs(_originalFileName, true);
        }

        /// <summary>
        /// Commits pending context changes, closes the connection so the database file can be
        /// copied, writes the working copy to fileName, then reopens the connection and clears
        /// HasChanges.
        /// </summary>
        public void SaveAs(string fileName, bool overwrite)
        {
            if (fileName == null)
                throw new Exception("Cannot save database. No destination filename specified.");

            SaveChanges();
            Connection.Close();

            // Copy target next to the destination, named <fileName>.<yyyyMMddHHmmssffff>, so the
            // existing file is only deleted after a full copy is in place.
            string tmpFileName = string.Format("{0}.{1}", fileName, DateTime.Now.ToString("yyyyMMddHHmmssffff"));

            if (File.Exists(fileName))
            {
                if (overwrite)
                {
                    File.Copy(_tmpFileName, tmpFileName);
                    File.Delete(fileName);
                    File.Move(tmpFileName, fileName);
                }
                else
                {
                    // With overwrite false an existing destination is left untouched; by this
                    // point SaveChanges has run and the connection is closed.
                    throw new Exception("Cannot save database. Distination file already exists.");
                }
            }
            else
            {
                File.Copy(_tmpFileName, fileName);
            }

            // From here on Save writes to this new file.
            _originalFileName = fileName;
            Connection.Open();
            HasChanges = false;
        }
        #endregion

        #region -> AddModelsSet
        /// <summary>
        /// Imports every non-empty collection of the set into the database through the reflection
        /// helpers, in the fixed order address nodes, measurement points, routes, route address
        /// nodes, reads, pin device types, reporting progress between steps.
        /// </summary>
        public void AddModelsSet(IModelsSet iModelsSet)
        {

            try
            {

                if (iModelsSet == null)
                    throw new ArgumentNullException("iModelsSet");

                // Held reset for the whole import; the finally block sets it again even when the
                // import throws, which releases a waiting Dispose.
                AllowDisposeEvent.Reset();

                AlarmsStandingWaterMetersSettings settings = SettingsManager.GetAlarmsStandingWaterMetersSettings();

                if ((settings != null) && settings.IsGenerateAlarm)
                {
                    // When the standing-water-meter alarm setting is on, the helper is constructed
                    // with the set and settings before any data is written.
                    new Helpers.GenerateAlarmsStandingWaterMeters(iModelsSet, settings);
                }

                OnAddModelsSetBegin();

                // Counts per collection are taken from the set, with 0 for a null collection.
                ProgressObject = new Progress(
                    iModelsSet.RouteCollection == null ? 0 : iModelsSet.RouteCollection.Count(),
                    0,
                    iModelsSet.RouteAddressNodeCollection == null ? 0 : iModelsSet.RouteAddressNodeCollection.Count(),
                    0,
                    iModelsSet.MeasurementPointCollection == null ? 0 : iModelsSet.MeasurementPointCollection.Count(),
                    0,
                    iModelsSet.AddressNodeCollection == null ? 0 : iModelsSet.AddressNodeCollection.Count(),
                    0,
                    iModelsSet.ReadCollection == null ? 0 : iModelsSet.ReadCollection.Count(),
                    0,
                    iModelsSet.PinDeviceTypeCollection == null ? 0 : iModelsSet.PinDeviceTypeCollection.Count(),
                    0
                 )
                {
                    ProgressStep = ProgressStep.BuildingModel
                };
                // The argument is a bit mask of the non-empty collections, recomputed after each
                // step from the set alone.
                ProgressObject.Reset(GetProgressValue(iModelsSet));

                #region -> AddressNodes

                if (iModelsSet.AddressNodeCollection != null && iModelsSet.AddressNodeCollection.Any())
                {
                    AddressNodeReflection.Reflect();
                    AddressNodeReflection.CollectionToDictionary(iModelsSet.AddressNodeCollection);
                    AddressNodeReflection.SaveDictionary();

                    // ToList loads the rows of this table into the context, and each is then
                    // detached so the context does not keep tracking the imported entities.
                    AddressNode.ToList().ForEach(e =>
                    {
                        ((IObjectContextAdapter)this).ObjectContext.Detach(e);
                    });

                    ProgressObject.Reset(GetProgressValue(iModelsSet));
                }
                #endregion

                #region -> MesurementPoints

                if (iModelsSet.MeasurementPointCollection != null && iModelsSet.MeasurementPointCollection.Any())
                {
                    MeasurementPointReflection.Reflect();
                    MeasurementPointReflection.CollectionToDictionary(iModelsSet.MeasurementPointCollection);
                    MeasurementPointReflection.SaveDictionary();

                    MeasurementPoint.ToList().ForEach(e =>
                    {
                        ((IObjectContextAdapter)this).ObjectContext.Detach(e);
                    });

                    ProgressObject.Reset(GetProgressValue(iModelsSet));
                }
                #endregion

                #region -> Routes

                if (iModelsSet.RouteCollection != null && iModelsSet.RouteCollection.Any())
                {
                    RouteReflection.Reflect();
                    RouteReflection.CollectionToDictionary(iModelsSet.RouteCollection);
                    RouteReflection.SaveDictionary();

                    Route.ToList().ForEach(e =>
                    {
                        ((IObjectContextAdapter)this).ObjectContext.Detach(e);
                    });

                    ProgressObject.Reset(GetProgressValue(iModelsSet));
                }
                #endregion

                #region -> RouteAddressNodes

                if (iModelsSet.RouteAddressNodeCollection != null && iModelsSet.RouteAddressNodeCollection.Any())
                {
                    AddressNodeRouteReflection.Reflect();
                    AddressNodeRouteReflection.CollectionToDictionary(iModelsSet.RouteAddressNodeCollection);
                    AddressNodeRouteReflection.SaveDictionary();

                    AddressNodeRoute.ToList().ForEach(e =>
                    {
                        ((IObjectContextAdapter)this).ObjectContext.Detach(e);
                    });

                    ProgressObject.Reset(GetProgressValue(iModelsSet));
                }
                #endregion

                #region -> Reads

                if (iModelsSet.ReadCollection != null && iModelsSet.ReadCollection.Any())
                {
                    ReadReflection.Reflect();
                    ReadReflection.CollectionToDictionary(iModelsSet.ReadCollection);
                    ReadReflection.SaveDictionary();

                    Read.ToList().ForEach(e =>
                    {
                        ((IObjectContextAdapter)this).ObjectContext.Detach(e);
                    });

                    ProgressObject.Reset(GetProgressValue(iModelsSet));
                }

                #endregion
                #region -> PinDeviceType
                if (iModelsSet.PinDeviceTypeCollection != null && iModelsSet.PinDeviceTypeCollection.Any())
                {
                    PinDeviceTypeReflection.Reflect();
                    PinDeviceTypeReflection.CollectionToDictionary(iModelsSet.PinDeviceTypeCollection);
                    PinDeviceTypeReflection.SaveDictionary();

                    PinDeviceType.ToList().ForEach(e =>
                    {
                        ((IObjectContextAdapter)this).ObjectContext.Detach(e);
                    });
                    ProgressObject.Reset(GetProgressValue(iModelsSet));
                }
                #endregion
                
                OnAddModelsSetEnd();
                AllowDisposeEvent.Set();

            }
            catch (Exception ex)
            {
                // The catch rethrows the exception and the finally block then signals
                // AllowDisposeEvent.
                throw ex;
            }
            finally
            {
                AllowDisposeEvent.Set();
            }
        }

        /// <summary>
        /// Combines the Progress.Collections flags of the non-empty collections with bitwise OR;
        /// for example, with only routes and reads present the result is Route | Read, cast to a
        /// byte.
        /// </summary>
        private static byte GetProgressValue(IModelsSet iModelsSet)
        {
            int returnValue =
                ((iModelsSet.RouteCollection == null || !iModelsSet.RouteCollection.Any()) ? 0x0000 : (int)Local.Progress.Collections.Route)
                | ((iModelsSet.RouteAddressNodeCollection == null || !iModelsSet.RouteAddressNodeCollection.Any()) ? 0x0000 : (int)Local.Progress.Collections.RouteAddressNode)
                | ((iModelsSet.MeasurementPointCollection == null || !iModelsSet.MeasurementPointCollection.Any()) ? 0x0000 : (int)Local.Progress.Collections.MeasurementPoint)
                | ((iModelsSet.AddressNodeCollection == null || !iModelsSet.AddressNodeCollection.Any()) ? 0x0000 : (int)Local.Progress.Collections.AddressNode)
                | ((iModelsSet.ReadCollection == null || !iModelsSet.ReadCollection.Any()) ? 0x0000 : (int)Local.Progress.Collections.Read)
                | ((iModelsSet.PinDeviceTypeCollection == null || !iModelsSet.PinDeviceTypeCollection.Any()) ? 0x0000 : (int)Local.Progress.Collections.PinDeviceType);

            return (byte)returnValue;
        }
        #endregion
        #region -> FindAddressNode

        /// <summary> Finds the address node. </summary>
        /// <param name="iAddressNode"> The address node Interface. </param>
        /// <returns> The AddressNode object. </returns>
        public AddressNode FindAddressNode(IAddressNode iAddressNode)
        {
            if (iAddressNode == null)
                throw new ArgumentNullException("iAddressNode");

            AddressNode addressNode = iAddressNode as AddressNode;

            if (addressNode != null)
            {
                return AddressNode.FirstOrDefault(e => e.Id == addressNode.Id);
            }

            AddressNode addressNodeParent = null;

            if (iAddressNode.Parent != null)
            {
                // The parent chain is resolved recursively up to a root before this node is
                // searched.
                addressNodeParent = FindAddressNode(iAddressNode.Parent);
            }

            // This branch also runs when a parent is given but not found in the database, so the
            // search then falls back to root nodes only.
            if (addressNodeParent == null)
            {
                return AddressNode.FirstOrDefault(e =>
                    e.AddressNodeType_Id == (int)iAddressNode.Type &&
                    string.Equals(e.Name, iAddressNode.Name) &&
                    e.AddressNode_Id == null);
            }

            // The node must carry the same type and name and be a direct child of the resolved
            // parent.
            return AddressNode.FirstOrDefault(e =>
                e.AddressNodeType_Id == (int)iAddressNode.Type &&
                e.Name == iAddressNode.Name &&
                e.AddressNode_Id == addressNodeParent.Id);
        }
        #endregion

        #region -> AddAddressNode
        /// <summary>
        /// Add's address node.
        /// </summary>
        /// <param name="iAddressNode">The address node.</param>
        /// <returns>AddressNode.</returns>
        public AddressNode AddAddressNode(IAddressNode iAddressNode)
        {
            if (iAddressNode == null)
                throw new ArgumentNullException("iAddressNode");

            AddressNode parentAddressNode = null;

            if (iAddressNode.Parent != null)
            {
                // Ancestors are added first, top down, so the parent entity exists before the
                // child is linked to it.
                parentAddressNode = AddAddressNode(iAddressNode.Parent);
            }

            AddressNode addressNode = FindAddressNode(iAddressNode);

            if (addressNode == null)
            {
                // New nodes get a fresh Guid and are linked to their parent through AddressNode2.
                addressNode = new AddressNode
                {
                    Id = Guid.NewGuid(),
                    AddressNode2 = parentAddressNode,
                    AddressNodeType_Id = (int)iAddressNode.Type,
                    Name = iAddressNode.Name,
                    Owner = iAddressNode.Owner,
                    Comment = iAddressNode.Comment,
                };

                AddressNode.Add(addressNode);

                // Root nodes get no AddressNodeChildren row; every child node gets a row pairing
                // it with its parent.
                if (parentAddressNode != null)
                    AddressNodeChildren.Add(new AddressNodeChildren
                    {
                        AddressNode = parentAddressNode,
                        AddressNode1 = addressNode
                    });

                // Saved at once for each node, so a chain of new ancestors is written one node at
                // a time.
                SaveChanges();

                // Subscribers receive the caller's IAddressNode in the Add event, not the newly
                // created entity.
                OnCollectionChange(
                    AddressNode,
                    new NotifyCollectionChangedEventArgs(
                        NotifyCollectionChangedAction.Add,
                        new List<IAddressNode>() { iAddressNode })
                );
            }

            return addressNode;
        }
        #endregion
        #region -> ModifyAddressNode

        /// <summary>
        /// Modify's address node data.
        /// </summary>
        /// <param name="iAddressNode">The address node.</param>
        /// <exception cref="System.ArgumentNullException">iAddressNode</exception>
        /// <exception cref="System.Data.Entity.Core.ObjectNotFoundException"></exception>
        public AddressNode ModifyAddressNode(IAddressNode iAddressNode)
        {
            if (iAddressNode == null)
                throw new ArgumentNullException("iAddressNode");

            AddressNode addressNode = FindAddressNode(iAddressNode);

            if (addressNode != null)
            {
                addressNode.Owner = iAddressNode.Owner;
                addressNode.Comment = iAddressNode.Comment;

                SaveChanges();

                // A Reset action is raised rather than a per-item change, and OnCollectionChange
                // also marks the model as changed.
                OnCollectionChange(
                    AddressNode,
                    new NotifyCollectionChangedEventArgs(
                        NotifyCollectionChangedAction.Reset));
            }
            else
            {
                throw new ObjectNotFoundException(string.Format("IAddressNode object (name: {0} type: {1}) not found in context",
                                                                iAddressNode.Name,
                                                                iAddressNode.Type));
            }

            return addressNode;
        }
        #endregion
    }
}
