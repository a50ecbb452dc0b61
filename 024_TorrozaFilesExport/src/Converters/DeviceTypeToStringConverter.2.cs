/*
 * Maps a device type to its display name through DeviceTypeNameEncoder and parses such a name
 * back. ConvertBack normalizes the input, then tries three lookups in turn: the encoder's own
 * decoding, a table of every nameable type keyed by its encoder name with separators stripped, and
 * the encoder decoding once more. If none matches, it throws ArgumentOutOfRangeException with the
 * localized "InvalidDeviceType" text.
 */
using AT.Models.Devices;
using System;
using System.Linq;
using Torroza.Assets.Languages;
using System.Windows.Data;
using System.Globalization;

namespace Torroza.Files.Export.Converters
{
    /// <summary>
    /// Konwerter <see cref="Types"/> na specyficzny dla typu, przyjazny dla użytkownika łańcuch opisujący wyświetlaną nazwę typu urządzenia.
    /// </summary>
    public class DeviceTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Types type)
            {
                return DeviceTypeNameEncoder.GetName(type);
            }
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceType"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string name)
            {
                // Only leading and trailing separators are trimmed here. The table keys below have
                // them removed everywhere, so "-ab-" becomes "AB" while "a-b" stays "A-B".
                name = name.Trim(new[] { '-', ' ', '_', '.' }).ToUpper();
                
                //Typ znajduje się w wartości klucza kodującego?
                try
                {
                    return DeviceTypeNameEncoder.GetDeviceType(name);
                }
                catch (Exception) { }

                //Typ znajduje się w kluczach obsługiwanych typów urządzeń
                var types = Enum.GetValues(typeof(Types)).OfType<Types>().Where(e => {
                    // Types for which GetName throws are left out of the table, so only names the
                    // encoder can produce are matched.
                    try
                    {
                        DeviceTypeNameEncoder.GetName(e);
                        return true;
                    }
                    catch(Exception)
                    {
                        return false;
                    } }).ToDictionary(e => DeviceTypeNameEncoder.GetName(e).Replace("-", "").Replace("_", "").Replace(" ", "").Replace(".", "").ToUpper(), e => e);
                // Keys are encoder names, upper-cased, with every '-', '_', ' ' and '.' removed.
                // ToDictionary throws if two types reduce to the same key.
                if (types.TryGetValue(name, out var shortcutName))
                {
                    return shortcutName;
                }

                //Typ znajduje się w unikalnych kluczach typów?
                try
                {
                    return DeviceTypeNameEncoder.GetDeviceType(name);
                }
                catch (Exception)
                {
                    throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceType"));
                }
            }
            // Any value that is not a string is rejected outright.
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceType"));
        }
    }
}
