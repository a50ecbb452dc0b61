/*
 * Lets the user generate or clear standing water meter alarms in the local database without
 * blocking the UI. Each lazily created command first asks for confirmation. On OK it sets IsBusy,
 * then starts a BackgroundWorker whose DoWork calls the database model. The completed handler,
 * shared by both actions, resets IsBusy. Generation runs only when the stored alarm settings
 * enable it, and exceptions from the generation call are caught inside DoWork.
 */
using System;
using System.Windows;
using System.ComponentModel;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using Torroza.Assets.Settings;
using Torroza.Controls.SettingsPanel.Views;


namespace Torroza.Controls.SettingsPanel.ViewModels
{
    public class AlarmsGenerateViewModel : ValidateViewModelBase
    {
        #region Fields

        /// <summary>
        /// Backs IsBusy. It is true from the moment a confirmed action starts until that action's
        /// worker completes.
        /// </summary>
        private bool _isBusy;
        private Model _dbModel;
        private RelayCommand _cleanAlarmsCommand;
        private RelayCommand _generateAlarmsCommand;

        #endregion

        #region Properties

        public bool IsBusy
        {
            get { return _isBusy; }
            // Raises the change notification on every assignment, even when the value is
            // unchanged, because the window's busy indicator is bound to this property.
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        #endregion

        #region CTOR

        public AlarmsGenerateViewModel(Model dbModel)
        {
            _dbModel = dbModel;
        }

        #endregion
        #region Commands

        /// <summary>
        /// Each command is built on first access and then reused, so every binding gets the same
        /// instance. It has no can-execute predicate, so it stays enabled while work is running.
        /// </summary>
        public RelayCommand CleanAlarmsCommand => _cleanAlarmsCommand ?? (_cleanAlarmsCommand = new RelayCommand(CleanAlarms));

        public RelayCommand GenerateAlarmsCommand => _generateAlarmsCommand ?? (_generateAlarmsCommand = new RelayCommand(GenerateAlarms));

        #region Methods

        private void GenerateAlarms()
        {
            // The dialog defaults to Cancel and is owned by the main window. Only an explicit OK
            // starts the background work.
            if (MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ContinuationQuestion"),
                                 $"{LanguageManager.String("GenerateAlarms")}",
                                 MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                // Set before the worker starts so the busy indicator appears at once;
                // bw_RunWorkerCompleted clears it.
                IsBusy = true;
                BackgroundWorker bw = new BackgroundWorker();
                bw.RunWorkerCompleted += bw_RunWorkerCompleted;
                bw.DoWork += bwGenerateAlarms_DoWork;
                bw.RunWorkerAsync();
            }
        }

        private void CleanAlarms()
        {
            if (MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("DeleteQuestion") + "?",
                    $"{LanguageManager.String("CleanAlarms")}",
                    MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                IsBusy = true;
                BackgroundWorker bw = new BackgroundWorker();
                bw.RunWorkerCompleted += bw_RunWorkerCompleted;
                bw.DoWork += bwCleanAlarms_DoWork;
                bw.RunWorkerAsync();
            }
        }

        #endregion
        #region EventsHandlers

        private void bwGenerateAlarms_DoWork(object sender, DoWorkEventArgs e)
        {
            // The settings object is read here to check the flag and read again to pass it to the
            // model.
            if (SettingsManager.GetAlarmsStandingWaterMetersSettings().IsGenerateAlarm)
            {
                try
                {
                    _dbModel.GenerateStandingWaterMetersAlarms(SettingsManager.GetAlarmsStandingWaterMetersSettings());
                }
                catch (Exception)
                {
                }
            }
            else
            {
                MessageBox.Show("Brak konfiguracji alarmu");
            }
        }

        private void bwCleanAlarms_DoWork(object sender, DoWorkEventArgs e)
        {
            // There is no try/catch here. An exception from this call ends up in the completed
            // event's Error property, and IsBusy is still reset.
            _dbModel.ClearStandingWaterMetersAlarms();
        }

        /// <summary>
        /// Runs for both generate and clean workers. Because each worker is started from the UI
        /// thread, this handler runs back on that thread.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsBusy = false;
        }

        #endregion

        #endregion
    }
}
