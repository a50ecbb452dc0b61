/*
 * Runs an import's tasks one after another on a BackgroundWorker and reports progress,
 * cancellation and completion to the caller through events. The constructor wires the worker. Run
 * starts it. A derived class's WorkerDoWork runs on the worker thread and calls LoopTasks, which
 * sets CurrentTask before running each task. RunWorkerCompleted clears IsBusy and raises either
 * CancelCompleted or Completed. Derived constructors assign Settings, which is shared with the
 * tasks and is released together with the worker in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Import.Classes;
using Torroza.Import.Tasks;
using MessageBox = System.Windows.MessageBox;


namespace Torroza.Import.Imports
{
    public abstract class ImportBase : IDisposable
    {
        #region Delegates

        /// <summary>
        /// Completed receives Settings.Objects, the objects built by the import.
        /// </summary>
        public delegate void CompletedEventHandler(object sender, IObjects objects);

        /// <summary>
        /// Gives listeners the name of the running task and that task's percentage.
        /// </summary>
        public delegate void ProgressChangedEventHandler(object sender, string currentTaskName, int currentTaskProgress);

        #endregion

        #region Private fields

        /// <summary>
        /// Created in the constructor and set to null by Dispose once the worker is idle.
        /// </summary>
        protected BackgroundWorker Worker;
        /// <summary>
        /// Assigned by derived constructors and handed to their tasks; Dispose disposes it and sets
        /// it to null.
        /// </summary>
        protected ISettings Settings;

        private TaskBase _currentTask;

        #endregion

        #region Events

        public event ProgressChangedEventHandler ProgressChanged;
        public event EventHandler CancelCompleted;
        public event CompletedEventHandler Completed;

        #endregion

        #region Properties

        /// <summary>
        /// Set to true by Run and back to false by RunWorkerCompleted, so a second Run while a job
        /// is active does not start the worker again.
        /// </summary>
        public bool IsBusy
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a fresh Tasks list and is true if any task holds at least one error.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return Tasks.Any(e => e.Errors.Any());
            }
        }

        public bool HasWarnings
        {
            get
            {
                return Tasks.Any(e => e.Warnings.Any());
            }
        }

        /// <summary>
        /// Calls GetTaskToRun on every read and copies the array into a new list, so changing the
        /// returned list never changes the task set.
        /// </summary>
        public List<TaskBase> Tasks
        {
            get
            {
                var tasks = new List<TaskBase>();
                tasks.AddRange(GetTaskToRun());
                return tasks;
            }
        }

        /// <summary>
        /// True only when Settings holds at least one record number with errors; a null or empty
        /// list gives false.
        /// </summary>
        protected bool IsImportWithErrorsButtonVisible => Settings.RecordNumbersWithErrors != null && Settings.RecordNumbersWithErrors.Count > 0;

        /// <summary>
        /// WorkerProgressChanged reads this to label each progress report with the task's name.
        /// </summary>
        protected TaskBase CurrentTask
        {
            get
            {
                return _currentTask;
            }

            set
            {
                _currentTask = value;

                // Announces the new task at 0 percent through the worker, which raises it on the
                // thread that started the run.
                Worker.ReportProgress(0);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Both flags are required. Without WorkerReportsProgress, ReportProgress throws
        /// InvalidOperationException, and without WorkerSupportsCancellation, CancelAsync throws
        /// it.
        /// </summary>
        protected ImportBase()
        {
            Worker = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            Worker.ProgressChanged += WorkerProgressChanged;
            Worker.RunWorkerCompleted += RunWorkerCompleted;
            Worker.WorkerSupportsCancellation = true;
            Worker.DoWork += WorkerDoWork;

        }

        #endregion

        /// <summary>
        /// IsBusy is set before the worker starts, so a repeated call made while a run is active is
        /// ignored.
        /// </summary>
        public void Run()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Runs on the worker thread; implementations are expected to prepare input and then call
        /// LoopTasks.
        /// </summary>
        protected abstract void WorkerDoWork(object sender, DoWorkEventArgs e);

        /// <summary>
        /// The order of the returned array is the order in which LoopTasks runs the tasks.
        /// </summary>
        public abstract TaskBase[] GetTaskToRun();

        /// <summary>
        /// Cancellation is checked only between tasks. A task with errors stops the loop without
        /// setting e.Cancel, so the run ends as Completed. For example, with tasks [check, import],
        /// errors in check mean import never runs, yet Completed is still raised.
        /// </summary>
        protected void LoopTasks(DoWorkEventArgs e)
        {
            foreach (var task in Tasks)
            {
                // Assigning CurrentTask reports 0 percent under the new name before the task does
                // any work.
                CurrentTask = task;
                task.Run(Worker);

                if (CurrentTask.HasErrors) 
                {
                    break;
                }
                if (Worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
            }
        }

        #region EventHandlers

        /// <summary>
        /// An exception thrown by WorkerDoWork is logged with the class and method name and shown
        /// in a localized message box owned by the main window. CancelCompleted is then raised, and
        /// Completed is not.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before any event is raised, so handlers may call Run again.
            IsBusy = false;
            if (e.Error != null)
            {
                Log.Current.Write($"{GetType().Name}; {MethodBase.GetCurrentMethod().Name}", e.Error);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("ImportError"), MessageBoxButton.OK, MessageBoxImage.Error);
                CancelCompleted?.Invoke(this, null);
                return;
            }

            if (e.Cancelled)
            {
                CancelCompleted?.Invoke(this, null);
            }
            else
            {
                Completed?.Invoke(this, Settings.Objects);
            }
        }

        /// <summary>
        /// The setter of CurrentTask makes the first report, so CurrentTask is already assigned
        /// whenever this handler runs during LoopTasks.
        /// </summary>
        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressChanged?.Invoke(this, CurrentTask.TaskName, e.ProgressPercentage);
        }

        #endregion

        #region Base methods

        /// <summary>
        /// When the worker is running, this only requests a stop, and CancelCompleted follows later
        /// from RunWorkerCompleted. When it is idle, CancelCompleted is raised at once, so callers
        /// always receive the event.
        /// </summary>
        public void Cancel()
        {
            if (Worker.IsBusy)
            {
                Worker.CancelAsync();
            }
            else
            {
                CancelCompleted?.Invoke(this, null);
            }
        }

        /// <summary>
        /// While the worker is busy, this only requests cancellation and releases nothing.
        /// Settings, the worker and the event subscribers are dropped only by a call made after the
        /// run has finished.
        /// </summary>
        public virtual void Dispose()
        {
            if (Worker != null && Worker.IsBusy)
            {
                Cancel();
            }
            else
            {
                if (Settings != null)
                {
                    Settings.Dispose();
                    Settings = null;
                }

                if (Worker != null)
                {
                    Worker.Dispose();
                    Worker = null;
                }

                _currentTask = null;
                CancelCompleted = null;
                Completed = null;
                ProgressChanged = null;
            }
        }
        #endregion
    }
}
