/*
 * Edits one PIN for a device type in a dialog: the user picks a type from a filtered, name-sorted
 * list and types the PIN as four hexadecimal characters, which are converted to bytes once the
 * length is right. Each setter validates its own property through the base class's error store and
 * mirrors the latest message into ValidationError for display. The owning window calls
 * LoadInitialData after load to prefill an existing entry. It listens to CloseWindowRequest to
 * close with true on a valid accept or false on cancel.
 */
namespace Torroza.Controls.DeviceTypePinWindow.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using AT.Models.Devices;
	using GalaSoft.MvvmLight;
	using GalaSoft.MvvmLight.Command;
	using Torroza.Assets.Languages;
	using Torroza.Controls.DeviceTypePinWindow.Converters;
	using Torroza.Controls.Mvvm;
	using Torroza.Database.Local;
	public class PinEditionViewModel : ValidateViewModelBase
	{
		private readonly PinDeviceType _pinCodeType;
		private readonly List<PinDeviceType> _addedPins;
		/// <summary>
		/// Allowed PIN characters: hexadecimal digits in both letter cases.
		/// </summary>
		private readonly char[] _avillableSigns = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'a', 'b', 'c', 'd', 'e', 'f' };

		private string _stringPinCode;
		private byte[] _pinCode;
		private Dictionary<int, string> _avillableDeviceTypes;
		private int? _selectedDeviceType;
		private RelayCommand _cancelCommand;
		private RelayCommand _acceptCommand;
		private string _validationError;
		/// <summary>
		/// Property whose message currently sits in ValidationError, so only that property's
		/// removal clears the shown text.
		/// </summary>
		private string _lastPropertyName = "";

		public string StringPinCode
		{
			get { return _stringPinCode; }
			set
			{
				// Validation runs before conversion, and the change notification is raised last,
				// once errors and PinCode are already up to date.
				_stringPinCode = value;
				OnStringPinCodeValidate();
				OnStringPinCodeChanged();
				RaisePropertyChanged("StringPinCode");
			}
		}

		public byte[] PinCode
		{
			get { return _pinCode; }
			set
			{
				_pinCode = value;
				RaisePropertyChanged("PinCode");
			}
		}

		public Dictionary<int, string> AvillableDeviceTypes
		{
			// Computed on first read, after construction, so the filter sees the edited entry and
			// the already added pins.
			get { return _avillableDeviceTypes ?? (_avillableDeviceTypes = GenerateDeviceTypeDictiony()); }
			set
			{
				_avillableDeviceTypes = value;
				RaisePropertyChanged("AvillableDeviceTypes");
			}
		}

		public int? SelectedDeviceType
		{
			get { return _selectedDeviceType; }
			set
			{
				_selectedDeviceType = value;
				OnSelectedDeviceTypeValidate();
				RaisePropertyChanged("SelectedDeviceType");

			}
		}

		public RelayCommand CancelCommand
		{
			get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(OnCancelCommandExecuted)); }
		}

		public RelayCommand AcceptCommand
		{
			get { return _acceptCommand ?? (_acceptCommand = new RelayCommand(OnAcceptCommand)); }
		}

		public string ValidationError
		{
			get { return _validationError; }
			set
			{
				_validationError = value;
				RaisePropertyChanged("ValidationError");
			}
		}

		public PinEditionViewModel(PinDeviceType selected, List<PinDeviceType> addedPins)
		{
			_pinCodeType = selected;
			_addedPins = addedPins;
		}

		public event BoolEventArgs CloseWindowRequest;

		public delegate void BoolEventArgs(bool result);

		private void OnAcceptCommand()
		{
			// The window closes with true only when Validate succeeds; otherwise it stays open
			// showing its errors.
			if (this.Validate() && this.CloseWindowRequest != null)
				this.CloseWindowRequest(true);
		}

		private void OnCancelCommandExecuted()
		{
			if (this.CloseWindowRequest != null)
				this.CloseWindowRequest(false);
		}

		private void OnStringPinCodeChanged()
		{
			// Only a four-character text is converted; shorter or longer input leaves PinCode at
			// its last value.
			if (this.StringPinCode.Length == 4)
			{
				var converterOut = new ByteArrayToStringConverter();
				var byteTab = (byte[])converterOut.ConvertBack(this.StringPinCode, null, null, null);
				this.PinCode = byteTab;
			}
		}

		private void OnStringPinCodeValidate()
		{
			this.RemoveError("StringPinCode");
			// Example: "12A" fails the length check; "12G4" passes it, but 'G' is not in the
			// allowed list, so the sign message is added instead.
			if (this.StringPinCode.Length != 4)
				this.AddError("StringPinCode", LanguageManager.Current.GetString("PinCodeHasToHave4Signs"));
			else
			{
				var isSignError = false;
				foreach (var pinSign in this.StringPinCode)
				{
					if (!this._avillableSigns.Contains(pinSign))
						isSignError = true;
				}
				if (isSignError)
					AddError("StringPinCode", LanguageManager.Current.GetString("PinCodeCanContainsOnlyNumbersAndLettersFromAToF"));
			}
		}

		private Dictionary<int, string> GenerateDeviceTypeDictiony()
		{
			var result = new Dictionary<int, string>();
			// Maps each value of the device type enum to its localized name, keyed by the numeric
			// value.
			Enum.GetValues(typeof(AT.Models.Devices.Types)).Cast<AT.Models.Devices.Types>().
				ToList().
				ForEach(elem => result.Add((int)elem, LanguageManager.String(elem.ToString())));

			var sortedResult = new Dictionary<int, string>();
			// Entries are inserted in order of localized name, and only names containing "-oms-"
			// in any letter case are kept.
			result.OrderBy(e => e.Value).ToList().ForEach(res =>
			{
				if (res.Value.ToLower().Contains("-oms-"))
				{
					// The type of the entry being edited stays selectable even though it appears
					// among the added pins; e.g. editing type 5 while added pins hold types 5 and
					// 7 keeps 5 and drops 7.
					if (_pinCodeType != null && res.Key == _pinCodeType.DeviceType_Id)
					{
						sortedResult.Add(res.Key, res.Value);
					}
					else if(_addedPins == null || _addedPins.All(e=>e.DeviceType_Id != res.Key))
					{
						sortedResult.Add(res.Key, res.Value);
					}
				}
			});
			return sortedResult;
		}

		private void OnSelectedDeviceTypeValidate()
		{
			this.RemoveError("SelectedDeviceType");
			if (!this.SelectedDeviceType.HasValue)
				this.AddError("SelectedDeviceType", LanguageManager.Current.GetString("MessageNullValueValidation"));
		}

		internal void LoadInitialData()
		{
			if (this._pinCodeType != null)
			{
				// The device type is set before the PIN text so both setters validate in turn;
				// with no entry to edit, nothing is set and no errors appear until the user types.
				this.SelectedDeviceType = _pinCodeType.DeviceType_Id;
				var converterOut = new ByteArrayToStringConverter();
				this.StringPinCode = converterOut.Convert(this._pinCodeType.Pin, null, null, null).ToString();
			}
		}

		private void AddError(string propertyName, string errorMessage)
		{
			this._lastPropertyName = propertyName;
			// The newest error overwrites the shown message, so only one message is visible at a
			// time.
			this.ValidationError = errorMessage;
			base.AddError(propertyName, errorMessage);
		}

		private void RemoveError(string propertyName)
		{
			// Clearing a property that was not the last one reported leaves the other property's
			// message on display.
			if(this._lastPropertyName == propertyName)
			{
				this._lastPropertyName = "";
				this.ValidationError = "";
			}
			base.RemoveError(propertyName);
		}
	}
}
