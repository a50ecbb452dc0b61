using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Assets.Settings.Models;
using Torroza.Controls.Mvvm;

namespace Torroza.Controls.SettingsPanel.ViewModels
{
    /// <summary>
    /// Edits go straight into the settings object passed to the constructor, so the caller's
    /// instance changes even when Save is never called or is refused.
    /// </summary>
    public class AlarmsSettingsWindowViewModel : ValidateViewModelBase
    {
        private readonly AlarmsStandingWaterMetersSettings _alarmsStandingWaterMetersSettings;

        public bool IsGenerateAlarm
        {
            get { return _alarmsStandingWaterMetersSettings.IsGenerateAlarm; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsGenerateAlarm = value;
                RaisePropertyChanged(nameof(IsGenerateAlarm));
                // The error is keyed by the settings type name rather than by a property. Toggling
                // any read type or the alarm flag clears the "select at least one" error.
                RemoveError(nameof(AlarmsStandingWaterMetersSettings));
            }
        }

        public bool IsInstantRead
        {
            get { return _alarmsStandingWaterMetersSettings.IsInstantRead; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsInstantRead = value;
                RaisePropertyChanged(nameof(IsInstantRead));
                RemoveError(nameof(AlarmsStandingWaterMetersSettings));
            }
        }

        public bool IsLoggedRead
        {
            get { return _alarmsStandingWaterMetersSettings.IsLoggedRead; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsLoggedRead = value;
                RaisePropertyChanged(nameof(IsLoggedRead));
                RemoveError(nameof(AlarmsStandingWaterMetersSettings));
            }
        }

        public bool IsManualInkasentRead
        {
            get { return _alarmsStandingWaterMetersSettings.IsManualInkasentRead; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsManualInkasentRead = value;
                RaisePropertyChanged(nameof(IsManualInkasentRead));
                RemoveError(nameof(AlarmsStandingWaterMetersSettings));
            }
        }

        public bool IsManualReciverRead
        {
            get { return _alarmsStandingWaterMetersSettings.IsManualReciverRead; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsManualReciverRead = value;
                RaisePropertyChanged(nameof(IsManualReciverRead));
                RemoveError(nameof(AlarmsStandingWaterMetersSettings));
            }
        }

        public int DaysStopover
        {
            get { return _alarmsStandingWaterMetersSettings.DiffDays; }
            set
            {
                _alarmsStandingWaterMetersSettings.DiffDays = value;
                RaisePropertyChanged(nameof(_alarmsStandingWaterMetersSettings.DiffDays));
            }
        }

        public decimal VolumeThreshold
        {
            get { return _alarmsStandingWaterMetersSettings.DiffVolume; }
            set
            {
                _alarmsStandingWaterMetersSettings.DiffVolume = value;
                RaisePropertyChanged(nameof(_alarmsStandingWaterMetersSettings.DiffVolume));
            }
        }

        /// <summary>
        /// Must not be null, because every property reads and writes through it.
        /// </summary>
        public AlarmsSettingsWindowViewModel(AlarmsStandingWaterMetersSettings alarmsStandingWaterMetersSettings)
        {
            _alarmsStandingWaterMetersSettings = alarmsStandingWaterMetersSettings;
        }

        public void Save()
        {
            // Alarm generation needs at least one read type; with generation off, none is
            // required. A refused save returns before anything is stored.
            if (IsGenerateAlarm && !IsInstantRead && !IsLoggedRead && !IsManualInkasentRead && !IsManualReciverRead)
            {
                AddError(nameof(AlarmsStandingWaterMetersSettings), 
                    LanguageManager.Current.GetString("SelectMinimumOneReadType", false));
                return;
            }
            // DaysStopover and VolumeThreshold are stored as entered, without range checks.
            SettingsManager.Current.SetSetting(Torroza.Assets.Settings.Types.AlarmsStandingWaterMeter, _alarmsStandingWaterMetersSettings);
        }
    }
}
