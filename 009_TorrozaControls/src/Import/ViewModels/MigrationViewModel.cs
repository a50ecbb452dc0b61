/*
 * Runs an import as a wizard: first the import settings are checked, then a background worker
 * reads the chosen file, then the result is shown for checking. The next-step command validates
 * the settings and builds the worker that matches the import type. It then subscribes to the
 * worker's events, publishes the worker's task list and starts it. When the worker completes, the
 * imported objects are stored and the step moves on. From then on, errors and warnings can be
 * shown per task, and the result is available through GetResult. Cleanup detaches every handler
 * and disposes the worker.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Controls.Import.Classes;
using Torroza.Controls.Import.Views;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using Torroza.Import.Classes;
using Torroza.Import.Imports;
using Torroza.Import.Tasks;
using Torroza.Models;

namespace Torroza.Controls.Import.ViewModels
{
    internal class MigrationViewModel : ValidateViewModelBase
    {
        /// <summary>
        /// Holds the worker's imported objects. It stays null until Worker_Completed runs, so
        /// GetResult returns null and the error and warning commands do nothing before then.
        /// </summary>
        private Objects _objects;
        private bool _isBusy;
        private TaskBase[] _tasks;
        private RelayCommand _nextStep;
        private RelayCommand _finishCommand;
        private RelayCommand _cancelCommand;
        private RelayCommand<string> _showErrorsCommand;
        private RelayCommand<string> _showWarningsCommand;
        private MigrationStep _step;
        private int _progress;

        public SettingsViewModel Settings { get; private set; }
        public ImportBase Worker { get; private set; }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public TaskBase[] Tasks
        {
            get => _tasks;
            set
            {
                _tasks = value;
                RaisePropertyChanged(() => Tasks);
            }
        }

        /// <summary>
        /// The command can run only while there are no errors and the wizard is still on the
        /// Settings step. Because the Step setter refreshes it, the command disables itself once a
        /// run starts, so a second worker cannot be launched.
        /// </summary>
        public RelayCommand NextStepCommand => _nextStep ?? (_nextStep = new RelayCommand(OnNextStepCommandExecuted,
                                                    () => !HasErrors && Step == MigrationStep.Settings));

        private void OnNextStepCommandExecuted()
        {
            switch (Step)
            {
                case MigrationStep.Settings:
                    // If validation fails, the step stays at Settings and no worker is created, so
                    // the user can correct the values and try again.
                    if (Settings.Validate())
                    {
                        // The step is set before the worker is created, so the Step setter
                        // disables the next-step command straight away.
                        Step = MigrationStep.Reading;
                        switch (Settings.ImportType)
                        {
                            case ImportTypes.TorrozaPc2Mdb:
                                Worker = new ImportFromMdb(
                                    Settings.FilePath,
                                    Settings.MeasurementPointNameSource,
                                    Settings.GetMeasurementPointNameFromRadioNumberIfNoteEmpty,
                                    Settings.DefaultWatermeterDeviceType.Type,
                                    Settings.DefaultGasmeterDeviceType.Type,
                                    Settings.DefaultHeatmeterDeviceType.Type,
                                    Settings.DefaultHeatdivisorDeviceType.Type,
                                    Settings.DefaultWatermeterDeviceModel.Model,
                                    Settings.DefaultGasmeterDeviceModel.Model,
                                    Settings.DefaultHeatmeterDeviceModel.Model,
                                    Settings.DefaultHeatdivisorDeviceModel.Model);
                                break;
                            case ImportTypes.TorrozaPc2Csv:
                                Worker = new ImportPc2FromCsv(
                                    Settings.ImportType,
                                    Settings.FilePath,
                                    Settings.MeasurementPointNameSource,
                                    Settings.GetMeasurementPointNameFromRadioNumberIfNoteEmpty,
                                    Settings.Database,
                                    Settings.CheckHeaderContent);
                                break;
                            case ImportTypes.TorrozaPc3Csv:
                                Worker = new ImportPc3FromCsv(
                                    Settings.ImportType,
                                    Settings.FilePath,
                                    Settings.MeasurementPointNameSource,
                                    Settings.GetMeasurementPointNameFromRadioNumberIfNoteEmpty,
                                    Settings.Database,
                                    Settings.CheckHeaderContent);
                                break;
                        }

                        // The handlers are attached before Run, so events raised during the run
                        // reach this view model.
                        Worker.Completed += Worker_Completed;
                        Worker.CancelCompleted += Worker_CancelCompleted;
                        Worker.ProgressChanged += Worker_ProgressChanged;
                        // The task list is taken before the worker runs, so the view can show
                        // every task together with its progress and error state.
                        Tasks = Worker.GetTaskToRun();

                        IsBusy = true;
                        Worker.Run();
                    }

                    break;
            }
        }

        public int GetMeasurementPointsCount()
        {
            // Returns 0 when nothing has been imported yet or the objects have no measurement
            // point collection.
            return _objects?.MeasurementPoints == null ? 0 : _objects.MeasurementPoints.Count();
        }

        /// <summary>
        /// Depends on Step, so the Step setter raises a change notification for it.
        /// </summary>
        public bool CanExecuteFinishCommand => Step == MigrationStep.CheckingResult && !HasErrors;

        public RelayCommand FinishCommand => _finishCommand ?? (_finishCommand = new RelayCommand(OnFinishCommandExecuted));

        private void OnFinishCommandExecuted()
        {
        }

        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(() =>
                    {
                        // Removing the handler and then adding it again leaves one subscription.
                        // Each cancel therefore raises this view model's CancelCompleted once.
                        Worker.CancelCompleted -= Worker_CancelCompleted;
                        Worker.CancelCompleted += Worker_CancelCompleted;
                        Worker.Cancel();
                    }));
            }
        }

        public RelayCommand<string> ShowErrorsCommand => _showErrorsCommand ?? (_showErrorsCommand = new RelayCommand<string>(OnShowErrorsCommand));

        private void OnShowErrorsCommand(string taskName)
        {
            if (_objects != null)
            {
                // Keeps only the exceptions recorded under the given task name. The same name is
                // also used as the localisation key for the dialog title, for example "Errors - "
                // followed by the localised task name.
                var errors = _objects.Errors.Where(e => e.TaskName == taskName).Select(e => e.Exception);
                var window = new ErrorWindow(LanguageManager.Current.GetString(taskName), errors,
                    LanguageManager.Current.GetString("Errors") + " - " + LanguageManager.Current.GetString(taskName), LanguageManager.Current.GetString("ShowErrors"));
                window.ShowDialog();
            }
        }

        public RelayCommand<string> ShowWarningsCommand => _showWarningsCommand ?? (_showWarningsCommand = new RelayCommand<string>(OnShowWarningsCommand));

        private void OnShowWarningsCommand(string taskName)
        {
            if (_objects != null)
            {
                // Works like the error dialog but reads the Warnings collection and switches the
                // window into warning mode before showing it.
                var errors = _objects.Warnings.Where(e => e.TaskName == taskName).Select(e => e.Exception);
                var window = new ErrorWindow(LanguageManager.Current.GetString(taskName), errors,
                    LanguageManager.Current.GetString("Warnings") + " - " + LanguageManager.Current.GetString(taskName), LanguageManager.Current.GetString("ShowWarnings"));
                window.IsWarning(true);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Forwarded from the worker after a cancellation has finished, once IsBusy has been
        /// cleared.
        /// </summary>
        public event EventHandler CancelCompleted;

        public MigrationStep Step
        {
            get => _step;
            private set
            {
                _step = value;
                RaisePropertyChanged(() => Step);
                // The finish command, its can-execute flag and the next-step command all depend on
                // Step, so each is refreshed whenever Step changes.
                FinishCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => CanExecuteFinishCommand);
                NextStepCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Hides the base property. It is true when Settings is null (in design mode or after
        /// Cleanup), when the settings are invalid, or when the worker reports errors.
        /// </summary>
        public new bool HasErrors => Settings == null || Settings.HasErrors || (Worker != null && Worker.HasErrors);

        public int Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                RaisePropertyChanged(() => Progress);
            }
        }

        public MigrationViewModel(Model database, ImportTypes importType, string filePath)
        {
            // In design mode, Settings stays null, which keeps HasErrors true.
            if (!IsInDesignMode)
            {
                Settings = new SettingsViewModel(database, importType, filePath);
                Step = MigrationStep.Settings;
                Settings.PropertyChanged += Settings_PropertyChanged;
            }
        }

        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to HasErrors are forwarded from Settings. They update this view model's
            // HasErrors and re-evaluate whether the next step can run.
            if (e.PropertyName == nameof(HasErrors))
            {
                RaisePropertyChanged(nameof(HasErrors));
                NextStepCommand.RaiseCanExecuteChanged();
            }
        }

        private void Worker_Completed(object sender, IObjects objects)
        {
            // The cast needs the concrete Objects type. Both GetResult and the error and warning
            // dialogs read this stored value.
            _objects = (Objects)objects;
            Step = MigrationStep.CheckingResult;
            // Busy is cleared after the step moves to CheckingResult, so the result view is
            // already selected when the busy state ends.
            IsBusy = false;
        }

        private void Worker_CancelCompleted(object sender, EventArgs e)
        {
            // The busy state is cleared before outside listeners are told that the cancellation
            // finished.
            IsBusy = false;
            CancelCompleted?.Invoke(this, new EventArgs());
        }

        private void Worker_ProgressChanged(object sender, string currentTaskName, int currentTaskProgress)
        {
            // Only the progress number is kept; the task name is not used here.
            Progress = currentTaskProgress;
        }

        /// <summary>
        /// Returns the worker's objects through the model-set interface. The value is null until
        /// the import has completed.
        /// </summary>
        public IModelsSet GetResult()
        {
            return _objects;
        }

        public override void Cleanup()
        {
            // Dropping external subscribers first means no caller is notified while the view model
            // is being torn down.
            CancelCompleted = null;

            base.Cleanup();

            if (Settings != null)
            {
                Settings.PropertyChanged -= Settings_PropertyChanged;
                Settings.Cleanup();
                Settings = null;
            }

            if (Worker != null)
            {
                // All three handlers are detached before Dispose, so a disposed worker cannot call
                // back into this view model.
                Worker.CancelCompleted -= Worker_CancelCompleted;
                Worker.Completed -= Worker_Completed;
                Worker.ProgressChanged -= Worker_ProgressChanged;
                Worker.Dispose();
                Worker = null;
            }

            // Clearing the cached commands makes their properties build new commands on the next
            // access.
            _nextStep = null;
            _cancelCommand = null;
        }
    }
}
