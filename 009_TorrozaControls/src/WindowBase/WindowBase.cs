using System.Windows;

namespace Torroza.Controls.WindowBase
{
    /// <summary>The base of the program's dialog windows: owned by the main window, centred on it.</summary>
    public class WindowBase : Window
    {
        public WindowBase()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            if (Application.Current != null && Application.Current.MainWindow != this && Application.Current.MainWindow?.IsLoaded == true)
                Owner = Application.Current.MainWindow;
        }
    }
}
