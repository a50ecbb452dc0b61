/*
 * Saves the current models set to its existing file, or hands off to the view model's
 * SaveFileAsCommand when no file name is set yet. It uses the same split as save-as: a boxed true
 * saves synchronously, and anything else saves on a BackgroundWorker. In the hand-off case it
 * subscribes to the save-as CommandCompleted for the duration of that save and re-raises it as its
 * own. On failure it logs the exception and shows an error box. On success it updates the window
 * title, and after a background save it also shows a bottom-bar message.
 */
using Torroza.Assets.Languages;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;


namespace Torroza.ViewModels.Commands
{
    public class SaveFileCommand : MainMenuCommand
    {
        /// <summary>
        /// Raised after a successful background save, whether run here or relayed from
        /// SaveFileAsCommand. It is never raised by the synchronous path.
        /// </summary>
        public event EventHandler CommandCompleted;

        public SaveFileCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return ViewModel.CurrentModelsSet != null;
        }

        public override void Execute(object parameter)
        {
            if (ViewModel.CurrentModelsSet != null)
            {
                // With no file name yet, the same parameter is passed on, so the caller's
                // sync/background choice carries over to save-as.
                if (!ViewModel.CurrentModelsSet.FileNameSpecified)
                {
                    // Subscribe before calling Execute so that this command's own CommandCompleted
                    // can be raised when save-as finishes. Removed at once when no background save
                    // started (dialog cancelled or synchronous path), as none will complete.
                    ViewModel.SaveFileAsCommand.CommandCompleted += SaveFileAsCommand_CommandCompleted;
                    ViewModel.SaveFileAsCommand.Execute(parameter);
                    // For example, if the user cancels the dialog, IsBusy is never set and the
                    // handler is removed here. If a background save started, IsBusy is true and
                    // the handler stays until SaveFileAsCommand_CommandCompleted removes it.
                    if (!ViewModel.SaveFileAsCommand.IsBusy)
                        ViewModel.SaveFileAsCommand.CommandCompleted -= SaveFileAsCommand_CommandCompleted;
                }
                else
                {
                    // Set before the path is chosen. The synchronous path clears it directly; the
                    // background path clears it in the completed handler or the DoWork catch.
                    IsBusy = true;
                    if (parameter is bool && (bool)(parameter as bool?))
                    {
                        try
                        {
                            ViewModel.CurrentModelsSet.Save();
                            ViewModel.UpdateWindowTitle("", false);
                            IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            Assets.Logs.Log.Current.Write(GetType().Name + "; " + MethodInfo.GetCurrentMethod().Name, ex);
                            MessageBox.Show(Owner, LanguageManager.String("ApplicationErrorOccured"),
                                LanguageManager.Current.GetString("FileError"), MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };

                        // Что будет по завершении
                        worker.RunWorkerCompleted += (s, e) =>
                        {
                            worker.Dispose();
                            // A failed save is marked cancelled: no success message, no completion.
                            if (e.Cancelled)
                                return;
                            ViewModel.ShowBottomBarMessage(string.Format(LanguageManager.String("FileSuccesfullySaved")),
                                new Uri("/Torroza.Assets;component/Graphics/Toolbar/Save.png", UriKind.Relative));
                            ViewModel.UpdateWindowTitle("", false);
                            // Cleared before the event, so listeners see the command idle when
                            // they are notified.
                            IsBusy = false;

                            CommandCompleted?.Invoke(this, new EventArgs());
                        };
                        worker.WorkerSupportsCancellation = false;

                        // Что выполнять в фоне
                        worker.DoWork += (s, e) =>
                        {
                            try
                            {
                                // Runs on a worker thread and writes to the file name the set
                                // already holds.
                                ViewModel.CurrentModelsSet.Save();
                            }
                            catch (Exception ex)
                            {
                                // Turns the failure into a Cancelled result, which skips the
                                // success message and completion event.
                                e.Cancel = true;
                                IsBusy = false;
                                Assets.Logs.Log.Current.Write(GetType().Name + "; " + MethodInfo.GetCurrentMethod().Name, ex);
                                // The error box has to be shown on the UI thread, so it goes
                                // through the owner's Dispatcher.
                                Owner.Dispatcher.Invoke(new Action(() =>
                                    MessageBox.Show(Owner, LanguageManager.String("ApplicationErrorOccured"),
                                        LanguageManager.Current.GetString("FileError"), MessageBoxButton.OK, MessageBoxImage.Error)));
                            }
                        }; // выполнять в отдельном потоке

                        // Запуск
                        worker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Removes itself before relaying, so each delegated save is forwarded at most once.
        /// Listeners then get this command's CommandCompleted whichever path did the save.
        /// </summary>
        private void SaveFileAsCommand_CommandCompleted(object sender, EventArgs e)
        {
            ViewModel.SaveFileAsCommand.CommandCompleted -= SaveFileAsCommand_CommandCompleted;
            CommandCompleted?.Invoke(this, new EventArgs());
        }
    }
}
