/*
 * Defines an attached SortPath string property for grid columns, read with GetSortPath and written
 * with SetSortPath. The change callback is empty, so setting the value only stores it for other
 * code to read.
 */
namespace Torroza.Controls.Classes
{
    using System;
    using System.Windows;
    using Xceed.Wpf.DataGrid;

    public static class DataGridColumnHelper
    {
        public static readonly DependencyProperty SortPathProperty =
          DependencyProperty.RegisterAttached("SortPath", typeof(String), typeof(Column),
          new PropertyMetadata(OnSortPathPropertyChanged)
        );

        private static void OnSortPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public static string GetSortPath(this DependencyObject obj)
        {
            return (string)obj.GetValue(SortPathProperty);
        }

        public static void SetSortPath(DependencyObject obj, string value)
        {
            obj.SetValue(SortPathProperty, value);
        }
    }

}
