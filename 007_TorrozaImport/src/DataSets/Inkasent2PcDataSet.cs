/*
 * Describes, as typed DataTables and DataRows, the tables the import reads, and supplies one
 * adapter per table that fills it with SELECT * over an OLE DB connection. The data set
 * constructor creates all thirteen tables. Each table class only names its columns and types and
 * tells the shared TableBase how to build its row class. Each row class reads columns by name and
 * casts them. Callers set an adapter's Connection and pass it the matching table.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Torroza.Import.DataSets
{
    /// <summary>
    /// The tables of the Torroza PC 2 database (Access, read over Jet OLE DB) with the columns the migration tasks read.
    /// </summary>
    public partial class Inkasent2PcDataSet : DataSet
    {
        /// <summary>
        /// Builds the empty schema only; no rows are loaded until an adapter fills a table.
        /// </summary>
        public Inkasent2PcDataSet()
        {
            // DataSetName becomes the root element name when the data set is written or read as
            // XML.
            DataSetName = "Inkasent2PcDataSet";
            // Table names must be distinct, because DataTableCollection.Add throws
            // DuplicateNameException on a repeated name; each name here is also the table name the
            // matching adapter queries.
            Tables.Add(new Wersja_bazyDataTable());
            Tables.Add(new TrasyDataTable());
            Tables.Add(new SpółdzielnieDataTable());
            Tables.Add(new BudynkiDataTable());
            Tables.Add(new KlatkiDataTable());
            Tables.Add(new LokaleDataTable());
            Tables.Add(new Lista_budynkówDataTable());
            Tables.Add(new UrządzeniaDataTable());
            Tables.Add(new ODCZYTY_WODOMIERZYDataTable());
            Tables.Add(new ODCZYTY_MIESIECZNE_WODOMIERZYDataTable());
            Tables.Add(new ODCZYTY_GAZOMIERZYDataTable());
            Tables.Add(new ODCZYTY_CIEPLOMIERZYDataTable());
            Tables.Add(new ODCZYTY_PODZIELNIKOWDataTable());
        }

        /// <summary>
        /// Shared base of every typed table: it declares the columns passed to its constructor and
        /// makes the DataTable create TRow instances, so the typed indexer can cast every row it
        /// holds.
        /// </summary>
        public abstract class TableBase<TRow> : DataTable where TRow : DataRow
        {
            /// <summary>
            /// Each derived table passes in a lambda that calls its row class's internal
            /// constructor; DataTable reaches it through NewRowFromBuilder for every new row,
            /// including rows added by Fill.
            /// </summary>
            private readonly Func<DataRowBuilder, TRow> _newRow;

            /// <summary>
            /// Columns are added in the order given, so ordinal positions follow the tuple list;
            /// for example, Trasy gets Id at 0 and Nazwa at 1.
            /// </summary>
            protected TableBase(string name, Func<DataRowBuilder, TRow> newRow, params (string Name, Type Type)[] columns) : base(name)
            {
                _newRow = newRow;
                // Columns.Add(name, type) creates a column that allows DBNull, which is what the
                // row classes' Is...Null methods test for.
                foreach (var column in columns) Columns.Add(column.Name, column.Type);
            }

            /// <summary>
            /// Same as Rows.Count; it pairs with the indexer for loops from 0 to Count - 1.
            /// </summary>
            public int Count => Rows.Count;

            /// <summary>
            /// The cast holds because NewRowFromBuilder builds every row of this table as TRow; an
            /// index outside 0 to Count - 1 throws from Rows.
            /// </summary>
            public TRow this[int index] => (TRow)Rows[index];

            /// <summary>
            /// Tells DataTable the row type it produces, which matches what NewRowFromBuilder
            /// returns.
            /// </summary>
            protected override Type GetRowType() => typeof(TRow);

            /// <summary>
            /// Every row the table creates passes through here, whether from NewRow, from Rows.Add
            /// with values or from an adapter fill; routing it to _newRow is what makes each stored
            /// row a TRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => _newRow(builder);
        }

        /// <summary>
        /// Holds a single int column, Numer_wersji, and is the only table here with an add helper.
        /// </summary>
        public class Wersja_bazyDataTable : TableBase<Wersja_bazyRow>
        {
            public Wersja_bazyDataTable() : base("Wersja_bazy", b => new Wersja_bazyRow(b), ("Numer_wersji", typeof(int))) { }

            /// <summary>
            /// Rows.Add with a value array creates the row through NewRowFromBuilder, so the
            /// returned DataRow is a Wersja_bazyRow and the cast holds; the value goes into
            /// Numer_wersji, the only column.
            /// </summary>
            public Wersja_bazyRow AddWersja_bazyRow(int numer_wersji) => (Wersja_bazyRow)Rows.Add(numer_wersji);
        }

        /// <summary>
        /// Typed view over one Wersja_bazy row; like every row class here, it is created only
        /// through its table's factory, because its constructor is internal.
        /// </summary>
        public class Wersja_bazyRow : DataRow
        {
            internal Wersja_bazyRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// An unboxing cast: when the column holds DBNull it throws InvalidCastException, so
            /// call IsNumer_wersjiNull first.
            /// </summary>
            public int Numer_wersji => (int)this["Numer_wersji"];
            public bool IsNumer_wersjiNull() => IsNull("Numer_wersji");
        }

        /// <summary>
        /// Has the Id and Nazwa columns, the same shape as Spółdzielnie.
        /// </summary>
        public class TrasyDataTable : TableBase<TrasyRow>
        {
            public TrasyDataTable() : base("Trasy", b => new TrasyRow(b), ("Id", typeof(int)), ("Nazwa", typeof(string))) { }
        }

        /// <summary>
        /// Rows come only from TrasyDataTable, which passes in the builder that DataTable supplies.
        /// </summary>
        public class TrasyRow : DataRow
        {
            internal TrasyRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Id has no null test method, so a DBNull value in it would make this cast throw.
            /// </summary>
            public int Id => (int)this["Id"];
            /// <summary>
            /// The as cast yields null instead of throwing when the column holds DBNull, unlike the
            /// int getters.
            /// </summary>
            public string Nazwa => this["Nazwa"] as string;
            public bool IsNazwaNull() => IsNull("Nazwa");
        }

        /// <summary>
        /// Has the same two columns as Trasy under another table name.
        /// </summary>
        public class SpółdzielnieDataTable : TableBase<SpółdzielnieRow>
        {
            public SpółdzielnieDataTable() : base("Spółdzielnie", b => new SpółdzielnieRow(b), ("Id", typeof(int)), ("Nazwa", typeof(string))) { }
        }

        /// <summary>
        /// Has the same getters as TrasyRow; Nazwa reads as null when the column holds DBNull.
        /// </summary>
        public class SpółdzielnieRow : DataRow
        {
            internal SpółdzielnieRow(DataRowBuilder builder) : base(builder) { }

            public int Id => (int)this["Id"];
            public string Nazwa => this["Nazwa"] as string;
            public bool IsNazwaNull() => IsNull("Nazwa");
        }

        /// <summary>
        /// Budynki adds Id_Spółdzielni and Uwagi. No DataRelation or key is declared, so matching
        /// Id_Spółdzielni against Spółdzielnie Id is left to the code that reads the rows.
        /// </summary>
        public class BudynkiDataTable : TableBase<BudynkiRow>
        {
            public BudynkiDataTable() : base("Budynki", b => new BudynkiRow(b), ("Id", typeof(int)), ("Id_Spółdzielni", typeof(int)), ("Nazwa", typeof(string)), ("Uwagi", typeof(string))) { }
        }

        /// <summary>
        /// Every column but Id has an Is...Null test; the int getters throw InvalidCastException on
        /// DBNull, while the string getters return null.
        /// </summary>
        public class BudynkiRow : DataRow
        {
            internal BudynkiRow(DataRowBuilder builder) : base(builder) { }

            public int Id => (int)this["Id"];
            /// <summary>
            /// Throws InvalidCastException on DBNull, so test IsId_SpółdzielniNull first.
            /// </summary>
            public int Id_Spółdzielni => (int)this["Id_Spółdzielni"];
            public bool IsId_SpółdzielniNull() => IsNull("Id_Spółdzielni");
            public string Nazwa => this["Nazwa"] as string;
            public bool IsNazwaNull() => IsNull("Nazwa");
            public string Uwagi => this["Uwagi"] as string;
            public bool IsUwagiNull() => IsNull("Uwagi");
        }

        /// <summary>
        /// Klatki rows carry an Id_Budynku column, but as elsewhere in this data set, no constraint
        /// checks it against Budynki.
        /// </summary>
        public class KlatkiDataTable : TableBase<KlatkiRow>
        {
            public KlatkiDataTable() : base("Klatki", b => new KlatkiRow(b), ("Id", typeof(int)), ("Id_Budynku", typeof(int)), ("Nazwa", typeof(string)), ("Uwagi", typeof(string))) { }
        }

        /// <summary>
        /// Mirrors BudynkiRow, with Id_Budynku in place of Id_Spółdzielni.
        /// </summary>
        public class KlatkiRow : DataRow
        {
            internal KlatkiRow(DataRowBuilder builder) : base(builder) { }

            public int Id => (int)this["Id"];
            public int Id_Budynku => (int)this["Id_Budynku"];
            public bool IsId_BudynkuNull() => IsNull("Id_Budynku");
            public string Nazwa => this["Nazwa"] as string;
            public bool IsNazwaNull() => IsNull("Nazwa");
            public string Uwagi => this["Uwagi"] as string;
            public bool IsUwagiNull() => IsNull("Uwagi");
        }

        /// <summary>
        /// Has six columns; Id_Budynku and Id_Klatki are both nullable ints with their own null
        /// tests.
        /// </summary>
        public class LokaleDataTable : TableBase<LokaleRow>
        {
            public LokaleDataTable() : base("Lokale", b => new LokaleRow(b), ("Id", typeof(int)), ("Id_Budynku", typeof(int)), ("Id_Klatki", typeof(int)), ("Nazwa", typeof(string)), ("Uwagi", typeof(string)), ("Właściciel", typeof(string))) { }
        }

        /// <summary>
        /// The two nullable int columns, Id_Budynku and Id_Klatki, each need their null test before
        /// the getter is read; Właściciel, like the other strings, reads as null.
        /// </summary>
        public class LokaleRow : DataRow
        {
            internal LokaleRow(DataRowBuilder builder) : base(builder) { }

            public int Id => (int)this["Id"];
            public int Id_Budynku => (int)this["Id_Budynku"];
            public bool IsId_BudynkuNull() => IsNull("Id_Budynku");
            public int Id_Klatki => (int)this["Id_Klatki"];
            public bool IsId_KlatkiNull() => IsNull("Id_Klatki");
            public string Nazwa => this["Nazwa"] as string;
            public bool IsNazwaNull() => IsNull("Nazwa");
            public string Uwagi => this["Uwagi"] as string;
            public bool IsUwagiNull() => IsNull("Uwagi");
            public string Właściciel => this["Właściciel"] as string;
            public bool IsWłaścicielNull() => IsNull("Właściciel");
        }

        /// <summary>
        /// Has four int columns, Lp among them; rows come back in whatever order the SELECT
        /// returns, since no ORDER BY is sent.
        /// </summary>
        public class Lista_budynkówDataTable : TableBase<Lista_budynkówRow>
        {
            public Lista_budynkówDataTable() : base("Lista_budynków", b => new Lista_budynkówRow(b), ("Id", typeof(int)), ("Id_Budynku", typeof(int)), ("Id_Trasy", typeof(int)), ("Lp", typeof(int))) { }
        }

        /// <summary>
        /// All four getters unbox ints, so check the Is...Null method before reading any of the
        /// last three.
        /// </summary>
        public class Lista_budynkówRow : DataRow
        {
            internal Lista_budynkówRow(DataRowBuilder builder) : base(builder) { }

            public int Id => (int)this["Id"];
            public int Id_Budynku => (int)this["Id_Budynku"];
            public bool IsId_BudynkuNull() => IsNull("Id_Budynku");
            public int Id_Trasy => (int)this["Id_Trasy"];
            public bool IsId_TrasyNull() => IsNull("Id_Trasy");
            public int Lp => (int)this["Lp"];
            public bool IsLpNull() => IsNull("Lp");
        }

        /// <summary>
        /// Has ten columns, including the single bool column Lg, whose getter unboxes to bool and
        /// throws on DBNull like the int getters.
        /// </summary>
        public class UrządzeniaDataTable : TableBase<UrządzeniaRow>
        {
            public UrządzeniaDataTable() : base("Urządzenia", b => new UrządzeniaRow(b), ("Id", typeof(int)), ("Id_Budynku", typeof(int)), ("Id_Klatki", typeof(int)), ("Id_Lokalu", typeof(int)), ("Nr_Radiowy", typeof(int)), ("Typ_Miernika", typeof(int)), ("Param_1", typeof(int)), ("Lokalizacja", typeof(int)), ("Lg", typeof(bool)), ("Uwagi", typeof(string))) { }
        }

        /// <summary>
        /// Nine of the ten columns have null tests; check Lg with IsLgNull before the bool cast.
        /// </summary>
        public class UrządzeniaRow : DataRow
        {
            internal UrządzeniaRow(DataRowBuilder builder) : base(builder) { }

            public int Id => (int)this["Id"];
            public int Id_Budynku => (int)this["Id_Budynku"];
            public bool IsId_BudynkuNull() => IsNull("Id_Budynku");
            public int Id_Klatki => (int)this["Id_Klatki"];
            public bool IsId_KlatkiNull() => IsNull("Id_Klatki");
            public int Id_Lokalu => (int)this["Id_Lokalu"];
            public bool IsId_LokaluNull() => IsNull("Id_Lokalu");
            public int Nr_Radiowy => (int)this["Nr_Radiowy"];
            public bool IsNr_RadiowyNull() => IsNull("Nr_Radiowy");
            public int Typ_Miernika => (int)this["Typ_Miernika"];
            public bool IsTyp_MiernikaNull() => IsNull("Typ_Miernika");
            public int Param_1 => (int)this["Param_1"];
            public bool IsParam_1Null() => IsNull("Param_1");
            public int Lokalizacja => (int)this["Lokalizacja"];
            public bool IsLokalizacjaNull() => IsNull("Lokalizacja");
            public bool Lg => (bool)this["Lg"];
            public bool IsLgNull() => IsNull("Lg");
            public string Uwagi => this["Uwagi"] as string;
            public bool IsUwagiNull() => IsNull("Uwagi");
        }

        /// <summary>
        /// Has sixteen columns. Unlike the tables above, even ID_ODCZYTU has a null test, and
        /// INFORMACJE and BŁĄD are declared short, so their getters unbox to short.
        /// </summary>
        public class ODCZYTY_WODOMIERZYDataTable : TableBase<ODCZYTY_WODOMIERZYRow>
        {
            public ODCZYTY_WODOMIERZYDataTable() : base("ODCZYTY_WODOMIERZY", b => new ODCZYTY_WODOMIERZYRow(b), ("ID_ODCZYTU", typeof(int)), ("NR_RADIOWY", typeof(int)), ("DATA_ODCZYTU", typeof(DateTime)), ("OBJĘTOŚĆ", typeof(double)), ("OBJ_WSTECZNA", typeof(double)), ("INFORMACJE", typeof(short)), ("BŁĄD", typeof(short)), ("AFC", typeof(double)), ("RSSI", typeof(int)), ("CZAS_NAKLADKI", typeof(DateTime)), ("DNI_BATERII", typeof(int)), ("U1", typeof(double)), ("U2", typeof(double)), ("KOD_PRODUCENTA", typeof(string)), ("NR_MIERNIKA", typeof(int)), ("WERSJA_OPROGRAMOWANIA", typeof(int))) { }
        }

        /// <summary>
        /// Every column here, ID_ODCZYTU included, has a null test; the value-type getters throw on
        /// DBNull and KOD_PRODUCENTA returns null.
        /// </summary>
        public class ODCZYTY_WODOMIERZYRow : DataRow
        {
            internal ODCZYTY_WODOMIERZYRow(DataRowBuilder builder) : base(builder) { }

            public int ID_ODCZYTU => (int)this["ID_ODCZYTU"];
            public bool IsID_ODCZYTUNull() => IsNull("ID_ODCZYTU");
            public int NR_RADIOWY => (int)this["NR_RADIOWY"];
            public bool IsNR_RADIOWYNull() => IsNull("NR_RADIOWY");
            /// <summary>
            /// The DateTime getters unbox too, so DBNull throws; IsDATA_ODCZYTUNull guards this
            /// one.
            /// </summary>
            public DateTime DATA_ODCZYTU => (DateTime)this["DATA_ODCZYTU"];
            public bool IsDATA_ODCZYTUNull() => IsNull("DATA_ODCZYTU");
            public double OBJĘTOŚĆ => (double)this["OBJĘTOŚĆ"];
            public bool IsOBJĘTOŚĆNull() => IsNull("OBJĘTOŚĆ");
            public double OBJ_WSTECZNA => (double)this["OBJ_WSTECZNA"];
            public bool IsOBJ_WSTECZNANull() => IsNull("OBJ_WSTECZNA");
            public short INFORMACJE => (short)this["INFORMACJE"];
            public bool IsINFORMACJENull() => IsNull("INFORMACJE");
            public short BŁĄD => (short)this["BŁĄD"];
            public bool IsBŁĄDNull() => IsNull("BŁĄD");
            public double AFC => (double)this["AFC"];
            public bool IsAFCNull() => IsNull("AFC");
            public int RSSI => (int)this["RSSI"];
            public bool IsRSSINull() => IsNull("RSSI");
            public DateTime CZAS_NAKLADKI => (DateTime)this["CZAS_NAKLADKI"];
            public bool IsCZAS_NAKLADKINull() => IsNull("CZAS_NAKLADKI");
            public int DNI_BATERII => (int)this["DNI_BATERII"];
            public bool IsDNI_BATERIINull() => IsNull("DNI_BATERII");
            public double U1 => (double)this["U1"];
            public bool IsU1Null() => IsNull("U1");
            public double U2 => (double)this["U2"];
            public bool IsU2Null() => IsNull("U2");
            /// <summary>
            /// KOD_PRODUCENTA is the only string column here and reads as null on DBNull.
            /// </summary>
            public string KOD_PRODUCENTA => this["KOD_PRODUCENTA"] as string;
            public bool IsKOD_PRODUCENTANull() => IsNull("KOD_PRODUCENTA");
            public int NR_MIERNIKA => (int)this["NR_MIERNIKA"];
            public bool IsNR_MIERNIKANull() => IsNull("NR_MIERNIKA");
            public int WERSJA_OPROGRAMOWANIA => (int)this["WERSJA_OPROGRAMOWANIA"];
            public bool IsWERSJA_OPROGRAMOWANIANull() => IsNull("WERSJA_OPROGRAMOWANIA");
        }

        /// <summary>
        /// Monthly rows have no id column: NR_RADIOWY, ROK and MIESIAC sit beside DZIEŃ_ODCZYTU and
        /// a double WARTOŚĆ, and nothing here makes any combination of them unique.
        /// </summary>
        public class ODCZYTY_MIESIECZNE_WODOMIERZYDataTable : TableBase<ODCZYTY_MIESIECZNE_WODOMIERZYRow>
        {
            public ODCZYTY_MIESIECZNE_WODOMIERZYDataTable() : base("ODCZYTY_MIESIECZNE_WODOMIERZY", b => new ODCZYTY_MIESIECZNE_WODOMIERZYRow(b), ("NR_RADIOWY", typeof(int)), ("ROK", typeof(int)), ("MIESIAC", typeof(int)), ("DZIEŃ_ODCZYTU", typeof(int)), ("WARTOŚĆ", typeof(double)), ("NR_MIERNIKA", typeof(int))) { }
        }

        /// <summary>
        /// All six getters have null tests, and WARTOŚĆ unboxes to double.
        /// </summary>
        public class ODCZYTY_MIESIECZNE_WODOMIERZYRow : DataRow
        {
            internal ODCZYTY_MIESIECZNE_WODOMIERZYRow(DataRowBuilder builder) : base(builder) { }

            public int NR_RADIOWY => (int)this["NR_RADIOWY"];
            public bool IsNR_RADIOWYNull() => IsNull("NR_RADIOWY");
            public int ROK => (int)this["ROK"];
            public bool IsROKNull() => IsNull("ROK");
            public int MIESIAC => (int)this["MIESIAC"];
            public bool IsMIESIACNull() => IsNull("MIESIAC");
            public int DZIEŃ_ODCZYTU => (int)this["DZIEŃ_ODCZYTU"];
            public bool IsDZIEŃ_ODCZYTUNull() => IsNull("DZIEŃ_ODCZYTU");
            public double WARTOŚĆ => (double)this["WARTOŚĆ"];
            public bool IsWARTOŚĆNull() => IsNull("WARTOŚĆ");
            public int NR_MIERNIKA => (int)this["NR_MIERNIKA"];
            public bool IsNR_MIERNIKANull() => IsNull("NR_MIERNIKA");
        }

        /// <summary>
        /// Has fifteen columns, with one bool, ODCZYT_ZAPAMIETANY, and four double OBJETOSC
        /// columns; the battery column here is ZOSTALO_DNI_BATERII, not DNI_BATERII as in
        /// ODCZYTY_WODOMIERZY.
        /// </summary>
        public class ODCZYTY_GAZOMIERZYDataTable : TableBase<ODCZYTY_GAZOMIERZYRow>
        {
            public ODCZYTY_GAZOMIERZYDataTable() : base("ODCZYTY_GAZOMIERZY", b => new ODCZYTY_GAZOMIERZYRow(b), ("ID_ODCZYTU", typeof(int)), ("NR_RADIOWY", typeof(int)), ("DATA_ODCZYTU", typeof(DateTime)), ("ODCZYT_ZAPAMIETANY", typeof(bool)), ("ENERGIA", typeof(double)), ("OBJETOSC", typeof(double)), ("OBJETOSC_SKORYGOWANA", typeof(double)), ("OBJETOSC_TARYFA_1", typeof(double)), ("OBJETOSC_TARYFA_2", typeof(double)), ("AFC", typeof(double)), ("RSSI", typeof(int)), ("ZOSTALO_DNI_BATERII", typeof(int)), ("KOD_PRODUCENTA", typeof(string)), ("NR_MIERNIKA", typeof(int)), ("WERSJA_OPROGRAMOWANIA", typeof(int))) { }
        }

        /// <summary>
        /// Follows the same pattern as the other reading rows; ODCZYT_ZAPAMIETANY unboxes to bool
        /// and throws on DBNull.
        /// </summary>
        public class ODCZYTY_GAZOMIERZYRow : DataRow
        {
            internal ODCZYTY_GAZOMIERZYRow(DataRowBuilder builder) : base(builder) { }

            public int ID_ODCZYTU => (int)this["ID_ODCZYTU"];
            public bool IsID_ODCZYTUNull() => IsNull("ID_ODCZYTU");
            public int NR_RADIOWY => (int)this["NR_RADIOWY"];
            public bool IsNR_RADIOWYNull() => IsNull("NR_RADIOWY");
            public DateTime DATA_ODCZYTU => (DateTime)this["DATA_ODCZYTU"];
            public bool IsDATA_ODCZYTUNull() => IsNull("DATA_ODCZYTU");
            public bool ODCZYT_ZAPAMIETANY => (bool)this["ODCZYT_ZAPAMIETANY"];
            public bool IsODCZYT_ZAPAMIETANYNull() => IsNull("ODCZYT_ZAPAMIETANY");
            public double ENERGIA => (double)this["ENERGIA"];
            public bool IsENERGIANull() => IsNull("ENERGIA");
            public double OBJETOSC => (double)this["OBJETOSC"];
            public bool IsOBJETOSCNull() => IsNull("OBJETOSC");
            public double OBJETOSC_SKORYGOWANA => (double)this["OBJETOSC_SKORYGOWANA"];
            public bool IsOBJETOSC_SKORYGOWANANull() => IsNull("OBJETOSC_SKORYGOWANA");
            public double OBJETOSC_TARYFA_1 => (double)this["OBJETOSC_TARYFA_1"];
            public bool IsOBJETOSC_TARYFA_1Null() => IsNull("OBJETOSC_TARYFA_1");
            public double OBJETOSC_TARYFA_2 => (double)this["OBJETOSC_TARYFA_2"];
            public bool IsOBJETOSC_TARYFA_2Null() => IsNull("OBJETOSC_TARYFA_2");
            public double AFC => (double)this["AFC"];
            public bool IsAFCNull() => IsNull("AFC");
            public int RSSI => (int)this["RSSI"];
            public bool IsRSSINull() => IsNull("RSSI");
            public int ZOSTALO_DNI_BATERII => (int)this["ZOSTALO_DNI_BATERII"];
            public bool IsZOSTALO_DNI_BATERIINull() => IsNull("ZOSTALO_DNI_BATERII");
            public string KOD_PRODUCENTA => this["KOD_PRODUCENTA"] as string;
            public bool IsKOD_PRODUCENTANull() => IsNull("KOD_PRODUCENTA");
            public int NR_MIERNIKA => (int)this["NR_MIERNIKA"];
            public bool IsNR_MIERNIKANull() => IsNull("NR_MIERNIKA");
            public int WERSJA_OPROGRAMOWANIA => (int)this["WERSJA_OPROGRAMOWANIA"];
            public bool IsWERSJA_OPROGRAMOWANIANull() => IsNull("WERSJA_OPROGRAMOWANIA");
        }

        /// <summary>
        /// Has seventeen columns, the widest table here; only this table has NR_FABRYCZNY, and its
        /// battery column NAPIECIE_BATERII is a double rather than an int.
        /// </summary>
        public class ODCZYTY_CIEPLOMIERZYDataTable : TableBase<ODCZYTY_CIEPLOMIERZYRow>
        {
            public ODCZYTY_CIEPLOMIERZYDataTable() : base("ODCZYTY_CIEPLOMIERZY", b => new ODCZYTY_CIEPLOMIERZYRow(b), ("ID_ODCZYTU", typeof(int)), ("NR_RADIOWY", typeof(int)), ("DATA_ODCZYTU", typeof(DateTime)), ("ENERGIA", typeof(double)), ("OBJETOSC", typeof(double)), ("OBJ_1", typeof(double)), ("OBJ_2", typeof(double)), ("PRZEPLYW", typeof(double)), ("TZ", typeof(double)), ("TP", typeof(double)), ("AFC", typeof(double)), ("RSSI", typeof(int)), ("NAPIECIE_BATERII", typeof(double)), ("KOD_PRODUCENTA", typeof(string)), ("NR_MIERNIKA", typeof(int)), ("NR_FABRYCZNY", typeof(int)), ("WERSJA_OPROGRAMOWANIA", typeof(int))) { }
        }

        /// <summary>
        /// TZ and TP unbox to double like the other measured values, so call IsTZNull and IsTPNull
        /// first when they may be empty.
        /// </summary>
        public class ODCZYTY_CIEPLOMIERZYRow : DataRow
        {
            internal ODCZYTY_CIEPLOMIERZYRow(DataRowBuilder builder) : base(builder) { }

            public int ID_ODCZYTU => (int)this["ID_ODCZYTU"];
            public bool IsID_ODCZYTUNull() => IsNull("ID_ODCZYTU");
            public int NR_RADIOWY => (int)this["NR_RADIOWY"];
            public bool IsNR_RADIOWYNull() => IsNull("NR_RADIOWY");
            public DateTime DATA_ODCZYTU => (DateTime)this["DATA_ODCZYTU"];
            public bool IsDATA_ODCZYTUNull() => IsNull("DATA_ODCZYTU");
            public double ENERGIA => (double)this["ENERGIA"];
            public bool IsENERGIANull() => IsNull("ENERGIA");
            public double OBJETOSC => (double)this["OBJETOSC"];
            public bool IsOBJETOSCNull() => IsNull("OBJETOSC");
            public double OBJ_1 => (double)this["OBJ_1"];
            public bool IsOBJ_1Null() => IsNull("OBJ_1");
            public double OBJ_2 => (double)this["OBJ_2"];
            public bool IsOBJ_2Null() => IsNull("OBJ_2");
            public double PRZEPLYW => (double)this["PRZEPLYW"];
            public bool IsPRZEPLYWNull() => IsNull("PRZEPLYW");
            public double TZ => (double)this["TZ"];
            public bool IsTZNull() => IsNull("TZ");
            public double TP => (double)this["TP"];
            public bool IsTPNull() => IsNull("TP");
            public double AFC => (double)this["AFC"];
            public bool IsAFCNull() => IsNull("AFC");
            public int RSSI => (int)this["RSSI"];
            public bool IsRSSINull() => IsNull("RSSI");
            public double NAPIECIE_BATERII => (double)this["NAPIECIE_BATERII"];
            public bool IsNAPIECIE_BATERIINull() => IsNull("NAPIECIE_BATERII");
            public string KOD_PRODUCENTA => this["KOD_PRODUCENTA"] as string;
            public bool IsKOD_PRODUCENTANull() => IsNull("KOD_PRODUCENTA");
            public int NR_MIERNIKA => (int)this["NR_MIERNIKA"];
            public bool IsNR_MIERNIKANull() => IsNull("NR_MIERNIKA");
            public int NR_FABRYCZNY => (int)this["NR_FABRYCZNY"];
            public bool IsNR_FABRYCZNYNull() => IsNull("NR_FABRYCZNY");
            public int WERSJA_OPROGRAMOWANIA => (int)this["WERSJA_OPROGRAMOWANIA"];
            public bool IsWERSJA_OPROGRAMOWANIANull() => IsNull("WERSJA_OPROGRAMOWANIA");
        }

        /// <summary>
        /// Has fourteen columns, three of them DateTime, more than any other table; each DateTime
        /// column has its own null test because its getter unboxes.
        /// </summary>
        public class ODCZYTY_PODZIELNIKOWDataTable : TableBase<ODCZYTY_PODZIELNIKOWRow>
        {
            public ODCZYTY_PODZIELNIKOWDataTable() : base("ODCZYTY_PODZIELNIKOW", b => new ODCZYTY_PODZIELNIKOWRow(b), ("ID_ODCZYTU", typeof(int)), ("NR_RADIOWY", typeof(int)), ("DATA_ODCZYTU", typeof(DateTime)), ("WSKAZANIA_PODZIELNIKA", typeof(int)), ("WSKAZANIA_POPRZEDNI_OKRES", typeof(int)), ("POCZATEK_OKRESU_ROZLICZENIOWEGO", typeof(DateTime)), ("SR_TEMP_OBECNY_OKRES", typeof(double)), ("SR_TEMP_POPRZEDNI_OKRES", typeof(double)), ("DATA_NARUSZENIA_PLOMBY", typeof(DateTime)), ("AFC", typeof(double)), ("RSSI", typeof(int)), ("KOD_PRODUCENTA", typeof(string)), ("NR_MIERNIKA", typeof(int)), ("WERSJA_OPROGRAMOWANIA", typeof(int))) { }
        }

        /// <summary>
        /// Has three DateTime getters, each of which throws on DBNull; the two SR_TEMP values unbox
        /// to double.
        /// </summary>
        public class ODCZYTY_PODZIELNIKOWRow : DataRow
        {
            internal ODCZYTY_PODZIELNIKOWRow(DataRowBuilder builder) : base(builder) { }

            public int ID_ODCZYTU => (int)this["ID_ODCZYTU"];
            public bool IsID_ODCZYTUNull() => IsNull("ID_ODCZYTU");
            public int NR_RADIOWY => (int)this["NR_RADIOWY"];
            public bool IsNR_RADIOWYNull() => IsNull("NR_RADIOWY");
            public DateTime DATA_ODCZYTU => (DateTime)this["DATA_ODCZYTU"];
            public bool IsDATA_ODCZYTUNull() => IsNull("DATA_ODCZYTU");
            public int WSKAZANIA_PODZIELNIKA => (int)this["WSKAZANIA_PODZIELNIKA"];
            public bool IsWSKAZANIA_PODZIELNIKANull() => IsNull("WSKAZANIA_PODZIELNIKA");
            public int WSKAZANIA_POPRZEDNI_OKRES => (int)this["WSKAZANIA_POPRZEDNI_OKRES"];
            public bool IsWSKAZANIA_POPRZEDNI_OKRESNull() => IsNull("WSKAZANIA_POPRZEDNI_OKRES");
            public DateTime POCZATEK_OKRESU_ROZLICZENIOWEGO => (DateTime)this["POCZATEK_OKRESU_ROZLICZENIOWEGO"];
            public bool IsPOCZATEK_OKRESU_ROZLICZENIOWEGONull() => IsNull("POCZATEK_OKRESU_ROZLICZENIOWEGO");
            public double SR_TEMP_OBECNY_OKRES => (double)this["SR_TEMP_OBECNY_OKRES"];
            public bool IsSR_TEMP_OBECNY_OKRESNull() => IsNull("SR_TEMP_OBECNY_OKRES");
            public double SR_TEMP_POPRZEDNI_OKRES => (double)this["SR_TEMP_POPRZEDNI_OKRES"];
            public bool IsSR_TEMP_POPRZEDNI_OKRESNull() => IsNull("SR_TEMP_POPRZEDNI_OKRES");
            public DateTime DATA_NARUSZENIA_PLOMBY => (DateTime)this["DATA_NARUSZENIA_PLOMBY"];
            public bool IsDATA_NARUSZENIA_PLOMBYNull() => IsNull("DATA_NARUSZENIA_PLOMBY");
            public double AFC => (double)this["AFC"];
            public bool IsAFCNull() => IsNull("AFC");
            public int RSSI => (int)this["RSSI"];
            public bool IsRSSINull() => IsNull("RSSI");
            public string KOD_PRODUCENTA => this["KOD_PRODUCENTA"] as string;
            public bool IsKOD_PRODUCENTANull() => IsNull("KOD_PRODUCENTA");
            public int NR_MIERNIKA => (int)this["NR_MIERNIKA"];
            public bool IsNR_MIERNIKANull() => IsNull("NR_MIERNIKA");
            public int WERSJA_OPROGRAMOWANIA => (int)this["WERSJA_OPROGRAMOWANIA"];
            public bool IsWERSJA_OPROGRAMOWANIANull() => IsNull("WERSJA_OPROGRAMOWANIA");
        }

    }
}

namespace Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters
{
    /// <summary>
    /// Fills a table of the PC 2 database with all its rows through the connection the import opened; without one
    /// (Jet is Windows only) it reads nothing.
    /// </summary>
    public abstract class TableAdapterBase
    {
        /// <summary>
        /// The name of the database table this adapter queries, set once by each derived class.
        /// </summary>
        private readonly string _table;

        protected TableAdapterBase(string table) => _table = table;

        /// <summary>
        /// Not created here and must be set by the caller before Fill; if the connection is closed,
        /// the data adapter opens it for the fill and closes it again.
        /// </summary>
        public OleDbConnection Connection { get; set; }

        /// <summary>
        /// Returns the number of rows added to the table; those rows are built by the table's
        /// NewRowFromBuilder, so a typed table receives its own row class.
        /// </summary>
        public int Fill(DataTable table)
        {
            if (Connection == null) return 0;
            // SELECT * brings every column, and columns the typed table does not declare are added
            // under the adapter's default MissingSchemaAction.Add, so the typed getters still find
            // their columns by name. Brackets let names such as Lista_budynków or Spółdzielnie
            // pass as identifiers, and _table comes only from the constant names in the derived
            // constructors.
            using (var adapter = new OleDbDataAdapter($"SELECT * FROM [{_table}]", Connection))
                return adapter.Fill(table);
        }
    }

    /// <summary>
    /// Each adapter fixes only the table name, which must match the name used in the database and
    /// matches the name of the typed table it fills.
    /// </summary>
    public class Wersja_bazyTableAdapter : TableAdapterBase { public Wersja_bazyTableAdapter() : base("Wersja_bazy") { } }
    public class TrasyTableAdapter : TableAdapterBase { public TrasyTableAdapter() : base("Trasy") { } }
    public class SpółdzielnieTableAdapter : TableAdapterBase { public SpółdzielnieTableAdapter() : base("Spółdzielnie") { } }
    public class BudynkiTableAdapter : TableAdapterBase { public BudynkiTableAdapter() : base("Budynki") { } }
    public class KlatkiTableAdapter : TableAdapterBase { public KlatkiTableAdapter() : base("Klatki") { } }
    public class LokaleTableAdapter : TableAdapterBase { public LokaleTableAdapter() : base("Lokale") { } }
    public class Lista_budynkówTableAdapter : TableAdapterBase { public Lista_budynkówTableAdapter() : base("Lista_budynków") { } }
    public class UrządzeniaTableAdapter : TableAdapterBase { public UrządzeniaTableAdapter() : base("Urządzenia") { } }
    public class ODCZYTY_WODOMIERZYTableAdapter : TableAdapterBase { public ODCZYTY_WODOMIERZYTableAdapter() : base("ODCZYTY_WODOMIERZY") { } }
    public class ODCZYTY_MIESIECZNE_WODOMIERZYTableAdapter : TableAdapterBase { public ODCZYTY_MIESIECZNE_WODOMIERZYTableAdapter() : base("ODCZYTY_MIESIECZNE_WODOMIERZY") { } }
    public class ODCZYTY_GAZOMIERZYTableAdapter : TableAdapterBase { public ODCZYTY_GAZOMIERZYTableAdapter() : base("ODCZYTY_GAZOMIERZY") { } }
    public class ODCZYTY_CIEPLOMIERZYTableAdapter : TableAdapterBase { public ODCZYTY_CIEPLOMIERZYTableAdapter() : base("ODCZYTY_CIEPLOMIERZY") { } }
    public class ODCZYTY_PODZIELNIKOWTableAdapter : TableAdapterBase { public ODCZYTY_PODZIELNIKOWTableAdapter() : base("ODCZYTY_PODZIELNIKOW") { } }
}
