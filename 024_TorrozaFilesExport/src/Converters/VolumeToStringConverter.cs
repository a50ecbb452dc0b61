/*
 * One-way converter that formats a boxed decimal volume with a fixed number of decimal places read
 * from settings. For example, 3 places gives format "F3", so 12.5 becomes "12.500".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Converters
{
    public class VolumeToStringConverter : IValueConverter
    {
        private readonly string _format;

        public VolumeToStringConverter()
        {
            // The number of places is read only once, when the converter is constructed.
            _format = GetFormat();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // No culture is passed, so the thread's current culture chooses the decimal separator,
            // not the culture argument. A value that is not a boxed decimal throws
            // InvalidCastException.
            return ((decimal)value).ToString(_format);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string GetFormat()
        {
            var format = (int)SettingsManager.Current.GetSetting(Types.ExportVolumeDecimalPlaces);
            return $"F{format}";
        }
    }
}
