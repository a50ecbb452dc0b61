/*
 * Builds an export job from whatever the command parameter carries and runs it against the view
 * model's current model set, or tells the user there is nothing to export. It recognises three
 * parameter shapes: ExportData, a plain sequence of IViewRead, and ExportEventArgs with a panel
 * type; anything else falls to a default branch. Any property change on the view model re-queries
 * CanExecute through the base class, and a finished export reports back through OnExportCompleted.
 */
#region Using Directives

using Torroza.Assets.Languages;
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Database.Helpers;
using Torroza.Database.Local.Views;
using Torroza.Files.Export;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class ExportCommand : MainMenuCommand, IExportCommand
    {
        #region Constructors

        public ExportCommand(Window owner, MainWindowViewModel mainViewModel) : base(owner, mainViewModel)
        {
        }

        #endregion

        #region ICommand Members

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Explicit interface member that exposes the base class's protected RaiseCanExecuteChanged
        /// to IExportCommand callers.
        /// </summary>
        void IExportCommand.RaiseCanExecuteChanged()
        {
            this.RaiseCanExecuteChanged();
        }
        public override void Execute(object parameter)
        {
            Export export;
            var columnHeadersService = new ColumnHeadersService();
            bool canExport = false;
            if (parameter is ExportData)
            {
                ExportData exportData = parameter as ExportData;
                // The as-cast yields null when GetReads returns something else, and the
                // null-conditional check then leaves canExport false.
                var reads = exportData.GetReads() as IEnumerable<IViewRead>;
                canExport = reads?.Any() ?? false;
                string exportHeader = null;
                // Only the template-based panel export gets a header, taken from the watermeter
                // panel; other export types pass a null header.
                if (exportData.ExportType == Files.Export.Classes.ExportTypes.ExportTemplateBasedReadsInPanel)
                    exportHeader = columnHeadersService.GetExportHeader(Assets.Settings.PanelType.WatermeterPanel);
                export = new Export(ViewModel.CurrentModelsSet, exportHeader, reads,
                                    new[] { exportData.ExportType });
            }
            else if (parameter is IEnumerable<IViewRead>)
            {
                var reads = parameter as IEnumerable<IViewRead>;
                canExport = reads?.Any() ?? false;
                export = new Export(ViewModel.CurrentModelsSet, reads);
            }
            else
                if (parameter is ExportEventArgs)
            {
                Assets.Settings.PanelType panelType = (parameter as ExportEventArgs).PanelType;
                ColumnHeadersService columnHeaderService = new ColumnHeadersService();
                string exportHeader = columnHeadersService.GetExportHeader(panelType);

                IEnumerable<IViewRead> reads = (parameter as ExportEventArgs).ReadsToExport;
                canExport = reads?.Any() ?? false;
                export = new Export(ViewModel.CurrentModelsSet, exportHeader, reads, null,
                    panelType, columnHeaderService);
                // Lets the export ask the main window which columns are visible for the given
                // panel type.
                export.GetVisibleColumnsFromPanel += MainWindow.GetColumnsFromPanelType;
            }
            else
            {
                export = new Export(ViewModel.CurrentModelsSet);
            }

            // In the last branch no reads are given and canExport stays false. Likewise an empty
            // list gives Any() false, so the NoReadsToExport message is shown and Run is not
            // called.
            if (canExport)
                export.Run(OnExportCompleted);
            else
                MessageBox.Show(Owner, LanguageManager.Current.GetString("NoReadsToExport"), LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Information);
        }
        /// <summary>
        /// Passed to Export.Run as the completion callback; the file name it receives fills the
        /// localised message shown in the bottom bar with the save icon.
        /// </summary>
        public void OnExportCompleted(string fileName)
        {
            ViewModel.ShowBottomBarMessage(
                string.Format(
                    LanguageManager.String("ExportToFileCompleted"), 
                    fileName), 
                new System.Uri("/Torroza.Assets;component/Graphics/Toolbar/Save.png", System.UriKind.Relative));
        }
        protected override void OnViewModelPropertyChanged(string propertyName)
        {
            this.RaiseCanExecuteChanged();
        }

        #endregion
    }
}
