using System;
using System.Globalization;
using System.Windows.Data;
using Torroza.Assets.Languages;

namespace Torroza.Files.Export.Converters
{
    /// <summary>
    /// A read type as its localized name (the resource key is the member name), as the reads panels show it.
    /// </summary>
    public class ReadTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value == null ? string.Empty : LanguageManager.Current.GetString(value.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
