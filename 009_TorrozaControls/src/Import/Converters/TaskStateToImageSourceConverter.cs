/*
 * Binding converter that turns a TaskState into a BitmapImage loaded from the assets assembly.
 * Errors and Warnings each get their own icon, and any other state gets the check-sign icon. A
 * value that is not a TaskState gives null, and conversion back to a state is not provided.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Torroza.Import.Tasks;

namespace Torroza.Controls.Import.Converters

{
    public class TaskStateToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TaskState)
            {
                BitmapImage uri = new BitmapImage();
                uri.BeginInit();
                // Options such as CreateOptions and UriSource can be set only between BeginInit
                // and EndInit, so they are assigned before EndInit below.
                uri.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;

                switch ((TaskState) value)
                {
                    case TaskState.Errors:
                        uri.UriSource = new Uri("/Torroza.Assets;component/Graphics/Migration/Error.png", UriKind.Relative);
                        break;
                    case TaskState.Warnings:
                        uri.UriSource = new Uri("/Torroza.Assets;component/Graphics/Migration/Warning.png", UriKind.Relative);
                        break;
                    // Any state other than Errors or Warnings shows the check-sign image.
                    default:
                        uri.UriSource = new Uri("/Torroza.Assets;component/Graphics/Migration/CheckSign.png", UriKind.Relative);
                        break;
                }

                uri.EndInit();
                return uri;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
