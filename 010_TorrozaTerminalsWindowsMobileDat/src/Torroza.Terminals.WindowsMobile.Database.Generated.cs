/*
 * Gives typed access to an in-memory DataSet of routes, nodes, employees, faults, devices and read
 * additions. The ReadAdditions table builds its five columns in InitClass and re-binds its column
 * fields by name in InitVars after cloning. It creates its own row type through NewRowFromBuilder
 * and passes each row change or deletion to a matching typed event once the base handlers have
 * run. Each row class caches its owning table when it is built and reads or writes columns through
 * that table's column objects. Rows reach related rows only through DataRelations looked up by
 * name, so a renamed relation makes child lookups return empty arrays.
 */
namespace Torroza.Terminals.WindowsMobile.Database {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ReadAdditionsDataTable : global::System.Data.TypedTableBase<ReadAdditionsRow> {
            /// <summary>
            /// Raised from OnRowChanging after the base handlers, before the change is applied; the
            /// handler gets the row already cast to ReadAdditionsRow together with the
            /// DataRowAction.
            /// </summary>
            public event ReadAdditionsRowChangeEventHandler ReadAdditionsRowChanging;
            
            /// <summary>
            /// Raised from OnRowChanged once the base RowChanged handlers have run, so a subscriber
            /// sees the row with its new values in place.
            /// </summary>
            public event ReadAdditionsRowChangeEventHandler ReadAdditionsRowChanged;
            
            /// <summary>
            /// Raised from OnRowDeleting, while the row's current values can still be read and
            /// before the deletion takes effect.
            /// </summary>
            public event ReadAdditionsRowChangeEventHandler ReadAdditionsRowDeleting;
            
            /// <summary>
            /// Raised from OnRowDeleted after deletion; a deleted row's current values can no
            /// longer be read, so a handler that needs old values must ask for the Original
            /// version.
            /// </summary>
            public event ReadAdditionsRowChangeEventHandler ReadAdditionsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddReadAdditionsRow(ReadAdditionsRow row) {
                this.Rows.Add(row);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadAdditionsRow AddReadAdditionsRow(ReadRow parentReadRowByRead_ReadAdditions, FaultsRow parentFaultsRowByFaults_ReadAdditions, NotesRow parentNotesRowByNotes_ReadAdditions, string Note, int Route_Id) {
                // NewRow returns a ReadAdditionsRow because NewRowFromBuilder is overridden, which
                // is what makes this cast hold.
                ReadAdditionsRow rowReadAdditionsRow = ((ReadAdditionsRow)(this.NewRow()));
                // Positions follow the column order set up in InitClass: Read_Id, Fault_Id,
                // Note_Id, Note, Route_Id. The three nulls are placeholders that the parent checks
                // below may fill.
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        null,
                        Note,
                        Route_Id};
                // Index 0 reads whatever the parent row holds in its first column; that value is
                // copied as-is, with no check that it matches a relation key.
                if ((parentReadRowByRead_ReadAdditions != null)) {
                    columnValuesArray[0] = parentReadRowByRead_ReadAdditions[0];
                }
                // Same pattern for the fault parent: when present, its first column becomes
                // Fault_Id at position 1.
                if ((parentFaultsRowByFaults_ReadAdditions != null)) {
                    columnValuesArray[1] = parentFaultsRowByFaults_ReadAdditions[0];
                }
                // Same pattern for the notes parent: when present, its first column becomes
                // Note_Id at position 2.
                if ((parentNotesRowByNotes_ReadAdditions != null)) {
                    columnValuesArray[2] = parentNotesRowByNotes_ReadAdditions[0];
                }
                // Setting ItemArray assigns all five columns in one step and converts each value
                // to its column type. A Note longer than 100 characters or a value that cannot be
                // converted is rejected here, before the row is added.
                rowReadAdditionsRow.ItemArray = columnValuesArray;
                // The row is added only after it is filled, so the constraint checks see the final
                // values. It is returned so the caller can keep working with the attached row.
                this.Rows.Add(rowReadAdditionsRow);
                return rowReadAdditionsRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                // base.Clone copies the column structure into a new table made through
                // CreateInstance. The typed column fields of that copy do not yet point at its
                // columns.
                ReadAdditionsDataTable cln = ((ReadAdditionsDataTable)(base.Clone()));
                // Re-binds the column fields to the clone's own columns by name; without this step
                // the clone's typed column fields would not refer to the clone's columns.
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                // Lets base routines such as Clone create a ReadAdditionsDataTable rather than a
                // plain DataTable, so the cast in Clone succeeds.
                return new ReadAdditionsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnRead_Id = base.Columns["Read_Id"];
                this.columnFault_Id = base.Columns["Fault_Id"];
                this.columnNote_Id = base.Columns["Note_Id"];
                this.columnNote = base.Columns["Note"];
                this.columnRoute_Id = base.Columns["Route_Id"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnRead_Id = new global::System.Data.DataColumn("Read_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRead_Id);
                this.columnFault_Id = new global::System.Data.DataColumn("Fault_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFault_Id);
                this.columnNote_Id = new global::System.Data.DataColumn("Note_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNote_Id);
                this.columnNote = new global::System.Data.DataColumn("Note", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNote);
                this.columnRoute_Id = new global::System.Data.DataColumn("Route_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoute_Id);
                this.columnRead_Id.AllowDBNull = false;
                // MaxLength applies to Note only: any assignment of a string longer than 100
                // characters throws, whether it is made through ItemArray or the indexer.
                this.columnNote.MaxLength = 100;
                this.columnRoute_Id.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ReadAdditionsRow NewReadAdditionsRow() {
                return ((ReadAdditionsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ReadAdditionsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ReadAdditionsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ReadAdditionsRowChanged != null)) {
                    this.ReadAdditionsRowChanged(this, new ReadAdditionsRowChangeEvent(((ReadAdditionsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ReadAdditionsRowChanging != null)) {
                    this.ReadAdditionsRowChanging(this, new ReadAdditionsRowChangeEvent(((ReadAdditionsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ReadAdditionsRowDeleted != null)) {
                    this.ReadAdditionsRowDeleted(this, new ReadAdditionsRowChangeEvent(((ReadAdditionsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ReadAdditionsRowDeleting != null)) {
                    this.ReadAdditionsRowDeleting(this, new ReadAdditionsRowChangeEvent(((ReadAdditionsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveReadAdditionsRow(ReadAdditionsRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                // A fresh DataSet supplies the namespace and the full schema; no rows from it are
                // read.
                DataSet ds = new DataSet();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                // MinOccurs 0 with MaxOccurs decimal.MaxValue makes this element optional and
                // unbounded, so any number of schema elements may come first.
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                // Lax processing validates matched elements when a schema for them is known and
                // lets the others through.
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                // MinOccurs 1 with MaxOccurs left at its default of 1 means exactly one diffgram
                // element is expected.
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                // A fixed value means any instance must carry exactly the DataSet's namespace in
                // this attribute.
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                // Records the typed table's class name as a fixed attribute value.
                attribute2.FixedValue = "ReadAdditionsDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                // The DataSet's schema is written out and compared below, rather than being added
                // to xs every time this method runs.
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                // The duplicate check is needed only when xs already has schemas for this target
                // namespace; otherwise execution falls straight through to the Add below.
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        // The candidate schema is serialized into s1 once; each existing schema is
                        // then serialized into s2 for comparison.
                        dsSchema.Write(s1);
                        // Walks every schema in xs that shares the target namespace, stopping
                        // early once one passes the byte comparison.
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            // Truncating s2 clears the previous schema's bytes, so the length test
                            // compares only the current one.
                            s2.SetLength(0);
                            schema.Write(s2);
                            // Different lengths rule a schema out without reading any bytes; for
                            // example, 812 bytes against 790 moves straight on to the next schema.
                            if ((s1.Length == s2.Length)) {
                                // Both streams are rewound because writing left their positions at
                                // the end.
                                s1.Position = 0;
                                s2.Position = 0;
                                // Reads one byte from each stream per step and stops when the pair
                                // differs or when s1 reaches its end; all of the work happens in
                                // the loop condition.
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                // Reaching the end of s1 counts as a match, so the type is
                                // returned and no second copy of the schema goes into xs.
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        // The streams are closed whichever way the method leaves, including the
                        // early return inside the loop.
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                // Reached when no existing schema matched or none shared the namespace; the
                // DataSet schema joins xs and the type is returned.
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class RouteRow : global::System.Data.DataRow {
            /// <summary>
            /// Owning table, cached at construction so that each property can reach its column
            /// objects without casting Table on every access.
            /// </summary>
            private RouteDataTable tableRoute;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RouteRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // Table is already set when the builder creates the row, so this cast holds for
                // rows produced by a RouteDataTable.
                this.tableRoute = ((RouteDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Id {
                get {
                    // Direct cast with no catch: a DBNull here would surface as
                    // InvalidCastException instead of the StrongTypingException the nullable
                    // columns give.
                    return ((int)(this[this.tableRoute.IdColumn]));
                }
                set {
                    this[this.tableRoute.IdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableRoute.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Route\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRoute.NameColumn] = value;
                }
            }
            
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
            public bool IsExportByInkasentMT {
                get {
                    return ((bool)(this[this.tableRoute.IsExportByInkasentMTColumn]));
                }
                set {
                    this[this.tableRoute.IsExportByInkasentMTColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExportByInkasentPc3 {
                get {
                    return ((bool)(this[this.tableRoute.IsExportByInkasentPc3Column]));
                }
                set {
                    this[this.tableRoute.IsExportByInkasentPc3Column] = value;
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
                    // GetChildRows returns the Employee rows linked to this route through
                    // FK_Route_Employee. The array cast relies on the child table building arrays
                    // of its own row type.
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
            /// <summary>
            /// Owning NodeDataTable, cached when the row is built so the properties can use its
            /// column objects directly.
            /// </summary>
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
            /// <summary>
            /// Owning EmployeeDataTable, cached when the row is built so each property can reach
            /// its column objects.
            /// </summary>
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
            /// <summary>
            /// Owning FaultsDataTable, cached when the row is built.
            /// </summary>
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
        public partial class DeviceRow : global::System.Data.DataRow {
            /// <summary>
            /// Owning DeviceDataTable, cached when the row is built so the properties can use its
            /// columns directly.
            /// </summary>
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
        }
    }
}
