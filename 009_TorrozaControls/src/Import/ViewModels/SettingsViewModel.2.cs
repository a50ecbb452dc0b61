/*
 * Holds the options chosen before an import: the Access file path, the import type, a default
 * device type and model for each of four meter families, and how measurement point names are
 * built. The constructor fills each family's type list from Helper.DeviceTypeMeterSet and picks a
 * default type. Assigning a default type rebuilds that family's model list, and assigning a model
 * list resets that family's default model to the list's first entry. FilePath validation errors
 * are recorded through AddError and RemoveError from the base class.
 */
using System.Windows;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Linq;
using Torroza.Assets.Languages;
using System;
using Torroza.Controls.Import.Classes;
using AT.Models.Devices;
using Microsoft.Win32;
using Torroza.Controls.Mvvm;

namespace Torroza.Controls.Import.ViewModels
{
    public class SettingsViewModel : ValidateViewModelBase
    {
        public readonly Database.Local.Model Database;

        public Torroza.Import.Classes.ImportTypes ImportType { get; set; }
        public bool CheckHeaderContent { get; set; }

        public List<DeviceType> WatermeterDeviceTypes { get; set; }
        private DeviceType _defaultWatermeterDeviceType;
        /// <summary>
        /// Assigning a different instance calls OnDefaultWatermeterDeviceTypeChanged, which
        /// replaces WatermeterDeviceModels and so also the default model; assigning the same
        /// instance again does nothing. The heat, gas and heat divisor selections below follow the
        /// same chain.
        /// </summary>
        public DeviceType DefaultWatermeterDeviceType
        {
            get { return _defaultWatermeterDeviceType; }
            set
            {
                if (_defaultWatermeterDeviceType != value)
                {
                    _defaultWatermeterDeviceType = value;
                    OnDefaultWatermeterDeviceTypeChanged();
                }
            }
        }
        public List<DeviceType> HeatmeterDeviceTypes { get; set; }
        private DeviceType _defaultHeatmeterDeviceType;
        public DeviceType DefaultHeatmeterDeviceType
        {
            get { return _defaultHeatmeterDeviceType; }
            set
            {
                if (_defaultHeatmeterDeviceType != value)
                {
                    _defaultHeatmeterDeviceType = value;
                    OnDefaultHeatmeterDeviceTypeChanged();
                }
            }
        }
        public List<DeviceType> GasmeterDeviceTypes { get; set; }
        private DeviceType _defaultGasmeterDeviceType;
        public DeviceType DefaultGasmeterDeviceType
        {
            get { return _defaultGasmeterDeviceType; }
            set
            {
                if (_defaultGasmeterDeviceType != value)
                {
                    _defaultGasmeterDeviceType = value;
                    OnDefaultGasmeterDeviceTypeChanged();
                }
            }
        }
        public List<DeviceType> HeatDivisorDeviceTypes { get; set; }
        private DeviceType _defaultHeatdivisorDeviceType;
        public DeviceType DefaultHeatdivisorDeviceType
        {
            get { return _defaultHeatdivisorDeviceType; }
            set
            {
                if (_defaultHeatdivisorDeviceType != value)
                {
                    _defaultHeatdivisorDeviceType = value;
                    OnDefaultHeatdivisorDeviceTypeChanged();
                }
            }
        }

        private List<DeviceModel> _watermeterDeviceModels;
        /// <summary>
        /// A new list raises change for both the list and DefaultWatermeterDeviceModel, because
        /// that auto-property raises nothing itself. The default becomes the first model, or null
        /// for an empty list. The assigned list must not be null, since FirstOrDefault is called on
        /// it.
        /// </summary>
        public List<DeviceModel> WatermeterDeviceModels
        {
            get { return _watermeterDeviceModels; }
            set
            {
                if (_watermeterDeviceModels != value)
                {
                    _watermeterDeviceModels = value;
                    RaisePropertyChanged("WatermeterDeviceModels");
                    DefaultWatermeterDeviceModel = WatermeterDeviceModels.FirstOrDefault();
                    RaisePropertyChanged("DefaultWatermeterDeviceModel");
                }
            }
        }
        /// <summary>
        /// Reset by the WatermeterDeviceModels setter; assigning it directly raises no change
        /// notification.
        /// </summary>
        public DeviceModel DefaultWatermeterDeviceModel { get; set; }
        private List<DeviceModel> _heatmeterDeviceModels;
        public List<DeviceModel> HeatmeterDeviceModels
        {
            get { return _heatmeterDeviceModels; }
            set
            {
                if (_heatmeterDeviceModels != value)
                {
                    _heatmeterDeviceModels = value;
                    RaisePropertyChanged("HeatmeterDeviceModels");
                    DefaultHeatmeterDeviceModel = HeatmeterDeviceModels.FirstOrDefault();
                    RaisePropertyChanged("DefaultHeatmeterDeviceModel");
                }
            }
        }
        public DeviceModel DefaultHeatmeterDeviceModel { get; set; }
        private List<DeviceModel> _gasmeterDeviceModels;
        public List<DeviceModel> GasmeterDeviceModels
        {
            get { return _gasmeterDeviceModels; }
            set
            {
                if (_gasmeterDeviceModels != value)
                {
                    _gasmeterDeviceModels = value;
                    RaisePropertyChanged("GasmeterDeviceModels");
                    DefaultGasmeterDeviceModel = GasmeterDeviceModels.FirstOrDefault();
                    RaisePropertyChanged("DefaultGasmeterDeviceModel");
                }
            }
        }
        public DeviceModel DefaultGasmeterDeviceModel { get; set; }
        private List<DeviceModel> _heatDivisorDeviceModels;
        public List<DeviceModel> HeatDivisorDeviceModels
        {
            get { return _heatDivisorDeviceModels; }
            set
            {
                if (_heatDivisorDeviceModels != value)
                {
                    _heatDivisorDeviceModels = value;
                    RaisePropertyChanged("HeatDivisorDeviceModels");
                    DefaultHeatdivisorDeviceModel = HeatDivisorDeviceModels.FirstOrDefault();
                    RaisePropertyChanged("DefaultHeatdivisorDeviceModel");
                }
            }
        }
        public DeviceModel DefaultHeatdivisorDeviceModel { get; set; }

        private Dictionary<Torroza.Import.Classes.MeasurementPointNameSource, string> _measurementPointNameSources;
        /// <summary>
        /// Built on first read and then cached, so it reflects ImportType and the current language
        /// at that moment. Any import type other than RB gets RadioNumber and Note, while RB gets
        /// only RadioNumber. A later change of ImportType or language does not rebuild it.
        /// </summary>
        public IDictionary<Torroza.Import.Classes.MeasurementPointNameSource, string> MeasurementPointNameSources
        {
            get
            {
                if (_measurementPointNameSources == null)
                {
                    if (ImportType != Torroza.Import.Classes.ImportTypes.RB)
                    {
                        _measurementPointNameSources = new Dictionary<Torroza.Import.Classes.MeasurementPointNameSource, string>() {
                            { Torroza.Import.Classes.MeasurementPointNameSource.RadioNumber, LanguageManager.Current.GetString("RadioNumber") },
                            { Torroza.Import.Classes.MeasurementPointNameSource.Note, LanguageManager.Current.GetString("Note") },
                        };
                    }
                    else
                    {
                        _measurementPointNameSources = new Dictionary<Torroza.Import.Classes.MeasurementPointNameSource, string>() {
                            { Torroza.Import.Classes.MeasurementPointNameSource.RadioNumber, LanguageManager.Current.GetString("RadioNumber") },
                        };
                    }
                }
                return _measurementPointNameSources;
            }
        }
        private Torroza.Import.Classes.MeasurementPointNameSource _measurementPointNameSource;
        public Torroza.Import.Classes.MeasurementPointNameSource MeasurementPointNameSource
        {
            get { return _measurementPointNameSource; }
            set
            {
                _measurementPointNameSource = value;
                RaisePropertyChanged("MeasurementPointNameSource");
            }
        }
        private bool _getMeasurementPointNameFromRadioNumberIfNoteEmpty;
        /// <summary>
        /// Raises change on every assignment, even when the value is unchanged.
        /// </summary>
        public bool GetMeasurementPointNameFromRadioNumberIfNoteEmpty
        {
            get { return _getMeasurementPointNameFromRadioNumberIfNoteEmpty; }
            set
            {
                _getMeasurementPointNameFromRadioNumberIfNoteEmpty = value;
                RaisePropertyChanged("GetMeasurementPointNameFromRadioNumberIfNoteEmpty");
            }
        }

        private RelayCommand _browseFile;
        /// <summary>
        /// Created on first read and reused. Opens a single-select dialog limited to .mdb files.
        /// Only a confirmed choice, where ShowDialog returns true, touches FilePath, so cancelling
        /// leaves the previous path and its error state unchanged.
        /// </summary>
        public RelayCommand BrowseFile
        {
            get
            {
                return _browseFile ?? (_browseFile = new RelayCommand(() =>
                {
                    var openDialog = new OpenFileDialog();
                    openDialog.Filter = "Access file (.mdb)|*.mdb";
                    openDialog.Multiselect = false;

                    var result = openDialog.ShowDialog();

                    if (result == true)
                    {
                        // If assigning the path throws, the error is recorded against FilePath
                        // instead of escaping the command.
                        try
                        {
                            FilePath = openDialog.FileName;
                            RemoveError("FilePath");
                        }
                        catch
                        {
                            AddError("FilePath", LanguageManager.Current.GetString("ErrorFailedToAccessFile"));
                        }
                        RaisePropertyChanged("FilePath");
                    }
                }));
            }
        }

        private string _filePath;
        /// <summary>
        /// Validation rule: null adds the "select file" error, and any non-null value clears it,
        /// including an empty string. For example, constructing with a null filePath marks FilePath
        /// invalid at once, and it stays invalid until a file is browsed.
        /// </summary>
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                if (_filePath != null)
                {
                    RemoveError("FilePath");
                }
                else
                {
                    AddError("FilePath", String.Format("{0} !", LanguageManager.Current.GetString("SelectFileMigrate")));
                }
                RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// Cleanup sets this to null, so it must not be used after cleanup.
        /// </summary>
        public List<int> RecordNumbersWithErrors = new List<int>();

        /// <summary>
        /// ImportType is stored before anything reads MeasurementPointNameSources, which caches its
        /// entries on first read. Each device-type list keeps the DeviceTypeMeterSet entries whose
        /// meter set matches the family, sorted by name. Assigning the default type then builds the
        /// model list through the setters above.
        /// </summary>
        public SettingsViewModel(Database.Local.Model database, Torroza.Import.Classes.ImportTypes importType, string filePath)
            : base()
        {
            Database = database;
            ImportType = importType;
            FilePath = filePath;

            WatermeterDeviceTypes = Helper.DeviceTypeMeterSet.Where(e => e.Value == MeterSets.Water).Select(e => new DeviceType(e.Key)).OrderBy(e => e.Name).ToList();
            // Water picks the entry whose Type is Types.Watermeter rather than the first by name.
            // If none matches, the default stays null, the setter sees no change, and no model
            // list is built.
            DefaultWatermeterDeviceType = WatermeterDeviceTypes.FirstOrDefault(e => e.Type == Types.Watermeter);

            GasmeterDeviceTypes = Helper.DeviceTypeMeterSet.Where(e => e.Value == MeterSets.Gas).Select(e => new DeviceType(e.Key)).OrderBy(e => e.Name).ToList();
            // Gas, heat and heat divisor take the first type by name. An empty list gives null and
            // leaves that family's model list null.
            DefaultGasmeterDeviceType = GasmeterDeviceTypes.FirstOrDefault();

            HeatmeterDeviceTypes = Helper.DeviceTypeMeterSet.Where(e => e.Value == MeterSets.Heat).Select(e => new DeviceType(e.Key)).OrderBy(e => e.Name).ToList();
            DefaultHeatmeterDeviceType = HeatmeterDeviceTypes.FirstOrDefault();

            HeatDivisorDeviceTypes = Helper.DeviceTypeMeterSet.Where(e => e.Value == MeterSets.HeatDivisor).Select(e => new DeviceType(e.Key)).OrderBy(e => e.Name).ToList();
            DefaultHeatdivisorDeviceType = HeatDivisorDeviceTypes.FirstOrDefault();

            // RadioNumber is offered for every import type, so it is a valid starting choice
            // whatever ImportType is.
            MeasurementPointNameSource = Torroza.Import.Classes.MeasurementPointNameSource.RadioNumber;
            CheckHeaderContent = true;
        }

        /// <summary>
        /// Lists every value of the enum type that GetTypeModels returns for the selected device
        /// type, in the order Enum.GetValues gives, and wraps each one in a DeviceModel. A null
        /// selection keeps the previous model list. The three handlers below do the same for their
        /// own family.
        /// </summary>
        private void OnDefaultWatermeterDeviceTypeChanged()
        {
            if (DefaultWatermeterDeviceType != null)
            {
                WatermeterDeviceModels = Enum.GetValues(DefaultWatermeterDeviceType.Type.GetTypeModels()).OfType<Enum>().Select(e => new DeviceModel(e)).ToList();
            }
        }

        private void OnDefaultHeatmeterDeviceTypeChanged()
        {
            if (DefaultHeatmeterDeviceType != null)
            {
                HeatmeterDeviceModels = Enum.GetValues(DefaultHeatmeterDeviceType.Type.GetTypeModels()).OfType<Enum>().Select(e => new DeviceModel(e)).ToList();
            }
        }

        private void OnDefaultGasmeterDeviceTypeChanged()
        {
            if (DefaultGasmeterDeviceType != null)
            {
                GasmeterDeviceModels = Enum.GetValues(DefaultGasmeterDeviceType.Type.GetTypeModels()).OfType<Enum>().Select(e => new DeviceModel(e)).ToList();
            }
        }

        private void OnDefaultHeatdivisorDeviceTypeChanged()
        {
            if (DefaultHeatdivisorDeviceType != null)
            {
                HeatDivisorDeviceModels = Enum.GetValues(DefaultHeatdivisorDeviceType.Type.GetTypeModels()).OfType<Enum>().Select(e => new DeviceModel(e)).ToList();
            }
        }

        /// <summary>
        /// Drops the record list and the four type lists after the base cleanup; the model lists
        /// and default selections are kept.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            RecordNumbersWithErrors = null;
            WatermeterDeviceTypes = null;
            GasmeterDeviceTypes = null;
            HeatmeterDeviceTypes = null;
            HeatDivisorDeviceTypes = null;
        }
    }
}
