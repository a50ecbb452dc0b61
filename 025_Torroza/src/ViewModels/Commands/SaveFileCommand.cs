/*
 * Saves the current model set to its existing file, or hands the work to the Save As command when
 * the set has no file name yet. As in Save As, a true parameter saves synchronously. Anything else
 * saves on a BackgroundWorker, whose completion handler shows the success message, resets the
 * title and raises CommandCompleted. When Save As is used, this command relays its completion by
 * subscribing to Save As's CommandCompleted for that one call and re-raising the event as its own.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.ViewModels;
using Torroza.ViewModels.Commands;

namespace Torroza.ViewModels.Commands
{
    public class SaveFileCommand : MainMenuCommand
    {
        /// <summary>
        /// This is raised after a successful background save or when a delegated background Save As
        /// completes. The synchronous path does not raise it.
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
            // With no model set, Execute does nothing, which matches CanExecute.
            if (ViewModel.CurrentModelsSet != null)
            {
                if (!ViewModel.CurrentModelsSet.FileNameSpecified)
                {
                    // Subscribed for this one call and removed in the handler, or at once when no
                    // background save started (dialog cancelled or synchronous path).
                    ViewModel.SaveFileAsCommand.CommandCompleted += SaveFileAsCommand_CommandCompleted;
                    // The parameter is passed through unchanged, so true also makes Save As
                    // synchronous.
                    ViewModel.SaveFileAsCommand.Execute(parameter);
                    // IsBusy is read right after Execute returns, and it is still true only while
                    // a background Save As worker is running.
                    if (!ViewModel.SaveFileAsCommand.IsBusy)
                        ViewModel.SaveFileAsCommand.CommandCompleted -= SaveFileAsCommand_CommandCompleted;
                }
                else
                {
                    // The flag is set before either branch, and each branch clears it on success
                    // or failure.
                    IsBusy = true;

                    if (parameter is bool && (parameter as bool?).Value)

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
                            Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                            MessageBox.Show(Owner, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"),
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        var worker = new BackgroundWorker { WorkerReportsProgress = true };
                        // Runs even when the save threw; a failed save is marked cancelled, so the
                        // success message and completion event are skipped then.
                        worker.RunWorkerCompleted += (s, e) =>
                        {
                            worker.Dispose();
                            if (e.Cancelled)
                                return;
                            ViewModel.ShowBottomBarMessage(string.Format(LanguageManager.String("FileSuccesfullySaved")),
                                                           new System.Uri("/Inkasent.Assets;component/Graphics/Toolbar/Save.png", System.UriKind.Relative));
                            ViewModel.UpdateWindowTitle("",false);
                            IsBusy = false;
                            if (CommandCompleted != null)
                                CommandCompleted(this, new EventArgs());
                        }; worker.WorkerSupportsCancellation = false;
                        worker.DoWork += (s, e) =>
                        {
                            try
                            {
                                // Save writes to the file name the set already holds, so no path
                                // is needed here.
                                ViewModel.CurrentModelsSet.Save();
                            }
                            catch (Exception ex)
                            {
                                e.Cancel = true;
                                // The flag is cleared here because the completion handler returns
                                // early on failure, before its own reset.
                                IsBusy = false;
                                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                                // Invoke keeps DoWork waiting until the user closes the error box.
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

        /// <summary>
        /// The handler unsubscribes first, so one delegated Save As is relayed only once. It then
        /// raises this command's own event with this command as the sender.
        /// </summary>
        private void SaveFileAsCommand_CommandCompleted(object sender, EventArgs e)
        {
            ViewModel.SaveFileAsCommand.CommandCompleted -= SaveFileAsCommand_CommandCompleted;
            if (CommandCompleted != null)
                CommandCompleted(this, new EventArgs());
        }
    }
}
