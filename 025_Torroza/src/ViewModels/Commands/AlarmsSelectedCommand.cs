/*
 * Opens the alarm selection window and, when the dialog is confirmed, asks whether to restart the
 * application. If the current models set has unsaved changes, a Yes/No/Cancel prompt saves them,
 * discards them or cancels. The restart starts a new instance through Windows Forms and then shuts
 * down the WPF application.
 */
using System.Text;
using System.Windows;
using Torroza.Controls.SettingsPanel.Views;
using Torroza.Assets.Languages;

namespace Torroza.ViewModels.Commands
{
    public class AlarmsSelectedCommand : MainMenuCommand
    {
        public AlarmsSelectedCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            Window window = new AlarmsSelectedWindow() { Owner = Owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            // ShowDialog returns true only when the window set DialogResult to true; closing it
            // any other way changes nothing.
            if (window.ShowDialog() == true)
            {
                if (MessageBox.Show(Owner, LanguageManager.Current.GetString("RestartQuestion"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // With no set or no changes, the else branch disposes the set and restarts
                    // directly.
                    if (ViewModel.CurrentModelsSet != null && ViewModel.CurrentModelsSet.HasChanges)
                    {
                        MessageBoxResult result = MessageBox.Show(Owner, LanguageManager.Current.GetString("DoYouWantSaveChanges"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                        if (result == MessageBoxResult.Yes)
                        {
                            // Save is used when the set already has a file name; Save As asks for
                            // one.
                            if (ViewModel.CurrentModelsSet.FileNameSpecified)
                            {
                                if (ViewModel.SaveFileCommand.CanExecute(null))
                                {
                                    ViewModel.SaveFileCommand.Execute(true);
                                }
                            }
                            else
                            {
                                if (ViewModel.SaveFileAsCommand.CanExecute(null))
                                {
                                    ViewModel.SaveFileAsCommand.Execute(true);
                                }
                            }

                            // The restart happens only if saving cleared HasChanges; a failed or
                            // abandoned save leaves the application running.
                            if (!ViewModel.CurrentModelsSet.HasChanges)
                            {
                                System.Windows.Forms.Application.Restart();
                                System.Windows.Application.Current.Shutdown();
                            }
                        }
                        else if (result == MessageBoxResult.No)
                        {
                            // No disposes and clears the set, so its unsaved changes are dropped
                            // before the restart. Cancel matches neither branch and nothing
                            // happens.
                            if (ViewModel.CurrentModelsSet != null)
                            {
                                ViewModel.CurrentModelsSet.Dispose();
                                ViewModel.CurrentModelsSet = null;
                            }
                            // Restart starts the new instance first, then Shutdown ends this one.
                            System.Windows.Forms.Application.Restart();
                            System.Windows.Application.Current.Shutdown();
                        }
                    }
                    else
                    {
                        if (ViewModel.CurrentModelsSet != null)
                        {
                            ViewModel.CurrentModelsSet.Dispose();
                            ViewModel.CurrentModelsSet = null;
                        }
                        System.Windows.Forms.Application.Restart();
                        System.Windows.Application.Current.Shutdown();
                    }
                }
            }
        }
    }
}
