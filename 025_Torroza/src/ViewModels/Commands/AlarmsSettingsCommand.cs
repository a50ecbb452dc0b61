/*
 * Opens the alarm settings window as a modal dialog centred on the owner window. The command is
 * always enabled and ignores its parameter.
 */
using Torroza.Controls.SettingsPanel.Views;
using System.Windows;

namespace Torroza.ViewModels.Commands
{
    public class AlarmsSettingsCommand : MainMenuCommand
    {
        public AlarmsSettingsCommand(Window owner, MainWindowViewModel mainViewModel) : base(owner, mainViewModel)
        {}

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var settings = new AlarmsSettingsWindow();
            settings.Owner = Owner;
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks until the window closes, and its result is not read.
            settings.ShowDialog();
        }
    }
}
