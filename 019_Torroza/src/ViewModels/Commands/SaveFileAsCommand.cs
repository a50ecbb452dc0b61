/*
 * Lets the user pick an .sdf file in a save dialog and writes the current models set to it, either
 * synchronously or on a BackgroundWorker. A boxed `true` parameter selects the synchronous path;
 * any other parameter runs the save in the background. After a background save succeeds, the
 * window title and bottom-bar message are updated and CommandCompleted is raised on the thread
 * that started the worker. IsBusy, inherited from MainMenuCommand, is set while saving and cleared
 * on success or failure, and SaveFileCommand reads it right after Execute to tell whether a
 * background save is still running.
 */
using Torroza.Assets.Languages;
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
        /// Raised only when a background save succeeds; the synchronous path and failed saves never
        /// raise it. SaveFileCommand subscribes to it to relay its own completion.
        /// </summary>
        public event EventHandler CommandCompleted;

        public SaveFileAsCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return ViewModel.CurrentModelsSet != null;
        }

        public override void Execute(object parameter)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = LanguageManager.Current.GetString("DataBase") + " Inkasent PC 3|*.sdf"
            };
            // ShowDialog returns bool?, so only an explicit OK (true) goes on. Cancel (false) or
            // null returns without touching IsBusy.
            if (dialog.ShowDialog() == true)
            {
                string savedFileName = dialog.FileName;
                // Checked again after the dialog closes. If no set is loaded by then, nothing is
                // saved and IsBusy is never set.
                if (ViewModel.CurrentModelsSet != null)
                {
                    IsBusy = true;
                    // `parameter as bool?` unboxes the argument, so only a boxed true picks the
                    // blocking path. For example, null, false or a string all go to the background
                    // worker.
                    if (parameter is bool && (bool)(parameter as bool?))
                    {
                        try
                        {
                            ViewModel.CurrentModelsSet.SaveAs(dialog.FileName, true);
                            ViewModel.UpdateWindowTitle(savedFileName, false);
                            IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            // The log entry is tagged with the runtime class name and the current
                            // method name.
                            Assets.Logs.Log.Current.Write(GetType().Name + "; " + MethodInfo.GetCurrentMethod().Name, ex);
                            MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"),
                                MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };

                        // Что будет по завершении
                        worker.RunWorkerCompleted += (s, e) =>
                        {
                            // The worker is disposed before the Cancelled check, so it is released
                            // whether the save failed or succeeded.
                            worker.Dispose();
                            // A failed save is marked cancelled: no title change, message or completion.
                            if (e.Cancelled)
                                return;
                            ViewModel.UpdateWindowTitle(savedFileName, false);
                            ViewModel.ShowBottomBarMessage(string.Format(LanguageManager.String("FileSuccesfullySavedAs"), savedFileName),
                                new Uri("/Torroza.Assets;component/Graphics/Toolbar/Save.png", UriKind.Relative));
                            // IsBusy is cleared before CommandCompleted is raised, so handlers see
                            // the command as idle.
                            IsBusy = false;

                            CommandCompleted?.Invoke(this, new EventArgs());
                        };
                        worker.WorkerSupportsCancellation = false;

                        // Что выполнять в фоне
                        worker.DoWork += (s, e) =>
                        {
                            try
                            {
                                // Runs on a worker thread. dialog.FileName is read through the
                                // closure from the dialog created in Execute.
                                ViewModel.CurrentModelsSet.SaveAs(dialog.FileName, true);
                            }
                            catch (Exception ex)
                            {
                                // The exception is caught here and not left to reach e.Error.
                                // Setting e.Cancel makes the completed handler see Cancelled and
                                // return early.
                                e.Cancel = true;
                                IsBusy = false;
                                Assets.Logs.Log.Current.Write(GetType().Name + "; " + MethodInfo.GetCurrentMethod().Name, ex);
                                // The message box is marshalled to the owner's UI thread. Invoke
                                // blocks the worker until the user closes the box.
                                Owner.Dispatcher.Invoke(new Action(() =>
                                    MessageBox.Show(Owner, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"),
                                        MessageBoxButton.OK, MessageBoxImage.Error)));
                            }
                        }; // выполнять в отдельном потоке

                        // Запуск
                        worker.RunWorkerAsync();
                    }
                }
            }
        }
    }
}
