/*
 * Reads and writes rows of the ReadAlarm table in a SQL Server Compact database file that sits
 * beside the running assembly, filling typed ReadAlarm tables and running direct deletes. The
 * connection, the data adapter and a six-slot array of prepared commands are each built lazily on
 * first access, and building the adapter pulls in the connection. Each fill or get method points
 * the one shared adapter's select command at a slot, sets that command's single parameter and lets
 * the adapter fill the table. The Update overloads push rows through the adapter's insert command,
 * while the two delete methods run their slot's command directly and open and close the connection
 * around it. Setting Connection rebinds every existing command to the new connection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace Torroza.Terminals.WindowsMobile.Database.DataSetTableAdapters
{
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReadAlarmTableAdapter : Component
    {
        /// <summary>
        /// Created on first read of Adapter; it holds the column mapping and the insert command,
        /// and its SelectCommand is swapped by every fill or get call.
        /// </summary>
        private SqlCeDataAdapter _adapter;
        /// <summary>
        /// Shared by the adapter's insert command and all six slot commands, so replacing it must
        /// go through the Connection setter.
        /// </summary>
        private SqlCeConnection _connection;
        /// <summary>
        /// Fixed slots: 0 selects all rows, 1 deletes by device, 2 deletes by route, 3 selects by
        /// Read_Id, 4 selects by device and 5 selects by route. The public methods read these by
        /// index, so reordering the slots changes which SQL each method runs.
        /// </summary>
        private SqlCeCommand[] _commandCollection;
        /// <summary>
        /// When true, the Fill methods empty the target table before loading; the Get methods
        /// ignore it because they always start from a new table.
        /// </summary>
        private bool _clearBeforeFill;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ReadAlarmTableAdapter()
        {
            // Defaults to replacing a table's contents on each Fill rather than adding to them.
            ClearBeforeFill = true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private SqlCeDataAdapter Adapter
        {
            get
            {
                // Lazy creation: the first caller to touch Adapter, including the Connection
                // setter, triggers InitAdapter.
                if ((this._adapter == null))
                {
                    this.InitAdapter();
                }
                return this._adapter;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal SqlCeConnection Connection
        {
            get
            {
                // Builds the default file-based connection only when none has been assigned, so a
                // connection set before first use is never overwritten.
                if ((this._connection == null))
                {
                    this.InitConnection();
                }
                return this._connection;
            }
            set
            {
                // The field is assigned before Adapter and CommandCollection are read, so if
                // either is built lazily here its init picks up this new connection rather than
                // creating the default one.
                this._connection = value;
                // InitAdapter creates only an insert command, so the delete and update checks
                // normally find null and skip.
                if ((this.Adapter.InsertCommand != null))
                {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null))
                {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null))
                {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                // Reading CommandCollection may build all six commands at this point, which is
                // harmless because they are then rebound in this loop.
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1))
                {
                    if ((this.CommandCollection[i] != null))
                    {
                        this.CommandCollection[i].Connection = value;
                    }
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected SqlCeCommand[] CommandCollection
        {
            get
            {
                // Built on first use; InitCommandCollection reads Connection, so building the
                // commands also creates the default connection if none was set.
                if ((this._commandCollection == null))
                {
                    this.InitCommandCollection();
                }
                return this._commandCollection;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ClearBeforeFill
        {
            get
            {
                return this._clearBeforeFill;
            }
            set
            {
                this._clearBeforeFill = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitAdapter()
        {
            // Only an insert command is created, so Update can write rows in the Added state;
            // DbDataAdapter.Update throws for a modified or deleted row that needs a command the
            // adapter lacks.
            this._adapter = new SqlCeDataAdapter();
            DataTableMapping tableMapping = new DataTableMapping();
            // Maps the adapter's default source table name to the typed ReadAlarm table, with each
            // database column mapped to a data column of the same name.
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "ReadAlarm";
            tableMapping.ColumnMappings.Add("Read_Id", "Read_Id");
            tableMapping.ColumnMappings.Add("Type", "Type");
            tableMapping.ColumnMappings.Add("Duration", "Duration");
            tableMapping.ColumnMappings.Add("Count", "Count");
            tableMapping.ColumnMappings.Add("Volume", "Volume");
            tableMapping.ColumnMappings.Add("FirstOcurence", "FirstOcurence");
            tableMapping.ColumnMappings.Add("LastOcurence", "LastOcurence");
            tableMapping.ColumnMappings.Add("IsCurrent", "IsCurrent");
            tableMapping.ColumnMappings.Add("DevicePath", "DevicePath");
            tableMapping.ColumnMappings.Add("IsDeviceAlarm", "IsDeviceAlarm");
            tableMapping.ColumnMappings.Add("IsService", "IsService");
            tableMapping.ColumnMappings.Add("IsStored", "IsStored");
            tableMapping.ColumnMappings.Add("Occurred", "Occurred");
            tableMapping.ColumnMappings.Add("Route_Id", "Route_Id");
            this._adapter.TableMappings.Add(tableMapping);
            // Reading this.Connection here creates the default connection if none exists yet.
            this._adapter.InsertCommand = new SqlCeCommand();
            this._adapter.InsertCommand.Connection = this.Connection;
            // The fourteen positional placeholders follow the column list in order, so @p1 takes
            // Read_Id and @p14 takes Route_Id; adding a column means changing both the SQL and the
            // parameter list.
            this._adapter.InsertCommand.CommandText = "INSERT INTO [ReadAlarm] ([Read_Id], [Type], [Duration], [Count], [Volume], [Firs" +
                "tOcurence], [LastOcurence], [IsCurrent], [DevicePath], [IsDeviceAlarm], [IsServi" +
                "ce], [IsStored], [Occurred], [Route_Id]) VALUES (@p1, @p2, @p3, @p4, @p5, @p6, @" +
                "p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)";
            this._adapter.InsertCommand.CommandType = System.Data.CommandType.Text;
            // Each parameter is an input with size, precision and scale 0 and no fixed value; at
            // Update time the adapter copies the Current version of the named source column from
            // each added row into it.
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p1", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Read_Id", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p2", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Type", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p3", System.Data.SqlDbType.BigInt, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Duration", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p4", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Count", System.Data.DataRowVersion.Current, null));
            // Volume is passed as a decimal with precision and scale left at 0, so the provider
            // decides how the value is sized.
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p5", System.Data.SqlDbType.Decimal, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Volume", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p6", System.Data.SqlDbType.DateTime, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "FirstOcurence", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p7", System.Data.SqlDbType.DateTime, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "LastOcurence", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p8", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "IsCurrent", System.Data.DataRowVersion.Current, null));
            // DevicePath is sent as NVarChar with size 0, letting the length follow the value in
            // each row.
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p9", System.Data.SqlDbType.NVarChar, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "DevicePath", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p10", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "IsDeviceAlarm", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p11", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "IsService", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p12", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "IsStored", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p13", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Occurred", System.Data.DataRowVersion.Current, null));
            this._adapter.InsertCommand.Parameters.Add(new SqlCeParameter("@p14", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Route_Id", System.Data.DataRowVersion.Current, null));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitConnection()
        {
            this._connection = new SqlCeConnection(); ;
            // The directory comes from the executing assembly's CodeBase, so the database file is
            // looked up next to the program rather than in the process's working directory.
            string currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            // The Data Source is that directory, a backslash and the .sdf file name, giving one
            // fixed database file for every adapter built this way.
            this._connection.ConnectionString = @"Data Source =" + currentDirectory + "\\" + @"Baza danych.sdf;";            
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitCommandCollection()
        {
            // Exactly six slots are filled below, each command carrying at most one parameter,
            // which the public methods set through Parameters[0].
            this._commandCollection = new SqlCeCommand[6];
            this._commandCollection[0] = new SqlCeCommand();
            this._commandCollection[0].Connection = this.Connection;
            // Slot 0 takes every column and every row, used by Fill and GetData.
            this._commandCollection[0].CommandText = "SELECT * FROM ReadAlarm";
            this._commandCollection[0].CommandType = System.Data.CommandType.Text;
            this._commandCollection[1] = new SqlCeCommand();
            this._commandCollection[1].Connection = this.Connection;
            // Slot 1 removes alarms whose reading belongs to a device: with device 7 owning
            // readings 10 and 11, the ReadAlarm rows with Read_Id 10 or 11 are deleted, while the
            // Read rows themselves stay.
            this._commandCollection[1].CommandText = "DELETE FROM [ReadAlarm] \r\nWHERE [Read_Id] IN\r\n(\r\nSELECT Id  FROM [Read] WHERE D" +
                "evice_Id = @DeviceId\r\n)";
            this._commandCollection[1].CommandType = System.Data.CommandType.Text;
            // Built by properties rather than the long constructor: an Int32 of size 4 with no
            // source column, since DeleteDeviceReads sets its value directly.
            global::System.Data.SqlServerCe.SqlCeParameter param = new global::System.Data.SqlServerCe.SqlCeParameter();
            param.ParameterName = "@DeviceId";
            param.DbType = System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            // The Original source version only matters when the adapter binds row values; for this
            // directly executed command it has no effect.
            param.SourceVersion = System.Data.DataRowVersion.Original;
            this._commandCollection[1].Parameters.Add(param);
            this._commandCollection[2] = new global::System.Data.SqlServerCe.SqlCeCommand();
            this._commandCollection[2].Connection = this.Connection;
            // Slot 2 deletes by the alarm's own Route_Id column, with no lookup in other tables.
            this._commandCollection[2].CommandText = "DELETE FROM [ReadAlarm] WHERE  Route_Id = @Route_Id ";
            this._commandCollection[2].CommandType = System.Data.CommandType.Text;
            this._commandCollection[2].Parameters.Add(new global::System.Data.SqlServerCe.SqlCeParameter("@Route_Id", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Route_Id", System.Data.DataRowVersion.Original, null));
            this._commandCollection[3] = new global::System.Data.SqlServerCe.SqlCeCommand();
            this._commandCollection[3].Connection = this.Connection;
            // Slot 3 returns the alarms of one reading, used by FillBy and GetDataByReadId.
            this._commandCollection[3].CommandText = "SELECT Count, DevicePath, Duration, FirstOcurence, IsCurrent, IsDeviceAlarm, IsS" +
                "ervice, IsStored, LastOcurence, Occurred, Read_Id, Route_Id, Type, Volume FROM R" +
                "eadAlarm WHERE (Read_Id = @Read_Id)";
            this._commandCollection[3].CommandType = System.Data.CommandType.Text;
            this._commandCollection[3].Parameters.Add(new global::System.Data.SqlServerCe.SqlCeParameter("@Read_Id", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Read_Id", System.Data.DataRowVersion.Current, null));
            this._commandCollection[4] = new global::System.Data.SqlServerCe.SqlCeCommand();
            this._commandCollection[4].Connection = this.Connection;
            // Slot 4 finds alarms through the Read table, so only alarms whose Read_Id matches a
            // reading of the given device come back; alarms with no matching reading are left out.
            this._commandCollection[4].CommandText = "SELECT Count, DevicePath, Duration, FirstOcurence, IsCurrent, IsDeviceAlarm, IsS" +
                "ervice, IsStored, LastOcurence, Occurred, Read_Id, Route_Id, Type, Volume FROM R" +
                "eadAlarm WHERE (Read_Id IN (SELECT Id FROM [Read] AS r WHERE (Device_Id = @devic" +
                "e_Id)))";
            this._commandCollection[4].CommandType = System.Data.CommandType.Text;
            // The local variable is reused for a fresh parameter object, so slot 1 keeps its own
            // parameter instance.
            param = new global::System.Data.SqlServerCe.SqlCeParameter();
            param.ParameterName = "@device_Id";
            param.DbType = System.Data.DbType.Int32;
            param.Size = 4;
            param.IsNullable = true;
            this._commandCollection[4].Parameters.Add(param);
            this._commandCollection[5] = new global::System.Data.SqlServerCe.SqlCeCommand();
            this._commandCollection[5].Connection = this.Connection;
            // Here the route is taken from ReadAlarm's own Route_Id column, as in the route
            // delete, so an alarm is listed under its stored route whether or not its reading
            // exists.
            this._commandCollection[5].CommandText = "SELECT ReadAlarm.Count, ReadAlarm.DevicePath, ReadAlarm.Duration, ReadAlarm.FirstOcurence, ReadAlarm.IsCurrent, " +
                "ReadAlarm.IsDeviceAlarm, ReadAlarm.IsService, ReadAlarm.IsStored, ReadAlarm.LastOcurence, " +
                "ReadAlarm.Occurred, ReadAlarm.Read_Id, ReadAlarm.Route_Id, ReadAlarm.Type, ReadAlarm.Volume " +
                "FROM ReadAlarm " +
                "WHERE (ReadAlarm.Route_Id = @routeId)";
            this._commandCollection[5].CommandType = System.Data.CommandType.Text;
            // The single @routeId parameter sits at index 0, where FillByRouteId and
            // GetDataByRouteId set it.
            this._commandCollection[5].Parameters.Add(new global::System.Data.SqlServerCe.SqlCeParameter("@routeId", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, true, ((byte)(0)), ((byte)(0)), "Route_Id", System.Data.DataRowVersion.Current, null));
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(DataSet.ReadAlarmDataTable dataTable)
        {
            // Reassigning the shared adapter's SelectCommand on each call means the last query run
            // stays attached until another fill or get replaces it.
            this.Adapter.SelectCommand = this.CommandCollection[0];
            if ((this.ClearBeforeFill == true))
            {
                // Clearing first makes the table hold just this query's rows; with ClearBeforeFill
                // off, loaded rows are added to or merged with those already in the table,
                // depending on its key.
                dataTable.Clear();
            }
            // The adapter opens the connection if it is closed and closes it again afterwards; the
            // return value is the number of rows added or refreshed.
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, true)]
        public virtual DataSet.ReadAlarmDataTable GetData()
        {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            // A new table is always created, so ClearBeforeFill plays no part and the result holds
            // only this query's rows.
            DataSet.ReadAlarmDataTable dataTable = new DataSet.ReadAlarmDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        public virtual int FillBy(DataSet.ReadAlarmDataTable dataTable, int Read_Id)
        {
            this.Adapter.SelectCommand = this.CommandCollection[3];
            // Slot 3's only parameter receives the reading id; a Read_Id with no alarms fills zero
            // rows and returns 0.
            this.Adapter.SelectCommand.Parameters[0].Value = ((int)(Read_Id));
            if ((this.ClearBeforeFill == true))
            {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual DataSet.ReadAlarmDataTable GetDataByReadId(int Read_Id)
        {
            this.Adapter.SelectCommand = this.CommandCollection[3];
            // Same query as FillBy, but returned in a new table instead of loaded into the
            // caller's.
            this.Adapter.SelectCommand.Parameters[0].Value = ((int)(Read_Id));
            DataSet.ReadAlarmDataTable dataTable = new DataSet.ReadAlarmDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        public virtual int FillByDevice(DataSet.ReadAlarmDataTable dataTable, int device_Id)
        {
            this.Adapter.SelectCommand = this.CommandCollection[4];
            // The device id goes into slot 4's subquery, so the rows returned depend on the Read
            // table as well as ReadAlarm.
            this.Adapter.SelectCommand.Parameters[0].Value = ((int)(device_Id));
            if ((this.ClearBeforeFill == true))
            {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual DataSet.ReadAlarmDataTable GetDataBy2(int device_Id)
        {
            this.Adapter.SelectCommand = this.CommandCollection[4];
            // Runs the same device query as FillByDevice and returns a new table.
            this.Adapter.SelectCommand.Parameters[0].Value = ((int)(device_Id));
            DataSet.ReadAlarmDataTable dataTable = new DataSet.ReadAlarmDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, false)]
        public virtual int FillByRouteId(DataSet.ReadAlarmDataTable dataTable, int routeId)
        {
            this.Adapter.SelectCommand = this.CommandCollection[5];
            // The filter uses each alarm's own route, as in command slot 5.
            this.Adapter.SelectCommand.Parameters[0].Value = ((int)(routeId));
            // As with the other Fill methods, rows from an earlier route stay in the table unless
            // ClearBeforeFill is true.
            if ((this.ClearBeforeFill == true))
            {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, false)]
        public virtual DataSet.ReadAlarmDataTable GetDataByRouteId(int routeId)
        {
            this.Adapter.SelectCommand = this.CommandCollection[5];
            // Returns a new table holding only the alarms stored with this route id, or an empty
            // one if there are none.
            this.Adapter.SelectCommand.Parameters[0].Value = ((int)(routeId));
            DataSet.ReadAlarmDataTable dataTable = new DataSet.ReadAlarmDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public virtual int Update(DataSet.ReadAlarmDataTable dataTable)
        {
            // Writes the table's pending rows through the adapter and returns how many rows were
            // affected.
            return this.Adapter.Update(dataTable);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public virtual int Update(DataSet dataSet)
        {
            // Uses the table named ReadAlarm inside the given data set; the typed DataSet must
            // contain it.
            return this.Adapter.Update(dataSet, "ReadAlarm");
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public virtual int Update(System.Data.DataRow dataRow)
        {
            // Wraps the single row in a one-element array so it goes through the same array
            // overload of the adapter.
            return this.Adapter.Update(new System.Data.DataRow[] {
                        dataRow});
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public virtual int Update(System.Data.DataRow[] dataRows)
        {
            // The rows are written in array order, each through the command matching its row
            // state.
            return this.Adapter.Update(dataRows);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        public virtual int DeleteDeviceReads(int DeviceId)
        {
            SqlCeCommand command = this.CommandCollection[1];
            // Slot 1's single parameter takes the device id before the connection state is
            // checked.
            command.Parameters[0].Value = ((int)(DeviceId));
            // The state is saved so the finally block can return the connection to how the caller
            // left it.
            ConnectionState previousConnectionState = command.Connection.State;
            // Open is tested as a flag, so the connection is opened only when it is not already
            // open.
            if (((command.Connection.State & ConnectionState.Open) 
                        != ConnectionState.Open))
            {
                // Open is called before the try, so if it fails the finally block does not run and
                // nothing is closed.
                command.Connection.Open();
            }
            try
            {
                // Returns the number of ReadAlarm rows removed, which is 0 when the device has no
                // readings or its readings have no alarms.
                return command.ExecuteNonQuery();
            }
            finally
            {
                // Closes only a connection this method opened itself; one the caller opened
                // beforehand stays open for further work.
                if ((previousConnectionState == ConnectionState.Closed))
                {
                    command.Connection.Close();
                }
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Delete, false)]
        public virtual int DeleteRouteDataQuery(int Route_Id)
        {
            SqlCeCommand command = this.CommandCollection[2];
            // The route id is bound to slot 2, which matches rows on ReadAlarm's own Route_Id
            // column.
            command.Parameters[0].Value = ((int)(Route_Id));
            // Follows the same open-then-restore pattern as DeleteDeviceReads.
            ConnectionState previousConnectionState = command.Connection.State;
            if (((command.Connection.State & ConnectionState.Open) 
                        != ConnectionState.Open))
            {
                command.Connection.Open();
            }
            try
            {
                // Returns how many alarms had this Route_Id; a route with none deletes nothing and
                // returns 0.
                return command.ExecuteNonQuery();
            }
            finally
            {
                // Leaves a connection the caller had opened still open after the delete.
                if ((previousConnectionState == ConnectionState.Closed))
                {
                    command.Connection.Close();
                }
            }
        }
    }

}

#pragma warning restore 1591
