/*
 * Holds an in-memory, strongly typed copy of route data: routes, their nested nodes, employees,
 * faults, notes and devices, plus the reads taken from devices with their alarms, additions and
 * data values. The constructor and InitClass build the eleven tables, six foreign-key constraints
 * and fifteen relations, and InitVars re-reads the typed table and relation fields by name
 * whenever the schema is rebuilt, cloned, deserialized or loses a member. XML loading and schema
 * export go through ReadXmlSerializable, GetSchemaSerializable and GetTypedDataSetSchema.
 * ReadDataDataTable defines the columns and row-adding helpers for one of those tables.
 */
namespace Torroza.Terminals.WindowsMobile.Database {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("DataSet")]
    public partial class DataSet : global::System.Data.DataSet {
        
        /// <summary>
        /// Typed table fields are set by InitClass and later re-read by InitVars; each one is null
        /// whenever no table with the matching name is in Tables.
        /// </summary>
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
        
        /// <summary>
        /// Relation fields are filled the same way from Relations by name, so a relation missing
        /// from the collection leaves its field null.
        /// </summary>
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
        
        /// <summary>
        /// Backing value for the SchemaSerializationMode override; Clone copies it to the new
        /// instance.
        /// </summary>
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;

		/// <summary>
		/// Builds the schema between BeginInit and EndInit, then hooks SchemaChanged so that
		/// removing a table or relation refreshes the cached fields. InitExpressions runs last,
		/// after InitClass has created the Employee table.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public DataSet() {
            this.BeginInit();
            this.InitClass();
            // One handler instance is shared by both collections, so a removal from either one
            // triggers InitVars.
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += schemaChangedHandler1;
            this.Relations.CollectionChanged += schemaChangedHandler1;
            this.EndInit();
            // The FullName expression refers to the LastName and Name columns, so it is set only
            // once the tables are complete.
            this.InitExpressions();
        }
		
		/// <summary>
		/// Returns the cached field; after InitVars this is null if no table named Route exists,
		/// and the same holds for every table property below.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public RouteDataTable Route {
            get {
                return this.tableRoute;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public NodeDataTable Node {
            get {
                return this.tableNode;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public EmployeeDataTable Employee {
            get {
                return this.tableEmployee;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public FaultsDataTable Faults {
            get {
                return this.tableFaults;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public DeviceDataTable Device {
            get {
                return this.tableDevice;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public NotesDataTable Notes {
            get {
                return this.tableNotes;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public ReadDataTable Read {
            get {
                return this.tableRead;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public ReadAlarmDataTable ReadAlarm {
            get {
                return this.tableReadAlarm;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public VersionDataTable Version {
            get {
                return this.tableVersion;
            }
        }

		[global::System.Diagnostics.DebuggerNonUserCode()]
        public ReadAdditionsDataTable ReadAdditions {
            get {
                return this.tableReadAdditions;
            }
        }

		[global::System.Diagnostics.DebuggerNonUserCode()]
        public ReadDataDataTable ReadData {
            get {
                return this.tableReadData;
            }
        }
        
		/// <summary>
		/// Overridden only to store the value in a field of this class; the getter and setter have
		/// no other logic.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
		/// <summary>
		/// Hides the base Tables and Relations members with the same collections, so callers see no
		/// difference in behaviour.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public new global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public new global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
		/// <summary>
		/// Rebuilds the tables, constraints and relations like the constructor does, but does not
		/// attach SchemaChanged or set the Employee FullName expression.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
		/// <summary>
		/// The base Clone copies the schema but not the typed fields, so InitVars rebinds them to
		/// the clone's own tables and relations.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public override global::System.Data.DataSet Clone() {
            DataSet cln = ((DataSet)(base.Clone()));
            cln.InitVars();
            // The column expression is set again on the clone so its Employee FullName column is
            // computed as in this instance.
            cln.InitExpressions();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
		/// <summary>
		/// Returning false makes serializers that consult this method skip the Tables collection;
		/// ShouldSerializeRelations does the same for Relations.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
		/// <summary>
		/// Loads XML in one of two ways. When the reader carries an inline schema, the DataSet is
		/// reset and the XML is read into a plain DataSet first; each table found there by a known
		/// name is re-created as its typed class, and Merge then copies columns and rows across.
		/// Without an inline schema, the XML is read straight into the existing typed schema.
		/// Either way InitVars runs afterwards, so fields for tables absent from the XML end up
		/// null.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                // Reset empties Tables and Relations, and each removal fires SchemaChanged, so the
                // cached fields are cleared before the typed tables are added back.
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                // The typed table constructors used here copy only table-level settings, not
                // columns; the columns arrive later through Merge.
                if ((ds.Tables["Route"] != null)) {
                    this.Tables.Add(new RouteDataTable(ds.Tables["Route"]));
                }
                if ((ds.Tables["Node"] != null)) {
                    this.Tables.Add(new NodeDataTable(ds.Tables["Node"]));
                }
                if ((ds.Tables["Employee"] != null)) {
                    this.Tables.Add(new EmployeeDataTable(ds.Tables["Employee"]));
                }
                if ((ds.Tables["Faults"] != null)) {
                    this.Tables.Add(new FaultsDataTable(ds.Tables["Faults"]));
                }
                if ((ds.Tables["Device"] != null)) {
                    this.Tables.Add(new DeviceDataTable(ds.Tables["Device"]));
                }
                if ((ds.Tables["Notes"] != null)) {
                    this.Tables.Add(new NotesDataTable(ds.Tables["Notes"]));
                }
                if ((ds.Tables["Read"] != null)) {
                    this.Tables.Add(new ReadDataTable(ds.Tables["Read"]));
                }
                if ((ds.Tables["ReadAlarm"] != null)) {
                    this.Tables.Add(new ReadAlarmDataTable(ds.Tables["ReadAlarm"]));
                }
                if ((ds.Tables["Version"] != null)) {
                    this.Tables.Add(new VersionDataTable(ds.Tables["Version"]));
                }
                if ((ds.Tables["ReadAdditions"] != null)) {
                    this.Tables.Add(new ReadAdditionsDataTable(ds.Tables["ReadAdditions"]));
                }
                if ((ds.Tables["ReadData"] != null))
                    this.Tables.Add(new ReadDataDataTable(ds.Tables["ReadData"]));
                // DataSet-level settings are copied before Merge so the merged data is held under
                // the incoming name, namespace, locale and case rules.
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                // With MissingSchemaAction.Add, columns, constraints and relations present in ds
                // but absent here are created during the merge; preserveChanges false lets
                // incoming values overwrite existing ones.
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                // Rebinds the typed fields to the tables and columns that Merge has filled.
                this.InitVars();
            }
            else {
                // This path relies on the schema InitClass already built, so the XML must fit it.
                this.ReadXml(reader);
                this.InitVars();
            }
        }

		/// <summary>
		/// Writes the current schema into a memory stream and parses it back into an XmlSchema
		/// object.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            // The writer leaves the stream at its end, so it is rewound before XmlSchema.Read
            // parses it.
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
		/// <summary>
		/// Shortcut that also refreshes each typed table's own column fields.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
		/// <summary>
		/// Looks up every table and relation by name. The explicit cast throws InvalidCastException
		/// if a table of that name exists but is not of the typed class; a missing name gives null.
		/// With initTable false, only the DataSet-level fields are refreshed and each table's
		/// column fields are left unchanged.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        internal void InitVars(bool initTable) {
            this.tableRoute = ((RouteDataTable)(base.Tables["Route"]));
            // Column fields are refreshed only for tables that exist, so a missing table never
            // causes a call on null.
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
            if ((initTable == true))
            {
                if ((this.tableReadAdditions != null))
                {
                    this.tableReadAdditions.InitVars();
                }
            }
            this.tableReadData = ((ReadDataDataTable)(base.Tables["ReadData"]));
            if ((initTable == true))
            {
                if ((this.tableReadData != null))
                {
                    this.tableReadData.InitVars();
                }
            }
            // Relations are looked up after the tables, by the same names InitClass gives them.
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
        
		/// <summary>
		/// Builds the full schema: DataSet naming, the eleven tables, six foreign-key constraints,
		/// and fifteen relations created with createConstraints false so that they add no
		/// constraints of their own. The nine relations that have no matching constraint give
		/// parent and child navigation only, and nothing checks that their child keys match a
		/// parent.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitClass() {
            this.DataSetName = "DataSet";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/DataSet.xsd";
            // With constraints enforced, any change that breaks a foreign-key constraint below
            // throws at once instead of being accepted.
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableRoute = new RouteDataTable();
            base.Tables.Add(this.tableRoute);
            this.tableNode = new NodeDataTable();
            base.Tables.Add(this.tableNode);
            // Employee is the only table built through a constructor with an argument; this class
            // passes false.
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
            // fkc is reused for each constraint; every one is added to its child table's
            // Constraints before its rules are set.
            global::System.Data.ForeignKeyConstraint fkc;
            fkc = new global::System.Data.ForeignKeyConstraint("FK_Route_Node", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.Route_IdColumn});
            this.tableNode.Constraints.Add(fkc);
            // AcceptRejectRule.None means AcceptChanges or RejectChanges on a Route row does not
            // carry over to its Node rows.
            fkc.AcceptRejectRule = global::System.Data.AcceptRejectRule.None;
            // Cascade rules delete child rows along with their parent and carry a changed parent
            // Id into the child key. Example: changing a Route Id from 5 to 6 rewrites Route_Id 5
            // to 6 in its Node rows.
            fkc.DeleteRule = global::System.Data.Rule.Cascade;
            fkc.UpdateRule = global::System.Data.Rule.Cascade;
            // Self-reference from Node.Node_Id to Node.Id, so nodes form a tree within a route;
            // deleting a node cascades to its descendant nodes.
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
            // This is the only constraint with Rule.None: deleting a Route or changing its Id does
            // not reach Device rows through this constraint, so Device rows that still point at
            // the route are left to the constraint check while constraints are enforced.
            fkc.DeleteRule = global::System.Data.Rule.None;
            fkc.UpdateRule = global::System.Data.Rule.None;
            // Deleting a Node cascades to the Device rows that reference it, and to their devices
            // too when the Node itself is removed by a Route cascade.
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
            // Relations are named like the constraints above, which lets InitVars find them by
            // those names.
            this.relationFK_Route_Node = new global::System.Data.DataRelation("FK_Route_Node", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableNode.Route_IdColumn}, false);
            // Nested relations write child rows inside the parent element in XML; this applies to
            // Node, Faults, Notes, Device and Employee under Route.
            this.relationFK_Route_Node.Nested = true;
            this.Relations.Add(this.relationFK_Route_Node);
            // Not nested, because Node rows already nest under Route and an XML element can sit
            // inside only one parent.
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
            // No constraint backs this relation, so Employee rows may carry a Route_Id that
            // matches no Route.
            this.relationFK_Route_Employee = new global::System.Data.DataRelation("FK_Route_Employee", new global::System.Data.DataColumn[] {
                        this.tableRoute.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableEmployee.Route_IdColumn}, false);
            this.relationFK_Route_Employee.Nested = true;
            this.Relations.Add(this.relationFK_Route_Employee);
            // ReadAdditions rows can point at a fault, a note and a read at once through Fault_Id,
            // Note_Id and Read_Id.
            this.relationFaults_ReadAdditions = new global::System.Data.DataRelation("Faults_ReadAdditions", new global::System.Data.DataColumn[] {
                        this.tableFaults.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadAdditions.Fault_IdColumn}, false);
            this.Relations.Add(this.relationFaults_ReadAdditions);
            this.relationNotes_ReadAdditions = new global::System.Data.DataRelation("Notes_ReadAdditions", new global::System.Data.DataColumn[] {
                        this.tableNotes.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadAdditions.Note_IdColumn}, false);
            this.Relations.Add(this.relationNotes_ReadAdditions);
            // Read rows link to their device, route and employee through three relations, none of
            // them backed by a constraint.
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
            // Read_Id in ReadData is the child key here; the Route_Id column of ReadData takes
            // part in no relation.
            this.relationRead_ReadData = new global::System.Data.DataRelation("Read_ReadData", new global::System.Data.DataColumn[] {
                        this.tableRead.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadData.Read_IdColumn}, false);
            this.Relations.Add(this.relationRead_ReadData);
            this.relationRead_ReadAlarm = new global::System.Data.DataRelation("Read_ReadAlarm", new global::System.Data.DataColumn[] {
                        this.tableRead.IdColumn}, new global::System.Data.DataColumn[] {
                        this.tableReadAlarm.Read_IdColumn}, false);
            this.Relations.Add(this.relationRead_ReadAlarm);
        }

		/// <summary>
		/// Each of these private methods returns false, so a serializer that checks ShouldSerialize
		/// per property skips the matching typed table property.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeRoute() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeNode() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeEmployee() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeFaults() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeDevice() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeNotes() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeRead() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeReadAlarm() {
            return false;
        }
        
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeVersion() {
            return false;
        }

		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeReadAdditions() {
            return false;
        }

		[global::System.Diagnostics.DebuggerNonUserCode()]
        private bool ShouldSerializeReadData() {
            return false;
        }
        
		/// <summary>
		/// Only removals rebind the fields; adding a table or relation leaves them as they are
		/// until InitVars runs.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
            if ((e.Action == global::System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }
        
		/// <summary>
		/// Gives XmlSerializer the type of this DataSet: a sequence holding any element from the
		/// DataSet's namespace. The full schema, produced by a fresh instance, is added to xs
		/// unless xs already holds one in that namespace whose serialized bytes compare equal, so
		/// repeated calls do not add the same schema twice.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            // A new instance is built only to produce its schema and namespace.
            DataSet ds = new DataSet();
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            // When xs has no schema for this namespace, the comparison is skipped and the schema
            // is added directly.
            if (xs.Contains(dsSchema.TargetNamespace)) {
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    global::System.Xml.Schema.XmlSchema schema = null;
                    // s1 holds the bytes of the generated schema once; s2 is rewritten for each
                    // candidate in the set.
                    dsSchema.Write(s1);
                    for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                        // SetLength(0) clears the previous candidate's bytes before writing the
                        // next one.
                        s2.SetLength(0);
                        schema.Write(s2);
                        // Lengths are compared first, so differently sized schemas are rejected
                        // without reading any bytes.
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            // Reads one byte from each stream per step and stops at the first pair
                            // that differ or at the end of s1. Example: two 100-byte streams that
                            // first differ at the 40th byte stop with s1.Position at 40, which is
                            // not 100, so that candidate is not a match.
                            for (; ((s1.Position != s1.Length) 
                                        && (s1.ReadByte() == s2.ReadByte())); ) {
                                ;
                            }
                            // Reaching the end of s1 counts as a match, and the existing schema is
                            // reused.
                            if ((s1.Position == s1.Length)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    // The streams are closed on every exit path, including the early return inside
                    // the loop.
                    if ((s1 != null)) {
                        s1.Close();
                    }
                    if ((s2 != null)) {
                        s2.Close();
                    }
                }
            }
            // Reached when no schema matched or the namespace was absent.
            xs.Add(dsSchema);
            return type;
        }
        
		/// <summary>
		/// Makes Employee FullName a computed column: LastName, a space, then Name. Example:
		/// LastName X and Name Y give X Y.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode()]
        private void InitExpressions() {
            this.Employee.FullNameColumn.Expression = "LastName + \' \' + Name";
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class ReadDataDataTable : global::System.Data.TypedTableBase<ReadDataRow> {
            
            /// <summary>
            /// Column fields are set by InitClass for a new table and rebound by InitVars after
            /// Clone, Merge or XML loading.
            /// </summary>
            private global::System.Data.DataColumn columnRead_Id;

            private global::System.Data.DataColumn columnType;

            private global::System.Data.DataColumn columnValue;

            private global::System.Data.DataColumn columnValueType;

            private global::System.Data.DataColumn columnUnit;

            private global::System.Data.DataColumn columnTariff;

            private global::System.Data.DataColumn columnPrefix;

            private global::System.Data.DataColumn columnDevicePath;

            private global::System.Data.DataColumn columnBillingPeriodType;

            private global::System.Data.DataColumn columnRoute_Id;
            
			/// <summary>
			/// Names the table ReadData, the name DataSet uses to look it up in InitVars and
			/// ReadXmlSerializable.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            public ReadDataDataTable() {
                this.TableName = "ReadData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
			/// <summary>
			/// Copies table-level settings from a table read out of XML, without creating any
			/// columns. The table must belong to a DataSet, since its settings are compared with
			/// that DataSet's; CaseSensitive, Locale and Namespace are copied only when they
			/// differ, so otherwise they come from the DataSet this table joins.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            internal ReadDataDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared through their string form, so two culture objects with the
                // same name count as equal.
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                // Prefix and MinimumCapacity are always copied, whatever the DataSet's values.
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn Read_IdColumn {
                get {
                    return this.columnRead_Id;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn TypeColumn {
                get {
                    return this.columnType;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn ValueColumn {
                get {
                    return this.columnValue;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn ValueTypeColumn {
                get {
                    return this.columnValueType;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn UnitColumn {
                get {
                    return this.columnUnit;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn TariffColumn {
                get {
                    return this.columnTariff;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn PrefixColumn {
                get {
                    return this.columnPrefix;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn DevicePathColumn {
                get {
                    return this.columnDevicePath;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn BillingPeriodTypeColumn {
                get {
                    return this.columnBillingPeriodType;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataColumn Route_IdColumn {
                get {
                    return this.columnRoute_Id;
                }
            }
            
			/// <summary>
			/// Same value as Rows.Count.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
			/// <summary>
			/// Casts the row at that position to ReadDataRow; an index outside the Rows range
			/// throws from the Rows indexer.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            public ReadDataRow this[int index] {
                get {
                    return ((ReadDataRow)(this.Rows[index]));
                }
            }
            
            public event ReadDataRowChangeEventHandler ReadDataRowChanging;
            
            public event ReadDataRowChangeEventHandler ReadDataRowChanged;
            
            public event ReadDataRowChangeEventHandler ReadDataRowDeleting;
            
            public event ReadDataRowChangeEventHandler ReadDataRowDeleted;

			/// <summary>
			/// The row must come from NewRow on this table; Rows.Add then applies the column rules
			/// set in InitClass.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            public void AddReadDataRow(ReadDataRow row) {
                this.Rows.Add(row);
            }

			/// <summary>
			/// Builds a row from typed values in column order. Read_Id is taken from the parent
			/// ReadRow's first column. Example: a parent whose first column holds 7, with Route_Id
			/// 3, yields a row whose Read_Id is 7 and Route_Id is 3.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            public ReadDataRow AddReadDataRow(ReadRow parentReadRowByRead_ReadData, byte Type, string Value, byte ValueType, byte Unit, byte Tariff, short Prefix, string DevicePath, byte BillingPeriodType, int Route_Id) {
                ReadDataRow rowReadDataRow = ((ReadDataRow)(this.NewRow()));
                // The first slot stays null unless a parent is given; Read_Id does not allow
                // DBNull, so a call with no parent is rejected when the row is added.
                object[] columnValuesArray = new object[] {
                        null,
                        Type,
                        Value,
                        ValueType,
                        Unit,
                        Tariff,
                        Prefix,
                        DevicePath,
                        BillingPeriodType,
                        Route_Id};
                if ((parentReadRowByRead_ReadData != null))
                {
                    columnValuesArray[0] = parentReadRowByRead_ReadData[0];
                }
                // Setting ItemArray fills every column in one step, so the array order must match
                // the column order created in InitClass.
                rowReadDataRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowReadDataRow);
                return rowReadDataRow;
            }

			/// <summary>
			/// The base Clone builds its copy through CreateInstance, so the cast holds; InitVars
			/// then points the column fields at the clone's own columns.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            public override global::System.Data.DataTable Clone() {
                ReadDataDataTable cln = ((ReadDataDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

			/// <summary>
			/// Lets base methods that create a new table, such as Clone, return this typed class.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ReadDataDataTable();
            }

			/// <summary>
			/// Looks up each column by name; a name missing from Columns leaves its field null.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            internal void InitVars() {
                this.columnRead_Id = base.Columns["Read_Id"];
                this.columnType = base.Columns["Type"];
                this.columnValue = base.Columns["Value"];
                this.columnValueType = base.Columns["ValueType"];
                this.columnUnit = base.Columns["Unit"];
                this.columnTariff = base.Columns["Tariff"];
                this.columnPrefix = base.Columns["Prefix"];
                this.columnDevicePath = base.Columns["DevicePath"];
                this.columnBillingPeriodType = base.Columns["BillingPeriodType"];
                this.columnRoute_Id = base.Columns["Route_Id"];
            }
            
			/// <summary>
			/// Adds the ten columns in the order AddReadDataRow expects, then sets their limits.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode()]
            private void InitClass() {
                // Read_Id, Type and Route_Id are the only columns that must hold a value; the rest
                // accept DBNull.
                this.columnRead_Id = new global::System.Data.DataColumn("Read_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRead_Id);
                this.columnType = new global::System.Data.DataColumn("Type", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnType);
                this.columnValue = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue);
                this.columnValueType = new global::System.Data.DataColumn("ValueType", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValueType);
                this.columnUnit = new global::System.Data.DataColumn("Unit", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnit);
                this.columnTariff = new global::System.Data.DataColumn("Tariff", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTariff);
                this.columnPrefix = new global::System.Data.DataColumn("Prefix", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrefix);
                this.columnDevicePath = new global::System.Data.DataColumn("DevicePath", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDevicePath);
                this.columnBillingPeriodType = new global::System.Data.DataColumn("BillingPeriodType", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBillingPeriodType);
                this.columnRoute_Id = new global::System.Data.DataColumn("Route_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoute_Id);
                this.columnRead_Id.AllowDBNull = false;
                this.columnType.AllowDBNull = false;
                // Value takes at most 50 characters and DevicePath at most 200; a longer string is
                // rejected when it is set.
                this.columnValue.MaxLength = 50;
                this.columnDevicePath.MaxLength = 200;
                this.columnRoute_Id.AllowDBNull = false;
            }
        }
    }
}
