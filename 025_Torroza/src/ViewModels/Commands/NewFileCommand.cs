/*
 * Replaces the current model set with a new one created in the system temp folder. If there are
 * unsaved changes, the user can save them first, discard them, or cancel the command. The old set
 * is disposed before the new one is built. A creation failure is logged and reported in a message
 * box, and the finally block resets the window title and clears the busy flag.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Database.Local;
using Torroza.ViewModels;
using Torroza.ViewModels.Commands;

namespace Torroza.ViewModels.Commands
{
    public class NewFileCommand : MainMenuCommand
    {
        public NewFileCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel) {}

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            if (ViewModel.CurrentModelsSet.HasChanges)
            {
                var result = MessageBox.Show(Owner, LanguageManager.Current.GetString("DoYouWantSaveChanges"),
                                             LanguageManager.Current.GetString("Question"),
                                             MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (result == MessageBoxResult.Cancel) return;
                // Yes saves through the main save command with a null parameter. No falls through
                // and the changes are discarded with the old set.
                if (result == MessageBoxResult.Yes) ViewModel.SaveFileCommand.Execute(null);
            }

            // Listeners of ProgressUpdated see the busy state for the whole replacement, until the
            // finally block clears it.
            IsBusy = true;

            if (ViewModel.CurrentModelsSet != null)
            {
                ViewModel.CurrentModelsSet.Dispose(true, true);
            }

            try
            {
                ViewModel.CurrentModelsSet = new Model(Path.GetTempPath());
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError"),
                                MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // This runs after both success and failure, so the busy flag ends up false even
                // when the catch has already cleared it.
                ViewModel.UpdateWindowTitle("");

                ViewModel.ShowBottomBarMessage(string.Format(LanguageManager.String("NewFileCreated")),
                                               new System.Uri("/Inkasent.Assets;component/Graphics/Toolbar/New.png", System.UriKind.Relative));

                IsBusy = false;
            }

            
        }
    }
}
