/*
 * Turns a stored device model number into its localized display name and back. The device type
 * must be passed as the converter parameter, because it selects which model enum applies. Convert
 * resolves the model through Helper.GetTypeModel and localizes its enum name. ConvertBack builds a
 * lookup from the upper-cased localized names of every value in the type's model enum.
 */
using Torroza.Assets.Languages;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using AT.Models.Devices;

namespace Torroza.Files.Export.Converters
{
    /// <summary>
    /// Konwerter używany w szablonach pliku XML używanych dla eksportu
    /// odczytów z danego urządzenia - zamienia model urządzenia na jego wyświetlaną nazwę.
    /// </summary>
    public class DeviceModelToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is Types deviceType)
            {
                // A model of 0, or a value that is not a boxed int, yields an empty string instead
                // of a name.
                if(value is int deviceModel && deviceModel != 0)
                {
                    return LanguageManager.Current.GetString(Helper.GetTypeModel(deviceType, (byte)deviceModel).ToString());
                }
                return string.Empty;
            }
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceModel"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(parameter is Types deviceType)
            {
                // ToDictionary throws if two model values localize to the same upper-cased text.
                var modelTypes = Enum.GetValues(Helper.GetTypeModels(deviceType)).OfType<Enum>().ToDictionary(e => LanguageManager.Current.GetString(e.ToString()).ToUpper(), e => e);
                if(modelTypes.TryGetValue(value.ToString().ToUpper(), out var modelType))
                {
                    return modelType;
                }
                // An unmatched name falls back to the first value of the model enum, not to an
                // error.
                return modelTypes.Values.FirstOrDefault();
            }
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceModel"));
        }
    }
}
