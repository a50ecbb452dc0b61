using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    /// <summary>
    /// Changes the device (type, model, radio number) of an existing measurement point. Values are
    /// written back only by AcceptChange, and only into a MeasurementPointNew.
    /// </summary>
    public class DeviceExchangeViewModel : ValidateViewModelBase
    {
        private readonly IMeasurementPoint _measurementPoint;
        /// <summary>
        /// Called with the new type and radio number. A false result is reported as an
        /// already-existing device. May be null, in which case no uniqueness check runs.
        /// </summary>
        private readonly Func<AT.Models.Devices.Types, uint, bool> _validationUniquenessDevice;

        #region Properties
        #region DeviceType
        private AT.Models.Devices.Types? _deviceType;
        public AT.Models.Devices.Types[] DeviceTypes { get; private set; }

        public AT.Models.Devices.Types? DeviceType
        {
            get => _deviceType;
            set
            {
                // Compared before assigning, so the model list is rebuilt only on a real change.
                // Re-setting the same type keeps the chosen model.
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
        #endregion
        #region DeviceModel
        private Enum _deviceModel;

        public Enum DeviceModel
        {
            get => _deviceModel;
            set
            {
                _deviceModel = value;
                RemoveError(nameof(DeviceModel));
                if (_deviceModel == null) {
                    AddError(nameof(DeviceModel), LanguageManager.String("MessageNullValueValidation"));
                }
                RaisePropertyChanged(nameof(DeviceModel));
                RaisePropertyChanged(nameof(HasChange));
            }
        }

        private Dictionary<Enum, string> _deviceModels;

        public Dictionary<Enum, string> DeviceModels
        {
            get => _deviceModels;
            private set
            {
                _deviceModels = value;
                RaisePropertyChanged(nameof(DeviceModels));
            }
        }


        #endregion
        #region RadioNuber
        private uint? _radioNumber;

        public uint? RadioNumber
        {
            get => _radioNumber;
            set
            {
                RemoveError(nameof(RadioNumber));
                _radioNumber = value;
                if (!_radioNumber.HasValue) {
                    AddError(nameof(RadioNumber), LanguageManager.String("MessageNullValueValidation"));
                }
                OnRadioNumberChange();
                RaisePropertyChanged(nameof(RadioNumber));
            }
        }

        public uint MaxRadioNumber => uint.MaxValue;

        #endregion


        /// <summary>
        /// True when type or radio number differ, or when the model maps to a different type-model
        /// than the stored one. Both sides use the point's stored Type for the mapping.
        /// </summary>
        public bool HasChange => DeviceChange || DeviceModel != null && !(Helper.GetTypeModel(_measurementPoint.Type, _measurementPoint.Model) == Helper.GetTypeModel(_measurementPoint.Type, DeviceModel));

        public bool DeviceChange => _measurementPoint.RadioNumber != RadioNumber || _measurementPoint.Type != DeviceType;
        #endregion

        public DeviceExchangeViewModel(IMeasurementPoint measurementPoint, Func<AT.Models.Devices.Types, uint, bool> validationUniquenessDevice)
        {
            if (measurementPoint == null) {
                throw new ArgumentNullException(nameof(measurementPoint));
            }
            _measurementPoint = measurementPoint;

            _validationUniquenessDevice = validationUniquenessDevice;
            // Only types registered for the point's measured value, minus the listed types, which
            // cannot be chosen here. Distinct drops repeated keys.
            DeviceTypes = Helper.DeviceTypeMeasuredValue.Where(e => e.Value == measurementPoint.MeasuredValue).Select(s => s.Key).Where(e => !(e == AT.Models.Devices.Types.DIEHLWM || e == AT.Models.Devices.Types.DIEHLRF || e == AT.Models.Devices.Types.ELVMULOGDIF || e == AT.Models.Devices.Types.ELVMULOGIR || e == AT.Models.Devices.Types.ELVSONO1 || e == AT.Models.Devices.Types.ELVSONOV1 || e == AT.Models.Devices.Types.FLOWIQ || e == AT.Models.Devices.Types.ITRONBASECOM || e == AT.Models.Devices.Types.AMPHENOLWTR || e == AT.Models.Devices.Types.ITRONSimple || e == AT.Models.Devices.Types.PULSETRANS)).Distinct().ToArray();
            // Order matters. The type setter replaces DeviceModel with the first model of the new
            // list, and the next line then restores the stored model.
            DeviceType = _measurementPoint.Type;
            DeviceModel = _measurementPoint.Model;
            RadioNumber = _measurementPoint.RadioNumber;

        }


        public bool AcceptChange()
        {
            if (!Validate()) {
                return false;
            }

            // Type and radio number are unchanged, so only the model may be written and the
            // uniqueness check is skipped.
            if (!DeviceChange) {
                if (DeviceModel != null) {
                    if (_measurementPoint is Controls.AddressStructure.AddressStructureBase.Models.MeasurementPointNew measurementPointNew) {
                        measurementPointNew.Model = DeviceModel;
                    }
                    else {
                        throw new ArgumentException("Niepoprawna klasa - potrzebna MeasurementPointNew");
                    }
                }

                return true;
            }
            if (_validationUniquenessDevice != null) {
                if (!_validationUniquenessDevice.Invoke(DeviceType.Value, RadioNumber.Value)) {
                    // The error goes on both fields because the pair collides, not either value
                    // alone. The raised events make the bindings re-read the errors.
                    AddError(nameof(RadioNumber), LanguageManager.String("MessageValidationDeviceAlreadyExist"));
                    AddError(nameof(DeviceType), LanguageManager.String("MessageValidationDeviceAlreadyExist"));
                    RaisePropertyChanged(nameof(RadioNumber));
                    RaisePropertyChanged(nameof(DeviceType));
                    return false;
                }
            }

            if (_measurementPoint is Controls.AddressStructure.AddressStructureBase.Models.MeasurementPointNew measurement) {
                measurement.Type = DeviceType.Value;
                if (DeviceModel != null) {
                    measurement.Model = measurement.Model = DeviceModel;
                }
                measurement.RadioNumber = RadioNumber.HasValue ? RadioNumber.Value : 0U;

            }
            else {
                throw new ArgumentException("Niepoprawna klasa - wymagana MeasurementPointNew");
            }

            return true;
        }

        private void DeviceTypeChange()
        {
            if (DeviceType.HasValue) {
                DeviceModels = DeviceType.Value.GetDeviceModelEnum().OfType<Enum>().ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString(), false));
                // A new type selects its first model, or null when that type has no models.
                DeviceModel = DeviceModels.Keys.FirstOrDefault();
            }
            else {
                DeviceModels = null;
                DeviceModel = null;

            }
            // Clears a duplicate-pair error left by an earlier AcceptChange. This runs only when a
            // number exists, so the null-value error is kept.
            if (RadioNumber.HasValue) {
                RemoveError(nameof(RadioNumber));
                RaisePropertyChanged(nameof(RadioNumber));
            }
            RaisePropertyChanged(nameof(HasChange));
        }

        private void OnRadioNumberChange()
        {
            // Likewise, a new radio number clears the duplicate-pair error on DeviceType, along
            // with any DeviceModel error.
            if (DeviceType.HasValue) {
                RemoveError(nameof(DeviceType));
                RaisePropertyChanged(nameof(DeviceType));

                RemoveError(nameof(DeviceModel));
                RaisePropertyChanged(nameof(DeviceModel));
            }

            RaisePropertyChanged(nameof(HasChange));
        }



    }
}
