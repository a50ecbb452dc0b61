namespace Torroza.Terminals.WindowsMobile.Database {

	/// <summary>
	///Represents a strongly typed in-memory cache of data.
	///</summary>
	public partial class DataSet : global::System.Data.DataSet {
		public partial class NotesDataTable : global::System.Data.TypedTableBase<NotesRow> {
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if ((this.notesRowChangedHandler != null)) {
					this.notesRowChangedHandler(this, new NotesRowChangeEvent(((NotesRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanging(e);
				if ((this.notesRowChangingHandler != null)) {
					this.notesRowChangingHandler(this, new NotesRowChangeEvent(((NotesRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if ((this.notesRowDeletedHandler != null)) {
					this.notesRowDeletedHandler(this, new NotesRowChangeEvent(((NotesRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleting(e);
				if ((this.notesRowDeletingHandler != null)) {
					this.notesRowDeletingHandler(this, new NotesRowChangeEvent(((NotesRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public void RemoveNotesRow(NotesRow row) {
				this.Rows.Remove(row);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
				global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
				global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
				DataSet ds = new DataSet();
				global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);
				any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "NotesDataTable";
				type.Attributes.Add(attribute2);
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
		}
		
		/// <summary>
		///Представляет типизированный класс DataTable.
		///</summary>
		[global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		public class ReadDataTable : global::System.Data.TypedTableBase<ReadRow> {
			
			private global::System.Data.DataColumn columnId;
			
			private global::System.Data.DataColumn columnRoute_Id;

			private global::System.Data.DataColumn columnDevice_Id;

			private global::System.Data.DataColumn columnEmployee_Id;

			private global::System.Data.DataColumn columnReadType_Id;

			private global::System.Data.DataColumn columnSystemDate;

			private global::System.Data.DataColumn columnMeterDate;

			private global::System.Data.DataColumn columnHasError;

			private global::System.Data.DataColumn columnHasDiagnosticAlarm;

			private global::System.Data.DataColumn columnHasDeviceAlarm;

			private global::System.Data.DataColumn columnIsUncertain;

			private ReadRowChangeEventHandler readRowChangingHandler;
			
			private ReadRowChangeEventHandler readRowChangedHandler;
			
			private ReadRowChangeEventHandler readRowDeletingHandler;
			
			private ReadRowChangeEventHandler readRowDeletedHandler;
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public ReadDataTable() {
				this.TableName = "Read";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			internal ReadDataTable(global::System.Data.DataTable table) {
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
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn IdColumn {
				get {
					return this.columnId;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn Route_IdColumn {
				get {
					return this.columnRoute_Id;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn Device_IdColumn {
				get {
					return this.columnDevice_Id;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn Employee_IdColumn {
				get {
					return this.columnEmployee_Id;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn ReadType_IdColumn {
				get {
					return this.columnReadType_Id;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn SystemDateColumn {
				get {
					return this.columnSystemDate;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn MeterDateColumn {
				get {
					return this.columnMeterDate;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn HasErrorColumn {
				get {
					return this.columnHasError;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn HasDiagnosticAlarmColumn {
				get {
					return this.columnHasDiagnosticAlarm;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn HasDeviceAlarmColumn {
				get {
					return this.columnHasDeviceAlarm;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn IsUncertainColumn {
				get {
					return this.columnIsUncertain;
				}
			}

			[global::System.Diagnostics.DebuggerNonUserCode()]
			public int Count {
				get {
					return this.Rows.Count;
				}
			}

			[global::System.Diagnostics.DebuggerNonUserCode()]
			public ReadRow this[int index] {
				get {
					return ((ReadRow)(this.Rows[index]));
				}
			}

			public event ReadRowChangeEventHandler ReadRowChanging {
				[global::System.Diagnostics.DebuggerNonUserCode()]
				add {
					this.readRowChangingHandler = ((ReadRowChangeEventHandler)(global::System.Delegate.Combine(this.readRowChangingHandler, value)));
				}
				[global::System.Diagnostics.DebuggerNonUserCode()]
				remove {
					this.readRowChangingHandler = ((ReadRowChangeEventHandler)(global::System.Delegate.Remove(this.readRowChangingHandler, value)));
				}
			}
			
			public event ReadRowChangeEventHandler ReadRowChanged {
				[global::System.Diagnostics.DebuggerNonUserCode()]
				add {
					this.readRowChangedHandler = ((ReadRowChangeEventHandler)(global::System.Delegate.Combine(this.readRowChangedHandler, value)));
				}
				[global::System.Diagnostics.DebuggerNonUserCode()]
				remove {
					this.readRowChangedHandler = ((ReadRowChangeEventHandler)(global::System.Delegate.Remove(this.readRowChangedHandler, value)));
				}
			}
			
			public event ReadRowChangeEventHandler ReadRowDeleting {
				[global::System.Diagnostics.DebuggerNonUserCode()]
				add {
					this.readRowDeletingHandler = ((ReadRowChangeEventHandler)(global::System.Delegate.Combine(this.readRowDeletingHandler, value)));
				}
				[global::System.Diagnostics.DebuggerNonUserCode()]
				remove {
					this.readRowDeletingHandler = ((ReadRowChangeEventHandler)(global::System.Delegate.Remove(this.readRowDeletingHandler, value)));
				}
			}
			
			public event ReadRowChangeEventHandler ReadRowDeleted {
				[global::System.Diagnostics.DebuggerNonUserCode()]
				add {
					this.readRowDeletedHandler = ((ReadRowChangeEventHandler)(global::System.Delegate.Combine(this.readRowDeletedHandler, value)));
				}
				[global::System.Diagnostics.DebuggerNonUserCode()]
				remove {
					this.readRowDeletedHandler = ((ReadRowChangeEventHandler)(global::System.Delegate.Remove(this.readRowDeletedHandler, value)));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public void AddReadRow(ReadRow row) {
				this.Rows.Add(row);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public ReadRow AddReadRow(RouteRow parentRouteRowByRoute_Read, DeviceRow parentDeviceRowByDevice_Read, EmployeeRow parentEmployeeRowByEmployee_Read, byte ReadType_Id, System.DateTime SystemDate, System.DateTime MeterDate, bool HasError, bool HasDiagnosticAlarm, bool HasDeviceAlarm, bool IsUncertain) {
				ReadRow rowReadRow = ((ReadRow)(this.NewRow()));
				object[] columnValuesArray = new object[] {
						null,
						null,
						null,
						null,
						ReadType_Id,
						SystemDate,
						MeterDate,
						HasError,
						HasDiagnosticAlarm,
						HasDeviceAlarm,
						IsUncertain};
				if ((parentRouteRowByRoute_Read != null)) {
					columnValuesArray[1] = parentRouteRowByRoute_Read[0];
				}
				if ((parentDeviceRowByDevice_Read != null)) {
					columnValuesArray[2] = parentDeviceRowByDevice_Read[0];
				}
				if ((parentEmployeeRowByEmployee_Read != null)) {
					columnValuesArray[3] = parentEmployeeRowByEmployee_Read[0];
				}
				rowReadRow.ItemArray = columnValuesArray;
				this.Rows.Add(rowReadRow);
				return rowReadRow;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public ReadRow FindById(int Id) {
				return ((ReadRow)(this.Rows.Find(new object[] {
							Id})));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public override global::System.Data.DataTable Clone() {
				ReadDataTable cln = ((ReadDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override global::System.Data.DataTable CreateInstance() {
				return new ReadDataTable();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			internal void InitVars() {
				this.columnId = base.Columns["Id"];
				this.columnRoute_Id = base.Columns["Route_Id"];
				this.columnDevice_Id = base.Columns["Device_Id"];
				this.columnEmployee_Id = base.Columns["Employee_Id"];
				this.columnReadType_Id = base.Columns["ReadType_Id"];
				this.columnSystemDate = base.Columns["SystemDate"];
                this.columnMeterDate = base.Columns["MeterDate"];
                this.columnHasError = base.Columns["HasError"];
                this.columnHasDiagnosticAlarm = base.Columns["HasDiagnosticAlarm"];
                this.columnHasDeviceAlarm = base.Columns["HasDeviceAlarm"];
                this.columnIsUncertain = base.Columns["IsUncertain"];
            }
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			private void InitClass() {
                this.columnId = new global::System.Data.DataColumn("Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnId);
                this.columnRoute_Id = new global::System.Data.DataColumn("Route_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoute_Id);
                this.columnDevice_Id = new global::System.Data.DataColumn("Device_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDevice_Id);
                this.columnEmployee_Id = new global::System.Data.DataColumn("Employee_Id", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmployee_Id);
                this.columnReadType_Id = new global::System.Data.DataColumn("ReadType_Id", typeof(byte), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReadType_Id);
                this.columnSystemDate = new global::System.Data.DataColumn("SystemDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemDate);
                this.columnMeterDate = new global::System.Data.DataColumn("MeterDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMeterDate);
                this.columnHasError = new global::System.Data.DataColumn("HasError", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasError);
                this.columnHasDiagnosticAlarm = new global::System.Data.DataColumn("HasDiagnosticAlarm", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasDiagnosticAlarm);
                this.columnHasDeviceAlarm = new global::System.Data.DataColumn("HasDeviceAlarm", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasDeviceAlarm);
                this.columnIsUncertain = new global::System.Data.DataColumn("IsUncertain", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsUncertain);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
								this.columnId}, true));
				this.columnId.AutoIncrement = true;
				this.columnId.AutoIncrementSeed = -1;
				this.columnId.AutoIncrementStep = -1;
				this.columnId.AllowDBNull = false;
				this.columnId.Unique = true;
				this.columnRoute_Id.AllowDBNull = false;
				this.columnDevice_Id.AllowDBNull = false;
				this.columnReadType_Id.AllowDBNull = false;
				this.columnSystemDate.AllowDBNull = false;
                this.columnHasError.AllowDBNull = false;
                this.columnHasDiagnosticAlarm.AllowDBNull = false;
                this.columnHasDeviceAlarm.AllowDBNull = false;
                this.columnIsUncertain.AllowDBNull = false;
            }
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public ReadRow NewReadRow() {
				return ((ReadRow)(this.NewRow()));
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
				return new ReadRow(builder);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override global::System.Type GetRowType() {
				return typeof(ReadRow);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanged(e);
				if ((this.readRowChangedHandler != null)) {
					this.readRowChangedHandler(this, new ReadRowChangeEvent(((ReadRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowChanging(e);
				if ((this.readRowChangingHandler != null)) {
					this.readRowChangingHandler(this, new ReadRowChangeEvent(((ReadRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleted(e);
				if ((this.readRowDeletedHandler != null)) {
					this.readRowDeletedHandler(this, new ReadRowChangeEvent(((ReadRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
				base.OnRowDeleting(e);
				if ((this.readRowDeletingHandler != null)) {
					this.readRowDeletingHandler(this, new ReadRowChangeEvent(((ReadRow)(e.Row)), e.Action));
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public void RemoveReadRow(ReadRow row) {
				this.Rows.Remove(row);
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
				global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
				global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
				DataSet ds = new DataSet();
				global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);
				any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "ReadDataTable";
				type.Attributes.Add(attribute2);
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
		}
		
		/// <summary>
		///Представляет типизированный класс DataTable.
		///</summary>
		[global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		public partial class ReadAlarmDataTable : global::System.Data.TypedTableBase<ReadAlarmRow> {
			
			private global::System.Data.DataColumn columnRead_Id;
			
			private global::System.Data.DataColumn columnType;

			private global::System.Data.DataColumn columnDuration;

			private global::System.Data.DataColumn columnCount;

			private global::System.Data.DataColumn columnVolume;
			
			private global::System.Data.DataColumn columnFirstOcurence;

			private global::System.Data.DataColumn columnLastOcurence;

			private global::System.Data.DataColumn columnIsCurrent;

			private global::System.Data.DataColumn columnDevicePath;

			private global::System.Data.DataColumn columnIsDeviceAlarm;

			private global::System.Data.DataColumn columnIsService;
			
			private global::System.Data.DataColumn columnIsStored;

			private global::System.Data.DataColumn columnOccurred;

			private global::System.Data.DataColumn columnRoute_Id;

			private ReadAlarmRowChangeEventHandler readAlarmRowChangingHandler;
			
			private ReadAlarmRowChangeEventHandler readAlarmRowChangedHandler;
			
			private ReadAlarmRowChangeEventHandler readAlarmRowDeletingHandler;
			
			private ReadAlarmRowChangeEventHandler readAlarmRowDeletedHandler;
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public ReadAlarmDataTable() {
				this.TableName = "ReadAlarm";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			internal ReadAlarmDataTable(global::System.Data.DataTable table) {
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
			public global::System.Data.DataColumn DurationColumn {
				get {
					return this.columnDuration;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn CountColumn {
				get {
					return this.columnCount;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn VolumeColumn {
				get {
					return this.columnVolume;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn FirstOcurenceColumn {
				get {
					return this.columnFirstOcurence;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn LastOcurenceColumn {
				get {
					return this.columnLastOcurence;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn IsCurrentColumn {
				get {
					return this.columnIsCurrent;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn DevicePathColumn {
				get {
					return this.columnDevicePath;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn IsDeviceAlarmColumn {
				get {
					return this.columnIsDeviceAlarm;
				}
			}

			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn IsServiceColumn {
				get {
					return this.columnIsService;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn IsStoredColumn {
				get {
					return this.columnIsStored;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn OccurredColumn {
				get {
					return this.columnOccurred;
				}
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public global::System.Data.DataColumn Route_IdColumn {
				get {
					return this.columnRoute_Id;
				}
			}

			[global::System.Diagnostics.DebuggerNonUserCode()]
			public int Count {
				get {
					return this.Rows.Count;
				}
			}
			[global::System.Diagnostics.DebuggerNonUserCode()]
			public ReadAlarmRow this[int index] {
				get {
					return ((ReadAlarmRow)(this.Rows[index]));
				}
			}
			
			public event ReadAlarmRowChangeEventHandler ReadAlarmRowChanging {
				[global::System.Diagnostics.DebuggerNonUserCode()]
				add {
					this.readAlarmRowChangingHandler = ((ReadAlarmRowChangeEventHandler)(global::System.Delegate.Combine(this.readAlarmRowChangingHandler, value)));
				}
				[global::System.Diagnostics.DebuggerNonUserCode()]
				remove {
					this.readAlarmRowChangingHandler = ((ReadAlarmRowChangeEventHandler)(global::System.Delegate.Remove(this.readAlarmRowChangingHandler, value)));
				}
			}
			
			public event ReadAlarmRowChangeEventHandler ReadAlarmRowChanged {
				[global::System.Diagnostics.DebuggerNonUserCode()]
				add {
					this.readAlarmRowChangedHandler = ((ReadAlarmRowChangeEventHandler)(global::System.Delegate.Combine(this.readAlarmRowChangedHandler, value)));
				}
				[global::System.Diagnostics.DebuggerNonUserCode()]
				remove {
					this.readAlarmRowChangedHandler = ((ReadAlarmRowChangeEventHandler)(global::System.Delegate.Remove(this.readAlarmRowChangedHandler, value)));
				}
			}
		}
	}
}

#pragma warning restore 1591
