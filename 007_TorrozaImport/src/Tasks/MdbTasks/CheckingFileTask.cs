#region Using Directives

using System.Data;

using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Assets.Languages;
using static Torroza.Import.DataSets.Inkasent2PcDataSet;

#endregion

namespace Torroza.Import.Tasks.MdbTasks
{
    /// <summary>
    /// Zawiera logikę odpowiadającą za migrację bazy z programu źródłowego.
    /// </summary>
    public class CheckingFileTask : MdbTaskViewModel
    {
        #region === PROPERTIES ===

        /// <summary>
        /// Skrócona nazwa zadania.
        /// </summary>
        public override string TaskShortName => nameof(CheckingFileTask);

        #endregion
        #region === CONSTRUCTORS ===

        /// <summary>
        /// Inicjuje nowe wystąpienie klasy <seealso cref="TaskBase"/>.
        /// </summary>
        /// <param name="settings"> Ustawienia pakietu. </param>
        public CheckingFileTask(Settings settings) : base(settings)
        {
            
        }

        #endregion
        #region === OVERRIDED METHODS ===

        /// <summary>
        /// Migruje pojedynczy rekord.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="dataRow"> Wiersz deklarujący rekord. </param>
        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            // Throws when the table does not produce a version row, so the error is reported
            // through Run's per-row catch.
            Wersja_bazyRow row = dataRow as Wersja_bazyRow;
            if (dataRow is Wersja_bazyRow == false)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("IncorrectDatabaseVersion"));

            // A DBNull or non-integer value fails the cast and gives null, and that is treated as
            // an unreadable version.
            int? vers = row["Numer_wersji"] as int?;
            if (vers == null)
                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("IncorrectDatabaseVersion"));

            // Only versions 4 and 5 are accepted. An out-of-range version is reported against row
            // 1, yet it is still stored below.
            if (vers < 4 || vers > 5)
                AddError(1, LanguageManager.Current.GetString("IncorrectDatabaseVersion"));

            Settings.DatabaseVersion = vers.Value;
        }

        /// <summary>
        /// Pobiera uzupełniony obiekt <see cref="DataTable"/> W najróżniejszy sposób.
        /// </summary>
        /// <returns> Uzupełniony obiekt <see cref="DataTable"/>. </returns>
        protected override DataTable GetFilledDataTable()
        {
            Wersja_bazyTableAdapter adapter = new Wersja_bazyTableAdapter();

            adapter.Connection = Settings.SourceDbConnection;

            Wersja_bazyDataTable table = new Wersja_bazyDataTable();

            adapter.Fill(table);
            // An empty version table is given a single row with version 0, so the range check
            // still runs and reports an error instead of the task passing with no rows.
            if (table.Count == 0) table.AddWersja_bazyRow(0);

            return table;
        }

        #endregion
    }
}
