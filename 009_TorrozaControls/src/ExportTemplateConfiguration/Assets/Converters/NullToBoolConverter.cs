/*
 * A WPF binding converter that turns a null value into false and any other value into true.
 * Converting back always throws NotImplementedException, so it suits one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torroza.Controls.ExportTemplateConfiguration.Assets.Converters
{
    public class NullToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
