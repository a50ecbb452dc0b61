using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using System.Linq;

namespace Torroza.Import.Tasks.AesTasks
{
    /// <summary>
    /// Task sprawdza plik z importem kluczy AES.
    /// </summary>
    public class CheckingFileTask : CsvTaskViewModel
    {
        const int ColumnsCount = 3;

        public CheckingFileTask(ISettings settings) : base(settings)
        {

        }

        public override string TaskShortName => "CheckingAesFileTask";

        /// <summary>
        /// Wykonuje sprawdzenie pliku.
        /// </summary>
        /// <param name="rowNumber">Numer wiersza.</param>
        /// <param name="cols">Wartości komórek.</param>
        protected override void AddLine(int rowNumber,params string[] cols)
        {
            // Only row 1 is checked, and it must have exactly three columns. The task is marked
            // completed and the worker is asked to cancel before the exception is thrown.
            if (rowNumber == 1 && cols.Count() != ColumnsCount)
            {
                IsCompleted = true;
                CurrentWorker.CancelAsync();

                throw new MigrateException(rowNumber, LanguageManager.Current.GetString("IncorrectNumberOfColumns"));
            }
        }
    }
}
