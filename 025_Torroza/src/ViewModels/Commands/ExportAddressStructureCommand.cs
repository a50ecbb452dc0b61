/*
 * Runs an export of the current models set and, when the export calls back, shows the file name in
 * the main window's bottom bar. Every view-model property change raises CanExecuteChanged, while
 * CanExecute always returns true.
 */
using System;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Controls.Classes;
using Torroza.Files.Export;
using Torroza.Files.Export.Classes;

namespace Torroza.ViewModels.Commands
{
    public class ExportAddressStructureCommand : MainMenuCommand
    {
        public ExportAddressStructureCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {

        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            Export export = new Export(ViewModel.CurrentModelsSet);
            // OnExportCompleted is passed as the callback that receives the file name.
            export.Run(OnExportCompleted);
        }

        public void OnExportCompleted(string fileName)
        {
            ViewModel.ShowBottomBarMessage(string.Format(LanguageManager.String("ExportToFileCompleted"), fileName), new Uri("/Inkasent.Assets;component/Graphics/Toolbar/Save.png", UriKind.Relative));
        }

        protected override void OnViewModelPropertyChanged(string propertyName)
        {
            RaiseCanExecuteChanged();
        }
    }
}
