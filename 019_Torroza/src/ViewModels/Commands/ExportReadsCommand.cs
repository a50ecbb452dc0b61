/*
 * Exports every read of one reads panel by loading the panel's full collection and passing it to
 * the panel's own export command. The panel is chosen by the panel type given at construction.
 * Execute takes the first matching panel in the main view model and lifts its page size
 * temporarily. It waits for the collection to be built, copies the reads and clears them from the
 * panel. Finally it restores the page size.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.Views;
using Torroza.Database.Helpers;
using Torroza.Database.Local.Views;
using Torroza.Files.Export;

namespace Torroza.ViewModels.Commands
{
    public class ExportReadsCommand : MainMenuCommand
    {
        #region Properties

        /// <summary>
        /// Decides both which panel is looked up and which control type it is cast to.
        /// </summary>
        private readonly PanelType _panelType;

        #endregion

        #region Konstruktor

        public ExportReadsCommand(Window owner, MainWindowViewModel mainViewModel, PanelType panelType)
            : base(owner, mainViewModel)
        {
            this._panelType = panelType;
        }

        #endregion Konstuktor

        #region Implementacja ICommand

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            IViewRead[] reads = null;
            var panel = ViewModel.ReadPanels.FirstOrDefault(e => e.PanelType == this._panelType);

            // The panel type selects the control class to cast to. A missing panel or an unlisted
            // type gives a null view model, so reads stays null and the export receives null
            // reads.
            var viewModel = this._panelType == PanelType.WatermeterPanel ? ((WatermeterReadsControl)panel)?.ViewModel : this._panelType == PanelType.WatermeterMonthlyReport ? ((WatermeterMonthsReportControl)panel)?.ViewModel : this._panelType == PanelType.GasmeterPanel ? ((GasmeterReadsControl)panel)?.ViewModel : this._panelType == PanelType.DiagnosticsPanel ? ((DiagnosticReadsControl)panel)?.ViewModel : this._panelType == PanelType.AlarmsPanel ? ((AlarmReadsControl)panel)?.ViewModel : this._panelType == PanelType.HeatmeterPanel ? ((HeatmeterReadsControl)panel)?.ViewModel : this._panelType == PanelType.HeatdivisorsPanel ? ((HeatdivisorReadsControl)panel)?.ViewModel : (Torroza.Controls.ReadsPanels.ViewModels.PanelViewModelBase)null;

            if (viewModel != null)
            {
                // The page size is raised to the full record count (-1, as the panel reads it) so
                // BuildCollection loads everything. The previous value is restored afterwards.
                var heatMeterReadsCount = viewModel.PageSizeToSet;
                viewModel.PageSizeToSet = -1;
                viewModel.BuildCollection(false);
                // Waits up to 60 seconds for CollectionBuilt to be signalled. Without the signal a
                // TimeoutException leaves Execute before any export.
                if(!viewModel.CollectionBuilt.WaitOne(TimeSpan.FromSeconds(60)))
                {
                    throw new TimeoutException();
                }
                // The reads are copied into an array before ClearReadsCommand empties the panel's
                // collection.
                reads = viewModel.Collection.OfType<IViewRead>().ToArray();
                viewModel.ClearReadsCommand.Execute(null);
                viewModel.PageSizeToSet = heatMeterReadsCount;
            }

            var exportArgs = new ExportEventArgs(this._panelType, reads);

            // When no panel matches, nothing is exported and no message appears.
            panel?.ExportCommand.Execute(exportArgs);
        }

        public void OnExportCompleted(string fileName)
        {
            // The localised completion text is formatted with the given file name and shown in the
            // bottom bar with a save icon.
            ViewModel.ShowBottomBarMessage(
                string.Format(LanguageManager.String("ExportToFileCompleted"), fileName),
                new Uri("/Torroza.Assets;component/Graphics/Toolbar/Save.png", UriKind.Relative));
        }

        protected override void OnViewModelPropertyChanged(string propertyName)
        {
            // Any view-model property change raises CanExecuteChanged.
            this.RaiseCanExecuteChanged();
        }
        #endregion Implementacja ICommand
    }
}
