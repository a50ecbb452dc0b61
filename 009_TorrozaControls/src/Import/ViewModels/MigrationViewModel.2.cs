/*
 * Runs an import wizard. It starts on the settings step. When the next-step command runs and the
 * settings validate, it builds an Mdb or Csv import worker, subscribes to its completion, cancel
 * and progress events, publishes the worker's task list and runs it. On completion it keeps the
 * produced objects and moves to the result-checking step, where point counts, per-task error and
 * warning windows and GetResult read them. Error changes in the settings are relayed so command
 * states update, and Cleanup detaches every handler and disposes the worker.
 */
using System;
using System.ComponentModel;
using System.Linq;
using AT.Models;
using AT.Models.Meters;
using AT.Models.Routes;
using Torroza.Assets.Languages;
using Torroza.Controls.Import.Classes;
using Torroza.Controls.Import.Views;
using Torroza.Controls.Mvvm;
using Torroza.Database;
using Torroza.Database.Local.Extensions;
using Torroza.Import.Classes;
using Torroza.Import.Classes.Extensions;
using Torroza.Import.Imports;
using Torroza.Import.Tasks;
using Torroza.Models;
using Torroza.Models.MetrologyVerifications;
using Torroza.Models.Routes;
using GalaSoft.MvvmLight.Command;
using Objects = Torroza.Import.Classes.Objects;
using Torroza.Models.Meters;

namespace Torroza.Controls.Import.ViewModels
{
	class MigrationViewModel : ValidateViewModelBase
	{
		#region Свойства.

		private Objects _objects;

		private bool _isBusy;
		private TaskBase[] _tasks;

		public SettingsViewModel Settings { get; private set; }

		public Torroza.Import.Imports.ImportBase Worker { get; private set; }

		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				_isBusy = value;
				RaisePropertyChanged("IsBusy");
			}
		}

		public TaskBase[] Tasks
		{
			get { return _tasks; }
			set
			{
				_tasks = value;
				RaisePropertyChanged("Tasks");
			}
		}

        #endregion

        #region Инициализация.

        /// <summary>
        /// In design mode nothing is set up, so Settings stays null and HasErrors reports true.
        /// </summary>
        public MigrationViewModel(Torroza.Database.Local.Model database, ImportTypes importType, string filePath)
		{
			if (!IsInDesignMode)
			{
				Settings = new SettingsViewModel(database, importType, filePath);
				Step = MigrationStep.Settings;
				Settings.PropertyChanged += this.Settings_PropertyChanged;
			}
		}

		/// <summary>
		/// Only HasErrors is relayed; re-raising it here also lets NextStepCommand re-check its
		/// can-execute rule.
		/// </summary>
		private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "HasErrors")
			{
				RaisePropertyChanged("HasErrors");
				NextStepCommand.RaiseCanExecuteChanged();
			}
		}

		#endregion

		#region Действия.

		#region Следующий шаг.

		private RelayCommand _nextStep;

		public RelayCommand NextStepCommand
		{
			// Enabled only on the settings step without errors; since the step becomes Reading
			// before the worker starts, the command turns off and cannot start a second run.
			get { return _nextStep ?? (_nextStep = new RelayCommand(OnNextStepCommandExecuted, () => !HasErrors && Step == MigrationStep.Settings)); }
		}

		private void OnNextStepCommandExecuted()
		{
			switch (Step)
			{
				case MigrationStep.Settings:

					// If validation fails, the step stays at Settings and no worker is created.
					if (Settings.Validate())
					{
						Step = MigrationStep.Reading;

						// Only Mdb and Csv have a worker branch; the Mdb worker gets the default
						// device types and models per meter kind, the Csv worker gets the database
						// and header-check flag.
						switch (Settings.ImportType)
						{
							case ImportTypes.Mdb:
								Worker = new ImportFromMdb(Settings.FilePath, Settings.MeasurementPointNameSource, Settings.GetMeasurementPointNameFromRadioNumberIfNoteEmpty, Settings.DefaultWatermeterDeviceType.Type, Settings.DefaultGasmeterDeviceType.Type, Settings.DefaultHeatmeterDeviceType.Type, Settings.DefaultHeatdivisorDeviceType.Type, Settings.DefaultWatermeterDeviceModel.Model, Settings.DefaultGasmeterDeviceModel.Model, Settings.DefaultHeatmeterDeviceModel.Model, Settings.DefaultHeatdivisorDeviceModel.Model);
								break;
							case ImportTypes.Csv:
								Worker = new ImportFromCsv(Settings.ImportType, Settings.FilePath, Settings.MeasurementPointNameSource, Settings.GetMeasurementPointNameFromRadioNumberIfNoteEmpty, Settings.Database, Settings.CheckHeaderContent);
								break;
						}

						// Handlers are attached before Run so the completion, cancel and progress
						// events reach this view model.
						Worker.Completed += this.Worker_Completed;
						Worker.CancelCompleted += this.Worker_CancelCompleted;
						Worker.ProgressChanged += Worker_ProgressChanged;

						// The task list is read from the worker before it runs, so the view can
						// show every task.
						Tasks = Worker.GetTaskToRun();
						this.IsBusy = true;

						Worker.Run();
					}
					break;
			}
		}

		#endregion

		#region Итоговая информация.

		public int GetMeasurementPointsCount()
		{
			// Returns 0 before completion or when the result has no measurement point list.
			return _objects == null || _objects.MeasurementPoints == null ? 0 : _objects.MeasurementPoints.Count();
		}

		#endregion

		private void Worker_Completed(object sender, IObjects objects)
		{
			// The concrete Objects type is kept because it exposes the errors, warnings and
			// measurement points read later.
			_objects = (Objects)objects;
			Step = MigrationStep.CheckingResult;
			IsBusy = false;
		}

		#region Завершение работы со страницей выполнения конвертации.

		/// <summary>
		/// Its change notification is raised from the Step setter, so bindings re-read it whenever
		/// the step moves.
		/// </summary>
		public bool CanExecuteFinishCommand
		{
			get { return Step == MigrationStep.CheckingResult && !HasErrors; }
		}

		private RelayCommand _finishCommand;

		public RelayCommand FinishCommand
		{
			get { return _finishCommand ?? (_finishCommand = new RelayCommand(OnFinishCommandExecuted)); }
		}

		private void OnFinishCommandExecuted()
		{
		}

		#endregion

		#region Отмена работы конвертера.

		private RelayCommand _cancelCommand;

		public RelayCommand CancelCommand
		{
			// Detaching before attaching leaves exactly one cancel handler, however many times it
			// was attached before.
			get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(() => { Worker.CancelCompleted -= this.Worker_CancelCompleted; Worker.CancelCompleted += this.Worker_CancelCompleted;  Worker.Cancel(); })); }
		}

		/// <summary>
		/// Clears the busy flag, then forwards the cancellation to this view model's own
		/// CancelCompleted listeners.
		/// </summary>
		private void Worker_CancelCompleted(object sender, EventArgs e)
		{
			IsBusy = false;

			if (this.CancelCompleted != null)
				this.CancelCompleted(this, new EventArgs());
		}

		public event EventHandler CancelCompleted;

		#endregion

		#region Отображение результатов.

		private RelayCommand<string> _showErrorsCommand;

		public RelayCommand<string> ShowErrorsCommand
		{
			get { return _showErrorsCommand ?? (_showErrorsCommand = new RelayCommand<string>(OnShowErrorsCommand)); }
		}

		private void OnShowErrorsCommand(string taskName)
		{
			if (_objects != null)
			{
				// Only entries recorded under the clicked task name are shown; the same name is
				// also the localization key for the window title.
				var errors = _objects.Errors.Where(e => e.TaskName == taskName).Select(e => e.Exception);
				var window = new ErrorWindow(LanguageManager.Current.GetString(taskName), errors, string.Format("{0} - {1}", LanguageManager.Current.GetString("Errors"), LanguageManager.Current.GetString(taskName)), LanguageManager.Current.GetString("ShowErrors"), true);

				window.ShowDialog();
			}
		}

		private RelayCommand<string> _showWarningsCommand;

		public RelayCommand<string> ShowWarningsCommand
		{
			get { return _showWarningsCommand ?? (_showWarningsCommand = new RelayCommand<string>(OnShowWarningsCommand)); }
		}

		private void OnShowWarningsCommand(string taskName)
		{
			if (_objects != null)
			{
				var errors = _objects.Warnings.Where(e => e.TaskName == taskName).Select(e => e.Exception);
				var window = new ErrorWindow(LanguageManager.Current.GetString(taskName), errors, string.Format("{0} - {1}", LanguageManager.Current.GetString("Warnings"), LanguageManager.Current.GetString(taskName)), LanguageManager.Current.GetString("ShowWarnings"), true);
				
				// Same window as for errors, switched into warning mode before it is shown.
				window.IsWarning(true);
				window.ShowDialog();
			}
		}

		#endregion

		#region Текущий шаг.

		private MigrationStep _step;

		public MigrationStep Step
		{
			get { return _step; }
			// Any step change re-evaluates both command states and the finish flag.
			private set
			{
				_step = value;
				RaisePropertyChanged("Step");
				this.FinishCommand.RaiseCanExecuteChanged();
				RaisePropertyChanged("CanExecuteFinishCommand");
				this.NextStepCommand.RaiseCanExecuteChanged();
			}
		}

		#endregion

		public bool HasErrors
		{
			// && binds tighter than ||, so the worker's errors count only once a worker exists.
			get { return Settings == null || Settings.HasErrors || Worker != null && Worker.HasErrors; }
		}

		#endregion

		#region События.

		void Worker_ProgressChanged(object sender, string currentTaskName, int currentTaskProgress)
		{
			// The task name is ignored; only the current task's progress value is kept.
			this.Progress = currentTaskProgress;
		}

		#endregion

		#region Прогресс.

		private int _progress;

		public int Progress
		{
			get { return _progress; }
			set
			{
				_progress = value;
				RaisePropertyChanged("Progress");
			}
		}

		#endregion

		#region Получение результатов.

		public IModelsSet GetResult()
		{
			// Null until the worker has completed.
			return _objects;
		}

		#endregion

		#region Методы IDataModel.

		public override void Cleanup()
		{
			// Clearing the event first stops outside listeners from hearing any later cancel
			// notification.
			this.CancelCompleted = null;

			base.Cleanup();

			if (Settings != null)
			{
				Settings.PropertyChanged -= this.Settings_PropertyChanged;
				Settings.Cleanup();
				Settings = null;
			}

			if (Worker != null)
			{
				Worker.CancelCompleted -= this.Worker_CancelCompleted;
				Worker.Completed -= this.Worker_Completed;
				Worker.ProgressChanged -= this.Worker_ProgressChanged;
				Worker.Dispose();
				Worker = null;
			}

			// Nulling the cached commands makes their getters build new instances on the next
			// access.
			_nextStep = null;;
			_cancelCommand = null;;
		}

		#endregion
	}
}
