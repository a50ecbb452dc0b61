/*
 * Shows the localized short label for cold or hot water and maps such a label back to its measured
 * value. Both directions read the "ColdWaterShortCut" and "HotWaterShortCut" strings from
 * LanguageManager.Current at call time, so the labels follow the current language.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using AT.Models.Devices;
using Torroza.Assets.Languages;

namespace Torroza.Files.Export.Converters
{
    /// <summary>
    /// Konwerter używany w celu wyświetlania informacji o typie drugiego parametru w szczegółach wyeksportowanego pliku XML.
    /// </summary>
    public class MeasuredValueToShortcatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is MeasuredValue type)
            {
                switch(type)
                {
                    case MeasuredValue.ColdWater:
                        return LanguageManager.Current.GetString("ColdWaterShortCut");
                    case MeasuredValue.HotWater:
                        return LanguageManager.Current.GetString("HotWaterShortCut");
                }
            }
            // Any measured value other than the two water kinds throws.
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is string MvShortcat)
            {
                // Matching uses exact, case-sensitive string equality against the current
                // language. A label produced under another language therefore fails to decode and
                // ends in the exception below.
                if(MvShortcat == LanguageManager.Current.GetString("ColdWaterShortCut")) return MeasuredValue.ColdWater;
                if(MvShortcat == LanguageManager.Current.GetString("HotWaterShortCut")) return MeasuredValue.HotWater;
            }
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }
    }
}
