/*
 * Reads and writes SQL Server Compact tables into typed DataTables through one generic base class
 * and thin per-table subclasses. Each subclass passes its SQL texts to the base constructor. Its
 * public methods pick a query by its position in that list and pass parameter values, which the
 * base assigns in the order the parameters first appear in the text. The base builds cached
 * commands from those texts on first use, plus an adapter whose insert, update and delete commands
 * are generated from the table's stored columns. The connection must be set before any query runs,
 * and setting it pushes it onto every cached command.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Linq;
using System.Text.RegularExpressions;

namespace Torroza.Terminals.WindowsMobile.Database.DataSetTableAdapters
{
    /// <summary>
    /// Connection, adapter and query slots shared by the table adapters below. Insert, update and
    /// delete commands are built from the typed table's stored columns; tables without an Id key
    /// are only inserted into, as in ReadAlarmTableAdapter.
    /// </summary>
    [DesignerCategory("code")]
    public abstract class TableAdapterBase<TTable> : Component where TTable : DataTable, new()
    {
        /// <summary>
        /// SQL texts from the subclass. A method's query index is the position in this array, and
        /// each text becomes one cached command at the same index in CommandCollection.
        /// </summary>
        private readonly string[] _queries;
        private SqlCeDataAdapter _adapter;
        private SqlCeConnection _connection;
        /// <summary>
        /// Built once and reused, so parameter values set by one call stay on a command until a
        /// later call overwrites them.
        /// </summary>
        private SqlCeCommand[] _commandCollection;

        protected TableAdapterBase(params string[] queries)
        {
            _queries = queries;
            // By default FillFrom empties the table first, so a fill replaces the rows instead of
            // adding to them.
            ClearBeforeFill = true;
        }

        public bool ClearBeforeFill { get; set; }

        internal SqlCeConnection Connection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                // Reading Adapter and CommandCollection here builds them if they don't exist yet,
                // so every command ends up on the new connection, including ones built before it
                // was known. SelectCommand isn't listed because it is always one of
                // CommandCollection's commands, and the null filter drops the update and delete
                // commands of tables without an Id key.
                foreach (var command in new[] { Adapter.InsertCommand, Adapter.UpdateCommand, Adapter.DeleteCommand }.Concat(CommandCollection).Where(c => c != null))
                    command.Connection = value;
            }
        }

        private SqlCeDataAdapter Adapter
        {
            get
            {
                if (_adapter == null) InitAdapter();
                return _adapter;
            }
        }

        protected SqlCeCommand[] CommandCollection
        {
            get { return _commandCollection ?? (_commandCollection = _queries.Select(q => CreateCommand(q, DataRowVersion.Current)).ToArray()); }
        }

        private SqlCeCommand CreateCommand(string sql, DataRowVersion sourceVersion)
        {
            var command = new SqlCeCommand { Connection = Connection, CommandText = sql, CommandType = CommandType.Text };
            // Each distinct @name in the text becomes one parameter, in order of first appearance,
            // and Prepare fills them by position. For "UPDATE [T] SET [Id] = @Id, [Name] = @Name
            // WHERE [Id] = @Original_Id" the order is @Id, @Name, @Original_Id.
            foreach (var name in Regex.Matches(sql, @"@\w+").Cast<Match>().Select(m => m.Value).Distinct())
            {
                // The source column is the name without its prefix: "@Original_Id" drops ten
                // characters to give Id, and "@Route_Id" drops one to give Route_Id.
                var column = name.StartsWith("@Original_") ? name.Substring(10) : name.Substring(1);
                // Original_ parameters read the row's original version, so an update or delete
                // still matches the key as it was loaded, even after Id was edited.
                command.Parameters.Add(new SqlCeParameter(name, SqlDbType.Variant, 0, ParameterDirection.Input, true, 0, 0, column,
                    name.StartsWith("@Original_") ? DataRowVersion.Original : sourceVersion, null));
            }
            return command;
        }

        private void InitAdapter()
        {
            var table = new TTable();
            // Columns with an Expression are computed inside the DataTable and have no database
            // column, so they are left out of the mappings and of the generated SQL. The first
            // remaining column decides below whether update and delete exist, so at least one
            // stored column is needed.
            var columns = table.Columns.Cast<DataColumn>().Where(c => c.Expression == "").Select(c => c.ColumnName).ToArray();
            _adapter = new SqlCeDataAdapter();
            // Maps the adapter's default "Table" result to the typed table's name and each column
            // to itself, so Fill puts values into the matching columns of TTable.
            var mapping = new DataTableMapping("Table", table.TableName);
            foreach (var column in columns) mapping.ColumnMappings.Add(column, column);
            _adapter.TableMappings.Add(mapping);
            // With table T and stored columns Id and Name this gives "INSERT INTO [T] ([Id],
            // [Name]) VALUES (@Id, @Name)". Id is written from the row like any other column.
            _adapter.InsertCommand = CreateCommand(string.Format("INSERT INTO [{0}] ([{1}]) VALUES (@{2})", table.TableName,
                string.Join("], [", columns), string.Join(", @", columns)), DataRowVersion.Current);
            // Only a table whose first stored column is named Id gets update and delete commands.
            // For the others Update can only insert, and a modified or deleted row makes the
            // adapter throw because it has no command for it.
            if (columns[0] != "Id") return;
            // Writes every stored column, Id included, from the current values, and finds the row
            // by its original Id.
            _adapter.UpdateCommand = CreateCommand(string.Format("UPDATE [{0}] SET {1} WHERE [Id] = @Original_Id", table.TableName,
                string.Join(", ", columns.Select(c => string.Format("[{0}] = @{0}", c)))), DataRowVersion.Current);
            // Original is the default version here because a deleted row keeps only its original
            // values.
            _adapter.DeleteCommand = CreateCommand(string.Format("DELETE FROM [{0}] WHERE [Id] = @Original_Id", table.TableName), DataRowVersion.Original);
        }

        /// <summary>
        /// Returns the number of rows Fill added. The select command is the shared cached one, so
        /// the parameter values set here stay on it.
        /// </summary>
        protected int FillFrom(TTable dataTable, int query, params object[] values)
        {
            Adapter.SelectCommand = Prepare(query, values);
            // With ClearBeforeFill false, loaded rows are added to the existing ones; where the
            // table has a primary key, rows with the same key are refreshed rather than
            // duplicated.
            if (ClearBeforeFill) dataTable.Clear();
            return Adapter.Fill(dataTable);
        }

        /// <summary>
        /// Fills a new table and returns it, so ClearBeforeFill has no effect here, and the row
        /// count from Fill is dropped.
        /// </summary>
        protected TTable GetDataFrom(int query, params object[] values)
        {
            var dataTable = new TTable();
            Adapter.SelectCommand = Prepare(query, values);
            Adapter.Fill(dataTable);
            return dataTable;
        }

        /// <summary>
        /// Runs a non-query command and returns the affected row count. Connection must already be
        /// set, because its state is read before anything is opened.
        /// </summary>
        protected int Execute(int query, params object[] values)
        {
            var command = Prepare(query, values);
            var previousConnectionState = command.Connection.State;
            // State is a flag set, so only the Open bit is tested. A connection the caller already
            // opened is reused as it is.
            if ((command.Connection.State & ConnectionState.Open) != ConnectionState.Open)
                command.Connection.Open();
            try
            {
                return command.ExecuteNonQuery();
            }
            finally
            {
                // Closes only a connection that was Closed before this call, so a caller that
                // holds the connection open across several calls keeps it open.
                if (previousConnectionState == ConnectionState.Closed)
                    command.Connection.Close();
            }
        }

        private SqlCeCommand Prepare(int query, object[] values)
        {
            // query is the position in the subclass's query list. An index outside that list
            // throws IndexOutOfRangeException.
            var command = CommandCollection[query];
            // Values go to parameters by position, so values[0] feeds the first @name in the SQL.
            // Parameters beyond values.Length keep what an earlier call set, and more values than
            // parameters throw.
            for (var i = 0; i < values.Length; i++) command.Parameters[i].Value = values[i];
            return command;
        }

        public virtual int Update(TTable dataTable)
        {
            // The adapter runs the insert, update or delete command for each changed row according
            // to its RowState, and returns the number of rows saved.
            return Adapter.Update(dataTable);
        }
    }

    public class RouteTableAdapter : TableAdapterBase<DataSet.RouteDataTable>
    {
        /// <summary>
        /// Query 0 reads every route and query 1 deletes one route by its Id. That delete runs
        /// through Execute, not through Update.
        /// </summary>
        public RouteTableAdapter() : base("SELECT * FROM [Route]", "DELETE FROM [Route] WHERE [Id] = @Id") { }
        public virtual int Fill(DataSet.RouteDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual int DeleteRouteQuery(int Id) { return Execute(1, Id); }
    }

    public class NodeTableAdapter : TableAdapterBase<DataSet.NodeDataTable>
    {
        /// <summary>
        /// Query 0 loads every node, 1 loads one route's nodes and 2 deletes them. FillBy uses the
        /// unfiltered query and Fill the filtered one. The employee, faults and notes adapters
        /// below follow the same three-query layout.
        /// </summary>
        public NodeTableAdapter() : base("SELECT * FROM [Node]", "SELECT * FROM [Node] WHERE [Route_Id] = @Route_Id", "DELETE FROM [Node] WHERE [Route_Id] = @Route_Id") { }
        public virtual int FillBy(DataSet.NodeDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual int Fill(DataSet.NodeDataTable dataTable, int Route_Id) { return FillFrom(dataTable, 1, Route_Id); }
        public virtual int DeleteQuery(int Route_Id) { return Execute(2, Route_Id); }
    }

    public class EmployeeTableAdapter : TableAdapterBase<DataSet.EmployeeDataTable>
    {
        public EmployeeTableAdapter() : base("SELECT * FROM [Employee]", "SELECT * FROM [Employee] WHERE [Route_Id] = @Route_Id", "DELETE FROM [Employee] WHERE [Route_Id] = @Route_Id") { }
        public virtual int FillBy(DataSet.EmployeeDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual int Fill(DataSet.EmployeeDataTable dataTable, int Route_Id) { return FillFrom(dataTable, 1, Route_Id); }
        public virtual int DeleteQuery(int Route_Id) { return Execute(2, Route_Id); }
    }

    public class FaultsTableAdapter : TableAdapterBase<DataSet.FaultsDataTable>
    {
        public FaultsTableAdapter() : base("SELECT * FROM [Faults]", "SELECT * FROM [Faults] WHERE [Route_Id] = @Route_Id", "DELETE FROM [Faults] WHERE [Route_Id] = @Route_Id") { }
        public virtual int FillBy(DataSet.FaultsDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual int Fill(DataSet.FaultsDataTable dataTable, int Route_Id) { return FillFrom(dataTable, 1, Route_Id); }
        public virtual int DeleteQuery(int Route_Id) { return Execute(2, Route_Id); }
    }

    public class NotesTableAdapter : TableAdapterBase<DataSet.NotesDataTable>
    {
        public NotesTableAdapter() : base("SELECT * FROM [Notes]", "SELECT * FROM [Notes] WHERE [Route_Id] = @Route_Id", "DELETE FROM [Notes] WHERE [Route_Id] = @Route_Id") { }
        public virtual int FillBy(DataSet.NotesDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual int Fill(DataSet.NotesDataTable dataTable, int Route_Id) { return FillFrom(dataTable, 1, Route_Id); }
        public virtual int DeleteQuery(int Route_Id) { return Execute(2, Route_Id); }
    }

    public class DeviceTableAdapter : TableAdapterBase<DataSet.DeviceDataTable>
    {
        /// <summary>
        /// Query 3 clears the three read-state flags of every device on a route without removing
        /// the devices.
        /// </summary>
        public DeviceTableAdapter() : base("SELECT * FROM [Device]", "SELECT * FROM [Device] WHERE [Route_Id] = @Route_Id",
            "DELETE FROM [Device] WHERE [Route_Id] = @Route_Id",
            "UPDATE [Device] SET [HasReads] = 0, [HasReadErrors] = 0, [HasReadEvent] = 0 WHERE [Route_Id] = @Route_Id") { }
        public virtual int Fill(DataSet.DeviceDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual int FillBy(DataSet.DeviceDataTable dataTable, int Route_Id) { return FillFrom(dataTable, 1, Route_Id); }
        public virtual int DeleteQuery(int Route_Id) { return Execute(2, Route_Id); }
        public virtual int CleanReadInDevice(int Route_Id) { return Execute(3, Route_Id); }
    }

    public class ReadTableAdapter : TableAdapterBase<DataSet.ReadDataTable>
    {
        /// <summary>
        /// Reads can be selected or deleted by route (queries 1 and 3) or by device (2 and 4).
        /// GetData returns a fresh table of all reads.
        /// </summary>
        public ReadTableAdapter() : base("SELECT * FROM [Read]", "SELECT * FROM [Read] WHERE [Route_Id] = @Route_Id",
            "SELECT * FROM [Read] WHERE [Device_Id] = @Device_Id", "DELETE FROM [Read] WHERE [Route_Id] = @Route_Id",
            "DELETE FROM [Read] WHERE [Device_Id] = @Device_Id") { }
        public virtual int Fill(DataSet.ReadDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual DataSet.ReadDataTable GetData() { return GetDataFrom(0); }
        public virtual int FillByRouteId(DataSet.ReadDataTable dataTable, int Route_Id) { return FillFrom(dataTable, 1, Route_Id); }
        public virtual int FillByDevice(DataSet.ReadDataTable dataTable, int Device_Id) { return FillFrom(dataTable, 2, Device_Id); }
        public virtual int DeleteReadByRoute(int Route_Id) { return Execute(3, Route_Id); }
        public virtual int DeleteDeviceReads(int Device_Id) { return Execute(4, Device_Id); }
    }

    public class ReadDataTableAdapter : TableAdapterBase<DataSet.ReadDataDataTable>
    {
        /// <summary>
        /// Query 4 deletes by device indirectly: it removes the data rows whose Read_Id belongs to
        /// a read of that device. It must run before ReadTableAdapter.DeleteDeviceReads removes
        /// those reads, or the subquery finds no ids and nothing is deleted.
        /// </summary>
        public ReadDataTableAdapter() : base("SELECT * FROM [ReadData]", "SELECT * FROM [ReadData] WHERE [Route_Id] = @Route_Id",
            "SELECT * FROM [ReadData] WHERE [Read_Id] = @Read_Id", "DELETE FROM [ReadData] WHERE [Route_Id] = @Route_Id",
            "DELETE FROM [ReadData] WHERE [Read_Id] IN (SELECT [Id] FROM [Read] WHERE [Device_Id] = @Device_Id)") { }
        public virtual int Fill(DataSet.ReadDataDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual int FillByRouteId(DataSet.ReadDataDataTable dataTable, int Route_Id) { return FillFrom(dataTable, 1, Route_Id); }
        public virtual DataSet.ReadDataDataTable GetReadData(int Read_Id) { return GetDataFrom(2, Read_Id); }
        public virtual int DeleteRouteDataQuery(int Route_Id) { return Execute(3, Route_Id); }
        public virtual int DeleteDeviceReads(int Device_Id) { return Execute(4, Device_Id); }
    }

    public class ReadAdditionsTableAdapter : TableAdapterBase<DataSet.ReadAdditionsDataTable>
    {
        /// <summary>
        /// Query 3 uses the same Read subquery as the device delete in ReadDataTableAdapter, so it
        /// also needs the Read rows to still exist.
        /// </summary>
        public ReadAdditionsTableAdapter() : base("SELECT * FROM [ReadAdditions]", "SELECT * FROM [ReadAdditions] WHERE [Route_Id] = @Route_Id",
            "DELETE FROM [ReadAdditions] WHERE [Route_Id] = @Route_Id",
            "DELETE FROM [ReadAdditions] WHERE [Read_Id] IN (SELECT [Id] FROM [Read] WHERE [Device_Id] = @Device_Id)") { }
        public virtual int Fill(DataSet.ReadAdditionsDataTable dataTable) { return FillFrom(dataTable, 0); }
        public virtual int FillByRouteId(DataSet.ReadAdditionsDataTable dataTable, int Route_Id) { return FillFrom(dataTable, 1, Route_Id); }
        public virtual int DeleteRouteDataQuery(int Route_Id) { return Execute(2, Route_Id); }
        public virtual int DeleteDeviceReads(int Device_Id) { return Execute(3, Device_Id); }
    }

    public class VersionTableAdapter : TableAdapterBase<DataSet.VersionDataTable>
    {
        public VersionTableAdapter() : base("SELECT * FROM [Version]") { }
        public virtual int Fill(DataSet.VersionDataTable dataTable) { return FillFrom(dataTable, 0); }
    }
}
