/*
 * Saves the current model set under a path chosen in a save dialog. Passing true as the parameter
 * saves synchronously on the calling thread, and any other parameter saves on a BackgroundWorker.
 * Only the background path shows a success message and raises CommandCompleted. SaveFileCommand
 * relies on that event to learn when a Save As it triggered has finished.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.ViewModels.Commands;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;

namespace Torroza.ViewModels.Commands
{
    public class SaveFileAsCommand : MainMenuCommand
    {
        /// <summary>
        /// This is raised only after a successful background save. It is never raised on the
        /// synchronous path or after a failure.
        /// </summary>
        public event EventHandler CommandCompleted;

        public SaveFileAsCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            // The command is enabled whenever a model set is loaded.
            return ViewModel.CurrentModelsSet != null;
        }

        public override void Execute(object parameter)
        {
            var dialog = new SaveFileDialog
            {
                Filter = LanguageManager.Current.GetString("DataBase") + " Inkasent PC 3|*.sdf"
            };
            // Cancelling the dialog skips everything, including CommandCompleted, and leaves the
            // busy flag unchanged.
            if (dialog.ShowDialog() == true)
            {
                var savedFileName = dialog.FileName;
                if (ViewModel.CurrentModelsSet != null)
                {
                    IsBusy = true;
                    // The parameter must be a boxed bool whose value is true to take the
                    // synchronous branch. False, null or any other value goes to the worker.
                    if (parameter is bool && (parameter as bool?).Value)
                    {
                        try
                        {
                            // Callers that must check HasChanges right after the call, such as the
                            // language restart flow, use this synchronous branch.
                            ViewModel.CurrentModelsSet.SaveAs(dialog.FileName, true);
                            ViewModel.UpdateWindowTitle(savedFileName, false);
                            IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                            MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"),
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {

                        var worker = new BackgroundWorker { WorkerReportsProgress = true };
                        // Runs on the UI thread even after a failed save; a failed save is marked
                        // cancelled, so the title, success message and completion event are skipped.
                        worker.RunWorkerCompleted += (s, e) =>
                        {
                            worker.Dispose();
                            if (e.Cancelled)
                                return;
                            // The title uses the path captured before the worker started.
                            ViewModel.UpdateWindowTitle(savedFileName, false);
                            ViewModel.ShowBottomBarMessage(string.Format(LanguageManager.String("FileSuccesfullySavedAs"), savedFileName),
                                                           new System.Uri("/Inkasent.Assets;component/Graphics/Toolbar/Save.png", System.UriKind.Relative));

                            IsBusy = false;

                            if (CommandCompleted != null)
                                CommandCompleted(this, new EventArgs());
                        }; worker.WorkerSupportsCancellation = false;
                        worker.DoWork += (s, e) =>
                        {
                            try
                            {
                                ViewModel.CurrentModelsSet.SaveAs(dialog.FileName, true);
                            }
                            catch (Exception ex)
                            {
                                e.Cancel = true;
                                // The busy flag is cleared here because the completion handler
                                // returns early on failure, before its own reset.
                                IsBusy = false;
                                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                                // DoWork runs off the UI thread, so the error box goes through the
                                // owner's dispatcher. Invoke blocks the worker until the box is
                                // closed.
                                Owner.Dispatcher.Invoke((Action)(() =>
                                    MessageBox.Show(Owner, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"),
                                                    MessageBoxButton.OK, MessageBoxImage.Error)));
                            }
                        };
                        worker.RunWorkerAsync();
                    }
                }
            }
        }
    }
}
