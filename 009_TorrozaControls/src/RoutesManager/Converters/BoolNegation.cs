/*
 * Inverts a bound boolean for one-way WPF bindings: any input that is not a boolean, null
 * included, gives false, and converting back always throws NotImplementedException.
 */
using System;
using System.Windows.Data;

namespace Torroza.Controls.RoutesManager.Converters
{
    public class BoolNegation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                return !(bool)value;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
