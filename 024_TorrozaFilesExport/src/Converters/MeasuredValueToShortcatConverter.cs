/*
 * Converts cold and hot water volume to their translated shortcut strings and back. Both
 * directions read the strings from the current language at call time, and any other input throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using AT.Models.Devices;
using Torroza.Assets.Languages;

namespace Torroza.Files.Export.Converters
{
    public class MeasuredValueToShortcatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var measuredValue = value as MeasuredValue?;
            if (measuredValue.HasValue)
            {
                switch (measuredValue)
                {
                    case MeasuredValue.ColdWaterVolume:
                        return LanguageManager.Current.GetString("ColdWaterShortCut");
                    case MeasuredValue.HotWaterVolume:
                        return LanguageManager.Current.GetString("HotWaterShortCut");
                }
            }

            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = value as string;
            if (stringValue != null)
            {
                // The comparison is exact and case-sensitive against the current translations.
                // Text produced before a language change therefore no longer matches. If both
                // translations were equal, cold water would win because it is checked first.
                if (stringValue == LanguageManager.Current.GetString("ColdWaterShortCut"))
                {
                    return MeasuredValue.ColdWaterVolume;
                }
                if (stringValue == LanguageManager.Current.GetString("HotWaterShortCut"))
                {
                    return MeasuredValue.HotWaterVolume;
                }
            }
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }
    }
}
