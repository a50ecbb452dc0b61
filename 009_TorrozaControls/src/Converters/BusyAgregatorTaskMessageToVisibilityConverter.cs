/*
 * Turns a busy-task message into a visibility value. The result is Visible when the value
 * implements IBusyAgregatorTaskMessage and has at least one progress entry, and Collapsed
 * otherwise. A converter parameter of exactly "NOT" inverts the result. Only one-way binding is
 * supported, because converting back throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Torroza.Assets.Settings;

namespace Torroza.Controls.Converters
{
    public class BusyAgregatorTaskMessageToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other parameter, including null, leaves the result uninverted. For example,
            // under "NOT" a message with an empty ProgressStatus gives Visible.
            if ((parameter is string) && ((string) parameter == "NOT"))
            {
                return value is IBusyAgregatorTaskMessage && (value as IBusyAgregatorTaskMessage).ProgressStatus != null && (value as IBusyAgregatorTaskMessage).ProgressStatus.Any()
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            }

            return value is IBusyAgregatorTaskMessage && (value as IBusyAgregatorTaskMessage).ProgressStatus != null && (value as IBusyAgregatorTaskMessage).ProgressStatus.Any()
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
