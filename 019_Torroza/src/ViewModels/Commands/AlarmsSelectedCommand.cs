/*
 * Opens a modal alarms selection window and, when it is confirmed and the user agrees, restarts
 * the application. Before the restart, a Yes/No/Cancel question lets the user save the unsaved
 * changes in the current models set, discard them, or cancel the restart.
 */
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Controls.SettingsPanel.Views;

namespace Torroza.ViewModels.Commands
{
    public class AlarmsSelectedCommand : MainMenuCommand
    {
        #region Konstruktor

        public AlarmsSelectedCommand(Window owner, MainWindowViewModel mainViewModel)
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
            Window window = new AlarmsSelectedWindow();
            window.Owner = this.Owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Because && short-circuits, the restart question appears only when the selection
            // window returned true.
            if (window.ShowDialog() == true &&
                MessageBox.Show(this.Owner, LanguageManager.Current.GetString("RestartQuestion"),
                    LanguageManager.Current.GetString("Question"),
                    MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                if (this.ViewModel.CurrentModelsSet != null && this.ViewModel.CurrentModelsSet.HasChanges)
                {
                    var result = MessageBox.Show(this.Owner,
                        LanguageManager.Current.GetString("DoYouWantSaveChanges"),
                        LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Saves through SaveFile when the set already has a file name, otherwise
                        // through SaveFileAs, in each case only if CanExecute allows it.
                        if (this.ViewModel.CurrentModelsSet.FileNameSpecified)
                        {
                            if (this.ViewModel.SaveFileCommand.CanExecute(null))
                                this.ViewModel.SaveFileCommand.Execute(true);
                        }
                        else if (this.ViewModel.SaveFileAsCommand.CanExecute(null))
                            this.ViewModel.SaveFileAsCommand.Execute(true);

                        // If changes remain after saving, for example after a cancelled Save As,
                        // no restart happens. The method returns either way.
                        if (!this.ViewModel.CurrentModelsSet.HasChanges)
                        {
                            System.Windows.Forms.Application.Restart();
                            Application.Current.Shutdown();
                        }
                        return;
                    }
                    // Cancel or a dismissed box (None) stops here. No falls through and the
                    // changes are discarded.
                    if (result == MessageBoxResult.None || result == MessageBoxResult.Cancel)
                        return;
                }
                if (this.ViewModel.CurrentModelsSet != null)
                {
                    // The set is disposed and cleared without saving before the restart.
                    this.ViewModel.CurrentModelsSet.Dispose();
                    this.ViewModel.CurrentModelsSet = null;
                }
                // The Windows Forms Application.Restart starts a new instance, and the WPF
                // Shutdown then ends this one.
                System.Windows.Forms.Application.Restart();
                Application.Current.Shutdown();
            }
        }

        #endregion Implementacja ICommand
    }
}
