/*
 * Defines an attached string property, SortPath, registered with the data grid's Column as its
 * owner type. XAML can set it on a column, and code reads it back through GetSortPath. The
 * metadata gives no default value, so reading it from an object where it was never set returns
 * null.
 */
using System.Windows;

namespace Torroza.Controls.Classes
{
    using System.Windows;
    using Xceed.Wpf.DataGrid;

    public class DataGridColumnHelper
    {
        public static readonly DependencyProperty SortPathProperty = DependencyProperty.RegisterAttached(
                          "SortPath",
                          typeof(string),
                          typeof(Column),
                          new PropertyMetadata(OnSortPathPropertyChanged)
                      );

        private static void OnSortPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public static string GetSortPath(DependencyObject obj)
        {
            return (string)obj.GetValue(SortPathProperty);
        }

        public static void SetSortPath(DependencyObject obj, string value)
        {
            obj.SetValue(SortPathProperty, value);
        }
    }
}
