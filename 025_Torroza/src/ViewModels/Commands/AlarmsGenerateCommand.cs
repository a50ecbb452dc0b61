/*
 * Command that opens the alarms generation window for the current models set as a modal dialog
 * centred on its owner. It can always execute.
 */
using System.Windows;
using Torroza.Controls.SettingsPanel.Views;

namespace Torroza.ViewModels.Commands
{
    public class AlarmsGenerateCommand : MainMenuCommand
    {
        public AlarmsGenerateCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // CurrentModelsSet is read on each execution and passed as it is.
            Window window = new AlarmsGenerateWindow(ViewModel.CurrentModelsSet) { Owner = Owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            window.ShowDialog();
        }
    }
}
