/*
 * Opens a database file chosen by the user, after offering to save unsaved changes, and makes it
 * the view model's current model set. The file's schema version is read first: a version newer
 * than the supported one is refused, and an older one can be upgraded either into a new file
 * picked by the user or in place. Loading runs on a BackgroundWorker that disposes the old set and
 * preloads the new one. The completion handler then installs the new set, updates the title and
 * bottom-bar message, and clears the busy flag.
 */
#region Using Directives

using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Database.Local;
using Microsoft.Win32;
using System;
using Version = System.Version;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class OpenFileCommand : MainMenuCommand
    {
        #region Constructors

        public OpenFileCommand(Window owner, MainWindowViewModel mainViewModel) : base(owner, mainViewModel)
        {
        }

        #endregion

        #region ICommand Members

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Cancel aborts the open; Yes saves through the save command first, and No discards
            // the changes.
            if (this.ViewModel.CurrentModelsSet.HasChanges)
            {
                MessageBoxResult msgResult = MessageBox.Show(this.Owner, LanguageManager.Current.GetString("DoYouWantSaveChanges"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (msgResult == MessageBoxResult.Cancel)
                {
                    return;
                }
                else if (msgResult == MessageBoxResult.Yes)
                {
                    this.ViewModel.SaveFileCommand.Execute(null);
                }
            }

            OpenFileDialog fileDialog = new OpenFileDialog()
            {
                Filter = LanguageManager.Current.GetString("DataBase") + " Inkasent PC 3|*.sdf",
                Multiselect = false
            };

            var dialogResult = fileDialog.ShowDialog();
            if (dialogResult == true)
            {
                var filePath = fileDialog.FileName;
                if (!fileDialog.CheckFileExists)
                {
                    MessageBox.Show(this.Owner, LanguageManager.Current.GetString("FileNotExists"), LanguageManager.Current.GetString("FileError"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                Version databaseVersion;

                try
                {
                    // A null version is turned into an exception so it takes the same
                    // log-and-report path as a read failure.
                    databaseVersion = Model.GetDatabaseVersion(filePath);
                    if (databaseVersion == null)
                    {
                        throw new ApplicationException();
                    }
                }
                catch (Exception exception)
                {
                    Log.Current.Write($"{GetType().Name}; {MethodBase.GetCurrentMethod().Name}", exception);
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                // Version supported by this build; for example a file at 2.1 compares greater and
                // is refused, while 2.0.4 compares lower and is offered the update.
                Version latestVersion = new Version("2.0.5");


                if (databaseVersion > latestVersion)
                {
                    MessageBox.Show(this.Owner, LanguageManager.Current.GetString("DatabaseVersionToBig"), LanguageManager.Current.GetString("FileError"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                var finalFileName = fileDialog.FileName;
                if (databaseVersion < latestVersion)
                {
                    if (MessageBox.Show(this.Owner, LanguageManager.Current.GetString("WrongDatabaseVersion"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The update first runs on a copy next to the original, so the original is
                        // changed only if the user later declines saving to a new file.
                        string tempFileName = filePath + ".tmp";
                        File.Copy(filePath, tempFileName);

                        try
                        {
                            Model.UpdateDatabase(tempFileName);
                            // Yes keeps the original file and writes the upgraded copy to a new
                            // location; No upgrades the original in place instead.
                            if (MessageBox.Show(this.Owner, LanguageManager.Current.GetString("DatabaseHasBeenUpdated"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                SaveFileDialog saveDialog = new SaveFileDialog()
                                {
                                    Filter = LanguageManager.Current.GetString("DataBase") + " Inkasent PC 3|*.sdf"
                                };

                                dialogResult = saveDialog.ShowDialog();
                                if (dialogResult == true)
                                {
                                    // Any file already at the chosen path is removed first, since
                                    // File.Move does not overwrite.
                                    if (File.Exists(saveDialog.FileName))
                                    {
                                        File.Delete(saveDialog.FileName);
                                    }

                                    File.Move(tempFileName, saveDialog.FileName);
                                }

                                // The chosen save path becomes the file that is loaded below.
                                finalFileName = saveDialog.FileName;
                            }
                            else
                            {
                                Model.UpdateDatabase(filePath);
                            }
                        }
                        finally
                        {
                            // Deleting a file that no longer exists, as after the move, does not
                            // throw, so this cleanup runs on every path without error.
                            File.Delete(tempFileName);
                        }
                    }
                    else
                    {
                        // Declining the update returns before anything is loaded.
                        return;
                    }
                }

                this.IsBusy = true;

                // Loading runs off the UI thread; RunWorkerCompleted is raised back on the thread
                // that started the worker, where the view model can be updated.
                var worker = new BackgroundWorker()
                {
                    WorkerReportsProgress = true,
                };
                worker.RunWorkerCompleted += (s, e) =>
                    {
                        // If DoWork failed, e.Result was never set, so the current set becomes
                        // null here.
                        this.ViewModel.CurrentModelsSet = e.Result as Model;
                        worker.Dispose();
                        this.ViewModel.UpdateWindowTitle(filePath, false);
                        this.ViewModel.ShowBottomBarMessage(
                                string.Format(
                                    LanguageManager.String("FileOpened"), 
                                    finalFileName), 
                                new System.Uri("/Torroza.Assets;component/Graphics/Toolbar/Open.png", System.UriKind.Relative));
                        this.IsBusy = false;
                    };

                worker.WorkerSupportsCancellation = false;
                worker.DoWork += (s, e) =>
                    {
                        try
                        {
                            // The previous set is disposed on the worker thread before the new one
                            // loads.
                            this.ViewModel.CurrentModelsSet?.Dispose();
                            // The new set is built from the chosen file and preloaded entirely on
                            // the worker thread.
                            Model modelsSet = new Model(Path.GetTempPath(), finalFileName, refreshData: false);
                            modelsSet.PreloadData();
                            e.Result = modelsSet;
                        }
                        catch (Exception exception)
                        {
                            this.IsBusy = false;

                            Log.Current.Write($"{GetType().Name}; {MethodBase.GetCurrentMethod().Name}", exception);
                            // The error box has to be shown on the UI thread, so it is marshalled
                            // through the application's dispatcher.
                            Application.Current.Dispatcher.Invoke(
                                () => MessageBox.Show(
                                    Application.Current.MainWindow,
                                    LanguageManager.String("ApplicationErrorOccured"),
                                    LanguageManager.Current.GetString("FileError"),
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Hand));
                        }
                    };

                worker.RunWorkerAsync();
            }
        }

        #endregion
    }
}
