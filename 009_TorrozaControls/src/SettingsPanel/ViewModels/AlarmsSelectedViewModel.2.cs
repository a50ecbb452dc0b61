/*
 * Builds a checkable list for choosing which alarms are displayed. It holds one item for each
 * value of AT.Models.Events.Types, sorted by Name. Items start checked from the saved
 * AvailableAlarms and can be edited only in diagnostic mode. When diagnostic mode is turned off,
 * or when no selection has been saved, every type is checked except those in DiagnosticAlarms.
 * Save writes the checked types and the mode back to SettingsManager and persists them.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Controls.SettingsPanel.ViewModels
{
    using Assets.Languages;
    using Assets.Settings;
    using Classes;
    using Torroza.Controls.Mvvm;

    /// <summary>
    /// ViewModel widoku dla wyświetlania alarmów
    /// </summary>
    public class AlarmsSelectedViewModel : ViewModelBase
    {
        #region private fields
        private bool _isDiagnosticMode;
        #endregion

        #region properties
        public bool IsDiagnosticMode
        {
            get { return _isDiagnosticMode; }
            set
            {
                // Skipping unchanged values keeps a binding that writes back the same value from
                // triggering the check reset.
                if (_isDiagnosticMode != value)
                {
                    _isDiagnosticMode = value;
                    RaisePropertyChanged("IsDiagnosticMode");
                    this.OnIsDiagnosticModeChange();
                }
            }
        }

        public CheckListItem<AT.Models.Events.Types>[] AlarmsCollections { get; private set; }

        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmsSelectedViewModel"/> class.
        /// </summary>
        public AlarmsSelectedViewModel()
        {
            // Assigning the field rather than the property avoids raising the change notification
            // and the reset during construction.
            this._isDiagnosticMode = SettingsManager.Current.DiagnosticMode2;

            var alarmsCollections = new List<CheckListItem<AT.Models.Events.Types>>();
            var alarmsToDisplay = SettingsManager.Current.AvailableAlarms;
            foreach (AT.Models.Events.Types type in System.Enum.GetValues(typeof(AT.Models.Events.Types)))
            {
                alarmsCollections.Add(new CheckListItem<AT.Models.Events.Types>(LanguageManager.Current.GetString(type))
                {
                    Id = type,
                    IsEnabled = this.IsDiagnosticMode,
                    Checked = alarmsToDisplay != null && alarmsToDisplay.Contains(type),
                    Tag = type
                });
            }

            this.AlarmsCollections = alarmsCollections.OrderBy(ob => ob.Name).ToArray();

            // When no selection is saved, defaults are applied. For example, outside diagnostic
            // mode with two types in DiagnosticAlarms, every other type becomes checked.
            if (alarmsToDisplay == null || !alarmsToDisplay.Any())
            {
                this.OnIsDiagnosticModeChange();
            }
        }
        #endregion

        private void OnIsDiagnosticModeChange()
        {
            // Guards calls made before AlarmsCollections has been assigned.
            if (this.AlarmsCollections == null)
            {
                return;
            }

            if (this.IsDiagnosticMode == false)
            {
                // Outside diagnostic mode, items are re-checked so that only types absent from
                // DiagnosticAlarms stay checked.
                this.AlarmsCollections.ToList().ForEach(e => e.Checked = !SettingsManager.Current.DiagnosticAlarms.Contains(e.Tag));

            }
            this.AlarmsCollections.ToList().ForEach(e => e.IsEnabled = this.IsDiagnosticMode);
        }

        public void Save()
        {
            // Only checked types are stored, in the list's sorted order.
            SettingsManager.Current.AvailableAlarms = this.AlarmsCollections.Where(e => e.Checked == true).Select(s => s.Tag).ToArray();
            SettingsManager.Current.DiagnosticMode2 = this.IsDiagnosticMode;
            SettingsManager.Current.Save();
        }
    }
}
