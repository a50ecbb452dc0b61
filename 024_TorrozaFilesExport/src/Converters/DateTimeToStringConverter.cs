/*
 * One-way WPF value converter that turns a DateTime into text for export. The format is read from
 * application settings when the converter is created, and the invariant culture is used. A null
 * value gives an empty string, and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Converters
{
    public class DateTimeToStringConverter : IValueConverter
    {
        private readonly string _format;

        /// <summary>
        /// The format is read only once here, so a settings change made later does not affect an
        /// instance that already exists.
        /// </summary>
        public DateTimeToStringConverter()
        {
            _format = GetFormat();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Unboxing fails with InvalidCastException if value is not a boxed DateTime.
            return ((DateTime)value).ToString(_format, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string GetFormat()
        {
            return (string)SettingsManager.Current.GetSetting(Types.ExportDateFormat);
        }
    }
}
