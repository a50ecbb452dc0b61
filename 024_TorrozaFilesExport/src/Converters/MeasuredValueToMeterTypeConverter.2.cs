/*
 * Translates a measured value into the numeric meter type code used in the XML export templates,
 * and back. Gas is 0, heat 1, cold and hot water share 2, and heat divisors are 4; any other value
 * throws. Because both waters share one code, ConvertBack needs the parameter to tell them apart.
 */
using AT.Models.Devices;
using Torroza.Assets.Languages;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torroza.Files.Export.Converters
{
    /// <summary>
    /// Konwerter używany w szablonach pliku XML używanych dla eksportu
    /// odczytów licznikowych (Type="O").
    /// </summary>
    internal class MeasuredValueToMeterTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is MeasuredValue type)
            {
                switch(type)
                {
                    case MeasuredValue.GasVolume:
                        return 0;
                    case MeasuredValue.HeatUsage:
                        return 1;
                    // Both water kinds give 2, so Convert alone loses the cold/hot distinction.
                    case MeasuredValue.ColdWater:
                    case MeasuredValue.HotWater:
                        return 2;
                    case MeasuredValue.HeatDivisorUsage:
                        return 4;
                }
            }
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be the int 0 or 1 even when the code is not 2 and the parameter
            // is otherwise ignored. For example, value 1 with parameter 5 throws before the value
            // is read.
            if(!(parameter is int param && (param == 0 || param == 1)))
            {
                throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeterType"));
            }
            if(value is int eMeter)
            {
                switch(eMeter)
                {
                    case 0:
                        return MeasuredValue.GasVolume;
                    case 1:
                        return MeasuredValue.HeatUsage;
                    case 2:
                        // Parameter 0 gives ColdWater and 1 gives HotWater; for example, value 2
                        // with parameter 1 returns HotWater.
                        return parameter is int p && p == 0 ? MeasuredValue.ColdWater : MeasuredValue.HotWater;
                    case 4:
                        return MeasuredValue.HeatDivisorUsage;
                }
            }
            // Codes 3 or above 4, and non-int values, end here.
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }
    }
}
