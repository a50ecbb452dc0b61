/*
 * Edits every field of a measurement point and copies the values back in AcceptChange: name,
 * measured value, location, meter number, device type, model, radio number, comments and
 * main-meter flag. Each setter validates its own field and chains into dependent updates. On a new
 * point, a measured-value change resets the device fields and narrows the type list, a type change
 * rebuilds the model list, and a radio number change can auto-fill the name. The constructor loads
 * the current values through these setters, with EnableTrackError switched on before loading and
 * off after. Device fields are editable only on new points, through IsDeviceEnabled.
 */
using AT.Models.Devices;
using Torroza.Models.Routes;
using System;
using System.Linq;
using Torroza.Controls.Mvvm;
using Torroza.Assets.Languages;
using System.Globalization;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models;
using System.Collections.Generic;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    /// <summary>
    /// Reprezentuje ViewModel do wyswietlania i edycji punktow pomiarowych
    /// </summary>
    /// <exception cref="System.ArgumentNullException"></exception>
    internal class MeasurementPointEditViewModel : ValidateViewModelBase
    {
        /// <summary>
        /// isNew decides which measured values are offered and whether name, numbers, comments and
        /// main-meter flag are copied from the point.
        /// </summary>
        public MeasurementPointEditViewModel(IMeasurementPoint measurementPoint, Func<Types, uint, bool> validationUniquenessDevice, bool isNew = false)
        {
            EnableTrackError = true;

            if (measurementPoint == null)
                throw new ArgumentNullException("measurementPoint");

            _measurementPoint = measurementPoint;

            _validationUniquenessDevice = validationUniquenessDevice;

            // A new point may take any measured value. An existing point may switch only between
            // Energy and Volume if it is one of them; otherwise its value is fixed.
            if (isNew)
                MeasuredsValue = Enum.GetValues(typeof(MeasuredValue)).Cast<MeasuredValue>().ToArray();
            else
            {
                var measuredValue = _measurementPoint.MeasuredValue;

                if (measuredValue == AT.Models.Devices.MeasuredValue.Energy || measuredValue == AT.Models.Devices.MeasuredValue.Volume)
                    MeasuredsValue = new[] { AT.Models.Devices.MeasuredValue.Energy, AT.Models.Devices.MeasuredValue.Volume };
                else
                    MeasuredsValue = new[] { _measurementPoint.MeasuredValue };
            }

            LocationsType = Enum.GetValues(typeof(LocationTypes)).Cast<LocationTypes>().ToArray();
            // The full type list is set here; for new points OnMeasuredValueChange later narrows
            // it.
            DeviceTypes = Enum.GetValues(typeof(Types)).Cast<Types>().ToArray();

            // IsNew must be set before the setters below run, because OnMeasuredValueChange,
            // OnRadioNumberChange and IsDeviceEnabled read it.
            IsNew = isNew;
            RaisePropertyChanged("IsNew");
            RaisePropertyChanged("IsDeviceEnabled");

            if (!isNew)
            {
                // These backing fields are assigned directly, bypassing the setters: no validation
                // errors are recorded for them yet, and the radio number does not trigger the name
                // auto-fill.
                _name = _measurementPoint.Name;
                _meterNumber = _measurementPoint.MeterNumber;
                _radioNumber = _measurementPoint.RadioNumber;
                Comments = _measurementPoint.Comments;
                MainMeter = _measurementPoint.MainMeter;
            }

            // The Null member is mapped to null, so the setter records a null-value error. Any
            // other value differs from the initial null, so OnMeasuredValueChange runs.
            MeasuredValue = _measurementPoint.MeasuredValue == AT.Models.Devices.MeasuredValue.Null ? (MeasuredValue?)null : _measurementPoint.MeasuredValue;
            Location = _measurementPoint.Location;

            // NotSet is treated as no type. The model is set after the type so that the point's
            // model replaces the default chosen by DeviceTypeChange.
            DeviceType = _measurementPoint.Type == Types.NotSet ? (Types?)null : _measurementPoint.Type;
            DeviceModel = _measurementPoint.Model;

            EnableTrackError = false;
        }

        private readonly IMeasurementPoint _measurementPoint;
        private readonly Func<Types, uint, bool> _validationUniquenessDevice;

        private bool _nameIsEdited;
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // Formatting both sides with "{0}" makes null and "" compare equal, so changing
                // null to "" does not mark the name as edited.
                if (String.Format("{0}", _name) != String.Format("{0}", value))
                    _nameIsEdited = true;

                _name = value;
                OnNameVallidate();
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// The name is required and limited to 200 characters.
        /// </summary>
        private void OnNameVallidate()
        {
            RemoveError("Name");
            if (String.IsNullOrEmpty(_name))
                AddError("Name", LanguageManager.String("MessageNullValueValidation"));
            else if (_name.Length > 200)
                AddError("Name", LanguageManager.String("NameLengthMustBeLess200"));
        }

        private MeasuredValue? _measuredValue;
        public MeasuredValue? MeasuredValue
        {
            get { return _measuredValue; }
            set
            {
                // change is false when moving between Energy and Volume, so such a switch keeps
                // the device fields. Any other different value, including to or from null, counts
                // as a change.
                var change = _measuredValue != value && !((_measuredValue == AT.Models.Devices.MeasuredValue.Energy || _measuredValue == AT.Models.Devices.MeasuredValue.Volume)
                    && (value == AT.Models.Devices.MeasuredValue.Energy || value == AT.Models.Devices.MeasuredValue.Volume));

                _measuredValue = value;
                RemoveError("MeasuredValue");
                if (_measuredValue == null)
                    AddError("MeasuredValue", LanguageManager.String("MessageNullValueValidation"));
                RaisePropertyChanged("MeasuredValue");

                if (change)
                    OnMeasuredValueChange();
            }
        }

        /// <summary>
        /// Akcja po zmianie rodzaju mierzonej wartosci
        /// </summary>
        private void OnMeasuredValueChange()
        {
            RaisePropertyChanged("IsDeviceEnabled");

            // Existing points only refresh IsDeviceEnabled; the device reset below applies to new
            // points.
            if (!IsNew)
                return;

            // Clearing the measured value leaves the device fields as they are.
            if (MeasuredValue == null)
                return;

            // The backing fields are reset directly, so no null-value errors are added and neither
            // DeviceTypeChange nor the name auto-fill runs; existing errors are removed instead.
            _deviceType = null;
            RemoveError("DeviceType");
            RaisePropertyChanged("DeviceType");

            _radioNumber = null;
            RemoveError("RadioNumber");
            RaisePropertyChanged("RadioNumber");

            // Same filter as the device-exchange list, except that Mbus_Heat is also excluded.
            DeviceTypes = Helper.DeviceTypeMeasuredValue.Where(e => e.Value == MeasuredValue.Value).Select(s => s.Key).Distinct().Where(e =>
                  !(e == Types.Mechanical_heat_meter || e == Types.Mechanical_water_cold || e == Types.Mechanical_water_warm
                   || e == Types.Heat_Cost_Allocator || e == Types.Water_Qualifire_Cable
                   || e == Types.External_Module || e == Types.Water_Qualifire_Wireless
                   || e == Types.Water || e == Types.Mbus
                   || e == Types.Mbus_House || e == Types.Mbus_Mrmm
                   || e == Types.Mbus_Heat)).ToArray();

            // The model and its list are cleared along with the type, so no model from the
            // previous type remains selectable.
            _deviceModel = null;

            RemoveError("DeviceModel");
            RaisePropertyChanged("DeviceModel");
            _deviceModels = null;
            RaisePropertyChanged("DeviceModels");
        }

        public MeasuredValue[] MeasuredsValue
        {
            get; private set;
        }


        private LocationTypes? _location;
        public LocationTypes? Location
        {
            get { return _location; }
            set
            {
                _location = value;
                RemoveError("Location");
                if (_location == null)
                    AddError("Location", LanguageManager.String("MessageNullValueValidation"));
                RaisePropertyChanged("Location");
            }
        }

        public LocationTypes[] LocationsType
        {
            get; private set;
        }

        public bool MainMeter
        {
            get; set;
        }

        public string Comments
        {
            get; set;
        }

        private string _meterNumber;
        /// <summary>
        /// Get/Set numeru wskaznika
        /// </summary>
        public string MeterNumber
        {
            get { return _meterNumber; }
            set
            {
                _meterNumber = value;
                OnMeterNumberValidate();
                RaisePropertyChanged("MeterNumber");
            }
        }

        /// <summary>
        /// Akcja na zatwierdzenie numeru wskazania
        /// </summary>
        private void OnMeterNumberValidate()
        { 
            RemoveError("MeterNumber"); 
            // The meter number is optional; only a length over 100 characters is rejected.
            if (_meterNumber != null && _meterNumber.Length > 100)
                AddError("MeterNumber", LanguageManager.String("NameLengthMustBeLess200"));
        }

        private Types? _deviceType;
        /// <summary>
        /// Get/Set typu urzadzenia pomiarowego
        /// </summary>
        public Types? DeviceType
        {
            get { return _deviceType; }
            set
            {
                // Compared before assigning, so the model list is rebuilt only on a real type
                // change.
                var change = _deviceType != value;
                _deviceType = value;
                RemoveError("DeviceType");
                if (_deviceType == null)
                    AddError("DeviceType", LanguageManager.String("MessageNullValueValidation"));
                RaisePropertyChanged("DeviceType");

                if (change)
                    DeviceTypeChange();
            }
        }

        /// <summary>
        /// Akcja po zmianie typu urzadzenia
        /// </summary>
        private void DeviceTypeChange()
        {
            // NotSet is handled like null: no model list and a null model, which records the model
            // error.
            if (DeviceType != null && DeviceType != Types.NotSet)
            {
                DeviceModels = DeviceType.Value.GetDeviceModelEnum().OfType<Enum>().ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));
                DeviceModel = DeviceModels.Keys.FirstOrDefault();
            }
            else
            {
                DeviceModels = null;
                DeviceModel = null;
            }

            // The type is half of the uniqueness key, so a duplicate-device error on the radio
            // number is cleared here.
            if (RadioNumber != null)
            {
                RemoveError("RadioNumber");
                RaisePropertyChanged("RadioNumber");
            }
        }

        private Types[] _deviceTypes;
        public Types[] DeviceTypes
        {
            get { return _deviceTypes; }
            private set
            {
                _deviceTypes = value;
                RaisePropertyChanged("DeviceTypes");
            }
        }

        private Enum _deviceModel;
        /// <summary>
        /// Get/Set modelu/wariantu
        /// </summary>
        public Enum DeviceModel
        {
            get { return _deviceModel; }
            set
            {
                // Unlike the device-exchange view model, assigning the current model again neither
                // re-validates nor notifies.
                var change = _deviceModel != value;

                _deviceModel = value;

                if (change)
                {
                    RemoveError("DeviceModel");
                    if (_deviceModel == null)
                        AddError("DeviceModel", LanguageManager.String("MessageNullValueValidation"));

                    RaisePropertyChanged("DeviceModel");
                }
            }
        }

        private Dictionary<Enum, string> _deviceModels;
        /// <summary>
        /// Get dostepnych wariantow dla urzadzenia
        /// </summary>
        public Dictionary<Enum, string> DeviceModels
        {
            get { return _deviceModels; }
            private set
            {
                _deviceModels = value;
                RaisePropertyChanged("DeviceModels");
            }
        }

        private uint? _radioNumber;
        /// <summary>
        /// Get/Set numer radio urzadzenia
        /// </summary>
        public uint? RadioNumber
        {
            get
            {
                return _radioNumber;
            }
            set
            {
                _radioNumber = value;

                // Clearing here also drops a duplicate error left by AcceptChange.
                RemoveError("RadioNumber");

                if (_radioNumber == null)
                    AddError("RadioNumber", LanguageManager.String("MessageNullValueValidation"));

                OnRadioNumberChange();

                RaisePropertyChanged("RadioNumber");
            }
        }

        /// <summary>
        /// Akacja po zmianie numeru urzadzenia
        /// </summary>
        private void OnRadioNumberChange()
        {
            // On a new point, until the user edits the name, the name follows the radio number
            // formatted invariantly (12345 gives "12345"). Setting Name marks it edited, so the
            // flag is reset to keep the auto-fill active.
            if (IsNew && !_nameIsEdited)
            {
                Name = RadioNumber == null ? null : RadioNumber.Value.ToString(CultureInfo.InvariantCulture);
                // Wymuszenie na zapisanie jako ze to nie byla akcja uzytkownika
                _nameIsEdited = false;
            }

            // A new radio number also clears the duplicate error that AcceptChange put on
            // DeviceType.
            if (RadioNumber != null)
            {
                if (DeviceType != null)
                {
                    RemoveError("DeviceType");
                    RaisePropertyChanged("DeviceType");
                }
            }

        }

        public uint MaxRadioNumber
        {
            get
            {
                return UInt32.MaxValue;
            }
        }

        public bool IsNew
        {
            get;
            private set;
        }

        public bool IsDeviceEnabled
        {
            get
            {
                // This requires a new point whose measured value is neither null nor the enum's
                // zero value.
                return IsNew && MeasuredValue != null && MeasuredValue != 0; 
            }
        }

        public bool AcceptChange()
        {
            // Nothing is written when validation fails.
            if (!Validate() || _measurementPoint == null)
                return false; 

            if (_validationUniquenessDevice != null)
            {
                // The callback returns false when the type and radio number pair already exists.
                // Both fields get the error so that editing either clears it.
                if (!_validationUniquenessDevice(DeviceType.Value, RadioNumber.Value))
                {
                    AddError("RadioNumber", LanguageManager.String("MessageValidationDeviceAlreadyExist"));
                    AddError("DeviceType", LanguageManager.String("MessageValidationDeviceAlreadyExist"));
                    RaisePropertyChanged("RadioNumber");
                    RaisePropertyChanged("DeviceType");
                    return false;
                }
            }

            // Values are copied only when the point is a MeasurementPointNew; otherwise the method
            // still returns true without writing anything.
            if (_measurementPoint is MeasurementPointNew)
            {
                _measurementPoint.Name = Name;
                _measurementPoint.MeasuredValue = MeasuredValue.Value;
                _measurementPoint.Location = Location.Value;
                _measurementPoint.MeterNumber = MeterNumber;
                (_measurementPoint as MeasurementPointNew).Type = DeviceType.Value;
                (_measurementPoint as MeasurementPointNew).RadioNumber = RadioNumber.Value;
                _measurementPoint.Comments = Comments;
                (_measurementPoint as MeasurementPointNew).MainMeter = MainMeter;
                // A null model leaves the point's existing model unchanged.
                if (DeviceModel != null)
                    (_measurementPoint as MeasurementPointNew).Model = DeviceModel;
            }

            return true;
        }
    }
}
