/*
 * Opens a modal data format settings window owned by and centred on the owner window. The command
 * can always execute.
 */
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Controls.SettingsPanel.Views;

namespace Torroza.ViewModels.Commands
{
    public class DataFormatSettingsCommand : MainMenuCommand
    {
        public delegate void EmptyEventArgs();


        public DataFormatSettingsCommand(Window owner, MainWindowViewModel viewModel)
            : base(owner, viewModel)
        {
        }

        #region Implementacja ICommand

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            Window window = new DataFormatSettingsWindow();
            window.Owner = Owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The dialog result is not checked, so closing the window in any way ends the command.
            window.ShowDialog();
        }

        #endregion Implementacja ICommand
    }
}
