/*
 * Drives the editing of a new or existing measurement point: name, measured value, location, meter
 * number, main meter flag, comments, and the device type, model and radio number. For an existing
 * point the measured value is fixed, except that cold water volume and heat energy consumption can
 * be swapped, and device fields are disabled. For a new point any measured value may be chosen,
 * and changing it clears the device fields and limits device types to those registered for that
 * value. Setters validate as they go and cascade through change handlers. AcceptChange validates,
 * checks the type and radio number pair through an optional callback, then copies the fields into
 * a MeasurementPointNew.
 */
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    internal class MeasurementPointEditViewModel : ValidateViewModelBase
    {
        private readonly IMeasurementPoint _measurementPoint;
        private readonly Func<AT.Models.Devices.Types, uint, bool> _validationUniquenessDevice;

        #region Properties
        #region Name
        /// <summary>
        /// Becomes true once a name different from the current one is set. While it is false, a new
        /// point's name follows its radio number.
        /// </summary>
        private bool _nameIsEdited = false;
        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                // Null and empty are treated as equal, so setting an empty name over a null one
                // does not count as an edit.
                if ((_name ?? "") != (value ?? "")) {
                    _nameIsEdited = true;
                }
                _name = value;
                OnNameVallidate();
                RaisePropertyChanged(nameof(Name));
            }
        }

        private void OnNameVallidate()
        {
            RemoveError(nameof(Name));
            if (string.IsNullOrEmpty(_name)) {
                AddError(nameof(Name), LanguageManager.String("MessageNullValueValidation"));
            }
            else if (_name.Length > 200) {
                AddError(nameof(Name), LanguageManager.String("NameLengthMustBeLess200"));
            }
        }
        #endregion
        #region MeasuredValue
        private MeasuredValue? _measuredValue;

        public MeasuredValue? MeasuredValue
        {
            get => _measuredValue;
            set
            {
                // A change counts only if the value really differs and is not a swap between cold
                // water volume and heat energy consumption. Such a swap keeps the chosen device
                // type, model and radio number. For example, ColdWaterVolume to
                // HeatEnergyConsumption gives false, and null to ColdWaterVolume gives true.
                bool isChange = _measuredValue != value && !((_measuredValue == AT.Models.Devices.MeasuredValue.ColdWaterVolume || _measuredValue == AT.Models.Devices.MeasuredValue.HeatEnergyConsumption) && (value == AT.Models.Devices.MeasuredValue.ColdWaterVolume || value == AT.Models.Devices.MeasuredValue.HeatEnergyConsumption));
                _measuredValue = value;
                RemoveError(nameof(MeasuredValue));
                if (!_measuredValue.HasValue) {
                    AddError(nameof(MeasuredValue), LanguageManager.String("MessageNullValueValidation"));
                }
                RaisePropertyChanged(nameof(MeasuredValue));
                if (isChange) {
                    OnMeasuredValueChange();
                }

            }
        }
        private void OnMeasuredValueChange()
        {
            // Raised for every point, since IsDeviceEnabled depends on the measured value.
            RaisePropertyChanged(nameof(IsDeviceEnabled));
            if (!IsNew) {
                return;
            }

            if (!MeasuredValue.HasValue) {
                return;
            }
            // Device fields are reset through their backing fields, so their setters add no
            // required-value errors and do not cascade into DeviceTypeChange or the name update.
            _deviceType = null;
            RemoveError(nameof(DeviceType));
            RaisePropertyChanged(nameof(DeviceType));

            _radioNumber = null;
            RemoveError(nameof(RadioNumber));
            RaisePropertyChanged(nameof(RadioNumber));


            // Limits the offered device types to those registered for the new measured value, with
            // repeated keys dropped.
            DeviceTypes = Helper.DeviceTypeMeasuredValue.Where(e => e.Value == MeasuredValue.Value).Select(s => s.Key).Distinct().ToArray();
            _deviceModel = null;
            RemoveError(nameof(DeviceModel));
            RaisePropertyChanged(nameof(DeviceModel));

            _deviceModels = null;
            RaisePropertyChanged(nameof(DeviceModels));
        }


        public MeasuredValue[] MeasuredsValue { get; private set; }

        #endregion
        #region Location
        private LocationTypes? _location;

        public LocationTypes? Location
        {
            get => _location;
            set
            {
                _location = value;
                RemoveError(nameof(Location));
                if (!_location.HasValue) {
                    AddError(nameof(Location), LanguageManager.String("MessageNullValueValidation"));
                }
                RaisePropertyChanged(nameof(Location));
            }
        }

        public LocationTypes[] LocationsType { get; private set; }

        #endregion
        #region MainMeter { get; set; }

        public bool MainMeter { get; set; }

        #endregion
        #region Comments itd.
        public string Comments { get; set; }
        #endregion
        #region MeterValue
        private string _meterNumber;

        public string MeterNumber
        {
            get => _meterNumber;
            set
            {
                _meterNumber = value;
                OnMeterNumberValidate();
                RaisePropertyChanged(nameof(MeterNumber));
            }
        }

        private void OnMeterNumberValidate()
        {
            RemoveError(nameof(MeterNumber));

            // A null meter number is allowed, and only values over 100 characters get an error.
            if (_meterNumber != null && _meterNumber.Length > 100) {
                AddError(nameof(MeterNumber), LanguageManager.String("NameLengthMustBeLess200"));
            }
        }

        #endregion
        #region DeviceType
        private AT.Models.Devices.Types? _deviceType;
        private AT.Models.Devices.Types[] _deviceTypes;
        private Enum _deviceModel;
        private Dictionary<Enum, string> _deviceModels;
        private uint? _radioNumber;

        public AT.Models.Devices.Types? DeviceType
        {
            get => _deviceType;
            set
            {
                // Compared before assignment, so the model list is rebuilt only on a real type
                // change.
                bool isChange = _deviceType != value;
                _deviceType = value;
                RemoveError(nameof(DeviceType));
                if (!_deviceType.HasValue) {
                    AddError(nameof(DeviceType), LanguageManager.String("MessageNullValueValidation"));
                }
                RaisePropertyChanged(nameof(DeviceType));


                if (isChange) {
                    DeviceTypeChange();
                }
            }
        }

        private void DeviceTypeChange()
        {
            // Unknown is handled like no type, so no model list is offered.
            if (DeviceType.HasValue && DeviceType != AT.Models.Devices.Types.Unknown) {

                DeviceModels = DeviceType.Value.GetDeviceModelEnum().OfType<Enum>().ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString(), false));
                DeviceModel = DeviceModels.Keys.FirstOrDefault();

            }
            else {
                DeviceModels = null;
                DeviceModel = null;

            }
            // Once the type is changed, a radio number error is cleared, such as the duplicate
            // error set by AcceptChange.
            if (RadioNumber.HasValue) {
                RemoveError(nameof(RadioNumber));
                RaisePropertyChanged(nameof(RadioNumber));
            }

        }

        public AT.Models.Devices.Types[] DeviceTypes
        {
            get => _deviceTypes;
            private set
            {
                _deviceTypes = value;
                RaisePropertyChanged(nameof(DeviceTypes));
            }
        }

        public Enum DeviceModel
        {
            get => _deviceModel;
            set
            {
                // Enum is a reference type, so this compares the boxed references. Errors and
                // notifications are updated only when they differ.
                bool isChange = _deviceModel != value;
                _deviceModel = value;
                if (isChange) {
                    RemoveError(nameof(DeviceModel));
                    if (_deviceModel == null) {
                        AddError(nameof(DeviceModel), LanguageManager.String("MessageNullValueValidation"));
                    }
                    RaisePropertyChanged(nameof(DeviceModel));
                }

            }
        }

        public Dictionary<Enum, string> DeviceModels
        {
            get => _deviceModels;
            private set
            {
                _deviceModels = value;
                RaisePropertyChanged(nameof(DeviceModels));
            }
        }

        public uint? RadioNumber
        {
            get => _radioNumber;
            set
            {
                _radioNumber = value;
                RemoveError(nameof(RadioNumber));
                if (!_radioNumber.HasValue) {
                    AddError(nameof(RadioNumber), LanguageManager.String("MessageNullValueValidation"));
                }
                // Runs after the value is stored and may rewrite Name.
                OnRadioNumberChange();
                RaisePropertyChanged(nameof(RadioNumber));
            }
        }

        private void OnRadioNumberChange()
        {
            // For a new point whose name has not been edited, the name mirrors the radio number in
            // invariant culture: 4711 gives "4711", and null clears it. The Name setter sets
            // _nameIsEdited when the text changes, so the flag is reset right after.
            if (IsNew && !_nameIsEdited) {
                Name = RadioNumber.HasValue ? RadioNumber.Value.ToString(CultureInfo.InvariantCulture) : null;
                _nameIsEdited = false;
            }
            if (RadioNumber.HasValue) {

                // Clears a duplicate error on the type once the radio number is edited and a type
                // is set.
                if (DeviceType.HasValue) {
                    RemoveError(nameof(DeviceType));
                    RaisePropertyChanged(nameof(DeviceType));
                }
            }
        }

        public uint MaxRadioNumber => uint.MaxValue;

        #endregion

        public bool IsNew { get; private set; }

        /// <summary>
        /// Device fields are editable only on new points with a measured value other than the unset 0.
        /// </summary>
        public bool IsDeviceEnabled => IsNew && MeasuredValue.HasValue && MeasuredValue != (AT.Models.Devices.MeasuredValue)0;

        #endregion

        /// <summary>
        /// isNew chooses between two modes. Creating a point offers every measured value and loads
        /// none of the point's fields. Editing copies the fields from the point.
        /// </summary>
        public MeasurementPointEditViewModel(IMeasurementPoint measurementPoint, Func<AT.Models.Devices.Types, uint, bool> validationUniquenessDevice, bool isNew = false)
        {
            EnableTrackError = true;
            if (measurementPoint == null) {
                throw new ArgumentNullException(nameof(measurementPoint));
            }
            _measurementPoint = measurementPoint;
            _validationUniquenessDevice = validationUniquenessDevice;
            if (isNew) {
                MeasuredsValue = Enum.GetValues(typeof(MeasuredValue)).Cast<MeasuredValue>().ToArray();
            }
            else {
                switch (_measurementPoint.MeasuredValue) {
                    case AT.Models.Devices.MeasuredValue.ColdWaterVolume:
                    case AT.Models.Devices.MeasuredValue.HeatEnergyConsumption:
                        // Existing cold water and heat energy points may be switched between these
                        // two values only, and any other value is fixed.
                        MeasuredsValue = new[] { AT.Models.Devices.MeasuredValue.ColdWaterVolume, AT.Models.Devices.MeasuredValue.HeatEnergyConsumption };
                        break;
                    default:
                        MeasuredsValue = new[] { _measurementPoint.MeasuredValue };
                        break;
                }
            }

            LocationsType = Enum.GetValues(typeof(LocationTypes)).Cast<LocationTypes>().ToArray();
            DeviceTypes = Enum.GetValues(typeof(AT.Models.Devices.Types)).Cast<AT.Models.Devices.Types>().ToArray();

            // IsNew must be set before MeasuredValue below, since OnMeasuredValueChange returns
            // early for points that are not new.
            IsNew = isNew;
            RaisePropertyChanged(nameof(IsNew));
            RaisePropertyChanged(nameof(IsDeviceEnabled));
            if (!isNew) {
                // Written to backing fields, so validation and the name-from-radio-number update
                // do not run while loading.
                _name = _measurementPoint.Name;
                _meterNumber = _measurementPoint.MeterNumber;
                _radioNumber = _measurementPoint.RadioNumber;
                Comments = _measurementPoint.Comments;
                MainMeter = _measurementPoint.MainMeter;
            }
            // The unset 0 is shown as an empty, required field.
            MeasuredValue = _measurementPoint.MeasuredValue != (AT.Models.Devices.MeasuredValue)0 ? _measurementPoint.MeasuredValue : default(MeasuredValue?);
            Location = _measurementPoint.Location;
            // Unknown is loaded as no type, which the setter records as a missing value. For a
            // known type the setter runs DeviceTypeChange and picks the first model, so the stored
            // model is assigned on the next line to replace it.
            DeviceType = _measurementPoint.Type != AT.Models.Devices.Types.Unknown ? _measurementPoint.Type : default(AT.Models.Devices.Types?);
            DeviceModel = _measurementPoint.Model;

            EnableTrackError = false;
        }

        /// <summary>
        /// Returns false when validation fails or the type and radio number pair is reported as a
        /// duplicate. Otherwise it copies the fields and returns true.
        /// </summary>
        public bool AcceptChange()
        {
            if (!Validate()) {
                return false;
            }
            if (_measurementPoint == null) {
                return false;
            }

            // The check runs on every accept, even when type and radio number are unchanged.
            // DeviceType and RadioNumber are read with .Value, so both must hold values once
            // validation has passed.
            if (_validationUniquenessDevice != null) {
                if (!_validationUniquenessDevice.Invoke(DeviceType.Value, RadioNumber.Value)) {
                    AddError(nameof(RadioNumber), LanguageManager.String("MessageValidationDeviceAlreadyExist"));
                    AddError(nameof(DeviceType), LanguageManager.String("MessageValidationDeviceAlreadyExist"));
                    RaisePropertyChanged(nameof(RadioNumber));
                    RaisePropertyChanged(nameof(DeviceType));
                    return false;
                }
            }

            // Only a MeasurementPointNew receives the values. Other point classes are left
            // unchanged, and true is still returned.
            if (_measurementPoint is Controls.AddressStructure.AddressStructureBase.Models.MeasurementPointNew measurement) {
                measurement.Name = Name;
                measurement.MeasuredValue = MeasuredValue.Value;
                measurement.Location = Location.Value;
                measurement.MeterNumber = MeterNumber;
                measurement.Type = DeviceType.Value;
                measurement.RadioNumber = RadioNumber.Value;
                measurement.Comments = Comments;
                measurement.MainMeter = MainMeter;

                // A null model leaves the stored model in place.
                if (DeviceModel != null) {
                    measurement.Model = DeviceModel;
                }
            }
            return true;
        }
    }

}
