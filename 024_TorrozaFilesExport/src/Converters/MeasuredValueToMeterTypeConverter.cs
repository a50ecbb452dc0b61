/*
 * Maps measured values to meter-type codes and back. GasVolume maps to 0, heat energy consumption
 * to 1, both water volumes to 2 and heat energy costs to 4, and no code 3 is used. Any other value
 * throws. Because the shared code 2 cannot tell cold water from hot water, ConvertBack needs the
 * converter parameter to choose between them.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using AT.Models.Devices;
using Torroza.Assets.Languages;

namespace Torroza.Files.Export.Converters
{
    public class MeasuredValueToMeterTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a boxed MeasuredValue becomes null and reaches the throw below.
            var measuredValue = value as MeasuredValue?;
            if (measuredValue.HasValue)
            {
                switch (measuredValue)
                {
                    case MeasuredValue.GasVolume:
                        return 0;
                    case MeasuredValue.HeatEnergyConsumption:
                        return 1;
                    case MeasuredValue.ColdWaterVolume:
                    case MeasuredValue.HotWaterVolume:
                        return 2;
                    case MeasuredValue.HeatEnergyCosts:
                        return 4;
                }
            }

            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var measuredValue = value as int?;
            var meterType = parameter as int?;
            
            // The parameter must be a boxed int 0 or 1, even for codes other than 2. A missing
            // parameter, or one supplied as a string, becomes null and throws.
            if (meterType != 0 && meterType != 1)
            {
                throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeterType"));
            }

            if (measuredValue.HasValue)
            {
                switch (measuredValue)
                {
                    case 0:
                        return MeasuredValue.GasVolume;
                    case 1:
                        return MeasuredValue.HeatEnergyConsumption;
                    case 2:
                        // For example, value 2 with parameter 0 gives ColdWaterVolume, and with
                        // parameter 1 gives HotWaterVolume.
                        return meterType == 0 ? MeasuredValue.ColdWaterVolume : MeasuredValue.HotWaterVolume;
                    case 4:
                        return MeasuredValue.HeatEnergyCosts;
                }
            }

            throw new ArgumentOutOfRangeException(LanguageManager.Current.GetString("InvalidMeasuredValue"));
        }
    }
}
