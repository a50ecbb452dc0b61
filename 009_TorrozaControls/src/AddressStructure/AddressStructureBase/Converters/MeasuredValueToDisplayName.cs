using System;
using System.Globalization;
using System.Windows.Data;
using Torroza.Assets.Languages;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Converters
{
    /// <summary>A measured value's name in the current language (its member name is the language key).</summary>
    public class MeasuredValueToDisplayName : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value == null ? string.Empty : LanguageManager.Current.GetString(value.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
