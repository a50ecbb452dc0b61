#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Threading;

using GalaSoft.MvvmLight;

using Torroza.Import.Classes;
using Torroza.Assets.Languages;

#endregion

namespace Torroza.Import.Tasks
{
    /// <summary>
    /// Przedstawia model przebiegu zadania pakietowego.
    /// </summary>
    public abstract class TaskBase : ViewModelBase
    {
        #region === VARIABLES ===

        private bool _isBusy;
        private int _progress;
        private bool _isCompleted;

        private DateTime? _lastProgressUpdate = null;

        // The dispatcher of the thread that builds the task (the UI thread, which builds the
        // imports); Run is called on the import's worker thread.
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        #endregion
        #region === PROPERTIES ===

        /// <summary>
        /// Skrócona nazwa zadania.
        /// </summary>
        public abstract string TaskShortName { get; }

        /// <summary>
        /// Trwa proces importu.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
                // TaskName embeds the busy state, so a change of IsBusy must also refresh the
                // displayed name.
                RaisePropertyChanged("TaskName");
            }
        }

        /// <summary>
        /// Nazwa zadania.
        /// </summary>
        public string TaskName
        {
            get
            {
                // The short name is used as the language resource key, so each task's class name
                // needs a matching entry.
                string name = LanguageManager.Current.GetString(TaskShortName, false);
                if (IsBusy) return string.Format("{0}...", name);

                return name;
            }
        }

        /// <summary>
        /// Aktualny postęp procesu importu.
        /// </summary>
        public int Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                // The setter is called from the background worker, so the change notification is
                // routed through Invoke rather than raised directly.
                Invoke(() =>
                {
                    RaisePropertyChanged("Progress");
                });
            }
        }

        /// <summary>
        /// Listy błędów.
        /// </summary>
        public List<Exception> Errors { get; private set; }

        /// <summary>
        /// Listy ostrzeżeń.
        /// </summary>
        public List<Exception> Warnings { get; private set; }

        /// <summary>
        /// Proces zakończony.
        /// </summary>
        public bool IsCompleted
        {
            get => _isCompleted;
            protected set
            {
                _isCompleted = value;
                RaisePropertyChanged("IsCompleted");
            }
        }

        /// <summary>
        /// Określa czy istnieją jakieś błędy.
        /// </summary>
        public bool HasErrors => Errors.Any();

        /// <summary>
        /// Określa czy istnieją jakieś ostrzeżenia.
        /// </summary>
        public bool HasWarnings => Warnings.Any();

        /// <summary>
        /// Określa aktulny stan pakietu.
        /// </summary>
        public TaskState State
        {
            // Errors take precedence over warnings: a task with both reports Errors, and one with
            // neither reports Successful.
            get
            {
                if (HasErrors) return TaskState.Errors;
                if (HasWarnings) return TaskState.Warnings;

                return TaskState.Successful;
            }
        }

        /// <summary>
        /// Ustawienia zadania.
        /// </summary>
        public ISettings Settings { get; private set; }

        #endregion
        #region === CONSTRUCTORS ===

        /// <summary>
        /// Inicjuje nowe wystąpienie klasy <seealso cref="TaskBase"/>.
        /// </summary>
        /// <param name="settings"> Ustawienia pakietu. </param>
        protected TaskBase(ISettings settings)
        {
            Settings = settings;

            Errors = new List<Exception>();
            Warnings = new List<Exception>();

            IsCompleted = false;
        }

        #endregion
        #region === METHODS ===

        /// <summary>
        /// Resetuje stan pakietu, do stanu początkowego.
        /// </summary>
        public virtual void ResetTaskState()
        {
            IsCompleted = false;
            IsBusy = false;

            Errors.Clear();
            Warnings.Clear();

            // These flags are computed from the cleared lists and raise no notification of their
            // own, so bindings must be told explicitly.
            RaisePropertyChanged("HasErrors");
            RaisePropertyChanged("HasWarnings");
            RaisePropertyChanged("IsBusy");
        }

        /// <summary>
        /// Wykonuje cały proces zadania.
        /// </summary>
        /// <param name="worker"> Proces roboczy. </param>
        public abstract void Run(BackgroundWorker worker);

        #endregion
        #region === PROTECTED METHODS ===
        /// <summary>
        /// Raportuje postęp procesu operacyjnego.
        /// </summary>
        /// <param name="worker"> Obiekt wykonujący dany proces. </param>
        /// <param name="lineNumber"> Aktualny numer linii rekordu. </param>
        /// <param name="count"> Ilość wszystkich elementów do przetworzenia. </param>
        protected void ReportProgress(BackgroundWorker worker, int lineNumber, int count)
        {
            bool isLastRecord = (lineNumber == count);
            // Example: line 3 of 7 gives 300 / 7 = 42.86, truncated to 42. A count of zero makes
            // the division throw, but Run only calls this inside a loop over existing rows.
            int progress = (int) ((decimal) (100 * lineNumber) / count);

            if (isLastRecord == false && _lastProgressUpdate != null)
            {
                if (DateTime.Now.Subtract(_lastProgressUpdate.Value).TotalMilliseconds < 250) return;
                if (progress == Progress) return;
            }

            _lastProgressUpdate = DateTime.Now;
            Progress = progress;

            worker.ReportProgress(Progress);
        }

        /// <summary>
        /// Dodaje błąd.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza rekodu. </param>
        /// <param name="message"> Treść błędu. </param>
        /// <param name="identity"> Identyfikator odczytu. </param>
        protected void AddError(int rowNumber, string message, int? identity = null)
        {
            AddError(rowNumber, new MigrateException(rowNumber, message, identity));
        }

        /// <summary>
        /// Dodaje błąd.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza rekodu. </param>
        /// <param name="exception"> Wyjątek wygenerowany przez proces programu lub system. </param>
        protected void AddError(int rowNumber, Exception exception)
        {
            // Each error is recorded in three places: the shared set of failing row numbers, this
            // task's list, and the shared error list tagged with the task name.
            Settings.RecordNumbersWithErrors.Add(rowNumber);
            Errors.Add(exception);
            Settings.Objects.Errors.Add(new Error(TaskShortName, exception));
        }

        /// <summary>
        /// Dodaje ostrzeżenie.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza rekodu. </param>
        /// <param name="message"> Treść błędu. </param>
        /// <param name="identity"> Identyfikator odczytu. </param>
        protected void AddWarning(int rowNumber, string message, int? identity = null)
        {
            AddWarning(rowNumber, new MigrateException(rowNumber, message, identity));
        }

        /// <summary>
        /// Dodaje ostrzeżenie.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza rekodu. </param>
        /// <param name="exception"> Wyjątek wygenerowany przez proces programu lub system. </param>
        protected void AddWarning(int rowNumber, Exception exception)
        {
            // Mirrors AddError, but writes to the warning collections instead.
            Settings.RecordNumbersWithWarnings.Add(rowNumber);
            Warnings.Add(exception);
            Settings.Objects.Warnings.Add(new Error(TaskShortName, exception));
        }

        /// <summary>
        /// Wykonuje kod na właściwym wewnątrz głownego wątku procesu aplikacji.
        /// </summary>
        /// <param name="action"> Akcja do wykonania. </param>
        protected void Invoke(Action action)
        {
            // Calls from other threads are queued onto the dispatcher of the thread that built
            // the task.
            if (_dispatcher.CheckAccess() == false)
                _dispatcher.BeginInvoke(new Action(action.Invoke));
            else
                action.Invoke();
        }

        #endregion
    }
}
