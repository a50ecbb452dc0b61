/*
 * Lets the user pick a file, checks that it can be opened, and hands it to a modal migration
 * window with an import type chosen from the dialog's filter index. When the migration window
 * raises ImportCompleted, the imported model set is merged into the view model's current set,
 * first creating an empty temp-directory model if there is none. During the merge,
 * collection-change notifications are switched off, the busy flag is raised and the set's Progress
 * events are relayed as progress updates. UI updates and the error dialog are gated on the
 * application still being in the Running state.
 */
#region Using Directives

using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Controls.ApplicationState;
using Torroza.Controls.Import.Views;
using Torroza.Database.Local;
using Torroza.Import.Classes;
using Torroza.Models;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class ImportCommand : MainMenuCommand
    {
        #region Constructors

        public ImportCommand(Window owner, MainWindowViewModel mainViewModel) : base(owner, mainViewModel)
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
            OpenFileDialog fileDialog = new OpenFileDialog()
            {
                Filter = LanguageManager.Current.GetString("ImportFileFilter"),
                Multiselect = false
            };

            var dialogResult = fileDialog.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true, meaning a file was
            // chosen, continues.
            if (dialogResult == true)
            {
                if (fileDialog.CheckFileExists == false)
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("FileNotExists"), LanguageManager.Current.GetString("ImportError"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (CheckIfCanAccessFile(fileDialog))
                {
                    // FilterIndex is one-based, so 1 and 2 are the first two entries of the
                    // localised ImportFileFilter and any other index uses the third import type;
                    // the filter text must keep that order.
                    if (fileDialog.FilterIndex == 1)
                    {
                        MigrationWindow migrationWindow = new MigrationWindow(ViewModel.CurrentModelsSet, ImportTypes.TorrozaPc2Mdb, fileDialog.FileName)
                        {
                            Owner = Owner,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        migrationWindow.ImportCompleted += ImportCompleted;
                        migrationWindow.ShowDialog();
                    }
                    else if (fileDialog.FilterIndex == 2)
                    {
                        MigrationWindow migrationWindow = new MigrationWindow(ViewModel.CurrentModelsSet, ImportTypes.TorrozaPc2Csv, fileDialog.FileName)
                        {
                            Owner = Owner,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        migrationWindow.ImportCompleted += ImportCompleted;
                        migrationWindow.ShowDialog();
                    }
                    else
                    {
                        MigrationWindow migrationWindow = new MigrationWindow(ViewModel.CurrentModelsSet, ImportTypes.TorrozaPc3Csv, fileDialog.FileName)
                        {
                            Owner = Owner,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        migrationWindow.ImportCompleted += ImportCompleted;
                        migrationWindow.ShowDialog();
                    }
                }
                else
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("CannotAccessFile"), LanguageManager.Current.GetString("ImportError"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Opens the selected file through the dialog and closes it at once; any exception, such as
        /// a lock or a missing permission, returns false instead of propagating.
        /// </summary>
        private bool CheckIfCanAccessFile(OpenFileDialog dialog)
        {
            // check file can be opened, before we added it to model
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

        private void ImportCompleted(object sender, IModelsSet modelsSet)
        {
            // Imports that finish while the application is no longer Running are dropped without
            // touching the model.
            if (ApplicationStateManager.Current.State != ApplicationStates.Running)
            {
                return;
            }

            // ViewModel is already typed as MainWindowViewModel, so this pattern acts as a null
            // check.
            if (ViewModel is MainWindowViewModel viewModel)
            {
                if (viewModel.CurrentModelsSet == null)
                {
                    viewModel.CurrentModelsSet = new Model(System.IO.Path.GetTempPath());
                }

                try
                {
                    IsBusy = true;
                    // Notifications are suppressed while the whole set is added, and the finally
                    // block switches them back on even when AddModelsSet throws.
                    viewModel.CurrentModelsSet.ActivateCollectionChangedEvents = false;
                    // Subscribed only for the merge; the finally block removes it again when the
                    // application is still Running.
                    viewModel.CurrentModelsSet.Progress += CurrentModelsSetOnProgress;
                    viewModel.CurrentModelsSet.AddModelsSet(modelsSet);
                    viewModel.CurrentModelsSet.ActivateCollectionChangedEvents = true;

                    if (ApplicationStateManager.Current.State == ApplicationStates.Running)
                    {
                        IsBusy = false;
                        viewModel.MigrationCompleted(reloadPanels: false);
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;

                    if (ApplicationStateManager.Current.State == ApplicationStates.Running)
                    {
                        Log.Current.Write($"{GetType().Name}; {MethodBase.GetCurrentMethod().Name}", exception);
                        // The error box is shown through the owner's dispatcher and is parented to
                        // the application's main window.
                        Owner.Dispatcher.Invoke(
                            () => MessageBox.Show(
                                Application.Current.MainWindow,
                                LanguageManager.String("ApplicationErrorOccured"),
                                LanguageManager.Current.GetString("ImportError"),
                                MessageBoxButton.OK,
                                MessageBoxImage.Hand));
                    }
                }
                finally
                {
                    viewModel.CurrentModelsSet.ActivateCollectionChangedEvents = true;

                    if (ApplicationStateManager.Current.State == ApplicationStates.Running)
                    {
                        viewModel.CurrentModelsSet.Progress -= CurrentModelsSetOnProgress;
                        IsBusy = false;
                        // RebindCommands runs after every merge attempt, successful or failed, as
                        // long as the application is Running.
                        viewModel.RebindCommands();
                    }
                }
            }
        }

        /// <summary>
        /// Converts each model Progress report into a ProgressUpdateEventArgs with a copied status
        /// dictionary; because IsBusy is set, these events are not held back by the 500 ms throttle
        /// in RaiseProgressUpdated.
        /// </summary>
        private void CurrentModelsSetOnProgress(Model sender, Progress progress)
        {
            RaiseProgressUpdated(
                new Torroza.Controls.Classes.ProgressUpdateEventArgs(progress.InProgress)
                {
                    IsBusy = true,
                    Message = progress.Message,
                    ProgressStatus = progress.ProgressStatus.ToDictionary(e => e.Key, e => e.Value)
                });
        }

        #endregion
    }
}
