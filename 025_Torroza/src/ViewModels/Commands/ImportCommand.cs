/*
 * Lets the user pick a file and imports it through a modal migration window, with the dialog's
 * filter index choosing the PC1 or PC2 import type. On completion the imported set is merged into
 * the current models set, and a new set in the temp folder is created if none is open. During the
 * merge, progress is relayed through RaiseProgressUpdated and IsBusy is held. MigrationCompleted,
 * removal of the progress handler and RebindCommands run only while the application state is still
 * Operational.
 */
using System;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Controls.ApplicationState;
using Torroza.Controls.Classes;
using Torroza.Controls.Import.Views;
using Torroza.Database.Local;
using Torroza.Import.Classes;
using Torroza.Models;
using Microsoft.Win32;
using ResourceManager = Torroza.Assets.Properties.Resources;
using System.IO;
using System.Linq;
using System.Reflection;
using Torroza.Files.Classes;
using Torroza.Files.Import;

namespace Torroza.ViewModels.Commands
{
    public class ImportCommand : MainMenuCommand
    {
        public ImportCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {

        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Opens and closes the chosen file once to test access. Any exception, for example a
        /// locked file or missing permission, gives false.
        /// </summary>
        private bool CheckIfCanAccessFile(OpenFileDialog dialog)
        {
            try
            {
                dialog.OpenFile().Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override void Execute(object parameter)
        {
            var dialog = new OpenFileDialog() { Filter = LanguageManager.Current.GetString("ImportFileFilter"), Multiselect = false };
            if (dialog.ShowDialog() == true)
            {
                // This reads the dialog's CheckFileExists setting, which is on by default and
                // makes the dialog accept only existing files.
                if (!dialog.CheckFileExists)
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("FileNotExists"), LanguageManager.Current.GetString("ImportError"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (CheckIfCanAccessFile(dialog))
                {
                    // FilterIndex is one-based: the first entry of ImportFileFilter selects PC1,
                    // and every other entry selects PC2.
                    if (dialog.FilterIndex == 1)
                    {
                        Window migrationWindow = new MigrationWindow(ViewModel.CurrentModelsSet,
                            ImportTypes.Pc1, dialog.FileName)
                        {
                            Owner = Owner,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        ((MigrationWindow)migrationWindow).ImportCompleted += ImportCompleted;
                        // ImportCompleted is attached before ShowDialog, which blocks until the
                        // migration window closes.
                        migrationWindow.ShowDialog();
                    }
                    else
                    {
                        Window migrationWindow = new MigrationWindow(ViewModel.CurrentModelsSet,
                            ImportTypes.Pc2, dialog.FileName)
                        {
                            Owner = Owner,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        ((MigrationWindow)migrationWindow).ImportCompleted += ImportCompleted;
                        migrationWindow.ShowDialog();
                    }
                }
                else
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("CannotAccessFile"), LanguageManager.Current.GetString("ImportError"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private void ImportCompleted(object sender, IModelsSet modelsSet)
        {
            // Nothing is merged unless the application is Operational when the import completes.
            if (ApplicationStateManager.Current.State == ApplicationStates.Operational)
            {
                if (ViewModel != null)
                {
                    if (ViewModel.CurrentModelsSet == null)
                    {
                        // When no set is open, a new one rooted in the user's temp folder receives
                        // the import.
                        ViewModel.CurrentModelsSet = new Model(Path.GetTempPath());
                    }

                    try
                    {
                        IsBusy = true;
                        // Collection-changed events stay off during the bulk merge and are turned
                        // back on afterwards, also when AddModelsSet throws.
                        ViewModel.CurrentModelsSet.ActivateCollectionChangedEvents = false;
                        // Progress events from the merge are relayed to listeners of this command.
                        ViewModel.CurrentModelsSet.Progress += CurrentModelsSetOnProgress;
                        ViewModel.CurrentModelsSet.AddModelsSet(modelsSet);
                        ViewModel.CurrentModelsSet.ActivateCollectionChangedEvents = true;
                        // The state is checked again after the merge; if it is no longer
                        // Operational, MigrationCompleted is not called.
                        if (ApplicationStateManager.Current.State == ApplicationStates.Operational)
                        {
                            IsBusy = false;
                            ViewModel.MigrationCompleted(false);
                        }
                    }
                    catch (Exception exception)
                    {
                        IsBusy = false;
                        if (ApplicationStateManager.Current.State == ApplicationStates.Operational)
                        {
                            Log.Current.Write(string.Format("{0}; {1}", GetType().Name,
                            MethodBase.GetCurrentMethod().Name), exception);
                            // The error message box is shown on the owner's dispatcher thread.
                            Owner.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("ImportError"), MessageBoxButton.OK, MessageBoxImage.Hand);
                            }));
                        }
                    }
                    finally
                    {
                        ViewModel.CurrentModelsSet.ActivateCollectionChangedEvents = true;
                        if (ApplicationStateManager.Current.State == ApplicationStates.Operational)
                        {
                            ViewModel.CurrentModelsSet.Progress -= CurrentModelsSetOnProgress;
                            IsBusy = false;
                            // RebindCommands runs after every merge attempt, successful or not, as
                            // long as the state is Operational.
                            ViewModel.RebindCommands();
                        }
                    }
                }
            }
        }

        private void CurrentModelsSetOnProgress(Database.Local.Model sender, Progress progress)
        {
            // Each report becomes event args with IsBusy set. ToDictionary copies the status
            // entries into a new dictionary, so later changes to the set's progress do not alter
            // the args.
            RaiseProgressUpdated(new ProgressUpdateEventArgs(progress.InProgress)
            {
                IsBusy = true,
                Message = progress.Message,
                ProgressStatus = progress.ProgressStatus.ToDictionary(e => e.Key, e => e.Value)
            });
        }
    }
}
