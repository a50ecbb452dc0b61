/*
 * Shows the language selection dialog and, if the saved default language changed, offers to
 * restart the application. The decision is made in the window's Closed handler, which compares the
 * setting read before the dialog with its value afterwards. Before restarting, it asks about
 * unsaved changes in the current model set and can save them, abandon the restart, or discard
 * them.
 */
#region Using Directives

using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.LanguagePanel;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using System.Windows;
using System.Windows.Threading;
using Types = Torroza.Assets.Settings.Types;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class LanguageSettingsCommand : MainMenuCommand
    {
        #region Constructors

        public LanguageSettingsCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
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
            // Captured before the dialog opens so the Closed handler can tell whether the dialog
            // stored a different language.
            string initialLanguage = SettingsManager.LoadSetting(Types.DefaultLanguage).ToString();
            LanguageSelectionWindow win = new LanguageSelectionWindow()
            {
                Owner = Owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            win.Closed += (ss, ee) =>
                {
                    // A null or false DialogResult leaves everything as it was; only a confirmed
                    // dialog with a changed language and a Yes to the restart question continues.
                    if (win.DialogResult.HasValue)
                    {
                        if (win.DialogResult.Value && SettingsManager.LoadSetting(Types.DefaultLanguage).ToString() != initialLanguage && MessageBox.Show(Owner, LanguageManager.Current.GetString("RestartQuestion"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            if (ViewModel.CurrentModelsSet != null && ViewModel.CurrentModelsSet.HasChanges)
                            {
                                var result = MessageBox.Show(Owner, LanguageManager.Current.GetString("DoYouWantSaveChanges"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                if (result == MessageBoxResult.Yes)
                                {
                                    // A set that already has a file name is saved in place;
                                    // otherwise Save As is tried.
                                    if (ViewModel.CurrentModelsSet.FileNameSpecified)
                                    {
                                        if (ViewModel.SaveFileCommand.CanExecute(null))
                                        {
                                            ViewModel.SaveFileCommand.Execute(true);
                                        }
                                    }
                                    else if (ViewModel.SaveFileAsCommand.CanExecute(null))
                                    {
                                        ViewModel.SaveFileAsCommand.Execute(true);
                                    }

                                    // The restart only happens if saving really cleared
                                    // HasChanges; otherwise the handler returns without
                                    // restarting.
                                    if (ViewModel.CurrentModelsSet.HasChanges == false)
                                    {
                                        System.Windows.Forms.Application.Restart();
                                        System.Windows.Application.Current.Shutdown();
                                    }

                                    return;
                                }
                                else if (result == MessageBoxResult.None || result == MessageBoxResult.Cancel)
                                {
                                    return;
                                }
                            }

                            // Reached on No or when nothing was unsaved: the model set is disposed
                            // and cleared before restarting.
                            if (ViewModel.CurrentModelsSet != null)
                            {
                                ViewModel.CurrentModelsSet.Dispose();
                                ViewModel.CurrentModelsSet = null;
                            }

                            // Forms Restart starts a new instance, and the WPF Shutdown call ends
                            // this one.
                            System.Windows.Forms.Application.Restart();
                            System.Windows.Application.Current.Shutdown();
                        }
                    }
                };

            win.ShowDialog();
        }

        #endregion
    }
}
