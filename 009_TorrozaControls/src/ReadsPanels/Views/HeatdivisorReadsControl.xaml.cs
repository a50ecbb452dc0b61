/*
 * Code-behind for a reads panel that forwards the host's dependency properties (database model,
 * export commands, show-reads command) to a HeatdivisorReadsViewModel held as its DataContext.
 * Change callbacks pass on only non-null values, and the Set methods ignore calls when no view
 * model is present. Column visibility and position changes are saved through ColumnSettingHelper
 * under PanelType.HeatdivisorsPanel, with _disableSaving holding back writes while a layout is
 * reset or loaded. A refresh requested through RefreshPanelOnNextLoad runs at once if the control
 * is visible, otherwise on its next Loaded event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.ReadsPanels.Views
{
    public partial class HeatdivisorReadsControl : IReadPanel
    {
        /// <summary>
        /// Setting this to a Model hands it to the view model through SetDatabase; setting it to
        /// null is ignored, so the view model keeps the previous database.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty = DependencyProperty.Register(
            nameof(ModelsSet), typeof(Model), typeof(HeatdivisorReadsControl),
            new PropertyMetadata(null, ModelsSetChanged));
        public static readonly DependencyProperty ExportCommandProperty = DependencyProperty.Register(
            nameof(ExportCommand), typeof(IExportCommand), typeof(HeatdivisorReadsControl),
            new PropertyMetadata(null, ExportCommandChanged));
        public static readonly DependencyProperty ExportPc2CommandProperty = DependencyProperty.Register(
            nameof(ExportPc2Command), typeof(IExportCommand), typeof(HeatdivisorReadsControl),
            new PropertyMetadata(null, ExportPc2CommandChanged));
        public static readonly DependencyProperty ShowReadsCommandProperty = DependencyProperty.Register(
            nameof(ShowReadsCommand), typeof(RelayCommand<ShowReadsRequest>), typeof(HeatdivisorReadsControl),
            new PropertyMetadata(null, ShowReadsCommandChanged));
        /// <summary>
        /// This has no change callback; OnLoaded sets it to the internal filtering command,
        /// replacing whatever value it held before the first load.
        /// </summary>
        public static readonly DependencyProperty ShowHeatDivisirReadsCommandProperty = DependencyProperty.Register(
            nameof(ShowHeatDivisirReadsCommand), typeof(RelayCommand<ShowReadsRequest>), typeof(HeatdivisorReadsControl),
            new PropertyMetadata(null));
        /// <summary>
        /// Set by RefreshPanelOnNextLoad and cleared by OnRefreshPanelLoad, so a requested refresh
        /// runs once.
        /// </summary>
        private bool _refreshPanelOnLoad;
        /// <summary>
        /// While true, SaveColumnSettings writes nothing, so layouts applied during reset or load
        /// are not saved halfway through.
        /// </summary>
        private bool _disableSaving;
        /// <summary>
        /// Maps each column menu item's Name to the item; ColumnSettingHelper receives it when
        /// resetting and loading columns.
        /// </summary>
        private Dictionary<string, MenuItem> _columnMenuItems;
        private RelayCommand<ShowReadsRequest> _showHeatDivisirReadsCommandInternal;

        #region Properties

        private RelayCommand<ShowReadsRequest> ShowHeatDivisirReadsCommandInternal
        {
            get
            {
                // Created on first access and reused after that. Each request becomes a filter on
                // the measurement point name, so the request must carry a MeasurementPoint.
                return _showHeatDivisirReadsCommandInternal ??
                    (_showHeatDivisirReadsCommandInternal = new RelayCommand<ShowReadsRequest>(request =>
                    {
                        FilteringPanel.FilteringPopup.SetDataFilter(new SetDataFilterArgs
                        {
                            DateFrom = request.DateFrom,
                            DateTo = request.DateTo,
                            DeviceType = request.DeviceType,
                            ElementName = request.MeasurementPoint.Name,
                            ElementType = FilteredElementType.MeasurementPointName
                        });
                    }));
            }
        }
        public FilteringControl.FilteringPanel Filter => FilteringPanel;
        public PanelType PanelType => PanelType.HeatdivisorsPanel;
        public DataGridControl DataGridControl => DataGrid;
        public Model ModelsSet
        {
            get { return (Model)GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }
        public IExportCommand ExportCommand
        {
            get { return (IExportCommand)GetValue(ExportCommandProperty); }
            set { SetValue(ExportCommandProperty, value); }
        }
        public IExportCommand ExportPc2Command
        {
            get { return (IExportCommand)GetValue(ExportPc2CommandProperty); }
            set { SetValue(ExportPc2CommandProperty, value); }
        }
        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
            set { SetValue(ShowReadsCommandProperty, value); }
        }
        public RelayCommand<ShowReadsRequest> ShowHeatDivisirReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowHeatDivisirReadsCommandProperty); }
            set { SetValue(ShowHeatDivisirReadsCommandProperty, value); }
        }
        /// <summary>
        /// Reads DataContext with an as-cast, so it yields null if DataContext holds any other
        /// type; the null checks in the Set methods rely on this.
        /// </summary>
        public HeatdivisorReadsViewModel ViewModel
        {
            get { return DataContext as HeatdivisorReadsViewModel; }
            set { DataContext = value; }
        }
        #endregion

        /// <summary>
        /// GenerateHelperDictionary must run before LoadColumnSettings because loading uses
        /// _columnMenuItems. OnLoaded unsubscribes itself after the first load, while
        /// OnRefreshPanelLoad stays subscribed for every load.
        /// </summary>
        public HeatdivisorReadsControl()
        {
            InitializeComponent();
            GenerateHelperDictionary();
            ViewModel = new HeatdivisorReadsViewModel(this);
            LoadColumnSettings();
            Loaded += OnLoaded;
            Loaded += OnRefreshPanelLoad;
        }
        
        #region Event handlers

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Unsubscribing keeps the column value-changed handlers from being added again on
            // later loads; repeated adds would fire duplicate saves and sort notifications.
            Loaded -= OnLoaded;
            ShowHeatDivisirReadsCommand = ShowHeatDivisirReadsCommandInternal;
            // Rebuilds the view model if DataContext no longer holds a HeatdivisorReadsViewModel.
            if (ViewModel == null)
                ViewModel = new HeatdivisorReadsViewModel(this);
            DataGrid.Columns.ToList().ForEach(col =>
            {
                // DependencyPropertyDescriptor.AddValueChanged watches each column's
                // VisiblePosition and SortDirection. A position change saves the layout, and a
                // sort change sends the field name, sort path and direction to the view model.
                var vpD = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase));
                vpD?.AddValueChanged(col, OnColumnPositionChanged);
                var sdD = DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));
                sdD?.AddValueChanged(col, (a, b) => ViewModel.SortingStateChanged(col.FieldName, col.GetSortPath(), col.SortDirection));
            });
        }
        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                List<IViewRead> selectedModels = null;
                // An empty selection sets SelectedItems to null rather than to an empty list.
                if (((DataGridControl) sender).SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();
                    var selectedItems = new List<object>((IEnumerable<object>)((DataGridControl)sender).SelectedItems);
                    // Each selected row is cast to IViewRead, so a row item that does not
                    // implement it throws InvalidCastException.
                    selectedItems.ForEach(elem => selectedModels.Add((IViewRead) elem));
                }
                ViewModel.SelectedItems = selectedModels;
            }
        }
        private void OnHeaderKeyDown(object sender, KeyEventArgs e)
        {
            // These keys are marked handled so other handlers do not process them while a header
            // is being edited.
            if (e.Key == Key.Oem1 || e.Key == Key.Tab || e.Key == Key.OemComma || e.Key == Key.Oem7)
                e.Handled = true;

            // Return commits a header edit. The header's text box text is stored in the
            // ColumnHeaderManager entry keyed by LocalizeValue, and then the accept command runs
            // with that same key.
            if (e.Key == Key.Return)
            {
                var c = (ContentControl)sender;
                var textBox = c.FindChild<TextBox>();

                var columnHeader = (ColumnHeader)c.Content;

                ViewModel.ColumnHeaderManager[columnHeader.LocalizeValue].CurrentValue = textBox.Text;
                ViewModel.AcceptColumnHeaderCommand.Execute(columnHeader.LocalizeValue);

                e.Handled = true;
            }
        }

        private void OpenExportConfig(object sender, RoutedEventArgs e)
        {
            // The window is shown non-modally, so this handler returns at once.
            var window = new Export.ExportTemplateConfiguration.Views.ExportTemplateConfigurationWindow(PanelType.HeatdivisorsPanel);
            window.Show();
        }

        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            // Each menu item's Tag holds the column name used to index DataGrid.Columns. Settings
            // are saved even when no matching column is found.
            var item = sender as MenuItem;
            if (item != null)
            {
                var column = DataGrid.Columns[item.Tag.ToString()];
                if (column != null)
                    column.Visible = item.IsChecked;
                SaveColumnSettings();
            }
        }

        private void SaveColumnSettings()
        {
            if (!_disableSaving)
                ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.HeatdivisorsPanel);
        }

        private void LoadColumnSettings()
        {
            // Any save reached during the reset and the load is skipped, so the default layout is
            // never written over the stored one before the stored one is applied.
            _disableSaving = true;
            ResetColumns();
            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.HeatdivisorsPanel, _columnMenuItems);
            _disableSaving = false;
        }

        private void GenerateHelperDictionary()
        {
            _columnMenuItems = new Dictionary<string, MenuItem>
            {
                {MeasurementPointNameMenuItem.Name, MeasurementPointNameMenuItem},
                {GroupMenuItem.Name, GroupMenuItem},
                {BuildingMenuItem.Name, BuildingMenuItem},
                {StaircaseMenuItem.Name, StaircaseMenuItem},
                {LocalMenuItem.Name, LocalMenuItem},
                {OwnerMenuItem.Name, OwnerMenuItem},
                {LocationMenuItem.Name, LocationMenuItem},
                {NoteMenuItem.Name, NoteMenuItem},
                {AverageCurrentTemperatureMenuItem.Name, AverageCurrentTemperatureMenuItem},
                {AccountingPeriodStartDateMenuItem.Name, AccountingPeriodStartDateMenuItem},
                {DeviceTypeNameMenuItem.Name, DeviceTypeNameMenuItem},
                {RadioNumberMenuItem.Name, RadioNumberMenuItem},
                {AlarmsMenuItem.Name, AlarmsMenuItem},
                {MeasuredDateMenuItem.Name, MeasuredDateMenuItem},
                {ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem},
                {IndicationMenuItem.Name, IndicationMenuItem},
                {AccountingPeriodTypeNameMenuItem.Name, AccountingPeriodTypeNameMenuItem},
                {PreviousAccountingPeriodIndicationMenuItem.Name, PreviousAccountingPeriodIndicationMenuItem},
                {PreviousAccountingPeriodAverageTemperatureMenuItem.Name, PreviousAccountingPeriodAverageTemperatureMenuItem},
                {SealRemovalDateTimeMenuItem.Name, SealRemovalDateTimeMenuItem},
            };
        }
        private void ResetColumns()
        {
            ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
        }

        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            // Anything but Yes leaves the columns unchanged.
            if (MessageBox.Show(LanguageManager.Current.GetString("ResetPanelColumnsSettings"),
                    LanguageManager.Current.GetString("Warning"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            // Saving is blocked during the reset and then done once afterwards, so the default
            // layout is written a single time instead of once per column change.
            _disableSaving = true;
            ResetColumns();
            _disableSaving = false;
            SaveColumnSettings();
        }

        private void OnColumnPositionChanged(object sender, EventArgs e)
        {
            SaveColumnSettings();
        }

        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded but acts only when a refresh was requested. The flag is cleared
            // first, so the refresh happens once per request.
            if (!_refreshPanelOnLoad)
                return;
            _refreshPanelOnLoad = false;
            // BeginInvoke defers the refresh until the dispatcher finishes its current work. The
            // filter parameters are read from the popup when the refresh runs, not when it is
            // scheduled.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
        }

        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete runs the view model's delete command with a null parameter, and only if
            // CanExecute allows it.
            if (e.Key == Key.Delete)
            {
                if (ViewModel.DeleteReadCommand.CanExecute(null))
                    ViewModel.DeleteReadCommand.Execute(null);
            }
        }
        #endregion

        #region Dependency properties events

        /// <summary>
        /// These static callbacks act only when the sender is this control type and the new value
        /// has the expected type and is not null, so clearing a property never reaches the view
        /// model.
        /// </summary>
        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var readsControl = d as HeatdivisorReadsControl;
            var models = e.NewValue as Model;
            if (readsControl != null && models != null)
                readsControl.SetDatabase(models);
        }
        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var readsControl = d as HeatdivisorReadsControl;
            var command = e.NewValue as IExportCommand;
            if (readsControl != null && command != null)
                readsControl.SetExportCommand(command);
        }
        public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var readsControl = d as HeatdivisorReadsControl;
            var command = e.NewValue as IExportCommand;
            if (readsControl != null && command != null)
                readsControl.SetExportPc2Command(command);
        }
        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as HeatdivisorReadsControl;
            var v = e.NewValue as RelayCommand<ShowReadsRequest>;
            if (c != null && v != null)
                c.SetShowReadsCommand(v);
        }
        #endregion
        
        #region Explicit properties and methods definitions
        
        /// <summary>
        /// Does nothing when there is no view model.
        /// </summary>
        public void SetDatabase(Model database)
        {
            ViewModel?.SetDatabase(database);
        }
        public void SetExportCommand(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
                ViewModel.SetExportCommand(exportCommand);
        }
        public void SetExportPc2Command(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
                ViewModel.SetExportPc2Command(exportCommand);
        }
        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
        {
            if (ViewModel != null && showReadsCommand != null)
                ViewModel.SetShowReadsCommand(showReadsCommand);
        }
        /// <summary>
        /// A request made before any data was loaded, or with reloadPanel false, is dropped. When
        /// the control is visible, the flag is set and the handler is called directly, which clears
        /// the flag and schedules the refresh. When it is hidden, the flag stays set until the next
        /// Loaded event.
        /// </summary>
        public void RefreshPanelOnNextLoad(bool reloadPanel)
        {
            if (ViewModel != null && ViewModel.WasEverDataLoaded)
            {
                if (reloadPanel)
                { 
                    if (IsVisible)
                    {
                        _refreshPanelOnLoad = true;
                        OnRefreshPanelLoad(this, new RoutedEventArgs());
                    }
                    else
                        _refreshPanelOnLoad = true;
                }
            }
        }

        #endregion
    }
}
