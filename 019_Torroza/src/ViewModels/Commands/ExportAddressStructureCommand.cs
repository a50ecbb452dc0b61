/*
 * Exports the current models set through Export. When the export reports a finished file, a
 * bottom-bar message shows that file name with a save icon.
 */
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Files.Export;

namespace Torroza.ViewModels.Commands
{
    public class ExportAddressStructureCommand : MainMenuCommand
    {
        public ExportAddressStructureCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        #region Implementacja ICommand

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Run receives OnExportCompleted as the callback that gets the written file name.
            new Export(ViewModel.CurrentModelsSet).Run(OnExportCompleted);
        }

        public void OnExportCompleted(string fileName)
        {
            // The localised completion text is formatted with the file name and shown in the
            // bottom bar.
            ViewModel.ShowBottomBarMessage(
                string.Format(LanguageManager.String("ExportToFileCompleted"), fileName),
                new System.Uri("/Torroza.Assets;component/Graphics/Toolbar/Save.png", System.UriKind.Relative));
        }

        protected override void OnViewModelPropertyChanged(string propertyName)
        {
            // Every view-model property change, whatever its name, raises CanExecuteChanged again.
            this.RaiseCanExecuteChanged();
        }

        #endregion Implementacja ICommand
    }
}
