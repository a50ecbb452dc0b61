/*
 * Opens a database file chosen by the user and makes it the current model set. After the
 * save-or-discard prompt for unsaved changes, the file's database version is read. A read failure
 * or null version is logged and reported, a version newer than the supported one is refused, and
 * an older one is upgraded in place only if the user agrees. Loading runs on a BackgroundWorker.
 * DoWork disposes the old set, builds and preloads the new model and passes it back as the result.
 * RunWorkerCompleted then installs it on the UI thread, updates the title and bottom bar, and
 * clears the busy flag.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Database.Local;
using Torroza.ViewModels.Commands;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;

namespace Torroza.ViewModels.Commands
{
    public class OpenFileCommand : MainMenuCommand
    {
        public OpenFileCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel) {}

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Cancel aborts before the file dialog appears. No continues and drops the unsaved
            // changes when the old set is disposed during loading.
            if (ViewModel.CurrentModelsSet.HasChanges)
            {
                var result = MessageBox.Show(Owner, LanguageManager.Current.GetString("DoYouWantSaveChanges"),
                                             LanguageManager.Current.GetString("Question"),
                                             MessageBoxButton.YesNoCancel,
                                             MessageBoxImage.Question);
                if (result == MessageBoxResult.Cancel) return;
                if (result == MessageBoxResult.Yes)
                    ViewModel.SaveFileCommand.Execute(null);
            }

            // Only one file can be picked, and the filter limits the choice to the database
            // extension, with a localized label.
            var dialog = new OpenFileDialog
                             {
                                 Filter = string.Format("{0} Inkasent PC 3|*.sdf", LanguageManager.Current.GetString("DataBase")),
                                 Multiselect = false
                             };

            if (dialog.ShowDialog() == true)
            {
                var currentOpenedFile = dialog.FileName;
                if (!dialog.CheckFileExists)
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("FileNotExists"), LanguageManager.Current.GetString("FileError"),
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                Version currentVersion;
                try
                {
                    currentVersion = Model.GetDatabaseVersion(currentOpenedFile);
                    // A null version is turned into an exception so that it takes the same
                    // log-and-report path as a failed read.
                    if (currentVersion == null)
                        throw new Exception();
                }
                catch(Exception ex)
                {
                    Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"),
                                                MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // This is the supported database version. For example, a file at 2.1.0 is refused,
                // 2.0.1 asks for an upgrade, and exactly 2.0.3 opens directly.
                Version dbVersion = new Version("2.0.3");
                if (currentVersion > dbVersion)
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("DatabaseVersionToBig"), LanguageManager.Current.GetString("FileError"),
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (currentVersion < dbVersion)
                {
                    if (MessageBox.Show(Owner, LanguageManager.Current.GetString("WrongDatabaseVersion"), LanguageManager.Current.GetString("Question"), 
                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The upgrade runs synchronously on the UI thread before loading starts.
                        // Declining leaves the current set untouched.
                        Model.UpdateDatabase(currentOpenedFile);
                    }
                    else
                        return;

                }
                IsBusy = true;
                var worker = new BackgroundWorker { WorkerReportsProgress = true };
                worker.RunWorkerCompleted += (s, e) =>
                {
                    // If loading failed, DoWork set no result, so the as-cast yields null and the
                    // current set is assigned null.
                    ViewModel.CurrentModelsSet = e.Result as Model;
                    worker.Dispose();
                    ViewModel.UpdateWindowTitle(currentOpenedFile, false);
                    ViewModel.ShowBottomBarMessage(
                        string.Format(LanguageManager.String("FileOpened"), currentOpenedFile),
                        new System.Uri("/Inkasent.Assets;component/Graphics/Toolbar/Open.png", System.UriKind.Relative));
                    IsBusy = false;
                }; worker.WorkerSupportsCancellation = false;
                worker.DoWork += (s, e) =>
                {
                    try
                    {
                        // The old set is disposed on the worker thread, just before its
                        // replacement is built.
                        if (ViewModel.CurrentModelsSet != null)
                            ViewModel.CurrentModelsSet.Dispose();
                        var model = new Model(Path.GetTempPath(), dialog.FileName, false);
                        // Preloading inside DoWork keeps the data loading off the UI thread, so
                        // the window stays responsive while the file opens.
                        model.PreloadData();
                        e.Result = model;
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                        // DoWork runs on a thread-pool thread, so the error box is marshalled to
                        // the UI thread. Invoke blocks the worker until the box is closed.
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"),
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                        }));
                    }
                };
                worker.RunWorkerAsync();

            }
        }
    }
}
