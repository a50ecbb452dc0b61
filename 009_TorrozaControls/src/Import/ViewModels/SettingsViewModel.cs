/*
 * Holds the settings chosen before importing from an Access .mdb file: the file path, the import
 * type, a default device type and model for each of four meter kinds, and how measurement point
 * names are sourced. The constructor fills each device-type list from Helper.DeviceTypeMeterSet
 * and picks a default type. When a default type changes, its setter rebuilds that kind's model
 * list from the enum returned by Helper.GetTypeModels. The model-list setter then selects the
 * first model and raises change notifications. FilePath and BrowseFile report a missing or
 * unreadable file through the validation errors of the base class. MeasurementPointNameSources is
 * built on first read from the ImportType at that moment and cached afterwards.
 */
using AT.Models.Devices;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Controls.Import.Classes;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using Torroza.Import.Classes;
using Microsoft.Win32;
using Torroza.Import;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace Torroza.Controls.Import.ViewModels
{
    /// <summary>
    /// View model for import from MS Access database files SettingsWindow
    /// </summary>
    public class SettingsViewModel : ValidateViewModelBase
    {
        /// <summary>
        /// Model handed in by the constructor; being readonly, it cannot be replaced once the view
        /// model exists.
        /// </summary>
        public readonly Model Database;

        /// <summary>
        /// Set import type: watermeter or heatmeter or gasmeter
        /// </summary>
        public ImportTypes ImportType { get; set; }

        /// <summary>
        /// Check if header has text CPU_CARD_ID
        /// </summary>
        public Boolean CheckHeaderContent { get; set; }

        /// <summary>
        /// Default device type
        /// </summary>
        public List<DeviceType> WatermeterDeviceTypes { get; set; }

        DeviceType _defaultWatermeterDeviceType;
        public DeviceType DefaultWatermeterDeviceType
        {
            get { return _defaultWatermeterDeviceType; }
            set
            {
                // Assigning the value already held does nothing, so the model list and its
                // selected default are only replaced when the type actually changes.
                if (_defaultWatermeterDeviceType != value)
                {
                    _defaultWatermeterDeviceType = value;
                    // Rebuilds WatermeterDeviceModels, whose setter in turn resets
                    // DefaultWatermeterDeviceModel to the first model of the new type.
                    OnDefaultWatermeterDeviceTypeChanged();
                }
            }
        }

        /// <summary>
        /// Default device type
        /// </summary>
        public List<DeviceType> HeatmeterDeviceTypes { get; set; }

        /// <summary>
        /// Default device type
        /// </summary>
        DeviceType _defaultHeatmeterDeviceType;
        public DeviceType DefaultHeatmeterDeviceType
        {
            get { return _defaultHeatmeterDeviceType; }
            set
            {
                // Same pattern as the water meter type: only a real change rebuilds
                // HeatmeterDeviceModels and resets the default heat meter model.
                if (_defaultHeatmeterDeviceType != value)
                {
                    _defaultHeatmeterDeviceType = value;
                    OnDefaultHeatmeterDeviceTypeChanged();
                }
            }
        }

        /// <summary>
        /// Default device type
        /// </summary>
        public List<DeviceType> GasmeterDeviceTypes { get; set; }

        /// <summary>
        /// Default device type
        /// </summary>
        DeviceType _defaultGasmeterDeviceType;
        public DeviceType DefaultGasmeterDeviceType
        {
            get { return _defaultGasmeterDeviceType; }
            set
            {
                // Same pattern for gas meters: a changed type rebuilds GasmeterDeviceModels and
                // its default model.
                if (_defaultGasmeterDeviceType != value)
                {
                    _defaultGasmeterDeviceType = value;
                    OnDefaultGasmeterDeviceTypeChanged();
                }
            }
        }

        /// <summary>
        /// Default device type
        /// </summary>
        public List<DeviceType> HeatDivisorDeviceTypes { get; set; }

        DeviceType _defaultHeatdivisorDeviceType;
        public DeviceType DefaultHeatdivisorDeviceType
        {
            get { return _defaultHeatdivisorDeviceType; }
            set
            {
                // Same pattern for heat cost allocators: a changed type rebuilds
                // HeatDivisorDeviceModels and its default model.
                if (_defaultHeatdivisorDeviceType != value)
                {
                    _defaultHeatdivisorDeviceType = value;
                    OnDefaultHeatdivisorDeviceTypeChanged();
                }
            }
        }

        /// <summary>
        /// Default device model
        /// </summary>
        List<DeviceModel> _watermeterDeviceModels;
        public List<DeviceModel> WatermeterDeviceModels
        {
            get { return _watermeterDeviceModels; }
            set
            {
                // The value must not be null, because FirstOrDefault below throws on a null
                // source; the change handlers pass a freshly built list.
                if (_watermeterDeviceModels != value)
                {
                    _watermeterDeviceModels = value;
                    RaisePropertyChanged("WatermeterDeviceModels");
                    // FirstOrDefault yields null for an empty list, so a type without models
                    // leaves the default model null.
                    DefaultWatermeterDeviceModel = WatermeterDeviceModels.FirstOrDefault();
                    // DefaultWatermeterDeviceModel is a plain auto-property with no notification
                    // of its own, so this raise is what refreshes its binding.
                    RaisePropertyChanged("DefaultWatermeterDeviceModel");
                }
            }
        }
        /// <summary>
        /// A user selection made here is kept until the model list is replaced, which resets it to
        /// the first model.
        /// </summary>
        public DeviceModel DefaultWatermeterDeviceModel { get; set; }


        List<DeviceModel> _heatmeterDeviceModels;
        public List<DeviceModel> HeatmeterDeviceModels
        {
            get { return _heatmeterDeviceModels; }
            set
            {
                if (_heatmeterDeviceModels != value)
                {
                    _heatmeterDeviceModels = value;
                    RaisePropertyChanged("HeatmeterDeviceModels");
                    // Picks the first heat meter model, or null if the list is empty, then raises
                    // the notification the auto-property cannot raise itself.
                    DefaultHeatmeterDeviceModel = HeatmeterDeviceModels.FirstOrDefault();
                    RaisePropertyChanged("DefaultHeatmeterDeviceModel");
                }
            }
        }
        public DeviceModel DefaultHeatmeterDeviceModel { get; set; }

        /// <summary>
        /// Default device model
        /// </summary>
        List<DeviceModel> _gasmeterDeviceModels;
        public List<DeviceModel> GasmeterDeviceModels
        {
            get { return _gasmeterDeviceModels; }
            set
            {
                if (_gasmeterDeviceModels != value)
                {
                    _gasmeterDeviceModels = value;
                    RaisePropertyChanged("GasmeterDeviceModels");
                    // Picks the first gas meter model, or null if the list is empty, then notifies
                    // for the auto-property.
                    DefaultGasmeterDeviceModel = GasmeterDeviceModels.FirstOrDefault();
                    RaisePropertyChanged("DefaultGasmeterDeviceModel");
                }
            }
        }
        public DeviceModel DefaultGasmeterDeviceModel { get; set; }

        /// <summary>
        /// Default device model
        /// </summary>
        List<DeviceModel> _heatDivisorDeviceModels;
        public List<DeviceModel> HeatDivisorDeviceModels
        {
            get { return _heatDivisorDeviceModels; }
            set
            {
                if (_heatDivisorDeviceModels != value)
                {
                    _heatDivisorDeviceModels = value;
                    RaisePropertyChanged("HeatDivisorDeviceModels");
                    // Picks the first heat cost allocator model, or null if the list is empty,
                    // then notifies for the auto-property.
                    DefaultHeatdivisorDeviceModel = HeatDivisorDeviceModels.FirstOrDefault();
                    RaisePropertyChanged("DefaultHeatdivisorDeviceModel");
                }
            }
        }
        public DeviceModel DefaultHeatdivisorDeviceModel { get; set; }


        Dictionary<MeasurementPointNameSource, string> _measurementPointNameSources;
        /// <summary>
        /// List of sources of measurement point name
        /// </summary>
        public IDictionary<MeasurementPointNameSource, string> MeasurementPointNameSources
        {
            get
            {
                // Built once and cached, so later changes to ImportType or to the UI language are
                // not reflected in the keys or display names.
                if (_measurementPointNameSources == null)
                {
                    // For example, a water meter import offers RadioNumber and Note, while a heat
                    // divisor import offers RadioNumber only.
                    if (ImportType != ImportTypes.Heatdivisor)
                    {
                        _measurementPointNameSources = new Dictionary<MeasurementPointNameSource, string>
                        {
                            { MeasurementPointNameSource.RadioNumber, LanguageManager.Current.GetString("RadioNumber") },
                            { MeasurementPointNameSource.Note, LanguageManager.Current.GetString("Note") }
                        };
                    }
                    else
                    {
                        _measurementPointNameSources = new Dictionary<MeasurementPointNameSource, string>
                        {
                            { MeasurementPointNameSource.RadioNumber, LanguageManager.Current.GetString("RadioNumber") }
                        };
                    }
                }

                return _measurementPointNameSources;
            }
        }

        /// <summary>
        /// Selected source of measurement point name
        /// </summary>
        public MeasurementPointNameSource MeasurementPointNameSource
        {
            get
            {
                return _measurementPointNameSource;
            }
            set
            {
                // Raises a notification on every assignment, even when the value is unchanged.
                _measurementPointNameSource = value;
                RaisePropertyChanged("MeasurementPointNameSource");
            }
        }
        MeasurementPointNameSource _measurementPointNameSource;

        bool _getMeasurementPointNameFromRadioNumberIfNoteEmpty;
        /// <summary>
        /// Get measurement point name from radio number if note is empty
        /// </summary>
        public bool GetMeasurementPointNameFromRadioNumberIfNoteEmpty
        {
            get { return _getMeasurementPointNameFromRadioNumberIfNoteEmpty; }
            set { _getMeasurementPointNameFromRadioNumberIfNoteEmpty = value; RaisePropertyChanged("GetMeasurementPointNameFromRadioNumberIfNoteEmpty"); }
        }

        RelayCommand _browseFile;
        public RelayCommand BrowseFile
        {
            get
            {
                // Created lazily on first read and cached, so every binding gets the same command
                // instance.
                return _browseFile ?? (_browseFile = new RelayCommand(() =>
                {                    
                    // Limits the picker to a single .mdb file.
                    OpenFileDialog openFileDialog = new OpenFileDialog() { Filter = "Access file (.mdb)|*.mdb", Multiselect = false };

                    // ShowDialog returns a nullable bool; comparing with true treats cancel and
                    // null alike, leaving FilePath untouched.
                    if (openFileDialog.ShowDialog() == true)
                    {
                        // Any exception from reading the chosen name or from the FilePath setter
                        // becomes a validation error on FilePath instead of escaping the command.
                        try
                        {
                            FilePath = openFileDialog.FileName;
                            RemoveError("FilePath");
                        }
                        catch
                        {
                            AddError("FilePath", LanguageManager.Current.GetString("ErrorFailedToAccessFile"));
                        }

                        // Raised after either branch so the view picks up the new path or the new
                        // error state.
                        RaisePropertyChanged("FilePath");
                    }
                }));
            }
        }

        /// <summary>
        /// File path
        /// </summary>
        string _filePath;
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                // Only null counts as missing; an empty string clears the error just like a real
                // path.
                if (_filePath != null)
                {
                    RemoveError("FilePath");
                }
                else
                {
                    // The localized prompt gets " !" appended, e.g. a prompt "X" is shown as "X
                    // !".
                    AddError("FilePath", LanguageManager.Current.GetString("SelectFileMigrate") + " !");
                }
                RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// Public list of record numbers; Cleanup sets it to null, so readers must not use it after
        /// cleanup.
        /// </summary>
        public List<Int32> RecordNumbersWithErrors = new List<int>();

        public SettingsViewModel(Model database, ImportTypes importType, String filePath)
        {
            Database = database;

            ImportType = importType;
            // Goes through the setter, so a null filePath records the missing-file error right
            // away.
            FilePath = filePath;

            // Takes the DeviceTypeMeterSet entries mapped to MeterSets.WaterMeter, wraps each key
            // in a DeviceType and sorts them by Name.
            WatermeterDeviceTypes = Helper.DeviceTypeMeterSet.Where(e => e.Value == MeterSets.WaterMeter).Select(e => new DeviceType(e.Key)).OrderBy(e=>e.Name).ToList();
            // Prefers the plain water meter type rather than the first by name; if it is absent
            // the default is null and no model list is built.
            DefaultWatermeterDeviceType = WatermeterDeviceTypes.FirstOrDefault(e => e.Type == AT.Models.Devices.Types.WaterMeter);
            GasmeterDeviceTypes = Helper.DeviceTypeMeterSet.Where(e => e.Value == MeterSets.GasMeter).Select(e => new DeviceType(e.Key)).OrderBy(e => e.Name).ToList();
            // The gas, heat and heat divisor defaults are simply the first type by name, or null
            // for an empty list; each non-null assignment builds that kind's model list.
            DefaultGasmeterDeviceType = GasmeterDeviceTypes.FirstOrDefault();
            HeatmeterDeviceTypes = Helper.DeviceTypeMeterSet.Where(e => e.Value == MeterSets.HeatMeter).Select(e => new DeviceType(e.Key)).OrderBy(e => e.Name).ToList();
            DefaultHeatmeterDeviceType = HeatmeterDeviceTypes.FirstOrDefault();
            HeatDivisorDeviceTypes = Helper.DeviceTypeMeterSet.Where(e => e.Value == MeterSets.HeatCostAllocator).Select(e => new DeviceType(e.Key)).OrderBy(e => e.Name).ToList();
            DefaultHeatdivisorDeviceType = HeatDivisorDeviceTypes.FirstOrDefault();
            
            // RadioNumber is the one source present in the dictionaries for all import types.
            MeasurementPointNameSource = MeasurementPointNameSource.RadioNumber;
            CheckHeaderContent = true;
        }

        
        /// <summary>
        /// Builds one DeviceModel per value of the model enum for the selected type, in the order
        /// Enum.GetValues returns them, which is by underlying value.
        /// </summary>
        void OnDefaultWatermeterDeviceTypeChanged()
        {
            // A null type leaves the previous model list and default in place; before any type is
            // set, that list is null.
            if (DefaultWatermeterDeviceType != null)
            {
                //Get all device models based on selected device type
                WatermeterDeviceModels = Enum.GetValues(Helper.GetTypeModels(DefaultWatermeterDeviceType.Type)).OfType<Enum>().Select(e => new DeviceModel(e)).ToList();
            }
        }
        void OnDefaultHeatmeterDeviceTypeChanged()
        {
            if (DefaultHeatmeterDeviceType != null)
            {
                //Get all device models based on selected device type
                HeatmeterDeviceModels = Enum.GetValues(Helper.GetTypeModels(DefaultHeatmeterDeviceType.Type)).OfType<Enum>().Select(e => new DeviceModel(e)).ToList();
            }
        }
        void OnDefaultGasmeterDeviceTypeChanged()
        {
            if (DefaultGasmeterDeviceType != null)
            {
                //Get all device models based on selected device type
                GasmeterDeviceModels = Enum.GetValues(Helper.GetTypeModels(DefaultGasmeterDeviceType.Type)).OfType<Enum>().Select(e => new DeviceModel(e)).ToList();
            }
        }
        void OnDefaultHeatdivisorDeviceTypeChanged()
        {
            if (DefaultHeatdivisorDeviceType != null)
            {
                //Get all device models based on selected device type
                HeatDivisorDeviceModels = Enum.GetValues(Helper.GetTypeModels(DefaultHeatdivisorDeviceType.Type)).OfType<Enum>().Select(e => new DeviceModel(e)).ToList();
            }
        }

        /// <summary>
        /// After cleanup the device-type lists and the error record list read as null, while model
        /// lists and selected defaults keep their values.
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
