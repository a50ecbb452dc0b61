/*
 * Runs an import as an ordered list of tasks on a BackgroundWorker and reports progress,
 * cancellation and completion through events. Subclasses supply the settings, the task list
 * through GetTaskToRun and the DoWork body, which calls LoopTasks. Run starts the worker once.
 * LoopTasks walks the tasks and stops on the first task with errors or on a pending cancel.
 * RunWorkerCompleted turns the worker's outcome into CancelCompleted, for an error or a cancel, or
 * into Completed with the settings' objects.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Import.Classes;
using Torroza.Import.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Torroza.Import.Imports
{
    public abstract class ImportBase: IDisposable
    {
        #region Protected fields

        protected BackgroundWorker Worker;
        protected ISettings Settings;

        #endregion

        #region Private fields

        private TaskBase _currentTask;

        #endregion

        #region Events

        #region ProgressChanged

        public event ProgressChangedEventHandler ProgressChanged;
        public delegate void ProgressChangedEventHandler(object sender, string currentTaskName, int currentTaskProgress);

        #endregion

        #region CancelCompleted

        public event EventHandler CancelCompleted;

        #endregion

        #region Completed

        public event CompletedEventHandler Completed;
        public delegate void CompletedEventHandler(object sender, IObjects objects);

        #endregion

        #endregion

        #region Properties

        public bool IsBusy { get; set; }

        public bool HasErrors
        {
            get
            {
                // True if any task recorded at least one error; each read rebuilds the task list.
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
        /// Builds a new list from GetTaskToRun on every read, so callers see the same task objects
        /// the subclass holds. AddRange throws ArgumentNullException if GetTaskToRun returns null.
        /// </summary>
        public List<TaskBase> Tasks
        {
            get
            {
                List<TaskBase> tasks = new List<TaskBase>();
                tasks.AddRange(GetTaskToRun());
                return tasks;
            }
        }

        protected bool IsImportWithErrorsButtonVisible
        {
            get
            {
                return Settings.RecordNumbersWithErrors != null && Settings.RecordNumbersWithErrors.Count > 0;
            }
        }

        protected TaskBase CurrentTask
        {
            get
            {

                return _currentTask;
            }
            // Queues a zero-percent ProgressChanged for the new task on
            // Dispatcher.CurrentDispatcher, which is the dispatcher of whichever thread assigns
            // the value.
            set
            {
                _currentTask = value;
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    if (ProgressChanged != null)
                    {
                        ProgressChanged(this, CurrentTask.TaskName, 0);
                    }
                }));
            }
        }
        #endregion//Properties

        #region Construcors

        /// <summary>
        /// Wires the worker for progress reporting and cancellation. WorkerDoWork is abstract, so
        /// each subclass decides what runs on the background thread.
        /// </summary>
        protected ImportBase()
        {
            Worker = new BackgroundWorker();
            Worker.WorkerReportsProgress = true;
            Worker.ProgressChanged += WorkerProgressChanged;
            Worker.RunWorkerCompleted += RunWorkerCompleted;
            Worker.WorkerSupportsCancellation = true;
            Worker.DoWork += WorkerDoWork;
        }

        #endregion//Constructors

        #region Methods

        /// <summary>
        /// IsBusy prevents a second start, and calls made while busy are ignored. It is cleared in
        /// RunWorkerCompleted.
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
        /// Runs the tasks in GetTaskToRun order and passes each the shared worker for progress. A
        /// task with errors ends the loop without setting Cancel, so the run still raises
        /// Completed. Cancellation is checked only between tasks.
        /// </summary>
        protected void LoopTasks(DoWorkEventArgs e)
        {
            foreach (TaskBase task in Tasks)
            {
                CurrentTask = task;
                task.Run(Worker);
                if (CurrentTask.HasErrors)
                {
                    return;
                }
                if (Worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// An exception thrown from DoWork arrives here as e.Error. It is logged, shown in a
        /// message box and then handled like a cancel.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsBusy = false;
            if (e.Error != null)
            {
                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), e.Error);
                System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("ImportError", false), MessageBoxButton.OK, MessageBoxImage.Error);
                if (CancelCompleted != null)
                {
                    CancelCompleted(this, null);
                }
            }
            else if (e.Cancelled)
            {
                if (CancelCompleted != null)
                {
                    CancelCompleted(this, null);
                }
            }
            else
            {
                if (Completed != null)
                {
                    Completed(this, Settings.Objects);
                }
            }
        }

        /// <summary>
        /// Forwards the worker's percentage with the current task's name, so CurrentTask must be
        /// set before any task reports.
        /// </summary>
        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, CurrentTask.TaskName, e.ProgressPercentage);
            }
        }

        /// <summary>
        /// While the worker runs, this only requests a cancel, and CancelCompleted comes later from
        /// RunWorkerCompleted. Otherwise CancelCompleted is raised at once.
        /// </summary>
        public void Cancel()
        {
            if (Worker.IsBusy)
            {
                Worker.CancelAsync();
            }
            else
            {
                if (CancelCompleted != null)
                {
                    CancelCompleted(this, null);
                }
            }
        }

        #endregion

        #region IMigration

        public abstract TaskBase[] GetTaskToRun();

        #endregion

        #region IDisposable

        /// <summary>
        /// While the worker is busy, this only cancels and releases nothing. Otherwise it disposes
        /// the settings and worker and drops every event handler.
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

        /// <summary>
        /// Body run on the background thread. It receives the DoWork arguments so LoopTasks can set
        /// Cancel.
        /// </summary>
        protected abstract void WorkerDoWork(object sender, DoWorkEventArgs e);
    }

}
