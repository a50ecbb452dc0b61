/*
 * Builds a checklist of every alarm type for a settings panel, loading the check states and the
 * diagnostic flag from SettingsManager.Current and writing both back in Save. Each enum value
 * becomes one item labelled with its localized name, and items can be edited only while diagnostic
 * mode is on. Turning diagnostic mode off, or opening with no saved selection, resets the checks
 * to "every type except those in DiagnosticAlarms".
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AT.Models.Events;

using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;

using Types = AT.Models.Events.Types;

namespace Torroza.Controls.SettingsPanel.ViewModels
{
    public class AlarmsSelectedViewModel : Mvvm.ViewModelBase
    {
        private bool _isDiagnosticMode;
        public bool IsDiagnosticMode
        {
            get { return _isDiagnosticMode; }
            set
            {
                // Only a real change raises the notification and reapplies the diagnostic rules,
                // so assigning the current value does nothing.
                if (_isDiagnosticMode != value)
                {
                    _isDiagnosticMode = value;
                    RaisePropertyChanged(nameof(IsDiagnosticMode));
                    OnIsDiagnosticModeChange();
                }
            }
        }

        public CheckListItem<Types>[] AlarmsCollections { get; private set; }

        public AlarmsSelectedViewModel() : base()
        {
            // Assigned to the field, not the property, so no notification or reset runs while the
            // items are still being built.
            _isDiagnosticMode = SettingsManager.Current.DiagnosticMode2;
            var data = new List<CheckListItem<Types>>();
            var selectedtypes = SettingsManager.Current.AvailableAlarms;
            foreach (Types alarmType in Enum.GetValues(typeof(Types)))
            {
                data.Add(new CheckListItem<Types>(LanguageManager.Current.GetString(alarmType, false))
                {
                    Id = alarmType,
                    IsEnabled = IsDiagnosticMode,
                    Checked = selectedtypes != null && selectedtypes.Contains(alarmType),
                    Tag = alarmType
                });
            }
            // Sorted by the localized label, so the order follows the current language rather than
            // the enum order.
            AlarmsCollections = data.OrderBy(ob => ob.Name).ToArray();
            // With no saved selection the defaults apply: with diagnostic mode off every type
            // except the diagnostic ones is checked; with it on, the items stay unchecked but
            // editable.
            if (selectedtypes == null || !selectedtypes.Any())
            {
                OnIsDiagnosticModeChange();
            }
        }

        private void OnIsDiagnosticModeChange()
        {
            if (AlarmsCollections == null)
            {
                return;
            }
            if (!IsDiagnosticMode)
            {
                // Manual choices are discarded here. Example: types A, B, C with DiagnosticAlarms
                // = {B} gives A and C checked and B unchecked.
                AlarmsCollections.ToList().ForEach(e => e.Checked = !SettingsManager.Current.DiagnosticAlarms.Contains(e.Tag));
            }
            AlarmsCollections.ToList().ForEach(e => e.IsEnabled = IsDiagnosticMode);
        }

        public void Save()
        {
            // Only checked types are stored. An empty array is treated like a missing selection
            // the next time the panel is built.
            SettingsManager.Current.AvailableAlarms = AlarmsCollections.Where(e => e.Checked).Select(s => s.Tag).ToArray();
            SettingsManager.Current.DiagnosticMode2 = IsDiagnosticMode;
            SettingsManager.Current.Save();
        }
    }
}
