using System.Windows;

namespace Torroza
{
    /// <summary>
    /// Start of the desktop program: sets the program's version and services (TorrozaProgram), then shows the main window.
    /// </summary>
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            TorrozaProgram.Start();
            new MainWindow().Show();
        }
    }
}
