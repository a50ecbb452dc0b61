#pragma warning disable 1591

namespace Torroza.Terminals.WindowsMobile.Database {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DataSet : global::System.Data.DataSet {
        
		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
        public partial class DeviceRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long RadioNumber {
                get {
                    return ((long)(this[this.tableDevice.RadioNumberColumn]));
                }
                set {
                    this[this.tableDevice.RadioNumberColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SerialNumber {
                get {
                    return ((string)(this[this.tableDevice.SerialNumberColumn]));
                }
                set {
                    this[this.tableDevice.SerialNumberColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool HasReadEvent {
                get {
                    return ((bool)(this[this.tableDevice.HasReadEventColumn]));
                }
                set {
                    this[this.tableDevice.HasReadEventColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool HasReadErrors {
                get {
                    return ((bool)(this[this.tableDevice.HasReadErrorsColumn]));
                }
                set {
                    this[this.tableDevice.HasReadErrorsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool HasReads {
                get {
                    return ((bool)(this[this.tableDevice.HasReadsColumn]));
                }
                set {
                    this[this.tableDevice.HasReadsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Comment {
                get {
                    try {
                        return ((string)(this[this.tableDevice.CommentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Comment\' in table \'Device\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDevice.CommentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RouteRow RouteRow {
                get {
                    return ((RouteRow)(this.GetParentRow(this.Table.ParentRelations["FK_Route_Device"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Route_Device"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NodeRow NodeRow {
                get {
                    return ((NodeRow)(this.GetParentRow(this.Table.ParentRelations["FK_Node_Device"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Node_Device"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLocationNull() {
                return this.IsNull(this.tableDevice.LocationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLocationNull() {
                this[this.tableDevice.LocationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceModelNull() {
                return this.IsNull(this.tableDevice.DeviceModelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceModelNull() {
                this[this.tableDevice.DeviceModelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAesKeyNull() {
                return this.IsNull(this.tableDevice.AesKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAesKeyNull() {
                this[this.tableDevice.AesKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCommentNull() {
                return this.IsNull(this.tableDevice.CommentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCommentNull() {
                this[this.tableDevice.CommentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadRow[] GetReadRows() {
                if ((this.Table.ChildRelations["Device_Read"] == null)) {
                    return new ReadRow[0];
                }
                else {
                    return ((ReadRow[])(base.GetChildRows(this.Table.ChildRelations["Device_Read"])));
                }
            }
        }

		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
        public class NotesRow : global::System.Data.DataRow {
            
            private NotesDataTable tableNotes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal NotesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableNotes = ((NotesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Id {
                get {
                    return ((int)(this[this.tableNotes.IdColumn]));
                }
                set {
                    this[this.tableNotes.IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Route_Id {
                get {
                    return ((int)(this[this.tableNotes.Route_IdColumn]));
                }
                set {
                    this[this.tableNotes.Route_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NoteId {
                get {
                    try {
                        return ((int)(this[this.tableNotes.NoteIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NoteId\' in table \'Notes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNotes.NoteIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Value {
                get {
                    return ((string)(this[this.tableNotes.ValueColumn]));
                }
                set {
                    this[this.tableNotes.ValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RouteRow RouteRow {
                get {
                    return ((RouteRow)(this.GetParentRow(this.Table.ParentRelations["FK_Route_Notes"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Route_Notes"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNoteIdNull() {
                return this.IsNull(this.tableNotes.NoteIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNoteIdNull() {
                this[this.tableNotes.NoteIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadAdditionsRow[] GetReadAdditionsRows() {
                if ((this.Table.ChildRelations["Notes_ReadAdditions"] == null)) {
                    return new ReadAdditionsRow[0];
                }
                else {
                    return ((ReadAdditionsRow[])(base.GetChildRows(this.Table.ChildRelations["Notes_ReadAdditions"])));
                }
            }
        }
        
		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
        public class ReadRow : global::System.Data.DataRow {
            
            private ReadDataTable tableRead;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ReadRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRead = ((ReadDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Id {
                get {
                    return ((int)(this[this.tableRead.IdColumn]));
                }
                set {
                    this[this.tableRead.IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Route_Id {
                get {
                    return ((int)(this[this.tableRead.Route_IdColumn]));
                }
                set {
                    this[this.tableRead.Route_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Device_Id {
                get {
                    return ((int)(this[this.tableRead.Device_IdColumn]));
                }
                set {
                    this[this.tableRead.Device_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Employee_Id {
                get {
                    try {
                        return ((int)(this[this.tableRead.Employee_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Employee_Id\' in table \'Read\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRead.Employee_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte ReadType_Id {
                get {
                    return ((byte)(this[this.tableRead.ReadType_IdColumn]));
                }
                set {
                    this[this.tableRead.ReadType_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime SystemDate {
                get {
                    return ((global::System.DateTime)(this[this.tableRead.SystemDateColumn]));
                }
                set {
                    this[this.tableRead.SystemDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime MeterDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableRead.MeterDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MeterDate\' in table \'Read\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRead.MeterDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool HasError {
                get {
                    return ((bool)(this[this.tableRead.HasErrorColumn]));
                }
                set {
                    this[this.tableRead.HasErrorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool HasDiagnosticAlarm {
                get {
                    return ((bool)(this[this.tableRead.HasDiagnosticAlarmColumn]));
                }
                set {
                    this[this.tableRead.HasDiagnosticAlarmColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool HasDeviceAlarm {
                get {
                    return ((bool)(this[this.tableRead.HasDeviceAlarmColumn]));
                }
                set {
                    this[this.tableRead.HasDeviceAlarmColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUncertain {
                get {
                    return ((bool)(this[this.tableRead.IsUncertainColumn]));
                }
                set {
                    this[this.tableRead.IsUncertainColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DeviceRow DeviceRow {
                get {
                    return ((DeviceRow)(this.GetParentRow(this.Table.ParentRelations["Device_Read"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Device_Read"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RouteRow RouteRow {
                get {
                    return ((RouteRow)(this.GetParentRow(this.Table.ParentRelations["Route_Read"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Route_Read"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EmployeeRow EmployeeRow {
                get {
                    return ((EmployeeRow)(this.GetParentRow(this.Table.ParentRelations["Employee_Read"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Employee_Read"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEmployee_IdNull() {
                return this.IsNull(this.tableRead.Employee_IdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEmployee_IdNull() {
                this[this.tableRead.Employee_IdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMeterDateNull() {
                return this.IsNull(this.tableRead.MeterDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMeterDateNull() {
                this[this.tableRead.MeterDateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadAdditionsRow[] GetReadAdditionsRows() {
                if ((this.Table.ChildRelations["Read_ReadAdditions"] == null)) {
                    return new ReadAdditionsRow[0];
                }
                else {
                    return ((ReadAdditionsRow[])(base.GetChildRows(this.Table.ChildRelations["Read_ReadAdditions"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadDataRow[] GetReadDataRows() {
                if ((this.Table.ChildRelations["Read_ReadData"] == null)) {
                    return new ReadDataRow[0];
                }
                else {
                    return ((ReadDataRow[])(base.GetChildRows(this.Table.ChildRelations["Read_ReadData"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadAlarmRow[] GetReadAlarmRows() {
                if ((this.Table.ChildRelations["Read_ReadAlarm"] == null)) {
                    return new ReadAlarmRow[0];
                }
                else {
                    return ((ReadAlarmRow[])(base.GetChildRows(this.Table.ChildRelations["Read_ReadAlarm"])));
                }
            }
        }
        
		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
        public class ReadAlarmRow : global::System.Data.DataRow {
            
            private ReadAlarmDataTable tableReadAlarm;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ReadAlarmRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableReadAlarm = ((ReadAlarmDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Read_Id {
                get {
                    return ((int)(this[this.tableReadAlarm.Read_IdColumn]));
                }
                set {
                    this[this.tableReadAlarm.Read_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Type {
                get {
                    return ((int)(this[this.tableReadAlarm.TypeColumn]));
                }
                set {
                    this[this.tableReadAlarm.TypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public long Duration {
                get {
                    try {
                        return ((long)(this[this.tableReadAlarm.DurationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Duration\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.DurationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    try {
                        return ((int)(this[this.tableReadAlarm.CountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Count\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.CountColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal Volume {
                get {
                    try {
                        return ((decimal)(this[this.tableReadAlarm.VolumeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Volume\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.VolumeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime FirstOcurence {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableReadAlarm.FirstOcurenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FirstOcurence\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.FirstOcurenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastOcurence {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableReadAlarm.LastOcurenceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastOcurence\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.LastOcurenceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCurrent {
                get {
                    try {
                        return ((bool)(this[this.tableReadAlarm.IsCurrentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsCurrent\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.IsCurrentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DevicePath {
                get {
                    try {
                        return ((string)(this[this.tableReadAlarm.DevicePathColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DevicePath\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.DevicePathColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceAlarm {
                get {
                    try {
                        return ((bool)(this[this.tableReadAlarm.IsDeviceAlarmColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsDeviceAlarm\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.IsDeviceAlarmColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsService {
                get {
                    try {
                        return ((bool)(this[this.tableReadAlarm.IsServiceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsService\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.IsServiceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStored {
                get {
                    try {
                        return ((bool)(this[this.tableReadAlarm.IsStoredColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsStored\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.IsStoredColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool Occurred {
                get {
                    try {
                        return ((bool)(this[this.tableReadAlarm.OccurredColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Occurred\' in table \'ReadAlarm\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAlarm.OccurredColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Route_Id {
                get {
                    return ((int)(this[this.tableReadAlarm.Route_IdColumn]));
                }
                set {
                    this[this.tableReadAlarm.Route_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadRow ReadRow {
                get {
                    return ((ReadRow)(this.GetParentRow(this.Table.ParentRelations["Read_ReadAlarm"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Read_ReadAlarm"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDurationNull() {
                return this.IsNull(this.tableReadAlarm.DurationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDurationNull() {
                this[this.tableReadAlarm.DurationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCountNull() {
                return this.IsNull(this.tableReadAlarm.CountColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCountNull() {
                this[this.tableReadAlarm.CountColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVolumeNull() {
                return this.IsNull(this.tableReadAlarm.VolumeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVolumeNull() {
                this[this.tableReadAlarm.VolumeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFirstOcurenceNull() {
                return this.IsNull(this.tableReadAlarm.FirstOcurenceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFirstOcurenceNull() {
                this[this.tableReadAlarm.FirstOcurenceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastOcurenceNull() {
                return this.IsNull(this.tableReadAlarm.LastOcurenceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastOcurenceNull() {
                this[this.tableReadAlarm.LastOcurenceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsCurrentNull() {
                return this.IsNull(this.tableReadAlarm.IsCurrentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsCurrentNull() {
                this[this.tableReadAlarm.IsCurrentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDevicePathNull() {
                return this.IsNull(this.tableReadAlarm.DevicePathColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDevicePathNull() {
                this[this.tableReadAlarm.DevicePathColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsDeviceAlarmNull() {
                return this.IsNull(this.tableReadAlarm.IsDeviceAlarmColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsDeviceAlarmNull() {
                this[this.tableReadAlarm.IsDeviceAlarmColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsServiceNull() {
                return this.IsNull(this.tableReadAlarm.IsServiceColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsServiceNull() {
                this[this.tableReadAlarm.IsServiceColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsStoredNull() {
                return this.IsNull(this.tableReadAlarm.IsStoredColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsStoredNull() {
                this[this.tableReadAlarm.IsStoredColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOccurredNull() {
                return this.IsNull(this.tableReadAlarm.OccurredColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOccurredNull() {
                this[this.tableReadAlarm.OccurredColumn] = global::System.Convert.DBNull;
            }
        }
        
		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
        public class VersionRow : global::System.Data.DataRow {
            
            private VersionDataTable tableVersion;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal VersionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVersion = ((VersionDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Database {
                get {
                    return ((string)(this[this.tableVersion.DatabaseColumn]));
                }
                set {
                    this[this.tableVersion.DatabaseColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Software {
                get {
                    return ((string)(this[this.tableVersion.SoftwareColumn]));
                }
                set {
                    this[this.tableVersion.SoftwareColumn] = value;
                }
            }
        }
        
		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
        public class ReadAdditionsRow : global::System.Data.DataRow {
            
            private ReadAdditionsDataTable tableReadAdditions;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ReadAdditionsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableReadAdditions = ((ReadAdditionsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Read_Id {
                get {
                    return ((int)(this[this.tableReadAdditions.Read_IdColumn]));
                }
                set {
                    this[this.tableReadAdditions.Read_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Fault_Id {
                get {
                    try {
                        return ((int)(this[this.tableReadAdditions.Fault_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Fault_Id\' in table \'ReadAdditions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAdditions.Fault_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Note_Id {
                get {
                    try {
                        return ((int)(this[this.tableReadAdditions.Note_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Note_Id\' in table \'ReadAdditions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAdditions.Note_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Note {
                get {
                    try {
                        return ((string)(this[this.tableReadAdditions.NoteColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Note\' in table \'ReadAdditions\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadAdditions.NoteColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Route_Id {
                get {
                    return ((int)(this[this.tableReadAdditions.Route_IdColumn]));
                }
                set {
                    this[this.tableReadAdditions.Route_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FaultsRow FaultsRow {
                get {
                    return ((FaultsRow)(this.GetParentRow(this.Table.ParentRelations["Faults_ReadAdditions"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Faults_ReadAdditions"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NotesRow NotesRow {
                get {
                    return ((NotesRow)(this.GetParentRow(this.Table.ParentRelations["Notes_ReadAdditions"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Notes_ReadAdditions"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadRow ReadRow {
                get {
                    return ((ReadRow)(this.GetParentRow(this.Table.ParentRelations["Read_ReadAdditions"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Read_ReadAdditions"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFault_IdNull() {
                return this.IsNull(this.tableReadAdditions.Fault_IdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFault_IdNull() {
                this[this.tableReadAdditions.Fault_IdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNote_IdNull() {
                return this.IsNull(this.tableReadAdditions.Note_IdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNote_IdNull() {
                this[this.tableReadAdditions.Note_IdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNoteNull() {
                return this.IsNull(this.tableReadAdditions.NoteColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNoteNull() {
                this[this.tableReadAdditions.NoteColumn] = global::System.Convert.DBNull;
            }
        }
        
		/// <summary>
		///Represents strongly named DataRow class.
		///</summary>
        public partial class ReadDataRow : global::System.Data.DataRow {
            
            private ReadDataDataTable tableReadData;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ReadDataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableReadData = ((ReadDataDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Read_Id {
                get {
                    return ((int)(this[this.tableReadData.Read_IdColumn]));
                }
                set {
                    this[this.tableReadData.Read_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Type {
                get {
                    return ((byte)(this[this.tableReadData.TypeColumn]));
                }
                set {
                    this[this.tableReadData.TypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Value {
                get {
                    try {
                        return ((string)(this[this.tableReadData.ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Value\' in table \'ReadData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadData.ValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte ValueType {
                get {
                    try {
                        return ((byte)(this[this.tableReadData.ValueTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValueType\' in table \'ReadData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadData.ValueTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Unit {
                get {
                    try {
                        return ((byte)(this[this.tableReadData.UnitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Unit\' in table \'ReadData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadData.UnitColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Tariff {
                get {
                    try {
                        return ((byte)(this[this.tableReadData.TariffColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Tariff\' in table \'ReadData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableReadData.TariffColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
