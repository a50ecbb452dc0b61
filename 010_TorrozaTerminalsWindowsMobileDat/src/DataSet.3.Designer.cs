namespace Torroza.Terminals.WindowsMobile.Database {

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class RouteRow : global::System.Data.DataRow {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Data {
                get {
                    try {
                        return ((string)(this[this.tableRoute.DataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Data\' in table \'Route\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRoute.DataColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool DataExported {
                get {
                    return ((bool)(this[this.tableRoute.DataExportedColumn]));
                }
                set {
                    this[this.tableRoute.DataExportedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ClientName {
                get {
                    return ((string)(this[this.tableRoute.ClientNameColumn]));
                }
                set {
                    this[this.tableRoute.ClientNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExportByMetis {
                get {
                    return ((bool)(this[this.tableRoute.IsExportByMetisColumn]));
                }
                set {
                    this[this.tableRoute.IsExportByMetisColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExportByTorrozaMT {
                get {
                    return ((bool)(this[this.tableRoute.IsExportByTorrozaMTColumn]));
                }
                set {
                    this[this.tableRoute.IsExportByTorrozaMTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExportByTorrozaPc3 {
                get {
                    return ((bool)(this[this.tableRoute.IsExportByTorrozaPc3Column]));
                }
                set {
                    this[this.tableRoute.IsExportByTorrozaPc3Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableRoute.NameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableRoute.NameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataNull() {
                return this.IsNull(this.tableRoute.DataColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataNull() {
                this[this.tableRoute.DataColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public EmployeeRow[] GetEmployeeRows() {
                if ((this.Table.ChildRelations["FK_Route_Employee"] == null)) {
                    return new EmployeeRow[0];
                }
                else {
                    return ((EmployeeRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Route_Employee"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NodeRow[] GetNodeRows() {
                if ((this.Table.ChildRelations["FK_Route_Node"] == null)) {
                    return new NodeRow[0];
                }
                else {
                    return ((NodeRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Route_Node"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public FaultsRow[] GetFaultsRows() {
                if ((this.Table.ChildRelations["FK_Route_Faults"] == null)) {
                    return new FaultsRow[0];
                }
                else {
                    return ((FaultsRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Route_Faults"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NotesRow[] GetNotesRows() {
                if ((this.Table.ChildRelations["FK_Route_Notes"] == null)) {
                    return new NotesRow[0];
                }
                else {
                    return ((NotesRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Route_Notes"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DeviceRow[] GetDeviceRows() {
                if ((this.Table.ChildRelations["FK_Route_Device"] == null)) {
                    return new DeviceRow[0];
                }
                else {
                    return ((DeviceRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Route_Device"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadRow[] GetReadRows() {
                if ((this.Table.ChildRelations["Route_Read"] == null)) {
                    return new ReadRow[0];
                }
                else {
                    return ((ReadRow[])(base.GetChildRows(this.Table.ChildRelations["Route_Read"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class NodeRow : global::System.Data.DataRow {
            
            private NodeDataTable tableNode;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal NodeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableNode = ((NodeDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Id {
                get {
                    return ((int)(this[this.tableNode.IdColumn]));
                }
                set {
                    this[this.tableNode.IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Route_Id {
                get {
                    return ((int)(this[this.tableNode.Route_IdColumn]));
                }
                set {
                    this[this.tableNode.Route_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Node_Id {
                get {
                    try {
                        return ((int)(this[this.tableNode.Node_IdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Node_Id\' in table \'Node\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNode.Node_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte Type {
                get {
                    return ((byte)(this[this.tableNode.TypeColumn]));
                }
                set {
                    this[this.tableNode.TypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableNode.NameColumn]));
                }
                set {
                    this[this.tableNode.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Comment {
                get {
                    try {
                        return ((string)(this[this.tableNode.CommentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Comment\' in table \'Node\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNode.CommentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Order {
                get {
                    try {
                        return ((int)(this[this.tableNode.OrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Order\' in table \'Node\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNode.OrderColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Owner {
                get {
                    try {
                        return ((string)(this[this.tableNode.OwnerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Owner\' in table \'Node\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNode.OwnerColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    return ((string)(this[this.tableNode.DescriptionColumn]));
                }
                set {
                    this[this.tableNode.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Data {
                get {
                    try {
                        return ((string)(this[this.tableNode.DataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Data\' in table \'Node\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableNode.DataColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RouteRow RouteRow {
                get {
                    return ((RouteRow)(this.GetParentRow(this.Table.ParentRelations["FK_Route_Node"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Route_Node"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NodeRow NodeRowParent {
                get {
                    return ((NodeRow)(this.GetParentRow(this.Table.ParentRelations["FK_Node_Node"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Node_Node"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNode_IdNull() {
                return this.IsNull(this.tableNode.Node_IdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNode_IdNull() {
                this[this.tableNode.Node_IdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCommentNull() {
                return this.IsNull(this.tableNode.CommentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCommentNull() {
                this[this.tableNode.CommentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOrderNull() {
                return this.IsNull(this.tableNode.OrderColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOrderNull() {
                this[this.tableNode.OrderColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOwnerNull() {
                return this.IsNull(this.tableNode.OwnerColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOwnerNull() {
                this[this.tableNode.OwnerColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataNull() {
                return this.IsNull(this.tableNode.DataColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataNull() {
                this[this.tableNode.DataColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DeviceRow[] GetDeviceRows() {
                if ((this.Table.ChildRelations["FK_Node_Device"] == null)) {
                    return new DeviceRow[0];
                }
                else {
                    return ((DeviceRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Node_Device"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public NodeRow[] GetNodeRows() {
                if ((this.Table.ChildRelations["FK_Node_Node"] == null)) {
                    return new NodeRow[0];
                }
                else {
                    return ((NodeRow[])(base.GetChildRows(this.Table.ChildRelations["FK_Node_Node"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class EmployeeRow : global::System.Data.DataRow {
            
            private EmployeeDataTable tableEmployee;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal EmployeeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEmployee = ((EmployeeDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Id {
                get {
                    return ((int)(this[this.tableEmployee.IdColumn]));
                }
                set {
                    this[this.tableEmployee.IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Route_Id {
                get {
                    return ((int)(this[this.tableEmployee.Route_IdColumn]));
                }
                set {
                    this[this.tableEmployee.Route_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int EmployeeId {
                get {
                    try {
                        return ((int)(this[this.tableEmployee.EmployeeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EmployeeId\' in table \'Employee\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEmployee.EmployeeIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableEmployee.NameColumn]));
                }
                set {
                    this[this.tableEmployee.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LastName {
                get {
                    return ((string)(this[this.tableEmployee.LastNameColumn]));
                }
                set {
                    this[this.tableEmployee.LastNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PasswordMd5 {
                get {
                    try {
                        return ((string)(this[this.tableEmployee.PasswordMd5Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PasswordMd5\' in table \'Employee\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEmployee.PasswordMd5Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FullName {
                get {
                    try {
                        return ((string)(this[this.tableEmployee.FullNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FullName\' in table \'Employee\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEmployee.FullNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RouteRow RouteRow {
                get {
                    return ((RouteRow)(this.GetParentRow(this.Table.ParentRelations["FK_Route_Employee"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Route_Employee"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEmployeeIdNull() {
                return this.IsNull(this.tableEmployee.EmployeeIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEmployeeIdNull() {
                this[this.tableEmployee.EmployeeIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPasswordMd5Null() {
                return this.IsNull(this.tableEmployee.PasswordMd5Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPasswordMd5Null() {
                this[this.tableEmployee.PasswordMd5Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFullNameNull() {
                return this.IsNull(this.tableEmployee.FullNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFullNameNull() {
                this[this.tableEmployee.FullNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadRow[] GetReadRows() {
                if ((this.Table.ChildRelations["Employee_Read"] == null)) {
                    return new ReadRow[0];
                }
                else {
                    return ((ReadRow[])(base.GetChildRows(this.Table.ChildRelations["Employee_Read"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class FaultsRow : global::System.Data.DataRow {
            
            private FaultsDataTable tableFaults;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FaultsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFaults = ((FaultsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Id {
                get {
                    return ((int)(this[this.tableFaults.IdColumn]));
                }
                set {
                    this[this.tableFaults.IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Route_Id {
                get {
                    return ((int)(this[this.tableFaults.Route_IdColumn]));
                }
                set {
                    this[this.tableFaults.Route_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int FaultId {
                get {
                    try {
                        return ((int)(this[this.tableFaults.FaultIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FaultId\' in table \'Faults\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFaults.FaultIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Value {
                get {
                    return ((string)(this[this.tableFaults.ValueColumn]));
                }
                set {
                    this[this.tableFaults.ValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RouteRow RouteRow {
                get {
                    return ((RouteRow)(this.GetParentRow(this.Table.ParentRelations["FK_Route_Faults"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Route_Faults"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFaultIdNull() {
                return this.IsNull(this.tableFaults.FaultIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFaultIdNull() {
                this[this.tableFaults.FaultIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadAdditionsRow[] GetReadAdditionsRows() {
                if ((this.Table.ChildRelations["Faults_ReadAdditions"] == null)) {
                    return new ReadAdditionsRow[0];
                }
                else {
                    return ((ReadAdditionsRow[])(base.GetChildRows(this.Table.ChildRelations["Faults_ReadAdditions"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class DeviceRow : global::System.Data.DataRow {
            
            private DeviceDataTable tableDevice;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DeviceRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDevice = ((DeviceDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Id {
                get {
                    return ((int)(this[this.tableDevice.IdColumn]));
                }
                set {
                    this[this.tableDevice.IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Route_Id {
                get {
                    return ((int)(this[this.tableDevice.Route_IdColumn]));
                }
                set {
                    this[this.tableDevice.Route_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Node_Id {
                get {
                    return ((int)(this[this.tableDevice.Node_IdColumn]));
                }
                set {
                    this[this.tableDevice.Node_IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte MeterType {
                get {
                    return ((byte)(this[this.tableDevice.MeterTypeColumn]));
                }
                set {
                    this[this.tableDevice.MeterTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Location {
                get {
                    try {
                        return ((string)(this[this.tableDevice.LocationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Location\' in table \'Device\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDevice.LocationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Adres {
                get {
                    return ((string)(this[this.tableDevice.AdresColumn]));
                }
                set {
                    this[this.tableDevice.AdresColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DeviceType {
                get {
                    return ((int)(this[this.tableDevice.DeviceTypeColumn]));
                }
                set {
                    this[this.tableDevice.DeviceTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte DeviceModel {
                get {
                    try {
                        return ((byte)(this[this.tableDevice.DeviceModelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DeviceModel\' in table \'Device\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDevice.DeviceModelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public byte[] AesKey {
                get {
                    try {
                        return ((byte[])(this[this.tableDevice.AesKeyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AesKey\' in table \'Device\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDevice.AesKeyColumn] = value;
                }
            }
            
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
        public partial class ReadRow : global::System.Data.DataRow {
            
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
        }
    }
}
#pragma warning restore 1591
