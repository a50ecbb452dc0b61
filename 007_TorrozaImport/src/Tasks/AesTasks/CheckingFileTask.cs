/*
 * Checks only the first row of an AES key file, which must have exactly three columns; otherwise
 * it marks the task completed, cancels the running worker and throws.
 */
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using System.Linq;

namespace Torroza.Import.Tasks.AesTasks
{
	public class CheckingFileTask : CsvTaskViewModel
	{
		private const int ColumnsCount = 3;

		public CheckingFileTask(ISettings settings)
			: base(settings)
		{
		}

		public override string TaskShortName => "CheckingAesFileTask";

		protected override void AddLine(int rowNumber, string[] cols)
		{
			if (rowNumber == 1)
			{
				if (cols.Count() != ColumnsCount)
				{
					IsCompleted = true;
					CurrentWorker.CancelAsync();
					throw new MigrateException(rowNumber, LanguageManager.Current.GetString("IncorrectNumberOfColumns"));
				}
			}
		}
	}
}
