/*
 * Encodes the water medium as 0 for cold and 1 for hot, the same numbers as MediumTypes, and
 * decodes those numbers back into measured values.
 */
using AT.Models.Devices;
using Torroza.Assets.Languages;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torroza.Files.Export.Converters
{
    /// <summary>
    /// Konwerter używany w szablonach szczegółów wyeksportowanego pliku XML
    /// używanych dla mediów: woda zimna i woda ciepła.
    /// </summary>
    class MeasuredValueToParam1Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is MeasuredValue measuredValue)
            {
                switch(measuredValue)
                {
                    case MeasuredValue.ColdWater:
                        return 0;
                    case MeasuredValue.HotWater:
                        return 1;
                }
            }
            // Unlike the other converters, Convert returns null for any other measured value or
            // any non-MeasuredValue input instead of throwing. The bound field then simply
            // receives null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is int eMeter)
            {
                switch(eMeter)
                {
                    case 0:
                        return MeasuredValue.ColdWater;
                    case 1:
                        return MeasuredValue.HotWater;
                }
            }
            // ConvertBack stays strict: only the ints 0 and 1 decode, and everything else throws.
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }
    }
}
