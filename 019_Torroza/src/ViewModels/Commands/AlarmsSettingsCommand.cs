/*
 * Shows the alarm settings window as a modal dialog centred over the owner window. The command
 * ignores its parameter and is always enabled, and the owner and view-model wiring come from the
 * MainMenuCommand base.
 */
#region Using Directives

using Torroza.Controls.SettingsPanel.Views;
using System.Windows;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class AlarmsSettingsCommand : MainMenuCommand
    {
        #region Constructors

        public AlarmsSettingsCommand(Window owner, MainWindowViewModel mainViewModel) : base(owner, mainViewModel)
        {
        }

        #endregion

        #region ICommand Members

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            Window win = new AlarmsSettingsWindow();
            win.Owner = Owner;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Blocks until the window closes; its dialog result is not read.
            win.ShowDialog();
        }

        #endregion
    }
}
