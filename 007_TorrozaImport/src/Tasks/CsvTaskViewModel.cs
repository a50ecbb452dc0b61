/*
 * Imports semicolon-separated text on a background worker, passing each line of Settings.Lines to
 * a subclass's AddLine with a 1-based row number. Failures on one line are logged as warnings or
 * errors for that row, and the loop moves on. Busy and completed state is set through Invoke
 * before and after the loop.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;

namespace Torroza.Import.Tasks
{
    public abstract class CsvTaskViewModel : TaskBase
    {
        protected CsvTaskViewModel(ISettings settings) : base(settings) { }
        /// <summary>
        /// A MigrateWarning thrown here is logged as a warning for the row, and any other exception
        /// as an error.
        /// </summary>
        protected abstract void AddLine(int rowNumber, string[] cols);
        protected BackgroundWorker CurrentWorker;

        public override void Run(BackgroundWorker worker)
        {
            // A call while IsBusy is set does nothing.
            if (!IsBusy)
            {
                CurrentWorker = worker;
                Invoke(() =>
                {
                    IsBusy = true;
                });

                var curr = 1;

                try
                {
                    foreach (var line in Settings.Lines)
                    {
                        if (CurrentWorker.CancellationPending)
                        {
                            break;
                        }

                        try
                        {
                            var cols = line.Split(';').ToArray();

                            AddLine(curr, cols);
                        }
                        catch (MigrateWarning ex)
                        {
                            AddWarning(curr, ex);
                        }
                        catch (Exception ex)
                        {
                            AddError(curr, ex);
                        }

                        // Cancellation is checked again after AddLine, so the loop can stop with
                        // no progress reported for the last line.
                        if (worker.CancellationPending)
                        {
                            break;
                        }

                        ReportProgress(worker, curr, Settings.Lines.Count);

                        curr++;
                    }
                }
                catch (Exception)
                {
                    // This handler only runs for failures outside the per-line catches, such as
                    // reading Settings.Lines; curr is then the row that was in progress.
                    AddError(curr, LanguageManager.Current.GetString("UnexpectedMigrateError", false), null);
                }

                Invoke(() =>
                {
                    IsBusy = false;
                    IsCompleted = true;

                    RaisePropertyChanged(nameof(HasErrors));
                    RaisePropertyChanged(nameof(HasWarnings));
                    RaisePropertyChanged(nameof(State));
                });
            }
        }
    }
}
