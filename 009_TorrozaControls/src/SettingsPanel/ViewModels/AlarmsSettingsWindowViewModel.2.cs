/*
 * A view model edits the stored alarm settings for standing water meters. Every property reads and
 * writes straight through to the settings object passed to the constructor, so edits change that
 * object at once, before and without any Save. Save allows alarm generation only when at least one
 * read type is chosen. On failure it records a validation error under a single key. Otherwise it
 * hands the object to SettingsManager.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Assets.Settings.Models;

namespace Torroza.Controls.SettingsPanel.ViewModels
{
    public class AlarmsSettingsWindowViewModel : Mvvm.ValidateViewModelBase
    {
        /// <summary>
        /// A shared reference, not a copy: the caller's object holds every edit even if Save is
        /// never called or fails.
        /// </summary>
        private readonly AlarmsStandingWaterMetersSettings _alarmsStandingWaterMetersSettings;

        public bool IsGenerateAlarm
        {
            get { return _alarmsStandingWaterMetersSettings.IsGenerateAlarm; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsGenerateAlarm = value;
                RaisePropertyChanged("IsGenerateAlarm");
                // Any change to a read-type flag clears the "select at least one" error, so the
                // message disappears as soon as the user reacts; the rule is checked again only in
                // Save.
                RemoveError("AlarmsStandingWaterMetersSettings");
            }
        }

        public bool IsInstantRead
        {
            get { return _alarmsStandingWaterMetersSettings.IsInstantRead; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsInstantRead = value;
                RaisePropertyChanged("IsInstantRead");
                RemoveError("AlarmsStandingWaterMetersSettings");
            }
        }

        public bool IsLoggedRead
        {
            get { return _alarmsStandingWaterMetersSettings.IsLoggedRead; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsLoggedRead = value;
                RaisePropertyChanged("IsLoggedRead");
                RemoveError("AlarmsStandingWaterMetersSettings");
            }
        }

        public bool IsManualInkasentRead
        {
            get { return _alarmsStandingWaterMetersSettings.IsManualInkasentRead; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsManualInkasentRead = value;
                RaisePropertyChanged("IsManualInkasentRead");
                RemoveError("AlarmsStandingWaterMetersSettings");
            }
        }

        public bool IsManualReciverRead
        {
            get { return _alarmsStandingWaterMetersSettings.IsManualReciverRead; }
            set
            {
                _alarmsStandingWaterMetersSettings.IsManualReciverRead = value;
                RaisePropertyChanged("IsManualReciverRead");
                RemoveError("AlarmsStandingWaterMetersSettings");
            }
        }

        /// <summary>
        /// No range check is made here; any int, including zero or a negative number, is written
        /// through to DiffDays.
        /// </summary>
        public int DaysStopover
        {
            get { return _alarmsStandingWaterMetersSettings.DiffDays; }
            set
            {
                _alarmsStandingWaterMetersSettings.DiffDays = value;
                RaisePropertyChanged("DiffDays");
            }
        }

        /// <summary>
        /// Passed through unchecked to DiffVolume as a decimal.
        /// </summary>
        public decimal VolumeThreshold
        {
            get { return _alarmsStandingWaterMetersSettings.DiffVolume; }
            set
            {
                _alarmsStandingWaterMetersSettings.DiffVolume = value;
                RaisePropertyChanged("DiffVolume");
            }
        }

        /// <summary>
        /// The argument is not checked; if it is null, every property access throws
        /// NullReferenceException.
        /// </summary>
        public AlarmsSettingsWindowViewModel(AlarmsStandingWaterMetersSettings alarmsStandingWaterMetersSettings)
        {
            _alarmsStandingWaterMetersSettings = alarmsStandingWaterMetersSettings;
        }

        /// <summary>
        /// Save returns nothing, so callers learn of failure only through the recorded error.
        /// </summary>
        public void Save()
        {
            // Example: IsGenerateAlarm true with all four read types false adds the error and
            // saves nothing; with IsGenerateAlarm false the settings are saved whatever the read
            // flags are.
            if (IsGenerateAlarm && !IsInstantRead && !IsLoggedRead && !IsManualInkasentRead && !IsManualReciverRead)
            {
                AddError("AlarmsStandingWaterMetersSettings", LanguageManager.Current.GetString("SelectMinimumOneReadType", false));
            }
            else
            {
                // Stores the same instance the properties have been editing.
                SettingsManager.Current.SetSetting(Types.AlarmsStandingWaterMeters, _alarmsStandingWaterMetersSettings);
            }
        }
    }
}
