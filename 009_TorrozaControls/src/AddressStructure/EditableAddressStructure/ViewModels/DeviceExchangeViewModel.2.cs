/*
 * Edits the device type, model variant and radio number of a measurement point when its device is
 * exchanged, and writes them back when accepted. The constructor loads the point's values through
 * the property setters, which record validation errors and trigger dependent updates. Changing
 * DeviceType rebuilds the model list and selects its first entry. HasChange and DeviceChange
 * compare the edited values with the original point. AcceptChange validates, checks uniqueness
 * through the supplied callback only when the type or radio number changed, and requires the point
 * to be a MeasurementPointNew.
 */
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    /// <summary>
    /// Reprezentuje ViewModel do wyswietlania i edycji wlasciwosci wymiany urzadzenia
    /// </summary>
    public class DeviceExchangeViewModel : ValidateViewModelBase
    {
        /// <exception cref="System.ArgumentNullException"></exception>
        public DeviceExchangeViewModel(IMeasurementPoint measurementPoint, Func<Types, uint, bool> validationUniquenessDevice)
        {
            // Only the point is required; a null uniqueness callback makes AcceptChange skip the
            // duplicate check.
            if (measurementPoint == null)
                throw new ArgumentNullException("measurementPoint");

            _measurementPoint = measurementPoint;
            _validationUniquenessDevice = validationUniquenessDevice;

            // Offered types are those mapped to the point's measured value in
            // Helper.DeviceTypeMeasuredValue, deduplicated, minus the excluded types listed below.
            DeviceTypes = Helper.DeviceTypeMeasuredValue.Where(e => e.Value == measurementPoint.MeasuredValue).Select(e=> e.Key).Distinct().Where(e =>
                  !(e == Types.Mechanical_heat_meter || e == Types.Mechanical_water_cold || e == Types.Mechanical_water_warm
                   || e == Types.Heat_Cost_Allocator || e == Types.Water_Qualifire_Cable
                   || e == Types.Water_Qualifire_Wireless
                   || e == Types.Water
                   || e == Types.Mbus
                   || e == Types.Mbus_Mrmm
                   || e == Types.Mbus_House
                   || e == Types.External_Module)).ToArray();

            // _deviceType starts null, so this assignment always runs DeviceTypeChange, which
            // picks the first model. The next line must come after it so the point's own model
            // replaces that default.
            DeviceType = _measurementPoint.Type;
            DeviceModel = _measurementPoint.Model;
            RadioNumber = _measurementPoint.RadioNumber;
        }

        private readonly IMeasurementPoint _measurementPoint;
        private readonly Func<Types, uint, bool> _validationUniquenessDevice;

        public Types[] DeviceTypes
        {
            get; private set;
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
                // Compared before assigning, so the model list is rebuilt only when the type
                // really differs.
                var change = _deviceType != value;
                _deviceType = value;
                // Each setter clears and then re-adds only its own error, so the field reflects
                // just the latest value.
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
            if (DeviceType != null)
            {
                // Maps every value of the type's model enum to a display string, looked up by the
                // enum member's name.
                DeviceModels = DeviceType.Value.GetDeviceModelEnum().OfType<Enum>().ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));
                // The first model becomes the default. An empty list gives null, which the
                // DeviceModel setter records as an error.
                DeviceModel = DeviceModels.Keys.FirstOrDefault();
            }
            else
            {
                DeviceModels = null;
                DeviceModel = null;
            }

            // The type is half of the uniqueness key, so a duplicate-device error left on the
            // radio number by AcceptChange is cleared here.
            if (RadioNumber != null)
            {
                RemoveError("RadioNumber");
                RaisePropertyChanged("RadioNumber");
            }
            // HasChange is computed and has no setter, so its notification is raised by hand
            // wherever its inputs change.
            RaisePropertyChanged("HasChange");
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
                // There is no equality check, so every assignment re-validates and notifies, even
                // with the same value.
                _deviceModel = value;
                RemoveError("DeviceModel");
                if (_deviceModel == null)
                    AddError("DeviceModel", LanguageManager.String("MessageNullValueValidation"));

                RaisePropertyChanged("DeviceModel");
                 RaisePropertyChanged("HasChange");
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
                // Clearing first drops any duplicate error from AcceptChange, so the next edit
                // removes it.
                RemoveError("RadioNumber");
                _radioNumber = value;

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
            // After a failed uniqueness check both fields carry the duplicate error, so a new
            // radio number clears the type and model errors too.
            if (DeviceType != null)
            {
                RemoveError("DeviceType");
                RaisePropertyChanged("DeviceType");

                RemoveError("DeviceModel");
                RaisePropertyChanged("DeviceModel");
            }
            RaisePropertyChanged("HasChange");
        }

        public uint MaxRadioNumber
        {
            get
            {
                // The full uint range is offered as the upper bound for binding.
                return UInt32.MaxValue;
            }
        }

        public bool HasChange
        {
            get
            {
                // && binds tighter than ||, so this is DeviceChange || (DeviceModel != null &&
                // ...). With an unchanged type and radio number, a model with a different
                // GetTypeModel result than the original still counts as a change.
                return DeviceChange  || DeviceModel != null && (_measurementPoint.Type.GetTypeModel(_measurementPoint.Model) != _measurementPoint.Type.GetTypeModel(DeviceModel));
            }
        }

        public bool DeviceChange
        {
            get
            {
                // The comparisons are nullable, so a null DeviceType or RadioNumber always counts
                // as different from the point's value.
                return _measurementPoint.RadioNumber != RadioNumber || _measurementPoint.Type != DeviceType;
            }
        }

        public bool AcceptChange()
        {
            // Nothing is written when validation fails.
            if (!Validate())
                return false;

            // If only the model differs, no uniqueness check is needed; the model is written and
            // the method returns.
            if (!DeviceChange)
            {
                if (DeviceModel != null)
                {
                    if (_measurementPoint is MeasurementPointNew) 
                        (_measurementPoint as MeasurementPointNew).Model = DeviceModel;
                    else
                        throw new ArgumentException("Niepoprawna klasa - potrzebna MeasurementPointNew");
                }
                return true;
            }


            if (_validationUniquenessDevice != null)
            { 
                // The callback returns false when the type and radio number pair is already in
                // use. The error goes on both fields so that editing either one clears it.
                if (!_validationUniquenessDevice(DeviceType.Value, RadioNumber.Value))
                {
                    AddError("RadioNumber", LanguageManager.String("MessageValidationDeviceAlreadyExist"));
                    AddError("DeviceType", LanguageManager.String("MessageValidationDeviceAlreadyExist"));
                    RaisePropertyChanged("RadioNumber");
                    RaisePropertyChanged("DeviceType");
                    return false;
                } 
            }

            // Writes the type, the model when non-null, and the radio number, which falls back to
            // 0 when null.
            if (_measurementPoint is MeasurementPointNew)
            {
                (_measurementPoint as MeasurementPointNew).Type = DeviceType.Value;
                if (DeviceModel != null)
                    (_measurementPoint as MeasurementPointNew).Model = (_measurementPoint as MeasurementPointNew).Model = DeviceModel;
                (_measurementPoint as MeasurementPointNew).RadioNumber = RadioNumber == null ? 0 : RadioNumber.Value;
            }
            else
                throw new ArgumentException("Niepoprawna klasa - wymagana MeasurementPointNew");

            return true;
        }


    }
}
