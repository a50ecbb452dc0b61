/*
 * Asks the user to confirm, then generates or clears standing-water-meter alarms on a
 * BackgroundWorker using the local database model given to the constructor, which both jobs share.
 * Each command is a lazily created RelayCommand. A confirmed run sets IsBusy to true, attaches the
 * DoWork handler for its job and a shared completion handler, and starts the worker. The
 * completion handler sets IsBusy back to false. Generation reads the standing-water-meters alarm
 * settings and calls the database only when those settings enable alarm generation.
 */
namespace Torroza.Controls.SettingsPanel.ViewModels
{
    using System.Windows;
    using Assets.Languages;
    using Assets.Settings;
    using Database.Local;
    using Torroza.Controls.Mvvm;
    using GalaSoft.MvvmLight.Command;
    using System.ComponentModel;

    /// <summary>
    /// ViewModel widoku dla generowania alarmów
    /// </summary>
    public class AlarmsGenerateViewModel : ValidateViewModelBase
    {
        #region private fields
        private bool _isBusy;

        private Database.Local.Model _dbModel;
        #endregion

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged; the window binds
        /// its busy indicator to this property.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; RaisePropertyChanged("IsBusy"); }
        }

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmsGenerateViewModel"/> class.
        /// </summary>
        public AlarmsGenerateViewModel(Database.Local.Model dbModel)
        {
            _dbModel = dbModel;
        }
        #endregion

        #region public properties
        private RelayCommand _cleanAlarmsCommand;
        public RelayCommand CleanAlarmsCommand
        {
            get
            {
                // Built on first access, so every later get returns the same command instance.
                return _cleanAlarmsCommand ?? (_cleanAlarmsCommand = new RelayCommand(CleanAlarms));
            }
        }

        private RelayCommand _generateAlarmsCommand;
        public RelayCommand GenerateAlarmsCommand
        {
            get { return _generateAlarmsCommand ?? (_generateAlarmsCommand = new RelayCommand(GenerateAlarms)); }
        }

        #endregion

        #region methods
        private void GenerateAlarms()
        {
            // The dialog's default result is Cancel, so only an explicit OK starts the job.
            if (MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ContinuationQuestion"),
                    LanguageManager.String("GenerateAlarms"), MessageBoxButton.OKCancel,
                    MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                IsBusy = true;
                // Each confirmed run gets its own worker, wired with the job-specific DoWork and
                // the shared completion handler.
                var bw = new BackgroundWorker();

                // The handlers are attached before RunWorkerAsync, so completion cannot be raised
                // before the handler is in place.
                bw.RunWorkerCompleted += bw_RunWorkerCompleted;
                bw.DoWork += bwGenerateAlarms_DoWork;
                bw.RunWorkerAsync();
            }
        }

        private void CleanAlarms()
        {
            // A question mark is appended to the localized delete question.
            if (MessageBox.Show(Application.Current.MainWindow, string.Format("{0}?", LanguageManager.String("DeleteQuestion")),
                    LanguageManager.String("CleanAlarms"), MessageBoxButton.OKCancel,
                    MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                IsBusy = true;
                var bw = new BackgroundWorker();

                bw.RunWorkerCompleted += bw_RunWorkerCompleted;
                bw.DoWork += bwCleanAlarms_DoWork;
                bw.RunWorkerAsync();
            }
        }
        #endregion

        #region event handlers
        private void bwGenerateAlarms_DoWork(object sender, DoWorkEventArgs e)
        {
            // The settings are fetched once to test IsGenerateAlarm and fetched again for the
            // generation call.
            if (SettingsManager.GetAlarmsStandingWaterMetersSettings().IsGenerateAlarm)
            {
                try
                {
                    _dbModel.GenerateStandingWaterMetersAlarms(SettingsManager.GetAlarmsStandingWaterMetersSettings());
                }
                catch (System.Exception ex)
                {
                    ex.ToString();
                }
            }
            else
            {
                MessageBox.Show("Brak konfiguracji alarmu");
            }
        }

        private void bwCleanAlarms_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; an exception thrown here reaches the completion handler
            // through the event arguments.
            _dbModel.ClearStandingWaterMetersAlarms();
        }

        /// <summary>
        /// BackgroundWorker raises this after DoWork finishes, including when DoWork threw, so the
        /// busy state is cleared in that case too.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsBusy = false;
        }
        #endregion
    }
}
