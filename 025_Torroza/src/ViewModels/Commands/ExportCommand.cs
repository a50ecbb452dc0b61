/*
 * Runs an export of reads from the current model set. Execute accepts three parameter shapes and
 * builds an Export for the first one that matches: ExportData carrying reads and one export type,
 * a plain sequence of view reads, or ExportEventArgs coming from a panel. The export starts only
 * when the chosen sequence holds at least one read. Otherwise a localized message box says there
 * is nothing to export. OnExportCompleted is the callback handed to Run and reports the finished
 * file on the bottom bar.
 */
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Database.Helpers;
using Torroza.Database.Local.Views;
using Torroza.Files.Export;
using Torroza.Files.Export.Classes;
using Torroza.Files.Export.Exports;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torroza.Assets.Settings;
using Torroza.Assets.Languages;

namespace Torroza.ViewModels.Commands
{
    public class ExportCommand : MainMenuCommand , IExportCommand
    {
        public ExportCommand(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel) {}

       
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        void IExportCommand.RaiseCanExecuteChanged()
        {
            RaiseCanExecuteChanged();
        }

        public override void Execute(object parameter)
        {
            Export export;
            var run = false;
            if (parameter is ExportData)
            {
                // The as-cast gives null when GetReads returns something that is not a sequence of
                // view reads, and a null sequence counts as nothing to export.
                var reads = (parameter as ExportData).GetReads() as IEnumerable<IViewRead>;
                run = reads != null && reads.Any();
                // The export type is wrapped in a one-element array, so only that single format is
                // produced. The other branches pass null instead.
                export = new Export(ViewModel.CurrentModelsSet, reads, new[] { (parameter as ExportData).ExportType }, PanelType.Unknown);
            }
            else if (parameter is IEnumerable<IViewRead>)
            {
                var reads = parameter as IEnumerable<IViewRead>;
                run = reads != null && reads.Any();
                export = new Export(ViewModel.CurrentModelsSet, reads, null, PanelType.Unknown);
            }
            else if (parameter is ExportEventArgs)
            {
                var reads = (parameter as ExportEventArgs).ReadsToExport;
                run = reads != null && reads.Any();
                export = new Export(ViewModel.CurrentModelsSet, reads, null, (parameter as ExportEventArgs).PanelType);
                // Only exports started from a panel hook this handler. It lets the export ask the
                // main window which columns are visible for that panel type.
                export.GetVisibleColumnsFromPanel += MainWindow.GetColumnsFromPanelType;
            }
            else
            {
                // run stays false on this path, so this Export is built but never started and the
                // no-reads message is shown.
                export = new Export(ViewModel.CurrentModelsSet);
            }

            if (run)
                export.Run(OnExportCompleted);
            else
                MessageBox.Show(Owner, LanguageManager.Current.GetString("NoReadsToExport"), LanguageManager.Current.GetString("Error"),
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Receives the written file name from Export.Run and formats it into the localized
        /// completion message.
        /// </summary>
        public void OnExportCompleted(string fileName)
        {
            ViewModel.ShowBottomBarMessage(string.Format(LanguageManager.String("ExportToFileCompleted"), fileName),
                                           new System.Uri("/Inkasent.Assets;component/Graphics/Toolbar/Save.png", System.UriKind.Relative));
        }

        /// <summary>
        /// Any change on the main view model re-raises CanExecuteChanged, even though CanExecute
        /// itself returns true regardless.
        /// </summary>
        protected override void OnViewModelPropertyChanged(string propertyName)
        {
            RaiseCanExecuteChanged();
        }
    }
}
