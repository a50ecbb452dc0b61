/*
 * Loads a SQLite database file into a DataSetIS and writes changes back to it. The constructor
 * creates one connection and, for each table, a SELECT * data adapter. Load fills each DataSetIS
 * table from its adapter. Save writes back the route, building, staircase, place, device and three
 * reading tables, each in its own transaction. The version table is filled by Load but never
 * written by Save. The expected order of calls is construct, Load, edit rows in DataSetIs, Save,
 * and finally Dispose.
 */
using System;
using System.Data;
using Torroza.Models.Models;
using Torroza.Terminals.Android.Classes;
using System.Data.SQLite;

// The SonarMobile1 terminal (011) opens the same phone database and shares the Android terminal's row classes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Torroza.Terminals.SonarMobile1")]

namespace Torroza.Terminals.Android.Database
{
    internal class Database
    {
        /// <summary>
        /// Set only in the constructor; Load fills its tables, Save reads their changed rows, and
        /// Dispose disposes it.
        /// </summary>
        public DataSetIS DataSetIs { get; private set; }

        /// <summary>
        /// One connection shared by all nine adapters; Save opens it and always closes it again,
        /// and Dispose closes it too.
        /// </summary>
        private readonly SQLiteConnection _connection;

        /// <summary>
        /// Builds one adapter per table from a SELECT * statement and lets an SQLiteCommandBuilder
        /// derive the UPDATE statement from that query's schema; the adapter fields it assigns are
        /// what Load and Save use.
        /// </summary>
        protected void SetAdaptersConnections(SQLiteConnection connection)
        {
            // This command only holds the SQL text; the adapter is built from the text and the
            // connection and creates its own select command.
            var routeSelectCommand = connection.CreateCommand();
            routeSelectCommand.CommandText = "SELECT * FROM LISTA_URZADZEN";
            _routeDataAdapter = new SQLiteDataAdapter(routeSelectCommand.CommandText, connection);
            var routeCommandBuilder = new SQLiteCommandBuilder(_routeDataAdapter);
            // GetUpdateCommand needs key columns from the query schema to build its WHERE clause,
            // and it throws for a table whose schema reports no key.
            _routeDataAdapter.UpdateCommand = routeCommandBuilder.GetUpdateCommand();

            var buildingSelectCommand = connection.CreateCommand();
            buildingSelectCommand.CommandText = "SELECT * FROM BUDYNKI";
            _buildingDataAdapter = new SQLiteDataAdapter(buildingSelectCommand.CommandText, connection);
            var buildingCommandBuilder = new SQLiteCommandBuilder(_buildingDataAdapter);
            _buildingDataAdapter.UpdateCommand = buildingCommandBuilder.GetUpdateCommand();

            var staircaseSelectCommand = connection.CreateCommand();
            staircaseSelectCommand.CommandText = "SELECT * FROM KLATKI";
            _staircaseDataAdapter = new SQLiteDataAdapter(staircaseSelectCommand.CommandText, connection);
            var staircaseCommandBuilder = new SQLiteCommandBuilder(_staircaseDataAdapter);
            _staircaseDataAdapter.UpdateCommand = staircaseCommandBuilder.GetUpdateCommand();

            var placeSelectCommand = connection.CreateCommand();
            placeSelectCommand.CommandText = "SELECT * FROM LOKALE";
            _placeDataAdapter = new SQLiteDataAdapter(placeSelectCommand.CommandText, connection);
            var placeCommandBuilder = new SQLiteCommandBuilder(_placeDataAdapter);
            _placeDataAdapter.UpdateCommand = placeCommandBuilder.GetUpdateCommand();

            var deviceSelectCommand = connection.CreateCommand();
            deviceSelectCommand.CommandText = "SELECT * FROM URZADZENIA";
            _deviceDataAdapter = new SQLiteDataAdapter(deviceSelectCommand.CommandText, connection);
            var deviceDeleteCommand = connection.CreateCommand();
            // Device deletes use an explicit statement that matches only on the ID column.
            deviceDeleteCommand.CommandText = "DELETE FROM URZADZENIA WHERE ID = @ID";
            // Size 4 matches Int32, and the source column "ID" makes the adapter take @ID from
            // each deleted row's ID column.
            deviceDeleteCommand.Parameters.Add("@ID", DbType.Int32, 4, "ID");
            _deviceDataAdapter.DeleteCommand = deviceDeleteCommand;
            var deviceCommandBuilder = new SQLiteCommandBuilder(_deviceDataAdapter);
            _deviceDataAdapter.UpdateCommand = deviceCommandBuilder.GetUpdateCommand();

            var readWatermeterSelectCommand = connection.CreateCommand();
            readWatermeterSelectCommand.CommandText = "SELECT * FROM ODCZYTY_WODOMIERZY";
            _readWatermeterDataAdapter = new SQLiteDataAdapter(readWatermeterSelectCommand.CommandText, connection);
            var readWatermeterDeleteCommand = connection.CreateCommand();
            // The three reading tables are keyed by ID_ODCZYTU, so their deletes match on that
            // column instead of ID.
            readWatermeterDeleteCommand.CommandText = "DELETE FROM ODCZYTY_WODOMIERZY WHERE ID_ODCZYTU = @ID_ODCZYTU";
            readWatermeterDeleteCommand.Parameters.Add("@ID_ODCZYTU", DbType.Int32, 4, "ID_ODCZYTU");
            _readWatermeterDataAdapter.DeleteCommand = readWatermeterDeleteCommand;
            var readWatermeterCommandBuilder = new SQLiteCommandBuilder(_readWatermeterDataAdapter);
            _readWatermeterDataAdapter.UpdateCommand = readWatermeterCommandBuilder.GetUpdateCommand();

            var readHeatCostAllocatorSelectCommand = connection.CreateCommand();
            readHeatCostAllocatorSelectCommand.CommandText = "SELECT * FROM ODCZYTY_PODZIELNIKOW";
            _readHeatCostAllocatorDataAdapter = new SQLiteDataAdapter(readHeatCostAllocatorSelectCommand.CommandText, connection);
            var readHeatCostAllocatorDeleteCommand = connection.CreateCommand();
            readHeatCostAllocatorDeleteCommand.CommandText = "DELETE FROM ODCZYTY_PODZIELNIKOW WHERE ID_ODCZYTU = @ID_ODCZYTU";
            readHeatCostAllocatorDeleteCommand.Parameters.Add("@ID_ODCZYTU", DbType.Int32, 4, "ID_ODCZYTU");
            _readHeatCostAllocatorDataAdapter.DeleteCommand = readHeatCostAllocatorDeleteCommand;
            var readHeatCostAllocatorCommandBuilder = new SQLiteCommandBuilder(_readHeatCostAllocatorDataAdapter);
            _readHeatCostAllocatorDataAdapter.UpdateCommand = readHeatCostAllocatorCommandBuilder.GetUpdateCommand();

            var readHeatMeterSelectCommand = connection.CreateCommand();
            readHeatMeterSelectCommand.CommandText = "SELECT * FROM ODCZYTY_CIEPLOMIERZY";
            _readHeatMeterDataAdapter = new SQLiteDataAdapter(readHeatMeterSelectCommand.CommandText, connection);
            var readHeatMeterDeleteCommand = connection.CreateCommand();
            readHeatMeterDeleteCommand.CommandText = "DELETE FROM ODCZYTY_CIEPLOMIERZY WHERE ID_ODCZYTU = @ID_ODCZYTU";
            readHeatMeterDeleteCommand.Parameters.Add("@ID_ODCZYTU", DbType.Int32, 4, "ID_ODCZYTU");
            _readHeatMeterDataAdapter.DeleteCommand = readHeatMeterDeleteCommand;
            var readHeatMeterCommandBuilder = new SQLiteCommandBuilder(_readHeatMeterDataAdapter);
            _readHeatMeterDataAdapter.UpdateCommand = readHeatMeterCommandBuilder.GetUpdateCommand();

            var versionSelectCommand = connection.CreateCommand();
            versionSelectCommand.CommandText = "SELECT * FROM WERSJA";
            _versionDataAdapter = new SQLiteDataAdapter(versionSelectCommand.CommandText, connection);
            var versionCommandBuilder = new SQLiteCommandBuilder(_versionDataAdapter);
        }

        /// <summary>
        /// Assigned in SetAdaptersConnections, which the constructor calls, so every adapter exists
        /// before Load or Save runs.
        /// </summary>
        private SQLiteDataAdapter _routeDataAdapter;
        private SQLiteDataAdapter _buildingDataAdapter;
        private SQLiteDataAdapter _staircaseDataAdapter;
        private SQLiteDataAdapter _placeDataAdapter;
        private SQLiteDataAdapter _deviceDataAdapter;
        private SQLiteDataAdapter _readWatermeterDataAdapter;
        private SQLiteDataAdapter _readHeatCostAllocatorDataAdapter;
        private SQLiteDataAdapter _readHeatMeterDataAdapter;
        private SQLiteDataAdapter _versionDataAdapter;

        public Database(string fileName)
        {
            DataSetIs = new DataSetIS();
            // The connection string holds only Data Source, so every other setting keeps the
            // provider's default.
            _connection = new SQLiteConnection("Data Source=" + fileName);
            // Adapters are built as soon as the connection object exists, because Load and Save
            // depend on them.
            SetAdaptersConnections(_connection);
        }

        /// <summary>
        /// Fill opens a closed connection itself and closes it afterwards, so Load needs no
        /// explicit Open; calling Load twice adds rows to the same tables, merging them by primary
        /// key where the table has one.
        /// </summary>
        public void Load()
        {
            // Tables fill in the same order that Save writes them, from routes down to readings,
            // with the version table last.
            _routeDataAdapter.Fill(DataSetIs.Route);
            _buildingDataAdapter.Fill(DataSetIs.Building);
            _staircaseDataAdapter.Fill(DataSetIs.Staircase);
            _placeDataAdapter.Fill(DataSetIs.Place);
            _deviceDataAdapter.Fill(DataSetIs.Device);
            _readWatermeterDataAdapter.Fill(DataSetIs.ReadWatermeter);
            _readHeatCostAllocatorDataAdapter.Fill(DataSetIs.ReadHeatCostAllocator);
            _readHeatMeterDataAdapter.Fill(DataSetIs.ReadHeatMeter);
            _versionDataAdapter.Fill(DataSetIs.Version);
        }

        /// <summary>
        /// Writes changed rows table by table, committing after each one, so if a later table
        /// fails, the tables before it stay committed.
        /// </summary>
        public void Save()
        {
            // Opened explicitly because BeginTransaction needs an open connection; Update leaves
            // an already open connection open, so every table is written over this one connection.
            _connection.Open();

            // Declared outside the try block so the finally block can dispose whichever
            // transaction was current when an exception escaped.
            SQLiteTransaction transaction = null;
            try
            {
            transaction = _connection.BeginTransaction();
            _routeDataAdapter.UpdateCommand.Transaction = transaction;
            _routeDataAdapter.Update(DataSetIs.Route);
            transaction.Commit();

            transaction = _connection.BeginTransaction();
            _buildingDataAdapter.UpdateCommand.Transaction = transaction;
            _buildingDataAdapter.Update(DataSetIs.Building);
            transaction.Commit();

            transaction = _connection.BeginTransaction();
            _staircaseDataAdapter.UpdateCommand.Transaction = transaction;
            _staircaseDataAdapter.Update(DataSetIs.Staircase);
            transaction.Commit();
            
            transaction = _connection.BeginTransaction();
            _placeDataAdapter.UpdateCommand.Transaction = transaction;
            _placeDataAdapter.Update(DataSetIs.Place);
            transaction.Commit();

            transaction = _connection.BeginTransaction();
            _deviceDataAdapter.UpdateCommand.Transaction = transaction;
            _deviceDataAdapter.Update(DataSetIs.Device);
            transaction.Commit();

            transaction = _connection.BeginTransaction();
            _readWatermeterDataAdapter.UpdateCommand.Transaction = transaction;
            _readWatermeterDataAdapter.Update(DataSetIs.ReadWatermeter);
            transaction.Commit();

            transaction = _connection.BeginTransaction();
            _readHeatCostAllocatorDataAdapter.UpdateCommand.Transaction = transaction;
            _readHeatCostAllocatorDataAdapter.Update(DataSetIs.ReadHeatCostAllocator);
            transaction.Commit();

            transaction = _connection.BeginTransaction();
            _readHeatMeterDataAdapter.UpdateCommand.Transaction = transaction;
            _readHeatMeterDataAdapter.Update(DataSetIs.ReadHeatMeter);
            transaction.Commit();
            }
            finally
            {
                // Disposing a transaction that was not committed rolls it back.
                if (transaction != null)
                    transaction.Dispose();
                // Runs whether or not an update failed, so the connection is closed after every
                // Save.
                _connection.Close();
            }
        }

        public void DeleteRoute(int id)
        {
        }

        public void EraseRouteReads(DataSetIS.RouteRow routeRow)
        {
        }

        /// <summary>
        /// Close failures are ignored so that the data set is still disposed even when closing
        /// throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _connection.Close();
            }
            catch (Exception)
            {
                // ignored
            }
            DataSetIs.Dispose();
        }
    }
}
