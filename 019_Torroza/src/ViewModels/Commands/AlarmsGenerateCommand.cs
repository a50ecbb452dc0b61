/*
 * Opens a modal alarms generation window for the current models set, owned by and centred on the
 * owner window held by the base command. The command can always execute.
 */
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Controls.SettingsPanel.Views;

namespace Torroza.ViewModels.Commands
{
    public class AlarmsGenerateCommand : MainMenuCommand
    {
        #region Konstruktor

        public AlarmsGenerateCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        #endregion Konstruktor

        #region Implementacja ICommand

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // The models set is read when the command runs, so the window gets whichever set is
            // current at that moment.
            Window window = new AlarmsGenerateWindow(this.ViewModel.CurrentModelsSet);
            window.Owner = this.Owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        #endregion Implementacja ICommand
    }
}
