#pragma warning disable 1591

namespace Torroza.Terminals.WindowsMobile.Database {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DataSet")]
    public partial class DataSet : global::System.Data.DataSet {
        
        private RouteDataTable tableRoute;
        
        private NodeDataTable tableNode;
        
        private EmployeeDataTable tableEmployee;
        
        private FaultsDataTable tableFaults;
        
        private DeviceDataTable tableDevice;

        private NotesDataTable tableNotes;

        private ReadDataTable tableRead;

        private ReadAlarmDataTable tableReadAlarm;

        private VersionDataTable tableVersion;

        private ReadAdditionsDataTable tableReadAdditions;

        private ReadDataDataTable tableReadData;
        
        private global::System.Data.DataRelation relationFK_Route_Node;
        
        private global::System.Data.DataRelation relationFK_Node_Node;
        
        private global::System.Data.DataRelation relationFK_Route_Faults;

        private global::System.Data.DataRelation relationFK_Route_Notes;
        
        private global::System.Data.DataRelation relationFK_Route_Device;
        
        private global::System.Data.DataRelation relationFK_Node_Device;
        
        private global::System.Data.DataRelation relationFK_Route_Employee;
        
        private global::System.Data.DataRelation relationFaults_ReadAdditions;

        private global::System.Data.DataRelation relationNotes_ReadAdditions;

        private global::System.Data.DataRelation relationDevice_Read;
        
        private global::System.Data.DataRelation relationRoute_Read;

        private global::System.Data.DataRelation relationEmployee_Read;

        private global::System.Data.DataRelation relationRead_ReadAdditions;

        private global::System.Data.DataRelation relationRead_ReadData;

        private global::System.Data.DataRelation relationRead_ReadAlarm;

        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DataSet() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
            this.InitExpressions();
        }


        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RouteDataTable Route {
            get {
                return this.tableRoute;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public NodeDataTable Node {
            get {
                return this.tableNode;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public EmployeeDataTable Employee {
            get {
                return this.tableEmployee;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public FaultsDataTable Faults {
            get {
                return this.tableFaults;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeviceDataTable Device {
            get {
                return this.tableDevice;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public NotesDataTable Notes {
            get {
                return this.tableNotes;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ReadDataTable Read {
            get {
                return this.tableRead;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ReadAlarmDataTable ReadAlarm {
            get {
                return this.tableReadAlarm;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public VersionDataTable Version {
            get {
                return this.tableVersion;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ReadAdditionsDataTable ReadAdditions {
            get {
                return this.tableReadAdditions;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ReadDataDataTable ReadData {
            get {
                return this.tableReadData;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            DataSet cln = ((DataSet)(base.Clone()));
            cln.InitVars();
            cln.InitExpressions();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["Route"] != null)) {
                    base.Tables.Add(new RouteDataTable(ds.Tables["Route"]));
                }
                if ((ds.Tables["Node"] != null)) {
                    base.Tables.Add(new NodeDataTable(ds.Tables["Node"]));
                }
                if ((ds.Tables["Employee"] != null)) {
                    base.Tables.Add(new EmployeeDataTable(ds.Tables["Employee"]));
                }
                if ((ds.Tables["Faults"] != null)) {
                    base.Tables.Add(new FaultsDataTable(ds.Tables["Faults"]));
                }
                if ((ds.Tables["Device"] != null)) {
                    base.Tables.Add(new DeviceDataTable(ds.Tables["Device"]));
                }
                if ((ds.Tables["Notes"] != null)) {
                    base.Tables.Add(new NotesDataTable(ds.Tables["Notes"]));
                }
                if ((ds.Tables["Read"] != null)) {
                    base.Tables.Add(new ReadDataTable(ds.Tables["Read"]));
                }
                if ((ds.Tables["ReadAlarm"] != null)) {
                    base.Tables.Add(new ReadAlarmDataTable(ds.Tables["ReadAlarm"]));
                }
                if ((ds.Tables["Version"] != null)) {
                    base.Tables.Add(new VersionDataTable(ds.Tables["Version"]));
                }
                if ((ds.Tables["ReadAdditions"] != null)) {
                    base.Tables.Add(new ReadAdditionsDataTable(ds.Tables["ReadAdditions"]));
                }
                if ((ds.Tables["ReadData"] != null)) {
                    base.Tables.Add(new ReadDataDataTable(ds.Tables["ReadData"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableRoute = ((RouteDataTable)(base.Tables["Route"]));
            if ((initTable == true)) {
                if ((this.tableRoute != null)) {
                    this.tableRoute.InitVars();
                }
            }
            this.tableNode = ((NodeDataTable)(base.Tables["Node"]));
            if ((initTable == true)) {
                if ((this.tableNode != null)) {
                    this.tableNode.InitVars();
                }
            }
            this.tableEmployee = ((EmployeeDataTable)(base.Tables["Employee"]));
            if ((initTable == true)) {
                if ((this.tableEmployee != null)) {
                    this.tableEmployee.InitVars();
                }
            }
            this.tableFaults = ((FaultsDataTable)(base.Tables["Faults"]));
            if ((initTable == true)) {
                if ((this.tableFaults != null)) {
                    this.tableFaults.InitVars();
                }
            }
            this.tableDevice = ((DeviceDataTable)(base.Tables["Device"]));
            if ((initTable == true)) {
                if ((this.tableDevice != null)) {
                    this.tableDevice.InitVars();
                }
            }
            this.tableNotes = ((NotesDataTable)(base.Tables["Notes"]));
            if ((initTable == true)) {
                if ((this.tableNotes != null)) {
                    this.tableNotes.InitVars();
                }
            }
            this.tableRead = ((ReadDataTable)(base.Tables["Read"]));
            if ((initTable == true)) {
                if ((this.tableRead != null)) {
                    this.tableRead.InitVars();
                }
            }
            this.tableReadAlarm = ((ReadAlarmDataTable)(base.Tables["ReadAlarm"]));
            if ((initTable == true)) {
                if ((this.tableReadAlarm != null)) {
                    this.tableReadAlarm.InitVars();
                }
            }
            this.tableVersion = ((VersionDataTable)(base.Tables["Version"]));
            if ((initTable == true)) {
                if ((this.tableVersion != null)) {
                    this.tableVersion.InitVars();
                }
            }
            this.tableReadAdditions = ((ReadAdditionsDataTable)(base.Tables["ReadAdditions"]));
            if ((initTable == true)) {
                if ((this.tableReadAdditions != null)) {
                    this.tableReadAdditions.InitVars();
                }
            }
            this.tableReadData = ((ReadDataDataTable)(base.Tables["ReadData"]));
            if ((initTable == true)) {
                if ((this.tableReadData != null)) {
                    this.tableReadData.InitVars();
                }
            }
            this.relationFK_Route_Node = this.Relations["FK_Route_Node"];
            this.relationFK_Node_Node = this.Relations["FK_Node_Node"];
            this.relationFK_Route_Faults = this.Relations["FK_Route_Faults"];
            this.relationFK_Route_Notes = this.Relations["FK_Route_Notes"];
            this.relationFK_Route_Device = this.Relations["FK_Route_Device"];
            this.relationFK_Node_Device = this.Relations["FK_Node_Device"];
            this.relationFK_Route_Employee = this.Relations["FK_Route_Employee"];
            this.relationFaults_ReadAdditions = this.Relations["Faults_ReadAdditions"];
            this.relationNotes_ReadAdditions = this.Relations["Notes_ReadAdditions"];
            this.relationDevice_Read = this.Relations["Device_Read"];
            this.relationRoute_Read = this.Relations["Route_Read"];
            this.relationEmployee_Read = this.Relations["Employee_Read"];
            this.relationRead_ReadAdditions = this.Relations["Read_ReadAdditions"];
            this.relationRead_ReadData = this.Relations["Read_ReadData"];
            this.relationRead_ReadAlarm = this.Relations["Read_ReadAlarm"];

        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "DataSet";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/DataSet.xsd";
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableRoute = new RouteDataTable();
            base.Tables.Add(this.tableRoute);
            this.tableNode = new NodeDataTable();
            base.Tables.Add(this.tableNode);
            this.tableEmployee = new EmployeeDataTable(false);
            base.Tables.Add(this.tableEmployee);
            this.tableFaults = new FaultsDataTable();
            base.Tables.Add(this.tableFaults);
            this.tableDevice = new DeviceDataTable();
            base.Tables.Add(this.tableDevice);
            this.tableNotes = new NotesDataTable();
            base.Tables.Add(this.tableNotes);
            this.tableRead = new ReadDataTable();
            base.Tables.Add(this.tableRead);
            this.tableReadAlarm = new ReadAlarmDataTable();
            base.Tables.Add(this.tableReadAlarm);
            this.tableVersion = new VersionDataTable();
            base.Tables.Add(this.tableVersion);
            this.tableReadAdditions = new ReadAdditionsDataTable();
            base.Tables.Add(this.tableReadAdditions);
            this.tableReadData = new ReadDataDataTable();
            base.Tables.Add(this.tableReadData);
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Route_Node", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.Route_IdColumn});
            this.tableNode.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Node_Node", new global::System.Data.DataColumn[] {
                        this.tableNode.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.Node_IdColumn});
            this.tableNode.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Route_Faults", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableFaults.Route_IdColumn});
            this.tableFaults.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Route_Device", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableDevice.Route_IdColumn});
            this.tableDevice.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.None;
            fkc.UpdateRule = global::System.Data.Rule.None;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Node_Device", new global::System.Data.DataColumn[] {
                        this.tableNode.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableDevice.Node_IdColumn});
            this.tableDevice.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Route_Notes", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableNotes.Route_IdColumn});
            this.tableNotes.Constraints.Add(fkc);
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            this.relationFK_Route_Node = new global::System.Data.DataRelation("FK_Route_Node", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.Route_IdColumn}, false);
            this.relationFK_Route_Node.Nested = true;
            this.Relations.Add(this.relationFK_Route_Node);
            this.relationFK_Node_Node = new global::System.Data.DataRelation("FK_Node_Node", new global::System.Data.DataColumn[] {
                        this.tableNode.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.Node_IdColumn}, false);
            this.Relations.Add(this.relationFK_Node_Node);
            this.relationFK_Route_Faults = new global::System.Data.DataRelation("FK_Route_Faults", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableFaults.Route_IdColumn}, false);
            this.relationFK_Route_Faults.Nested = true;
            this.Relations.Add(this.relationFK_Route_Faults);
            this.relationFK_Route_Notes = new global::System.Data.DataRelation("FK_Route_Notes", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableNotes.Route_IdColumn}, false);
            this.relationFK_Route_Notes.Nested = true;
            this.Relations.Add(this.relationFK_Route_Notes);
            this.relationFK_Route_Device = new global::System.Data.DataRelation("FK_Route_Device", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableDevice.Route_IdColumn}, false);
            this.relationFK_Route_Device.Nested = true;
            this.Relations.Add(this.relationFK_Route_Device);
            this.relationFK_Node_Device = new global::System.Data.DataRelation("FK_Node_Device", new global::System.Data.DataColumn[] {
                        this.tableNode.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableDevice.Node_IdColumn}, false);
            this.Relations.Add(this.relationFK_Node_Device);
            this.relationFK_Route_Employee = new global::System.Data.DataRelation("FK_Route_Employee", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmployee.Route_IdColumn}, false);
            this.relationFK_Route_Employee.Nested = true;
            this.Relations.Add(this.relationFK_Route_Employee);
            this.relationFaults_ReadAdditions = new global::System.Data.DataRelation("Faults_ReadAdditions", new global::System.Data.DataColumn[] {
                        this.tableFaults.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadAdditions.Fault_IdColumn}, false);
            this.Relations.Add(this.relationFaults_ReadAdditions);
            this.relationNotes_ReadAdditions = new global::System.Data.DataRelation("Notes_ReadAdditions", new global::System.Data.DataColumn[] {
                        this.tableNotes.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadAdditions.Note_IdColumn}, false);
            this.Relations.Add(this.relationNotes_ReadAdditions);
            this.relationDevice_Read = new global::System.Data.DataRelation("Device_Read", new global::System.Data.DataColumn[] {
                        this.tableDevice.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableRead.Device_IdColumn}, false);
            this.Relations.Add(this.relationDevice_Read);
            this.relationRoute_Read = new global::System.Data.DataRelation("Route_Read", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableRead.Route_IdColumn}, false);
            this.Relations.Add(this.relationRoute_Read);
            this.relationEmployee_Read = new global::System.Data.DataRelation("Employee_Read", new global::System.Data.DataColumn[] {
                        this.tableEmployee.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableRead.Employee_IdColumn}, false);
            this.Relations.Add(this.relationEmployee_Read);
            this.relationRead_ReadAdditions = new global::System.Data.DataRelation("Read_ReadAdditions", new global::System.Data.DataColumn[] {
                        this.tableRead.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadAdditions.Read_IdColumn}, false);
            this.Relations.Add(this.relationRead_ReadAdditions);
            this.relationRead_ReadData = new global::System.Data.DataRelation("Read_ReadData", new global::System.Data.DataColumn[] {
                        this.tableRead.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadData.Read_IdColumn}, false);
            this.Relations.Add(this.relationRead_ReadData);
            this.relationRead_ReadAlarm = new global::System.Data.DataRelation("Read_ReadAlarm", new global::System.Data.DataColumn[] {
                        this.tableRead.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadAlarm.Read_IdColumn}, false);
            this.Relations.Add(this.relationRead_ReadAlarm);

        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRoute() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeNode() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeEmployee() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeFaults() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeDevice() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeNotes() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeRead() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeReadAlarm() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeVersion() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeReadAdditions() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeReadData() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            DataSet ds = new DataSet();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                        s2.SetLength(0);
                        schema.Write(s2);
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            for (; ((s1.Position != s1.Length) 
                                        && (s1.ReadByte() == s2.ReadByte())); ) {
                                ;
                            }
                            if ((s1.Position == s1.Length)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    if ((s1 != null)) {
                        s1.Close();
                    }
                    if ((s2 != null)) {
                        s2.Close();
                    }
                }
            }
            xs.Add(dsSchema);
            return type;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitExpressions()
        {
            this.Employee.FullNameColumn.Expression = "LastName + ' ' + Name";
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class RouteDataTable : global::System.Data.TypedTableBase<RouteRow> {
            
            private global::System.Data.DataColumn columnId;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnData;

            private global::System.Data.DataColumn columnDataExported;

            private global::System.Data.DataColumn columnClientName;

            private global::System.Data.DataColumn columnIsExportByMetis;

            private global::System.Data.DataColumn columnIsExportByTorrozaMT;

            private global::System.Data.DataColumn columnIsExportByTorrozaPc3;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RouteDataTable() {
                this.TableName = "Route";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RouteDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IdColumn {
                get {
                    return this.columnId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DataColumn {
                get {
                    return this.columnData;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DataExportedColumn {
                get {
                    return this.columnDataExported;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ClientNameColumn {
                get {
                    return this.columnClientName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsExportByMetisColumn {
                get {
                    return this.columnIsExportByMetis;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsExportByTorrozaMTColumn {
                get {
                    return this.columnIsExportByTorrozaMT;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IsExportByTorrozaPc3Column {
                get {
                    return this.columnIsExportByTorrozaPc3;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RouteRow this[int index] {
                get {
                    return ((RouteRow)(this.Rows[index]));
                }
            }

            public event RouteRowChangeEventHandler RouteRowChanging;

            public event RouteRowChangeEventHandler RouteRowChanged;
        }
    }
}

#pragma warning restore 1591
