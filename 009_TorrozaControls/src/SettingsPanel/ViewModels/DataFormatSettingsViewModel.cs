/*
 * Loads the export date format and the number of decimal places for exported volumes from
 * SettingsManager, validates the date format on every assignment, and writes both values back in
 * SaveChanges. Errors are reported through the base class under the property name. SaveChanges
 * does not check for errors itself.
 */
using System;
using System.Data;
using System.Linq;

using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Mvvm;
using Torroza.Controls.Validators;

namespace Torroza.Controls.SettingsPanel.ViewModels
{
    public class DataFormatSettingsViewModel : ValidateViewModelBase
    {
        private string _exportDateFormat;
        private int _exportVolumeDecimalPlaces;

        public int ExportVolumeDecimalPlaces
        {
            get { return _exportVolumeDecimalPlaces; }
            set
            {
                _exportVolumeDecimalPlaces = value;
                RaisePropertyChanged(nameof(ExportVolumeDecimalPlaces));
            }
        }

        public string ExportDateFormat
        {
            get { return _exportDateFormat; }
            set
            {
                _exportDateFormat = value;
                // A semicolon is rejected before the validator runs, and the validator's
                // InvalidFormatError key supplies the message.
                if (!_exportDateFormat.Contains(';'))
                {
                    var validator = new DatetimeFormatValidator();
                    var validationResult = validator.Validate(_exportDateFormat);
                    // The validator returns a language key, which is translated through
                    // LanguageManager before being shown.
                    if (validationResult.IsValid) RemoveError(nameof(ExportDateFormat));
                    else AddError(nameof(ExportDateFormat), LanguageManager.Current.GetString(validationResult.ErrorMessage, false));
                }
                else
                {
                    AddError(nameof(ExportDateFormat), LanguageManager.Current.GetString(DatetimeFormatValidator.InvalidFormatError, false));
                }
                // Raised after the error state is updated, so the new value and its error reach
                // the bindings together.
                RaisePropertyChanged(nameof(ExportDateFormat));
            }
        }

        public DataFormatSettingsViewModel()
        {
            // Assigned through the property, so a stored format that is invalid shows its error as
            // soon as the panel opens.
            ExportDateFormat = GetExportDateFormat();
            ExportVolumeDecimalPlaces = GetExportVolumeDecimalPlaces();
        }

        public void SaveChanges()
        {
            SettingsManager.SaveSetting(Torroza.Assets.Settings.Types.ExportDateFormat, ExportDateFormat);
            SettingsManager.SaveSetting(Torroza.Assets.Settings.Types.ExportVolumeDecimalPlaces, ExportVolumeDecimalPlaces);
        }

        private string GetExportDateFormat()
        {
            return (string)SettingsManager.LoadSetting(Torroza.Assets.Settings.Types.ExportDateFormat);
        }

        private int GetExportVolumeDecimalPlaces()
        {
            // Unboxing cast: a stored value that is not a boxed int throws InvalidCastException.
            return (int)SettingsManager.LoadSetting(Torroza.Assets.Settings.Types.ExportVolumeDecimalPlaces);
        }
    }
}
