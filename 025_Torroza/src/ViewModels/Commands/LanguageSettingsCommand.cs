/*
 * Lets the user pick a UI language and restarts the application when the stored language setting
 * has changed. The setting is read once before the selection window opens and again in its Closed
 * handler. The restart question appears only for an accepted dialog that produced a different
 * value. Before restarting, unsaved changes in the current model set can be saved or discarded, or
 * the restart can be cancelled. The process is relaunched through the Windows Forms restart call,
 * and the WPF application is then shut down.
 */
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Controls.LanguagePanel;
using Application = System.Windows.Application;

namespace Torroza.ViewModels.Commands
{
    public class LanguageSettingsCommand : MainMenuCommand
    {
        public LanguageSettingsCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // This snapshot is taken before the window opens. Comparing against it is how the
            // handler tells whether the selection window stored a new language.
            var initialLanguage = Assets.Settings.SettingsManager.LoadSetting(Assets.Settings.Types.Language).ToString();
            var win = new LanguageSelectionWindow { Owner = Owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            win.Closed += (ss, ee) =>
                {
                    // DialogResult is null or false when the window closed without being accepted,
                    // and nothing happens in that case.
                    if (win.DialogResult != null && win.DialogResult.Value)
                    {
                        var language = Assets.Settings.SettingsManager.LoadSetting(Assets.Settings.Types.Language).ToString();
                        if (language != initialLanguage && MessageBox.Show(Owner, LanguageManager.Current.GetString("RestartQuestion"), LanguageManager.Current.GetString("Question"),
                                            MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                        {
                            if (ViewModel.CurrentModelsSet != null && ViewModel.CurrentModelsSet.HasChanges)
                            {
                                var result = MessageBox.Show(Owner, LanguageManager.Current.GetString("DoYouWantSaveChanges"),
                                                     LanguageManager.Current.GetString("Question"),
                                                     MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                if (result == MessageBoxResult.Yes)
                                {
                                    // A set without a file name goes through Save As so the user
                                    // can choose a path. Passing true makes either save run
                                    // synchronously, which the HasChanges check below depends on.
                                    if (ViewModel.CurrentModelsSet.FileNameSpecified)
                                    {
                                        if (ViewModel.SaveFileCommand.CanExecute(null))
                                            ViewModel.SaveFileCommand.Execute(true);
                                    }
                                    else
                                    {
                                        if (ViewModel.SaveFileAsCommand.CanExecute(null))
                                            ViewModel.SaveFileAsCommand.Execute(true);
                                    }


                                    // If the save failed or the Save As dialog was cancelled,
                                    // changes remain and no restart happens. Either way the
                                    // handler returns here.
                                    if (!ViewModel.CurrentModelsSet.HasChanges)
                                    {
                                        System.Windows.Forms.Application.Restart();
                                        Application.Current.Shutdown();
                                    }

                                    return;
                                }

                                // No falls through to the discard-and-restart path below. None
                                // covers a box closed without pressing a button.
                                if (result == MessageBoxResult.None || result == MessageBoxResult.Cancel) return;
                            }

                            // The set is disposed and cleared without saving before the process
                            // restarts.
                            if (ViewModel.CurrentModelsSet != null)
                            {
                                ViewModel.CurrentModelsSet.Dispose();
                                ViewModel.CurrentModelsSet = null;
                            }

                            System.Windows.Forms.Application.Restart();
                            Application.Current.Shutdown();
                        }
                    }
                };
            win.ShowDialog();
        }
    }
}
