/*
 * Converts cold and hot water volume to 0 and 1 and back. The two directions handle unknown input
 * differently: Convert returns null for any other measured value, while ConvertBack throws for any
 * int other than 0 or 1, and also for values that are not ints.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using AT.Models.Devices;
using Torroza.Assets.Languages;

namespace Torroza.Files.Export.Converters
{
    public class MeasuredValueToParam1Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var measuredValue = value as MeasuredValue?;
            if (measuredValue.HasValue)
            {
                switch (measuredValue)
                {
                    case MeasuredValue.ColdWaterVolume:
                        return 0;
                    case MeasuredValue.HotWaterVolume:
                        return 1;
                }
            }

            // Every other measured value, or a value that is not a MeasuredValue, gives null here
            // rather than an exception.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var param1 = value as int?;
            if (param1.HasValue)
            {
                switch (param1)
                {
                    case 0:
                        return MeasuredValue.ColdWaterVolume;
                    case 1:
                        return MeasuredValue.HotWaterVolume;
                }
            }
            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }
    }
}
