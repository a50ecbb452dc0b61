/*
 * Replaces the current model set with a new empty one stored under the temp directory, after
 * offering to save unsaved changes. The busy flag is raised while the old set is disposed and the
 * new one is built. In every outcome the window title is refreshed, the new-file message is shown
 * and the busy flag is cleared.
 */
#region Using Directives

using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Database.Local;
using System;
using System.IO;
using System.Reflection;
using System.Windows;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class NewFileCommand : MainMenuCommand
    {
        #region Constructors

        public NewFileCommand(Window owner, MainWindowViewModel mainViewModel) : base(owner, mainViewModel)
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
            if (this.ViewModel.CurrentModelsSet.HasChanges)
            {
                var msgResult = MessageBox.Show(this.Owner, LanguageManager.Current.GetString("DoYouWantSaveChanges"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                // Cancel stops here; Yes saves through the view model's save command and then
                // continues, and No discards the changes.
                if (msgResult == MessageBoxResult.Cancel)
                {
                    return;
                }
                else if (msgResult == MessageBoxResult.Yes)
                {
                    this.ViewModel.SaveFileCommand.Execute(null);
                }
            }

            this.IsBusy = true;

            // The old set is disposed before the replacement is created; with no current set this
            // step is skipped.
            this.ViewModel.CurrentModelsSet?.Dispose(true, true);

            try
            {
                string filesDirectory = Path.GetTempPath();
                this.ViewModel.CurrentModelsSet = new Model(filesDirectory);
            }
            catch (Exception exception)
            {
                // On failure the error is logged and reported, yet the finally block still updates
                // the title and shows the new-file message.
                this.IsBusy = false;

                Log.Current.Write($"{GetType().Name}; {MethodBase.GetCurrentMethod().Name}", exception);
                MessageBox.Show(
                    Application.Current.MainWindow,
                    LanguageManager.String("ApplicationErrorOccured"),
                    LanguageManager.Current.GetString("FileError"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
            finally
            {
                this.ViewModel.UpdateWindowTitle();

                this.ViewModel.ShowBottomBarMessage(
                    string.Format(
                        LanguageManager.String("NewFileCreated")), 
                    new System.Uri("/Torroza.Assets;component/Graphics/Toolbar/New.png", System.UriKind.Relative));

                this.IsBusy = false;
            }
        }

        #endregion
    }
}
