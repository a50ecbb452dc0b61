/*
 * Converts between the Types device-type enum and its display name. In the forward direction, two
 * members share one fixed name and every other member is named by DeviceTypeNameEncoder. The
 * reverse direction tries several steps in order. It first checks a case-insensitive "APT-ELF-2"
 * prefix, then a few fixed aliases, then the encoder. After that it looks the text up against each
 * encodable name with its separators removed, retries the encoder, and throws if nothing matched.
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
    public class DeviceTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Types type)
            {
                switch (type)
                {
                    // AptElf21 and AptElf21Sn produce the same text. Converting back therefore
                    // always returns AptElf21.
                    case Types.AptElf21:
                        return "APT-ELF-2";
                    case Types.AptElf21Sn:
                        return "APT-ELF-2";
                    default:
                        return DeviceTypeNameEncoder.GetName(type);
                }
            }

            // Any value that is not a Types member throws, including null.
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceType"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = value as string;
            if (stringValue == null)
            {
                throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceType"));
            }

            // SPECIAL CASES
            if (stringValue.ToLower().StartsWith("APT-ELF-2".ToLower()))
                return Types.AptElf21;

            // The aliases are matched in upper case. Both "APT-WMBUS-NA-01" and "APT-WMBUS-NA-1"
            // map to AptWmbusNa1.
            switch (stringValue.ToUpper())
            {
                case "ULTRIMIS":
                    return Types.Ultrimis;

                case "APT-WMBUS-NA-01":
                    return Types.AptWmbusNa1;

                case "APT-WMBUS-NA-1":
                    return Types.AptWmbusNa1;

                case "E-ITN 30.6":
                    return Types.Eitn306;

                default:
                    // Exceptions from the encoder are swallowed here so that the fallback lookup
                    // below can still run.
                    try
                    {
                        return DeviceTypeNameEncoder.GetDeviceType(stringValue);
                    }
                    catch (Exception)
                    { }
                    break;
            }

            // Members whose name the encoder cannot produce are skipped. The keys are names with
            // '-', '_', ' ' and '.' removed, then uppercased. The input itself is not normalised,
            // so it matches only if it is already written in that stripped, uppercase form.
            if (Enum
                .GetValues(typeof(Types))
                .OfType<Types>()
                .Where(e =>
                {
                    try
                    {
                        DeviceTypeNameEncoder.GetName(e);
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                })
                .ToDictionary(e => DeviceTypeNameEncoder.GetName(e).Replace("-", "").Replace("_", "").Replace(" ", "").Replace(".", "").ToUpper(), e => e)
                    .TryGetValue(stringValue, out var type))
            {
                return type;
            }

            try
            {
                return DeviceTypeNameEncoder.GetDeviceType(stringValue);
            }
            catch (Exception)
            { }

            // This is reached only when every step above failed.
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidDeviceType"));
        }
    }
}
