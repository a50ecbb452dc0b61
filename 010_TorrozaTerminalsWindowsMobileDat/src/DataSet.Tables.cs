/*
 * Builds the typed tables of the terminal data set and the event-argument types for row changes.
 * Each full constructor names its table and adds the columns in InitClass between BeginInit and
 * EndInit, through the shared Column helper, and Key turns a first Id column into an auto-numbered
 * primary key. Most column accessors look their column up by name on each call; ReadAdditions and
 * ReadAlarm return columns held in fields instead. The constructors that take a DataTable copy
 * only its name and add no columns. Row classes give typed access to the column values.
 */
using System;
using System.Data;

namespace Torroza.Terminals.WindowsMobile.Database {
    public partial class DataSet {
        /// <summary>
        /// One handler type per table whose row events are exposed; each receives the changed row
        /// and its DataRowAction.
        /// </summary>
        public delegate void NotesRowChangeEventHandler(object sender, NotesRowChangeEvent e);
        public delegate void ReadRowChangeEventHandler(object sender, ReadRowChangeEvent e);
        public delegate void ReadAlarmRowChangeEventHandler(object sender, ReadAlarmRowChangeEvent e);
        public delegate void ReadAdditionsRowChangeEventHandler(object sender, ReadAdditionsRowChangeEvent e);
        public delegate void ReadDataRowChangeEventHandler(object sender, ReadDataRowChangeEvent e);

        /// <summary>
        /// Each of these five classes carries the changed row of its own table and the action done
        /// to it, both set only by the constructor.
        /// </summary>
        public class NotesRowChangeEvent : EventArgs {
            public NotesRowChangeEvent(NotesRow row, DataRowAction action) { Row = row; Action = action; }
            public NotesRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public class ReadRowChangeEvent : EventArgs {
            public ReadRowChangeEvent(ReadRow row, DataRowAction action) { Row = row; Action = action; }
            public ReadRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public class ReadAlarmRowChangeEvent : EventArgs {
            public ReadAlarmRowChangeEvent(ReadAlarmRow row, DataRowAction action) { Row = row; Action = action; }
            public ReadAlarmRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public class ReadAdditionsRowChangeEvent : EventArgs {
            public ReadAdditionsRowChangeEvent(ReadAdditionsRow row, DataRowAction action) { Row = row; Action = action; }
            public ReadAdditionsRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public class ReadDataRowChangeEvent : EventArgs {
            public ReadDataRowChangeEvent(ReadDataRow row, DataRowAction action) { Row = row; Action = action; }
            public ReadDataRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        /// <summary>
        /// Adds a column of the given type to the table and returns it, so callers can chain
        /// settings such as DefaultValue or ReadOnly. MaxLength is set only for positive values:
        /// the default -1 leaves the length unlimited. MappingType.Element writes the column as an
        /// XML element.
        /// </summary>
        private static DataColumn Column(DataTable table, string name, Type type, bool allowDBNull = true, int maxLength = -1) {
            // Nulls are allowed unless false is passed, so a column rejects DBNull only where a
            // caller says so.
            var column = new DataColumn(name, type, null, MappingType.Element) { AllowDBNull = allowDBNull };
            if (maxLength > 0) column.MaxLength = maxLength;
            table.Columns.Add(column);
            return column;
        }

        /// <summary>
        /// Relies on id.Table, so it must follow Column, which has already added the column.
        /// AutoIncrement numbers new rows from the default seed, 0, then 1, 2 and so on; the unique
        /// constraint with isPrimaryKey true makes the column the primary key, so a duplicate id
        /// throws ConstraintException. The name "Constraint1" recurs in every table, which is
        /// allowed since a constraint name need be unique only within its table.
        /// </summary>
        private static void Key(DataColumn id) {
            id.AutoIncrement = true;
            id.Table.Constraints.Add(new UniqueConstraint("Constraint1", new[] { id }, true));
        }

        /// <summary>
        /// Route table: an auto-numbered Id, a name and client name up to 100 characters, free-text
        /// Data and four required flags; TypedTableBase lets the rows be enumerated as RouteRow.
        /// </summary>
        public class RouteDataTable : TypedTableBase<RouteRow> {
            public RouteDataTable() { TableName = "Route"; BeginInit(); InitClass(); EndInit(); }
            /// <summary>
            /// Copies only the table name: no columns are added, so the accessors below return null
            /// until columns exist.
            /// </summary>
            internal RouteDataTable(DataTable table) { TableName = table.TableName; }
            /// <summary>
            /// Looked up by name on each call, so each accessor reflects the columns the table
            /// holds at that moment.
            /// </summary>
            public DataColumn IdColumn { get { return Columns["Id"]; } }
            public DataColumn NameColumn { get { return Columns["Name"]; } }
            public DataColumn DataColumn { get { return Columns["Data"]; } }
            public DataColumn DataExportedColumn { get { return Columns["DataExported"]; } }
            public DataColumn ClientNameColumn { get { return Columns["ClientName"]; } }
            public DataColumn IsExportByMetisColumn { get { return Columns["IsExportByMetis"]; } }
            public DataColumn IsExportByInkasentMTColumn { get { return Columns["IsExportByInkasentMT"]; } }
            public DataColumn IsExportByInkasentPc3Column { get { return Columns["IsExportByInkasentPc3"]; } }
            public int Count { get { return Rows.Count; } }
            public RouteRow this[int index] { get { return (RouteRow)Rows[index]; } }
            /// <summary>
            /// Nothing to cache, since every accessor here looks its column up by name.
            /// </summary>
            internal void InitVars() { }
            private void InitClass() {
                Key(Column(this, "Id", typeof(int), false));
                Column(this, "Name", typeof(string), true, 100);
                Column(this, "Data", typeof(string));
                // DataExported rejects null but defaults to false, so a new row need not set it.
                Column(this, "DataExported", typeof(bool), false).DefaultValue = false;
                Column(this, "ClientName", typeof(string), false, 100);
                // These flags reject null and have no default, so each must be set before the row
                // is added to Rows, or adding throws NoNullAllowedException.
                Column(this, "IsExportByMetis", typeof(bool), false);
                Column(this, "IsExportByInkasentMT", typeof(bool), false);
                Column(this, "IsExportByInkasentPc3", typeof(bool), false);
            }
            /// <summary>
            /// The new row carries this table's columns but is not in Rows until added.
            /// </summary>
            public RouteRow NewRouteRow() { return (RouteRow)NewRow(); }
            /// <summary>
            /// CreateInstance lets Clone and Copy produce a table of this type, and
            /// NewRowFromBuilder makes NewRow return typed rows.
            /// </summary>
            protected override DataTable CreateInstance() { return new RouteDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RouteRow(builder); }
            protected override Type GetRowType() { return typeof(RouteRow); }
        }

        /// <summary>
        /// Node table: an auto-numbered Id, a required Route_Id, an optional Node_Id, a required
        /// byte Type, and required Name and Description strings up to 100 characters.
        /// </summary>
        public class NodeDataTable : TypedTableBase<NodeRow> {
            public NodeDataTable() { TableName = "Node"; BeginInit(); InitClass(); EndInit(); }
            internal NodeDataTable(DataTable table) { TableName = table.TableName; }
            public DataColumn IdColumn { get { return Columns["Id"]; } }
            public DataColumn Route_IdColumn { get { return Columns["Route_Id"]; } }
            public DataColumn Node_IdColumn { get { return Columns["Node_Id"]; } }
            public DataColumn TypeColumn { get { return Columns["Type"]; } }
            public DataColumn NameColumn { get { return Columns["Name"]; } }
            public DataColumn CommentColumn { get { return Columns["Comment"]; } }
            public DataColumn OrderColumn { get { return Columns["Order"]; } }
            public DataColumn OwnerColumn { get { return Columns["Owner"]; } }
            public DataColumn DescriptionColumn { get { return Columns["Description"]; } }
            public DataColumn DataColumn { get { return Columns["Data"]; } }
            public int Count { get { return Rows.Count; } }
            public NodeRow this[int index] { get { return (NodeRow)Rows[index]; } }
            internal void InitVars() { }
            private void InitClass() {
                Key(Column(this, "Id", typeof(int), false));
                Column(this, "Route_Id", typeof(int), false);
                Column(this, "Node_Id", typeof(int));
                Column(this, "Type", typeof(byte), false);
                Column(this, "Name", typeof(string), false, 100);
                Column(this, "Comment", typeof(string), true, 100);
                Column(this, "Order", typeof(int));
                Column(this, "Owner", typeof(string), true, 100);
                Column(this, "Description", typeof(string), false, 100);
                Column(this, "Data", typeof(string));
            }
            public NodeRow NewNodeRow() { return (NodeRow)NewRow(); }
            protected override DataTable CreateInstance() { return new NodeDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new NodeRow(builder); }
            protected override Type GetRowType() { return typeof(NodeRow); }
        }

        /// <summary>
        /// Employee table, with a read-only FullName column computed from the two name columns.
        /// </summary>
        public class EmployeeDataTable : TypedTableBase<EmployeeRow> {
            /// <summary>
            /// The public constructor always installs the FullName expression; passing false leaves
            /// FullName a plain read-only column with no expression.
            /// </summary>
            public EmployeeDataTable() : this(true) { }
            internal EmployeeDataTable(bool initExpressions) {
                TableName = "Employee"; BeginInit(); InitClass(); EndInit();
                // Set after EndInit, once LastName and Name exist: LastName "B" and Name "A" give
                // FullName "B A".
                if (initExpressions) FullNameColumn.Expression = "LastName + ' ' + Name";
            }
            internal EmployeeDataTable(DataTable table) { TableName = table.TableName; }
            public DataColumn IdColumn { get { return Columns["Id"]; } }
            public DataColumn Route_IdColumn { get { return Columns["Route_Id"]; } }
            public DataColumn EmployeeIdColumn { get { return Columns["EmployeeId"]; } }
            public DataColumn NameColumn { get { return Columns["Name"]; } }
            public DataColumn LastNameColumn { get { return Columns["LastName"]; } }
            public DataColumn PasswordMd5Column { get { return Columns["PasswordMd5"]; } }
            public DataColumn FullNameColumn { get { return Columns["FullName"]; } }
            public int Count { get { return Rows.Count; } }
            public EmployeeRow this[int index] { get { return (EmployeeRow)Rows[index]; } }
            internal void InitVars() { }
            private void InitClass() {
                Key(Column(this, "Id", typeof(int), false));
                Column(this, "Route_Id", typeof(int), false);
                Column(this, "EmployeeId", typeof(int));
                Column(this, "Name", typeof(string), false, 100);
                Column(this, "LastName", typeof(string), false, 100);
                Column(this, "PasswordMd5", typeof(string), true, 100);
                // ReadOnly keeps the computed value from being written directly.
                Column(this, "FullName", typeof(string)).ReadOnly = true;
            }
            protected override DataTable CreateInstance() { return new EmployeeDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EmployeeRow(builder); }
            protected override Type GetRowType() { return typeof(EmployeeRow); }
        }

        /// <summary>
        /// Faults table: an auto-numbered Id, a required Route_Id, an optional FaultId and a
        /// required Value up to 100 characters.
        /// </summary>
        public class FaultsDataTable : TypedTableBase<FaultsRow> {
            public FaultsDataTable() { TableName = "Faults"; BeginInit(); InitClass(); EndInit(); }
            internal FaultsDataTable(DataTable table) { TableName = table.TableName; }
            public DataColumn IdColumn { get { return Columns["Id"]; } }
            public DataColumn Route_IdColumn { get { return Columns["Route_Id"]; } }
            public DataColumn FaultIdColumn { get { return Columns["FaultId"]; } }
            public DataColumn ValueColumn { get { return Columns["Value"]; } }
            public int Count { get { return Rows.Count; } }
            public FaultsRow this[int index] { get { return (FaultsRow)Rows[index]; } }
            internal void InitVars() { }
            private void InitClass() {
                Key(Column(this, "Id", typeof(int), false));
                Column(this, "Route_Id", typeof(int), false);
                Column(this, "FaultId", typeof(int));
                Column(this, "Value", typeof(string), false, 100);
            }
            protected override DataTable CreateInstance() { return new FaultsDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FaultsRow(builder); }
            protected override Type GetRowType() { return typeof(FaultsRow); }
        }

        /// <summary>
        /// Device table: required route and node ids, a byte MeterType, an int DeviceType, a long
        /// RadioNumber, and required address and serial-number strings up to 100 characters.
        /// </summary>
        public class DeviceDataTable : TypedTableBase<DeviceRow> {
            public DeviceDataTable() { TableName = "Device"; BeginInit(); InitClass(); EndInit(); }
            internal DeviceDataTable(DataTable table) { TableName = table.TableName; }
            public DataColumn IdColumn { get { return Columns["Id"]; } }
            public DataColumn Route_IdColumn { get { return Columns["Route_Id"]; } }
            public DataColumn Node_IdColumn { get { return Columns["Node_Id"]; } }
            public DataColumn MeterTypeColumn { get { return Columns["MeterType"]; } }
            public DataColumn LocationColumn { get { return Columns["Location"]; } }
            public DataColumn AdresColumn { get { return Columns["Adres"]; } }
            public DataColumn DeviceTypeColumn { get { return Columns["DeviceType"]; } }
            public DataColumn DeviceModelColumn { get { return Columns["DeviceModel"]; } }
            public DataColumn AesKeyColumn { get { return Columns["AesKey"]; } }
            public DataColumn RadioNumberColumn { get { return Columns["RadioNumber"]; } }
            public DataColumn SerialNumberColumn { get { return Columns["SerialNumber"]; } }
            public DataColumn HasReadEventColumn { get { return Columns["HasReadEvent"]; } }
            public DataColumn HasReadErrorsColumn { get { return Columns["HasReadErrors"]; } }
            public DataColumn HasReadsColumn { get { return Columns["HasReads"]; } }
            public DataColumn CommentColumn { get { return Columns["Comment"]; } }
            public int Count { get { return Rows.Count; } }
            public DeviceRow this[int index] { get { return (DeviceRow)Rows[index]; } }
            internal void InitVars() { }
            private void InitClass() {
                Key(Column(this, "Id", typeof(int), false));
                Column(this, "Route_Id", typeof(int), false);
                Column(this, "Node_Id", typeof(int), false);
                Column(this, "MeterType", typeof(byte), false);
                Column(this, "Location", typeof(string), true, 100);
                Column(this, "Adres", typeof(string), false, 100);
                Column(this, "DeviceType", typeof(int), false);
                Column(this, "DeviceModel", typeof(byte));
                // AesKey holds raw bytes and may be null.
                Column(this, "AesKey", typeof(byte[]));
                Column(this, "RadioNumber", typeof(long), false);
                Column(this, "SerialNumber", typeof(string), false, 100);
                // The three read-status flags reject null but default to false, so a new device
                // row can be added without setting them.
                Column(this, "HasReadEvent", typeof(bool), false).DefaultValue = false;
                Column(this, "HasReadErrors", typeof(bool), false).DefaultValue = false;
                Column(this, "HasReads", typeof(bool), false).DefaultValue = false;
                Column(this, "Comment", typeof(string), true, 100);
            }
            public DeviceRow NewDeviceRow() { return (DeviceRow)NewRow(); }
            protected override DataTable CreateInstance() { return new DeviceDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DeviceRow(builder); }
            protected override Type GetRowType() { return typeof(DeviceRow); }
        }

        /// <summary>
        /// Version table: two required strings of at most 20 characters and no key, so rows are not
        /// auto-numbered and duplicate rows are accepted.
        /// </summary>
        public class VersionDataTable : TypedTableBase<VersionRow> {
            public VersionDataTable() { TableName = "Version"; BeginInit(); InitClass(); EndInit(); }
            internal VersionDataTable(DataTable table) { TableName = table.TableName; }
            public DataColumn DatabaseColumn { get { return Columns["Database"]; } }
            public DataColumn SoftwareColumn { get { return Columns["Software"]; } }
            internal void InitVars() { }
            private void InitClass() {
                Column(this, "Database", typeof(string), false, 20);
                Column(this, "Software", typeof(string), false, 20);
            }
            protected override DataTable CreateInstance() { return new VersionDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new VersionRow(builder); }
            protected override Type GetRowType() { return typeof(VersionRow); }
        }

        public partial class NotesDataTable {
            /// <summary>
            /// Handlers for the changing, changed, deleting and deleted notifications of notes
            /// rows.
            /// </summary>
            private NotesRowChangeEventHandler notesRowChangingHandler, notesRowChangedHandler, notesRowDeletingHandler, notesRowDeletedHandler;
            /// <summary>
            /// Laid out like Faults: an auto-numbered Id, a required Route_Id, an optional NoteId
            /// and a required Value up to 100 characters.
            /// </summary>
            public NotesDataTable() { TableName = "Notes"; BeginInit(); InitClass(); EndInit(); }
            internal NotesDataTable(DataTable table) { TableName = table.TableName; }
            public DataColumn IdColumn { get { return Columns["Id"]; } }
            public DataColumn Route_IdColumn { get { return Columns["Route_Id"]; } }
            public DataColumn NoteIdColumn { get { return Columns["NoteId"]; } }
            public DataColumn ValueColumn { get { return Columns["Value"]; } }
            public int Count { get { return Rows.Count; } }
            public NotesRow this[int index] { get { return (NotesRow)Rows[index]; } }
            internal void InitVars() { }
            private void InitClass() {
                Key(Column(this, "Id", typeof(int), false));
                Column(this, "Route_Id", typeof(int), false);
                Column(this, "NoteId", typeof(int));
                Column(this, "Value", typeof(string), false, 100);
            }
            protected override DataTable CreateInstance() { return new NotesDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new NotesRow(builder); }
            protected override Type GetRowType() { return typeof(NotesRow); }
        }

        public partial class ReadAdditionsDataTable {
            /// <summary>
            /// The accessors below return these fields rather than looking columns up by name.
            /// </summary>
            private DataColumn columnRead_Id, columnFault_Id, columnNote_Id, columnNote, columnRoute_Id;
            public ReadAdditionsDataTable() { TableName = "ReadAdditions"; BeginInit(); InitClass(); EndInit(); }
            internal ReadAdditionsDataTable(DataTable table) { TableName = table.TableName; }
            public DataColumn Read_IdColumn { get { return columnRead_Id; } }
            public DataColumn Fault_IdColumn { get { return columnFault_Id; } }
            public DataColumn Note_IdColumn { get { return columnNote_Id; } }
            public DataColumn NoteColumn { get { return columnNote; } }
            public DataColumn Route_IdColumn { get { return columnRoute_Id; } }
            public int Count { get { return Rows.Count; } }
            public ReadAdditionsRow this[int index] { get { return (ReadAdditionsRow)Rows[index]; } }
        }

        public partial class ReadAlarmDataTable {
            /// <summary>
            /// Re-reads every column field by name from Columns, so the fields match the columns
            /// the table holds; a name not present leaves its field null.
            /// </summary>
            internal void InitVars() {
                columnRead_Id = Columns["Read_Id"]; columnType = Columns["Type"]; columnDuration = Columns["Duration"];
                columnCount = Columns["Count"]; columnVolume = Columns["Volume"]; columnFirstOcurence = Columns["FirstOcurence"];
                columnLastOcurence = Columns["LastOcurence"]; columnIsCurrent = Columns["IsCurrent"]; columnDevicePath = Columns["DevicePath"];
                columnIsDeviceAlarm = Columns["IsDeviceAlarm"]; columnIsService = Columns["IsService"]; columnIsStored = Columns["IsStored"];
                columnOccurred = Columns["Occurred"]; columnRoute_Id = Columns["Route_Id"];
            }
            private void InitClass() {
                // Each created column is kept in its field; Read_Id, Type and Route_Id reject
                // null, the rest may be null, and no column is made a key, so rows are not
                // auto-numbered.
                columnRead_Id = Column(this, "Read_Id", typeof(int), false);
                columnType = Column(this, "Type", typeof(int), false);
                columnDuration = Column(this, "Duration", typeof(long));
                columnCount = Column(this, "Count", typeof(int));
                columnVolume = Column(this, "Volume", typeof(decimal));
                columnFirstOcurence = Column(this, "FirstOcurence", typeof(DateTime));
                columnLastOcurence = Column(this, "LastOcurence", typeof(DateTime));
                columnIsCurrent = Column(this, "IsCurrent", typeof(bool));
                // DevicePath is the only length-limited string here, at 200 characters.
                columnDevicePath = Column(this, "DevicePath", typeof(string), true, 200);
                columnIsDeviceAlarm = Column(this, "IsDeviceAlarm", typeof(bool));
                columnIsService = Column(this, "IsService", typeof(bool));
                columnIsStored = Column(this, "IsStored", typeof(bool));
                columnOccurred = Column(this, "Occurred", typeof(bool));
                columnRoute_Id = Column(this, "Route_Id", typeof(int), false);
            }
            public ReadAlarmRow NewReadAlarmRow() { return (ReadAlarmRow)NewRow(); }
            /// <summary>
            /// Takes the row out of Rows at once rather than marking it Deleted, so no pending
            /// deletion is left for AcceptChanges.
            /// </summary>
            public void RemoveReadAlarmRow(ReadAlarmRow row) { Rows.Remove(row); }
            protected override DataTable CreateInstance() { return new ReadAlarmDataTable(); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ReadAlarmRow(builder); }
            protected override Type GetRowType() { return typeof(ReadAlarmRow); }
        }

        public partial class ReadDataDataTable {
            /// <summary>
            /// The new row is not in Rows until added; RemoveReadDataRow drops a row at once
            /// instead of marking it Deleted.
            /// </summary>
            public ReadDataRow NewReadDataRow() { return (ReadDataRow)NewRow(); }
            public void RemoveReadDataRow(ReadDataRow row) { Rows.Remove(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ReadDataRow(builder); }
            protected override Type GetRowType() { return typeof(ReadDataRow); }
        }

        public partial class ReadDataRow {
            /// <summary>
            /// Each getter casts the stored value, so reading a column that holds DBNull throws
            /// InvalidCastException; check the matching Is...Null method first.
            /// </summary>
            public short Prefix { get { return (short)this[tableReadData.PrefixColumn]; } set { this[tableReadData.PrefixColumn] = value; } }
            public string DevicePath { get { return (string)this[tableReadData.DevicePathColumn]; } set { this[tableReadData.DevicePathColumn] = value; } }
            public byte BillingPeriodType { get { return (byte)this[tableReadData.BillingPeriodTypeColumn]; } set { this[tableReadData.BillingPeriodTypeColumn] = value; } }
            public int Route_Id { get { return (int)this[tableReadData.Route_IdColumn]; } set { this[tableReadData.Route_IdColumn] = value; } }
            /// <summary>
            /// Follows the relation named "Read_ReadData" to the parent ReadRow; the getter gives
            /// null when no parent row matches.
            /// </summary>
            public ReadRow ReadRow { get { return (ReadRow)GetParentRow(Table.ParentRelations["Read_ReadData"]); } set { SetParentRow(value, Table.ParentRelations["Read_ReadData"]); } }
            /// <summary>
            /// Each Is...Null method reports whether its column holds DBNull for this row.
            /// </summary>
            public bool IsUnitNull() { return IsNull(tableReadData.UnitColumn); }
            public bool IsTariffNull() { return IsNull(tableReadData.TariffColumn); }
            public bool IsPrefixNull() { return IsNull(tableReadData.PrefixColumn); }
            public bool IsDevicePathNull() { return IsNull(tableReadData.DevicePathColumn); }
            public bool IsBillingPeriodTypeNull() { return IsNull(tableReadData.BillingPeriodTypeColumn); }
        }
    }
}
