/*
 * Validates the rows of an imported CSV. Every row requires a non-empty
 * "ExportAddressStructureHeader" language resource. Row 1 must also have at least MinColumnsCount
 * columns, unless header checking was switched off in the constructor.
 */
using System;
using System.Linq;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;

// ReSharper disable once CheckNamespace

namespace Torroza.Import.Tasks.CsvTasks
{
    /// <summary>
    ///     Task checking that the header line of the imported CSV file has enough columns
    /// </summary>
    public class CheckingFileTask : CsvTaskViewModel
    {
        public bool CheckHeaderContent;
        private const int MinColumnsCount = 12;

        public CheckingFileTask(ISettings settings, bool checkHeaderContent = true) : base(settings)
        {
            CheckHeaderContent = checkHeaderContent;
        }

        public override string TaskShortName
        {
            get { return "CheckingFileTask"; }
        }

        protected override void AddLine(int rowNumber, string[] cols)
        {
            // This check runs on every row, not only the header, so a missing resource stops the
            // import at row 1.
            if (string.IsNullOrEmpty(LanguageManager.Current.GetString("ExportAddressStructureHeader"))) throw new ArgumentNullException("Empty ExportAddressStructureHeader language resource");

            // The column count is checked on the first row only. With MinColumnsCount 12, a header
            // of 11 columns raises MigrateException, while 12 or more passes.
            if (rowNumber == 1 && CheckHeaderContent && cols.Count() < MinColumnsCount) throw new MigrateException(rowNumber, LanguageManager.Current.GetString("IncorrectNumberOfColumns"));
        }
    }
}
