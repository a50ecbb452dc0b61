/*
 * Converts between a numeric device-model code and its translated display name. The device family
 * has to be passed as the converter parameter of type Types, and the conversion fails in both
 * directions without it.
 */
using AT.Models.Devices;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Torroza.Assets.Languages;
using Types = AT.Models.Devices.Types;

namespace Torroza.Files.Export.Converters
{
    public class DeviceModelToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is Types type)
            {
                // A missing code, a code that is not a boxed int, or a code of 0 gives an empty
                // string instead of a model name.
                if (!(value is int typeCode) || typeCode == 0)
                {
                    return string.Empty;
                }

                // The int is narrowed to byte without a check before lookup. The resulting enum
                // member's name is then used as a language key.
                return LanguageManager.Current.GetString(Helper.GetTypeModel(type, (byte)typeCode).ToString());
            }

            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceModel"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is Types type)
            {
                // Builds a lookup from each model's uppercased translated name to its enum member.
                // ToDictionary throws if two members translate to the same text.
                var typeModelsDict = Enum.GetValues(Helper.GetTypeModels(type))
                    .OfType<Enum>()
                    .ToDictionary(e => LanguageManager.Current.GetString(e.ToString()).ToUpper(), e => e);

                if (typeModelsDict.TryGetValue(value.ToString().ToUpper(), out var enumValue))
                {
                    return enumValue;
                }

                // Text with no match falls back to the first model member, or to null if the model
                // enum has no members.
                return typeModelsDict.Values.FirstOrDefault();
            }
            
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceModel"));
        }
    }
}
