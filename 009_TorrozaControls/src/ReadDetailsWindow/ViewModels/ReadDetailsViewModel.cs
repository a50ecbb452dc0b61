/*
 * Backs a details window for one meter read. The constructor stores the read and the model set,
 * picks which panel to show from the read's runtime view type, and builds the list of alarm names.
 * The text properties pass through the read's values and give empty strings when no read is set,
 * while ReadTypeName, Group and MeasuredDate give null instead. Diagnostic reads also load
 * labelled parameter values from the model set into AdditionalData. PanelType, AlarmReads and
 * AdditionalData raise change notifications, while Read and the properties that pass through its
 * values do not.
 */
using AT.Models.Events;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Database;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Models.Reads;
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using AT.Models.Parameters;

namespace Torroza.Controls.ReadDetailsWindow.ViewModels
{
    public class ReadDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// Model set used to look up the stored read, its alarms and its diagnostic data; it is
        /// assigned only in the constructor.
        /// </summary>
        private Model _currentModelSet;
        private IViewRead _read;
        /// <summary>
        /// Setting Read raises no change notification, either for itself or for the properties that
        /// pass through its values.
        /// </summary>
        public IViewRead Read
        {
            get { return _read; }
            set { _read = value; }
        }

        public string MeasurementPointName
        {
            get
            {
                if (_read != null)
                    return _read.MeasurementPointName;
                return string.Empty;
            }
        }

        public string Building
        {
            get
            {
                if (_read != null)
                    return _read.Building;
                return string.Empty;
            }
        }

        public string Staircase
        {
            get
            {
                if (_read != null)
                    return _read.Staircase;
                return string.Empty;
            }
        }

        public string Local
        {
            get
            {
                if (_read != null)
                    return _read.Local;
                return string.Empty;
            }
        }

        public string Owner
        {
            get
            {
                if (_read != null)
                    return _read.Owner;
                return string.Empty;
            }
        }

        public string Location
        {
            get
            {
                if (_read != null)
                    return _read.Location;
                return string.Empty;
            }
        }

        public string Note
        {
            get
            {
                if (_read != null)
                    return _read.Note;
                return string.Empty;
            }
        }

        public string MeasuredValueName
        {
            get
            {
                if (_read != null)
                    return _read.MeasuredValueName;
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the string properties above, this property and the next two return null rather
        /// than an empty string when no read is set.
        /// </summary>
        public string ReadTypeName
        {
            get
            {
                if (Read != null)
                    return Read.ReadTypeName;
                return null;
            }
        }

        public string Group
        {
            get
            {
                if (Read != null)
                    return Read.Group;
                return null;
            }
        }

        public System.DateTime? MeasuredDate
        {
            get
            {
                if (Read != null)
                    return Read.MeasuredDate;
                return null;
            }
        }
        private PanelType _panelType;
        public PanelType PanelType
        {
            get { return _panelType; }
            set
            {
                _panelType = value;
                RaisePropertyChanged(nameof(PanelType));
            }
        }

        private List<string> _alarmReads;
        public List<string> AlarmReads
        {
            get { return _alarmReads; }
            set
            {
                _alarmReads = value;
                RaisePropertyChanged(nameof(AlarmReads));
            }
        }

        private List<KeyValuePair<string, string>> _additionalData;
        public List<KeyValuePair<string, string>> AdditionalData
        {
            get { return _additionalData; }
            set
            {
                _additionalData = value;
                RaisePropertyChanged(nameof(AdditionalData));
            }
        }

        /// <summary>
        /// The model set is stored first and Read is assigned before RecognizeRead runs, because
        /// LoadAdditionalData uses both.
        /// </summary>
        public ReadDetailsViewModel(IViewRead read, Model currentModelSet)
        {
            _currentModelSet = currentModelSet;
            Read = read;
            RecognizeRead(read);
            GemerateAlarmReads(read);
        }
        /// <summary>
        /// Looks up the stored read for read.Read and keeps only the alarms whose AlarmType_Id is
        /// among the alarm types enabled in settings. When the read, read.Read or the lookup is
        /// null, AlarmReads is left unchanged.
        /// </summary>
        private void GemerateAlarmReads(IViewRead read)
        {
            var newAlarms = new List<string>();
            if (read != null && read.Read != null)
            {
                var repRead = _currentModelSet.FindRead(read.Read);
                if (repRead != null)
                {
                    var availableTypes = SettingsManager.Current.AvailableAlarms.Select(s => (int)s).ToList();

                    // The join works as a filter and keeps the order of AlarmRead. An alarm yields
                    // one entry per matching available type, so a type repeated in settings
                    // repeats its name. For example, alarms with ids 3 and 7 and available types
                    // {3} give a single name, the one for type 3.
                    repRead.AlarmRead
                    .Join(availableTypes,
                    x => x.AlarmType_Id,
                    y => y,
                    (x, y) => x)
                    .ToList()
                    .ForEach(alarm =>
                    {
                        newAlarms.Add(LanguageManager.Current.GetString((AT.Models.Events.Types)alarm.AlarmType_Id, false));
                    });
                    AlarmReads = newAlarms;
                }
            }
        }

        /// <summary>
        /// Compares the exact runtime type, so a subclass of a listed view type matches none of the
        /// checks and reaches the ArgumentException. Only diagnostic reads load additional data.
        /// </summary>
        private void RecognizeRead(IViewRead read)
        {
            var type = read.GetType();
            if (type == typeof(ViewWaterMeterRead))
            {
                PanelType = PanelType.WatermeterPanel;
                return;
            }
            if (type == typeof(ViewHeatMeterRead))
            {
                PanelType = PanelType.HeatmeterPanel;
                return;
            }
            if (type == typeof(ViewHeatDivisorRead))
            {
                PanelType = PanelType.HeatdivisorsPanel;
                return;
            }
            if (type == typeof(ViewGasMeterRead))
            {
                PanelType = PanelType.GasmeterPanel;
                return;
            }
            if (type == typeof(ViewAlarmRead))
            {
                PanelType = PanelType.AlarmsPanel;
                return;
            }
            if (type == typeof(ViewDiagnosticRead))
            {
                PanelType = PanelType.DiagnosticsPanel;
                LoadAdditionalData();
                return;
            }
            throw new ArgumentException("Nierozpoznany typ argumentu");
        }

        /// <summary>
        /// Fills the backing field directly and raises a single change notification at the end,
        /// rather than assigning through the property setter.
        /// </summary>
        private void LoadAdditionalData()
        {
            if (Read == null)
                return;
            var viewData = _currentModelSet.GetViewDiagnosticAdditionalData(Read.Id, AdditionalDiagnosticParameters.Collection).ToArray();

            _additionalData = new List<KeyValuePair<string, string>>();

            foreach (var d in viewData)
            {
                var paramName = LanguageManager.Current.GetString(((AT.Models.Parameters.Types)d.ParameterType_Id).ToString(), false);
                // A missing unit id or SI prefix id gives an empty string, so that part adds
                // nothing to the label.
                var unitName = d.Unit_Id == null ? string.Empty : LanguageManager.Current.GetString(((Units)d.Unit_Id.Value).ToString(), false);
                var siPrefix = d.SiPrefix_Id == null ? string.Empty : LanguageManager.Current.GetString(((SiPrefixes)d.SiPrefix_Id.Value).ToString(), false);
                // A bracketed suffix is added when either part is non-empty. If the prefix
                // resolves to "k" and the unit to "W", the name "Power" becomes "Power [kW]". With
                // only the unit present it becomes "Power [W]".
                if (!string.IsNullOrEmpty(unitName) || !string.IsNullOrEmpty(siPrefix))
                {
                    paramName = $"{paramName} [{siPrefix}{unitName}]";
                }

                _additionalData.Add(new KeyValuePair<string, string>(paramName, d.Value));
            }
            RaisePropertyChanged(nameof(AdditionalData));
        }
    }
}
