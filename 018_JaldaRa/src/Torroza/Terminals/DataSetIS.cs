/*
 * Builds an in-memory typed DataSet of routes, buildings, staircases, places, devices, three kinds
 * of meter reads and a version table, links them with named DataRelations, and exposes each row
 * through typed properties. The constructor creates the tables, adds them to the set and only then
 * adds the relations, because a DataRelation's tables must already belong to this DataSet. Row
 * classes find related rows by rebuilding relation names as "parent table name_child table name",
 * so the names made in Relate and in the composite device-to-read relations must stay in step with
 * the strings passed to Children and Relation. Column values pass through RowBase.Get and Set,
 * which turn DBNull into null or a default value and null back into DBNull.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Torroza.Terminals
{
    /// <summary>
    /// Typowany DataSet bazy tras telefonu (routes.sqlite): tabele, kolumny i relacje, których używają modele terminala.
    /// Wiersze odczytów należą do urządzenia o tym samym numerze radiowym na tej samej trasie.
    /// </summary>
    public class DataSetIS : DataSet
    {
        /// <summary>
        /// Property initializers run before the constructor body, so every table object exists by
        /// the time Tables.AddRange and the relations below use it.
        /// </summary>
        public RouteDataTable Route { get; } = new RouteDataTable();
        public BuildingDataTable Building { get; } = new BuildingDataTable();
        public StaircaseDataTable Staircase { get; } = new StaircaseDataTable();
        public PlaceDataTable Place { get; } = new PlaceDataTable();
        public DeviceDataTable Device { get; } = new DeviceDataTable();
        public ReadWatermeterDataTable ReadWatermeter { get; } = new ReadWatermeterDataTable();
        public ReadHeatCostAllocatorDataTable ReadHeatCostAllocator { get; } = new ReadHeatCostAllocatorDataTable();
        public ReadHeatMeterDataTable ReadHeatMeter { get; } = new ReadHeatMeterDataTable();
        public VersionDataTable Version { get; } = new VersionDataTable();

        public DataSetIS()
        {
            // As the set's name, this becomes the root element name when the DataSet is written as
            // XML.
            DataSetName = "DataSetIS";
            // Tables must be in the set before any relation that uses them is added, so this line
            // has to stay ahead of every Relations.Add below.
            Tables.AddRange(new DataTable[] { Route, Building, Staircase, Place, Device, ReadWatermeter, ReadHeatCostAllocator, ReadHeatMeter, Version });
            // Each table in this list has a TRASA column, and Relate links it to
            // LISTA_URZADZEN.ID, giving names such as "LISTA_URZADZEN_BUDYNKI" that RouteRow's
            // Get...Rows methods and the RouteRow properties look up.
            foreach (DataTable child in new DataTable[] { Building, Staircase, Place, Device, ReadWatermeter, ReadHeatCostAllocator, ReadHeatMeter })
                Relate(Route, child, "TRASA");
            // The hierarchy links match a child's foreign-key column to the parent's ID:
            // staircases and places to buildings, places to staircases, devices to buildings and
            // to places.
            Relate(Building, Staircase, "BUDYNEK");
            Relate(Building, Place, "BUDYNEK");
            Relate(Staircase, Place, "KLATKA");
            Relate(Building, Device, "BUDYNEK");
            Relate(Place, Device, "LOKAL");
            // Reads have no ID-based link; each read table relates to URZADZENIA on the pair
            // (TRASA, NR_RADIOWY), so a device with TRASA 3 and NR_RADIOWY 1234 gets as children
            // every read row holding those same two values. Both sides use int and uint for these
            // columns, and a DataRelation needs matching types. Passing false creates no
            // constraints, so reads without a matching device can still be stored.
            foreach (DataTable read in new DataTable[] { ReadWatermeter, ReadHeatCostAllocator, ReadHeatMeter })
                Relations.Add(new DataRelation(Device.TableName + "_" + read.TableName, new[] { Device.Columns["TRASA"], Device.Columns["NR_RADIOWY"] },
                    new[] { read.Columns["TRASA"], read.Columns["NR_RADIOWY"] }, false));
        }

        /// <summary>
        /// Links parent.ID to the child's given column; false means no foreign-key constraint, so a
        /// child may hold an ID with no parent row, and GetParentRow then returns null for it.
        /// </summary>
        private void Relate(DataTable parent, DataTable child, string column)
        {
            // The name must keep this "<parent>_<child>" form, because RowBase.Children and
            // RowBase.Relation rebuild it from table names to find the relation.
            Relations.Add(new DataRelation(parent.TableName + "_" + child.TableName, parent.Columns["ID"], child.Columns[column], false));
        }

        #region Tabele

        /// <summary>
        /// Tabela o kolumnach podanych parami (nazwa, typ); kolumna ID jest kluczem nadawanym kolejno.
        /// </summary>
        public abstract class TableBase<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
        {
            /// <summary>
            /// The columns argument is a flat list of pairs, name then type; its length must be
            /// even, since the loop reads columns[i + 1], and the casts throw if a name is not a
            /// string or a type is not a Type.
            /// </summary>
            protected TableBase(string tableName, params object[] columns) : base(tableName)
            {
                for (int i = 0; i < columns.Length; i += 2)
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
                // Columns[string] gives null for an absent column, so node and device tables are
                // keyed on ID, read tables on ID_ODCZYTU, and WERSJA, which has neither, gets no
                // primary key and no auto-increment.
                var id = Columns["ID"] ?? Columns["ID_ODCZYTU"];
                if (id == null) return;
                // New rows are numbered from 1 upward by the table itself; the primary key set
                // next rejects a second row with the same key value.
                id.AutoIncrement = true;
                id.AutoIncrementSeed = 1;
                PrimaryKey = new[] { id };
            }

            /// <summary>
            /// Indexes by position in Rows, not by key, and casts to TRow, which holds for rows
            /// this table builds through NewRowFromBuilder.
            /// </summary>
            public TRow this[int index] => (TRow)Rows[index];

            /// <summary>
            /// Tells DataTable which row class this table's rows are, matching what
            /// NewRowFromBuilder creates.
            /// </summary>
            protected override Type GetRowType() => typeof(TRow);

            /// <summary>
            /// Rows the table creates, as through NewRow, are built here by reflection, so TRow
            /// needs a public constructor taking a DataRowBuilder; each concrete row class below
            /// declares one.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => (DataRow)Activator.CreateInstance(typeof(TRow), builder);

            /// <summary>
            /// Walks Rows in their current order, casting each to TRow, so a table can be used
            /// directly in foreach or LINQ; rows marked Deleted but not yet removed by
            /// AcceptChanges are included, and reading their columns throws.
            /// </summary>
            public IEnumerator<TRow> GetEnumerator() => Rows.Cast<TRow>().GetEnumerator();

            /// <summary>
            /// The non-generic form that IEnumerable requires simply forwards to the typed
            /// enumerator.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// Counter columns appended to each node table (routes, buildings, staircases, places); the
        /// device table does not get them.
        /// </summary>
        private static readonly object[] Counters = { "LICZBA_URZĄDZEŃ", typeof(int), "LICZBA_ODCZYTÓW", typeof(int), "LICZBA_BŁĘDNYCH_ODCZYTÓW", typeof(int) };

        /// <summary>
        /// Columns shared by all three read tables and placed first in each; ID_ODCZYTU becomes the
        /// read key, and TRASA with NR_RADIOWY form the link to URZADZENIA.
        /// </summary>
        private static readonly object[] ReadColumns =
        {
            "ID_ODCZYTU", typeof(int), "TRASA", typeof(int), "NR_RADIOWY", typeof(uint), "DATA_ODCZYTU", typeof(DateTime),
            "KOD_PRODUCENTA", typeof(string), "SOFT", typeof(byte), "TYP_NAKŁADKI", typeof(byte), "TYP_URZ", typeof(short),
            "NR_MIERNIKA", typeof(long), "RSSI", typeof(int), "AFC", typeof(int), "DNI_BATERII", typeof(int), "ALARMY", typeof(int),
        };

        public class RouteDataTable : TableBase<RouteRow>
        {
            /// <summary>
            /// The route table is named LISTA_URZADZEN, and that name, not "Route", is what
            /// relation names and Relation("LISTA_URZADZEN") use. Concat yields a new array, so the
            /// shared Counters array is not modified.
            /// </summary>
            public RouteDataTable() : base("LISTA_URZADZEN", new object[] { "ID", typeof(int), "NAZWA", typeof(string), "METIS_ID", typeof(int) }.Concat(Counters).ToArray()) { }
            /// <summary>
            /// NewRow goes through NewRowFromBuilder, so the cast to RouteRow holds; the row stays
            /// detached until it is added to Rows.
            /// </summary>
            public RouteRow NewRouteRow() => (RouteRow)NewRow();
        }

        public class BuildingDataTable : TableBase<BuildingRow>
        {
            public BuildingDataTable() : base("BUDYNKI", new object[] { "ID", typeof(int), "TRASA", typeof(int), "NAZWA", typeof(string), "UWAGI", typeof(string) }.Concat(Counters).ToArray()) { }
            public BuildingRow NewBuildingRow() => (BuildingRow)NewRow();
        }

        public class StaircaseDataTable : TableBase<StaircaseRow>
        {
            public StaircaseDataTable() : base("KLATKI", new object[] { "ID", typeof(int), "TRASA", typeof(int), "BUDYNEK", typeof(int), "NAZWA", typeof(string), "UWAGI", typeof(string) }.Concat(Counters).ToArray()) { }
            public StaircaseRow NewStaircaseRow() => (StaircaseRow)NewRow();
        }

        public class PlaceDataTable : TableBase<PlaceRow>
        {
            public PlaceDataTable() : base("LOKALE", new object[] { "ID", typeof(int), "TRASA", typeof(int), "BUDYNEK", typeof(int), "KLATKA", typeof(int), "NAZWA", typeof(string), "UWAGI", typeof(string), "WŁAŚCICIEL", typeof(string) }.Concat(Counters).ToArray()) { }
            public PlaceRow NewPlaceRow() => (PlaceRow)NewRow();
        }

        public class DeviceDataTable : TableBase<DeviceRow>
        {
            /// <summary>
            /// Device columns are passed straight as params pairs, without Counters; NR_RADIOWY is
            /// uint here as in ReadColumns, which the composite relation to the read tables depends
            /// on.
            /// </summary>
            public DeviceDataTable() : base("URZADZENIA", "ID", typeof(int), "TRASA", typeof(int), "BUDYNEK", typeof(int), "LOKAL", typeof(int), "NR_RADIOWY", typeof(uint),
                "TYP_URZ", typeof(short), "TYP_MIERNIKA", typeof(byte), "MODEL_URZ", typeof(byte), "PARAM1", typeof(int), "LOKALIZACJA", typeof(byte), "AES", typeof(byte[]),
                "UWAGI", typeof(string), "NR_MIERNIKA", typeof(string), "POZYCJA", typeof(string), "ODCZYTANY", typeof(int), "BŁĘDNY_ODCZYT", typeof(int), "POMINIĘTY", typeof(int)) { }
            public DeviceRow NewDeviceRow() => (DeviceRow)NewRow();
        }

        public class ReadWatermeterDataTable : TableBase<ReadWatermeterRow>
        {
            /// <summary>
            /// Water-meter columns follow the shared ReadColumns; the byte[] columns are stored and
            /// returned as raw blobs by ReadWatermeterRow.
            /// </summary>
            public ReadWatermeterDataTable() : base("ODCZYTY_WODOMIERZY", ReadColumns.Concat(new object[] {
                "OBJĘTOŚĆ", typeof(decimal), "OBJ_WSTECZNA", typeof(decimal), "BŁĄD", typeof(int), "CZAS_NAKLADKI", typeof(DateTime), "IMPULSOWANIE", typeof(int),
                "HIST_OBJ", typeof(byte[]), "OBJ_MIESIĘCZNA", typeof(byte[]), "DODATKOWE_PARAMETRY", typeof(byte[]), "HIST_WSTECZNA", typeof(byte[]), "SUMA_WSTECZNA", typeof(decimal),
                "HIST_MAX", typeof(byte[]), "HIST_WYCIEKU", typeof(byte[]), "HIST_ZDJĘCIA", typeof(byte[]), "CZAS_ZDJĘCIA", typeof(int), "HIST_MAGNES", typeof(byte[]), "CZAS_MAGNES", typeof(int) }).ToArray()) { }
        }

        public class ReadHeatCostAllocatorDataTable : TableBase<ReadHeatCostAllocatorRow>
        {
            /// <summary>
            /// Apart from the start date and the blob, these values are kept as strings, and
            /// ReadHeatCostAllocatorRow hands them back as text.
            /// </summary>
            public ReadHeatCostAllocatorDataTable() : base("ODCZYTY_PODZIELNIKOW", ReadColumns.Concat(new object[] {
                "POMIAR_OBECNY_OKRES", typeof(string), "POMIAR_POPRZEDNI_OKRES", typeof(string), "POMIAR_POPRZEDNI_MIESIECZNY_OKRES", typeof(string),
                "POMIAR_POPRZEDNI_MIESIECZNY_OKRES_ROCZNY", typeof(string), "POCZĄTEK_OKRESU_ROZLICZENIOWEGO", typeof(DateTime), "DATA_NARUSZENIA_PLOMBY", typeof(string),
                "ŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄC", typeof(string), "ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES", typeof(string), "HIST_POM_MC", typeof(byte[]) }).ToArray()) { }
        }

        public class ReadHeatMeterDataTable : TableBase<ReadHeatMeterRow>
        {
            /// <summary>
            /// KOD_BLEDU is the only numeric column added here; the other heat-meter values are
            /// strings and are returned unparsed.
            /// </summary>
            public ReadHeatMeterDataTable() : base("ODCZYTY_CIEPLOMIERZY", ReadColumns.Concat(new object[] {
                "KOD_BLEDU", typeof(int), "NAPIĘCIE_BATERII", typeof(string), "POMIAR_ENERGIA", typeof(string), "POMIAR_ENERGIA_CHLODU", typeof(string),
                "POMIAR_ENERGIA_JEDNOSTKA", typeof(string), "POMIAR_OBJĘTOŚĆ", typeof(string), "POMIAR_OBJETOSC_CHLODU", typeof(string), "POMIAR_OBJĘTOŚĆ_1", typeof(string),
                "POMIAR_OBJĘTOŚĆ_2", typeof(string), "POMIAR_PRZEPŁYW", typeof(string), "TEMPERATURA_ZASILANIA", typeof(string), "TEMPERATURA_POWROTU", typeof(string),
                "ENERGIA_OSTATNI_MIESIĄC", typeof(string), "DATA_OSTATNI_MIESIAC", typeof(string), "ENERGIA_WYBRANA_DATA", typeof(string), "DATA_WYBRANA_DATA", typeof(string),
                "ENERGIA_CHLODU_OSTATNI_MIESIAC", typeof(string), "ENERGIA_CHLODU_WYBRANA_DATA", typeof(string), "OBJETOSC_OSTATNI_MIESIAC", typeof(string),
                "OBJETOSC_WYBRANA_DATA", typeof(string) }).ToArray()) { }
        }

        public class VersionDataTable : TableBase<VersionRow>
        {
            /// <summary>
            /// Two plain columns and no ID, so TableBase sets no key and rows are not numbered
            /// automatically.
            /// </summary>
            public VersionDataTable() : base("WERSJA", "WERSJA_BAZY", typeof(int), "WERSJA_SOFTU", typeof(string)) { }
        }

        #endregion

        #region Wiersze

        /// <summary>
        /// Wiersz z dostępem do kolumn: pusta wartość (DBNull) czytana jest jako null/wartość domyślna.
        /// </summary>
        public abstract class RowBase : DataRow
        {
            /// <summary>
            /// Derived rows receive the DataRowBuilder that TableBase.NewRowFromBuilder passes on
            /// from DataTable.
            /// </summary>
            protected RowBase(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Returns default(T) for DBNull (0 for int, null for string, byte[] or any nullable
            /// type), the value itself when it is already T or T's underlying type, and otherwise a
            /// Convert.ChangeType result. For example Get&lt;int?&gt; on an int column holding 5
            /// gives 5 and on DBNull gives null, while Get&lt;int&gt; on DBNull gives 0, which is
            /// why the IsXNull methods exist to tell a stored 0 from an empty cell. An unknown
            /// column name throws from the indexer.
            /// </summary>
            protected T Get<T>(string column)
            {
                var value = this[column];
                if (value == DBNull.Value) return default(T);
                // Convert.ChangeType cannot target Nullable<T>, so a nullable T is converted
                // through its underlying type; uint? becomes uint.
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                // The final cast from object works for a nullable T because a boxed uint unboxes
                // to uint?.
                return (T)(type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
            }

            /// <summary>
            /// C# null is written as DBNull.Value, the value DataRow uses for an empty cell, so Get
            /// later reads it back as null or a default.
            /// </summary>
            protected void Set(string column, object value) => this[column] = value ?? DBNull.Value;

            /// <summary>
            /// Looks up the relation "&lt;this table&gt;_&lt;childTable&gt;", e.g. "BUDYNKI_LOKALE"
            /// for a building, and returns its matching child rows as an array; the array is empty
            /// when none match, and an unknown relation name throws.
            /// </summary>
            protected TRow[] Children<TRow>(string childTable) => GetChildRows(Table.TableName + "_" + childTable).Cast<TRow>().ToArray();

            /// <summary>
            /// Fetches "&lt;parentTable&gt;_&lt;this table&gt;" from the owning DataSet, e.g.
            /// "LISTA_URZADZEN_KLATKI" for a staircase; the row's table must therefore belong to a
            /// DataSet.
            /// </summary>
            protected DataRelation Relation(string parentTable) => Table.DataSet.Relations[parentTable + "_" + Table.TableName];
        }

        /// <summary>
        /// Wiersz węzła trasy: liczniki urządzeń i odczytów, uwagi, trasa.
        /// </summary>
        public abstract class NodeRow : RowBase
        {
            protected NodeRow(DataRowBuilder builder) : base(builder) { }
            public int ID { get => Get<int>("ID"); set => Set("ID", value); }
            public string NAZWA { get => Get<string>("NAZWA"); set => Set("NAZWA", value); }
            public string UWAGI { get => Get<string>("UWAGI"); set => Set("UWAGI", value); }
            /// <summary>
            /// Tests the cell itself, since the UWAGI property returns null both for DBNull and for
            /// a stored null.
            /// </summary>
            public bool IsUWAGINull() => IsNull("UWAGI");
            /// <summary>
            /// Get&lt;int&gt; reads an empty counter as 0, so these properties cannot tell an empty
            /// counter from a zero one.
            /// </summary>
            public int LICZBA_URZĄDZEŃ { get => Get<int>("LICZBA_URZĄDZEŃ"); set => Set("LICZBA_URZĄDZEŃ", value); }
            public int LICZBA_ODCZYTÓW { get => Get<int>("LICZBA_ODCZYTÓW"); set => Set("LICZBA_ODCZYTÓW", value); }
            public int LICZBA_BŁĘDNYCH_ODCZYTÓW { get => Get<int>("LICZBA_BŁĘDNYCH_ODCZYTÓW"); set => Set("LICZBA_BŁĘDNYCH_ODCZYTÓW", value); }
            public int TRASA { get => Get<int>("TRASA"); set => Set("TRASA", value); }
            /// <summary>
            /// Finds the route whose ID equals this row's TRASA through the
            /// "LISTA_URZADZEN_&lt;table&gt;" relation; the setter copies the given route's ID into
            /// TRASA via SetParentRow. With no constraints, GetParentRow can return null when no
            /// route has that ID.
            /// </summary>
            public RouteRow RouteRow { get => (RouteRow)GetParentRow(Relation("LISTA_URZADZEN")); set => SetParentRow(value, Relation("LISTA_URZADZEN")); }
        }

        public class RouteRow : NodeRow
        {
            public RouteRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Every route-level lookup in this class uses a relation made by the TRASA loop in the
            /// constructor, so it returns the rows whose TRASA equals this route's ID.
            /// </summary>
            public DeviceRow[] GetDeviceRows() => Children<DeviceRow>("URZADZENIA");
            public bool IsMETIS_IDNull() => IsNull("METIS_ID");
            public BuildingRow[] GetBuildingRows() => Children<BuildingRow>("BUDYNKI");
            public StaircaseRow[] GetStaircaseRows() => Children<StaircaseRow>("KLATKI");
            public PlaceRow[] GetPlaceRows() => Children<PlaceRow>("LOKALE");
            public ReadWatermeterRow[] GetReadWatermeterRows() => Children<ReadWatermeterRow>("ODCZYTY_WODOMIERZY");
            public ReadHeatCostAllocatorRow[] GetReadHeatCostAllocatorRows() => Children<ReadHeatCostAllocatorRow>("ODCZYTY_PODZIELNIKOW");
            public ReadHeatMeterRow[] GetReadHeatMeterRows() => Children<ReadHeatMeterRow>("ODCZYTY_CIEPLOMIERZY");
        }

        public class BuildingRow : NodeRow
        {
            public BuildingRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// These three lookups match the child rows' BUDYNEK column against this building's ID.
            /// </summary>
            public DeviceRow[] GetDeviceRows() => Children<DeviceRow>("URZADZENIA");
            public StaircaseRow[] GetStaircaseRows() => Children<StaircaseRow>("KLATKI");
            public PlaceRow[] GetPlaceRows() => Children<PlaceRow>("LOKALE");
        }

        public class StaircaseRow : NodeRow
        {
            public StaircaseRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Read as 0 when empty; it is the value the "BUDYNKI_KLATKI" relation matches against
            /// a building's ID.
            /// </summary>
            public int BUDYNEK { get => Get<int>("BUDYNEK"); set => Set("BUDYNEK", value); }
            public PlaceRow[] GetPlaceRows() => Children<PlaceRow>("LOKALE");
        }

        public class PlaceRow : NodeRow
        {
            public PlaceRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Devices are matched on their LOKAL column against this place's ID.
            /// </summary>
            public DeviceRow[] GetDeviceRows() => Children<DeviceRow>("URZADZENIA");
            public int BUDYNEK { get => Get<int>("BUDYNEK"); set => Set("BUDYNEK", value); }
            /// <summary>
            /// KLATKA is matched by the "KLATKI_LOKALE" relation, so changing it moves this place
            /// to another staircase's child rows.
            /// </summary>
            public int KLATKA { get => Get<int>("KLATKA"); set => Set("KLATKA", value); }
            public string WŁAŚCICIEL { get => Get<string>("WŁAŚCICIEL"); set => Set("WŁAŚCICIEL", value); }
            public bool IsWŁAŚCICIELNull() => IsNull("WŁAŚCICIEL");
        }

        public class DeviceRow : RowBase
        {
            public DeviceRow(DataRowBuilder builder) : base(builder) { }
            public int ID { get => Get<int>("ID"); set => Set("ID", value); }
            public int TRASA { get => Get<int>("TRASA"); set => Set("TRASA", value); }
            /// <summary>
            /// Same lookup as NodeRow.RouteRow, through the "LISTA_URZADZEN_URZADZENIA" relation on
            /// TRASA.
            /// </summary>
            public RouteRow RouteRow { get => (RouteRow)GetParentRow(Relation("LISTA_URZADZEN")); set => SetParentRow(value, Relation("LISTA_URZADZEN")); }
            public int BUDYNEK { get => Get<int>("BUDYNEK"); set => Set("BUDYNEK", value); }
            public int LOKAL { get => Get<int>("LOKAL"); set => Set("LOKAL", value); }
            /// <summary>
            /// Together with TRASA this is the key the read relations use, so changing either one
            /// changes what the Get...Rows methods below return; an empty cell reads as 0.
            /// </summary>
            public uint NR_RADIOWY { get => Get<uint>("NR_RADIOWY"); set => Set("NR_RADIOWY", value); }
            public short TYP_URZ { get => Get<short>("TYP_URZ"); set => Set("TYP_URZ", value); }
            public byte TYP_MIERNIKA { get => Get<byte>("TYP_MIERNIKA"); set => Set("TYP_MIERNIKA", value); }
            public byte MODEL_URZ { get => Get<byte>("MODEL_URZ"); set => Set("MODEL_URZ", value); }
            public int PARAM1 { get => Get<int>("PARAM1"); set => Set("PARAM1", value); }
            /// <summary>
            /// PARAM1 reads as 0 when empty, so this test is the way to tell the two apart.
            /// </summary>
            public bool IsPARAM1Null() => IsNull("PARAM1");
            public byte LOKALIZACJA { get => Get<byte>("LOKALIZACJA"); set => Set("LOKALIZACJA", value); }
            public byte[] AES { get => Get<byte[]>("AES"); set => Set("AES", value); }
            public string UWAGI { get => Get<string>("UWAGI"); set => Set("UWAGI", value); }
            public bool IsUWAGINull() => IsNull("UWAGI");
            public string NR_MIERNIKA { get => Get<string>("NR_MIERNIKA"); set => Set("NR_MIERNIKA", value); }
            public bool IsNR_MIERNIKANull() => IsNull("NR_MIERNIKA");
            public string POZYCJA { get => Get<string>("POZYCJA"); set => Set("POZYCJA", value); }
            public bool IsPOZYCJANull() => IsNull("POZYCJA");
            /// <summary>
            /// These status values are plain ints and read as 0 when empty; nothing here keeps them
            /// in step with the read tables or the node counters.
            /// </summary>
            public int ODCZYTANY { get => Get<int>("ODCZYTANY"); set => Set("ODCZYTANY", value); }
            public int BŁĘDNY_ODCZYT { get => Get<int>("BŁĘDNY_ODCZYT"); set => Set("BŁĘDNY_ODCZYT", value); }
            public int POMINIĘTY { get => Get<int>("POMINIĘTY"); set => Set("POMINIĘTY", value); }
            /// <summary>
            /// Uses the composite (TRASA, NR_RADIOWY) relation, so it can return several read rows
            /// for one device, or none.
            /// </summary>
            public ReadWatermeterRow[] GetReadWatermeterRows() => Children<ReadWatermeterRow>("ODCZYTY_WODOMIERZY");
            public ReadHeatCostAllocatorRow[] GetReadHeatCostAllocatorRows() => Children<ReadHeatCostAllocatorRow>("ODCZYTY_PODZIELNIKOW");
            public ReadHeatMeterRow[] GetReadHeatMeterRows() => Children<ReadHeatMeterRow>("ODCZYTY_CIEPLOMIERZY");
        }

        /// <summary>
        /// Kolumny wspólne odczytom wszystkich rodzajów liczników.
        /// </summary>
        public abstract class ReadRow : RowBase
        {
            protected ReadRow(DataRowBuilder builder) : base(builder) { }
            public int ID_ODCZYTU { get => Get<int>("ID_ODCZYTU"); set => Set("ID_ODCZYTU", value); }
            /// <summary>
            /// Read columns are exposed as nullable read-only values, so an empty cell reads as
            /// null and matches its IsXNull test; only ID_ODCZYTU can be set through these typed
            /// members.
            /// </summary>
            public uint? NR_RADIOWY => Get<uint?>("NR_RADIOWY");
            public bool IsNR_RADIOWYNull() => IsNull("NR_RADIOWY");
            public DateTime? DATA_ODCZYTU => Get<DateTime?>("DATA_ODCZYTU");
            public bool IsDATA_ODCZYTUNull() => IsNull("DATA_ODCZYTU");
            public string KOD_PRODUCENTA => Get<string>("KOD_PRODUCENTA");
            public bool IsKOD_PRODUCENTANull() => IsNull("KOD_PRODUCENTA");
            public byte? SOFT => Get<byte?>("SOFT");
            public bool IsSOFTNull() => IsNull("SOFT");
            public byte? TYP_NAKŁADKI => Get<byte?>("TYP_NAKŁADKI");
            public bool IsTYP_NAKŁADKINull() => IsNull("TYP_NAKŁADKI");
            public short? TYP_URZ => Get<short?>("TYP_URZ");
            public bool IsTYP_URZNull() => IsNull("TYP_URZ");
            public long? NR_MIERNIKA => Get<long?>("NR_MIERNIKA");
            public bool IsNR_MIERNIKANull() => IsNull("NR_MIERNIKA");
            public int? RSSI => Get<int?>("RSSI");
            public bool IsRSSINull() => IsNull("RSSI");
            public int? AFC => Get<int?>("AFC");
            public bool IsAFCNull() => IsNull("AFC");
            public int? DNI_BATERII => Get<int?>("DNI_BATERII");
            public bool IsDNI_BATERIINull() => IsNull("DNI_BATERII");
            public int? ALARMY => Get<int?>("ALARMY");
            public bool IsALARMYNull() => IsNull("ALARMY");
        }

        public class ReadWatermeterRow : ReadRow
        {
            public ReadWatermeterRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Decimal volumes come back as null when empty rather than 0, unlike the non-nullable
            /// getters in the node and device rows.
            /// </summary>
            public decimal? OBJĘTOŚĆ => Get<decimal?>("OBJĘTOŚĆ");
            public bool IsOBJĘTOŚĆNull() => IsNull("OBJĘTOŚĆ");
            public decimal? OBJ_WSTECZNA => Get<decimal?>("OBJ_WSTECZNA");
            public bool IsOBJ_WSTECZNANull() => IsNull("OBJ_WSTECZNA");
            public int? BŁĄD => Get<int?>("BŁĄD");
            public bool IsBŁĄDNull() => IsNull("BŁĄD");
            public DateTime? CZAS_NAKLADKI => Get<DateTime?>("CZAS_NAKLADKI");
            public bool IsCZAS_NAKLADKINull() => IsNull("CZAS_NAKLADKI");
            public int? IMPULSOWANIE => Get<int?>("IMPULSOWANIE");
            public bool IsIMPULSOWANIENull() => IsNull("IMPULSOWANIE");
            /// <summary>
            /// The history blobs are returned as stored byte arrays, or null for an empty cell.
            /// </summary>
            public byte[] HIST_OBJ => Get<byte[]>("HIST_OBJ");
            public bool IsHIST_OBJNull() => IsNull("HIST_OBJ");
            public byte[] OBJ_MIESIĘCZNA => Get<byte[]>("OBJ_MIESIĘCZNA");
            public bool IsOBJ_MIESIĘCZNANull() => IsNull("OBJ_MIESIĘCZNA");
            public byte[] DODATKOWE_PARAMETRY => Get<byte[]>("DODATKOWE_PARAMETRY");
            public bool IsDODATKOWE_PARAMETRYNull() => IsNull("DODATKOWE_PARAMETRY");
            public byte[] HIST_WSTECZNA => Get<byte[]>("HIST_WSTECZNA");
            public bool IsHIST_WSTECZNANull() => IsNull("HIST_WSTECZNA");
            public decimal? SUMA_WSTECZNA => Get<decimal?>("SUMA_WSTECZNA");
            public bool IsSUMA_WSTECZNANull() => IsNull("SUMA_WSTECZNA");
            public byte[] HIST_MAX => Get<byte[]>("HIST_MAX");
            public bool IsHIST_MAXNull() => IsNull("HIST_MAX");
            public byte[] HIST_WYCIEKU => Get<byte[]>("HIST_WYCIEKU");
            public bool IsHIST_WYCIEKUNull() => IsNull("HIST_WYCIEKU");
            public byte[] HIST_ZDJĘCIA => Get<byte[]>("HIST_ZDJĘCIA");
            public bool IsHIST_ZDJĘCIANull() => IsNull("HIST_ZDJĘCIA");
            public int? CZAS_ZDJĘCIA => Get<int?>("CZAS_ZDJĘCIA");
            public bool IsCZAS_ZDJĘCIANull() => IsNull("CZAS_ZDJĘCIA");
            public byte[] HIST_MAGNES => Get<byte[]>("HIST_MAGNES");
            public bool IsHIST_MAGNESNull() => IsNull("HIST_MAGNES");
            public int? CZAS_MAGNES => Get<int?>("CZAS_MAGNES");
            public bool IsCZAS_MAGNESNull() => IsNull("CZAS_MAGNES");
        }

        public class ReadHeatCostAllocatorRow : ReadRow
        {
            public ReadHeatCostAllocatorRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Measurement values are stored as text and returned without parsing.
            /// </summary>
            public string POMIAR_OBECNY_OKRES => Get<string>("POMIAR_OBECNY_OKRES");
            public bool IsPOMIAR_OBECNY_OKRESNull() => IsNull("POMIAR_OBECNY_OKRES");
            public string POMIAR_POPRZEDNI_OKRES => Get<string>("POMIAR_POPRZEDNI_OKRES");
            public bool IsPOMIAR_POPRZEDNI_OKRESNull() => IsNull("POMIAR_POPRZEDNI_OKRES");
            public string POMIAR_POPRZEDNI_MIESIECZNY_OKRES => Get<string>("POMIAR_POPRZEDNI_MIESIECZNY_OKRES");
            public bool IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRESNull() => IsNull("POMIAR_POPRZEDNI_MIESIECZNY_OKRES");
            public string POMIAR_POPRZEDNI_MIESIECZNY_OKRES_ROCZNY => Get<string>("POMIAR_POPRZEDNI_MIESIECZNY_OKRES_ROCZNY");
            public bool IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRES_ROCZNYNull() => IsNull("POMIAR_POPRZEDNI_MIESIECZNY_OKRES_ROCZNY");
            /// <summary>
            /// The only date value in this row type; the seal-violation date below is kept as text.
            /// </summary>
            public DateTime? POCZĄTEK_OKRESU_ROZLICZENIOWEGO => Get<DateTime?>("POCZĄTEK_OKRESU_ROZLICZENIOWEGO");
            public bool IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull() => IsNull("POCZĄTEK_OKRESU_ROZLICZENIOWEGO");
            public string DATA_NARUSZENIA_PLOMBY => Get<string>("DATA_NARUSZENIA_PLOMBY");
            public bool IsDATA_NARUSZENIA_PLOMBYNull() => IsNull("DATA_NARUSZENIA_PLOMBY");
            public string ŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄC => Get<string>("ŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄC");
            public bool IsŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄCNull() => IsNull("ŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄC");
            public string ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES => Get<string>("ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES");
            public bool IsŚREDNIA_TEMP_ZA_UBIEGŁY_OKRESNull() => IsNull("ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES");
            public byte[] HIST_POM_MC => Get<byte[]>("HIST_POM_MC");
            public bool IsHIST_POM_MCNull() => IsNull("HIST_POM_MC");
        }

        public class ReadHeatMeterRow : ReadRow
        {
            public ReadHeatMeterRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// The only numeric heat-meter value; an empty cell reads as null.
            /// </summary>
            public int? KOD_BLEDU => Get<int?>("KOD_BLEDU");
            public bool IsKOD_BLEDUNull() => IsNull("KOD_BLEDU");
            public string NAPIĘCIE_BATERII => Get<string>("NAPIĘCIE_BATERII");
            public bool IsNAPIĘCIE_BATERIINull() => IsNull("NAPIĘCIE_BATERII");
            public string POMIAR_ENERGIA => Get<string>("POMIAR_ENERGIA");
            public bool IsPOMIAR_ENERGIANull() => IsNull("POMIAR_ENERGIA");
            public string POMIAR_ENERGIA_CHLODU => Get<string>("POMIAR_ENERGIA_CHLODU");
            public bool IsPOMIAR_ENERGIA_CHLODUNull() => IsNull("POMIAR_ENERGIA_CHLODU");
            public string POMIAR_ENERGIA_JEDNOSTKA => Get<string>("POMIAR_ENERGIA_JEDNOSTKA");
            public bool IsPOMIAR_ENERGIA_JEDNOSTKANull() => IsNull("POMIAR_ENERGIA_JEDNOSTKA");
            public string POMIAR_OBJĘTOŚĆ => Get<string>("POMIAR_OBJĘTOŚĆ");
            public bool IsPOMIAR_OBJĘTOŚĆNull() => IsNull("POMIAR_OBJĘTOŚĆ");
            public string POMIAR_OBJETOSC_CHLODU => Get<string>("POMIAR_OBJETOSC_CHLODU");
            public bool IsPOMIAR_OBJETOSC_CHLODUNull() => IsNull("POMIAR_OBJETOSC_CHLODU");
            public string POMIAR_OBJĘTOŚĆ_1 => Get<string>("POMIAR_OBJĘTOŚĆ_1");
            public bool IsPOMIAR_OBJĘTOŚĆ_1Null() => IsNull("POMIAR_OBJĘTOŚĆ_1");
            public string POMIAR_OBJĘTOŚĆ_2 => Get<string>("POMIAR_OBJĘTOŚĆ_2");
            public bool IsPOMIAR_OBJĘTOŚĆ_2Null() => IsNull("POMIAR_OBJĘTOŚĆ_2");
            public string POMIAR_PRZEPŁYW => Get<string>("POMIAR_PRZEPŁYW");
            public bool IsPOMIAR_PRZEPŁYWNull() => IsNull("POMIAR_PRZEPŁYW");
            public string TEMPERATURA_ZASILANIA => Get<string>("TEMPERATURA_ZASILANIA");
            public bool IsTEMPERATURA_ZASILANIANull() => IsNull("TEMPERATURA_ZASILANIA");
            public string TEMPERATURA_POWROTU => Get<string>("TEMPERATURA_POWROTU");
            public bool IsTEMPERATURA_POWROTUNull() => IsNull("TEMPERATURA_POWROTU");
            public string ENERGIA_OSTATNI_MIESIĄC => Get<string>("ENERGIA_OSTATNI_MIESIĄC");
            public bool IsENERGIA_OSTATNI_MIESIĄCNull() => IsNull("ENERGIA_OSTATNI_MIESIĄC");
            public string DATA_OSTATNI_MIESIAC => Get<string>("DATA_OSTATNI_MIESIAC");
            public bool IsDATA_OSTATNI_MIESIACNull() => IsNull("DATA_OSTATNI_MIESIAC");
            public string ENERGIA_WYBRANA_DATA => Get<string>("ENERGIA_WYBRANA_DATA");
            public bool IsENERGIA_WYBRANA_DATANull() => IsNull("ENERGIA_WYBRANA_DATA");
            public string DATA_WYBRANA_DATA => Get<string>("DATA_WYBRANA_DATA");
            public bool IsDATA_WYBRANA_DATANull() => IsNull("DATA_WYBRANA_DATA");
            public string ENERGIA_CHLODU_OSTATNI_MIESIAC => Get<string>("ENERGIA_CHLODU_OSTATNI_MIESIAC");
            public bool IsENERGIA_CHLODU_OSTATNI_MIESIACNull() => IsNull("ENERGIA_CHLODU_OSTATNI_MIESIAC");
            public string ENERGIA_CHLODU_WYBRANA_DATA => Get<string>("ENERGIA_CHLODU_WYBRANA_DATA");
            public bool IsENERGIA_CHLODU_WYBRANA_DATANull() => IsNull("ENERGIA_CHLODU_WYBRANA_DATA");
            public string OBJETOSC_OSTATNI_MIESIAC => Get<string>("OBJETOSC_OSTATNI_MIESIAC");
            public bool IsOBJETOSC_OSTATNI_MIESIACNull() => IsNull("OBJETOSC_OSTATNI_MIESIAC");
            public string OBJETOSC_WYBRANA_DATA => Get<string>("OBJETOSC_WYBRANA_DATA");
            public bool IsOBJETOSC_WYBRANA_DATANull() => IsNull("OBJETOSC_WYBRANA_DATA");
        }

        public class VersionRow : RowBase
        {
            public VersionRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Get&lt;int&gt; reads an empty schema version as 0, and there is no IsNull test for
            /// it here.
            /// </summary>
            public int WERSJA_BAZY => Get<int>("WERSJA_BAZY");
            public string WERSJA_SOFTU => Get<string>("WERSJA_SOFTU");
        }

        #endregion
    }
}
