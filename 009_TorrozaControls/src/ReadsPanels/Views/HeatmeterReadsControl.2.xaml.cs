/*
 * Shows heat meter reads in an Xceed data grid and connects a hosting view to a
 * HeatmeterReadsViewModel that this control sets as its own DataContext. Host-set dependency
 * properties (database model, export commands, show-reads command) are forwarded to the view model
 * by change callbacks, but only when both the new value and the view model are non-null. Column
 * visibility, position and reset actions persist the grid layout through ColumnSettingHelper under
 * PanelType.HeatmeterPanel, and the _disableSaving flag blocks writes while a load or reset is in
 * progress. Refresh requests are held in _refreshPanelOnLoad until the control is visible or next
 * loaded, and then ShowReads is re-run with the filtering popup's current parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.FilteringControl;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local.Views;
using Torroza.Database.Local;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.ReadsPanels.Views
{
    public partial class HeatmeterReadsControl : UserControl, IReadPanel
    {
        #region Dependency properties

        /// <summary>
        /// ModelsSetChanged forwards only non-null values to SetDatabase, so setting null leaves
        /// the view model on its previous database.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty =
            DependencyProperty.Register("ModelsSet", typeof(Model), typeof(HeatmeterReadsControl),
                new PropertyMetadata(null, ModelsSetChanged));

        /// <summary>
        /// Export commands follow the same pattern as ModelsSet: the changed callback hands a
        /// non-null command to the view model and ignores null.
        /// </summary>
        public static readonly DependencyProperty ExportCommandProperty =
            DependencyProperty.Register("ExportCommand", typeof(IExportCommand), typeof(HeatmeterReadsControl), 
                new PropertyMetadata(null, ExportCommandChanged));

        public static readonly DependencyProperty ExportPc2CommandProperty =
            DependencyProperty.Register("ExportPc2Command", typeof(IExportCommand), typeof(HeatmeterReadsControl),
                new PropertyMetadata(null, ExportPc2CommandChanged));

        public static readonly DependencyProperty ShowReadsCommandProperty =
            DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(HeatmeterReadsControl),
                new PropertyMetadata(null, ShowReadsCommandChanged));

        /// <summary>
        /// Has no change callback; OnLoaded assigns the control's own internal command here, so
        /// anything reading this property after load receives it.
        /// </summary>
        public static readonly DependencyProperty ShowHeatMeterReadsCommandProperty
            = DependencyProperty.Register("ShowHeatMeterReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(HeatmeterReadsControl),
                new PropertyMetadata());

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

        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var readsControl = d as HeatmeterReadsControl;
            var exportCommand = e.NewValue as IExportCommand;

            if (readsControl != null && exportCommand != null)
            {
                readsControl.SetExportCommand(exportCommand);
            }
        }

        /// <summary>
        /// Does nothing when DataContext is not a HeatmeterReadsViewModel, so the command is then
        /// not stored anywhere by this method.
        /// </summary>
        public void SetExportCommand(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
            {
                ViewModel.SetExportCommand(exportCommand);
            }
        }

        public IExportCommand ExportPc2Command
        {
            get { return (IExportCommand)GetValue(ExportPc2CommandProperty); }
            set { SetValue(ExportPc2CommandProperty, value); }
        }

        public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var readsControl = d as HeatmeterReadsControl;
            var exportCommand = e.NewValue as IExportCommand;

            if (readsControl != null && exportCommand != null)
            {
                readsControl.SetExportPc2Command(exportCommand);
            }
        }

        public void SetExportPc2Command(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
            {
                ViewModel.SetExportPc2Command(exportCommand);
            }
        }

        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
            set { SetValue(ShowReadsCommandProperty, value); }
        }

        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var readsControl = d as HeatmeterReadsControl;
            var showReadsCommand = e.NewValue as RelayCommand<ShowReadsRequest>;

            if (readsControl != null && showReadsCommand != null)
            {
                readsControl.SetShowReadsCommand(showReadsCommand);
            }
        }

        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
        {
            if (ViewModel != null && showReadsCommand != null)
            {
                ViewModel.SetShowReadsCommand(showReadsCommand);
            }
        }

        #region Link from HeatmeterControl to AutodataControl

        public RelayCommand<ShowReadsRequest> ShowHeatMeterReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowHeatMeterReadsCommandProperty); }
            set { SetValue(ShowHeatMeterReadsCommandProperty, value); }
        }

        private RelayCommand<ShowReadsRequest> _showHeatMeterReadsCommandInternal;
        internal RelayCommand<ShowReadsRequest>ShowHeatMeterReadsCommandInternal
        {
            get
            {
                // Created on first access and cached, so the same instance is returned every time.
                // The action turns a request into a measurement-point-name filter on the filtering
                // popup, copying its dates, device type and point name; request.MeasurementPoint
                // is dereferenced, so it must be set.
                return _showHeatMeterReadsCommandInternal ?? (_showHeatMeterReadsCommandInternal = new RelayCommand<ShowReadsRequest>(request =>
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

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// A typed view of DataContext: if DataContext is replaced by an object of another type
        /// this returns null, and the null checks elsewhere turn forwarding calls into no-ops.
        /// </summary>
        private HeatmeterReadsViewModel ViewModel
        {
            get { return DataContext as HeatmeterReadsViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Внутренняя дата грид, для использования в плагинах - нужно использовать dependency property
        /// </summary>
        public DataGridControl DataGridControl
        {
            get { return DataGrid; }
        }

        /// <summary>
        /// Set by RefreshPanelOnNextLoad and cleared by OnRefreshPanelLoad, so each pending refresh
        /// runs once.
        /// </summary>
        private bool _refreshPanelOnLoad;

        /// <summary>
        /// Позволяет блокировать запись настроек столбцов
        /// </summary>
        private bool _disableSaving;

        /// <summary>
        /// It should not be here name of menu item.
        /// But is WPF not suitable to perform reflection in XAML,so best way to do for generic code base like this one, it is to define helper dictionary of items.
        /// </summary>
        private Dictionary<string, MenuItem> _columnMenuItems;

        #endregion

        #region Init

        /// <summary>
        /// Order matters: InitializeComponent creates the grid and named menu items, the dictionary
        /// must exist before LoadColumnSettings passes it to the helper, and the view model is
        /// created before any property callback can forward to it.
        /// </summary>
        public HeatmeterReadsControl()
        {
            InitializeComponent();
            GenerateHelperDictionary();

            ViewModel = new HeatmeterReadsViewModel(this);

            LoadColumnSettings();

            // OnLoaded removes itself and runs only on the first Loaded event, while
            // OnRefreshPanelLoad stays subscribed so every later Loaded can run a pending refresh.
            Loaded += OnLoaded;
            Loaded += OnRefreshPanelLoad;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnLoaded;

            ShowHeatMeterReadsCommand = ShowHeatMeterReadsCommandInternal;

            // Recreates the view model if DataContext was cleared or replaced between construction
            // and loading.
            if (ViewModel == null)
            {
                ViewModel = new HeatmeterReadsViewModel(this);
            }

            // Only columns present at first load get handlers; a position change saves the layout,
            // and a sort direction change reports field name, sort path and direction to the view
            // model. The lambda reads ViewModel when the event fires, not when it is attached.
            DataGrid.Columns.ToList().ForEach(col =>
            {
                var dpdVisiblePosition =
                    DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase));
                if (dpdVisiblePosition != null)
                {
                    dpdVisiblePosition.AddValueChanged(col, OnColumnPositionChanged);
                }

                var dpdSortingState =
                    DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));
                if (dpdSortingState != null)
                {
                    dpdSortingState.AddValueChanged(col, (a, b) => ViewModel.SortingStateChanged(col.FieldName, DataGridColumnHelper.GetSortPath(col), col.SortDirection));
                }
            });
        }

        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Stays null when nothing is selected, so the view model receives null rather than
                // an empty list.
                List<IViewRead> selectedModels = null;

                // Используем внутренний SelectedItems, потому что на уровне ViewModel нам не известно о элементах, которые заполняются в ItemsSource.
                if (((DataGridControl)sender).SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();

                    // The selection is copied into a new list first, then each item is cast to
                    // IViewRead; an item of another type raises InvalidCastException.
                    var selectedItems = new List<object>(((DataGridControl)sender).SelectedItems);

                    selectedItems.ForEach((elem) => selectedModels.Add((IViewRead)elem));
                }

                ViewModel.SelectedItems = selectedModels;
            }
        }

        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var readsControl = d as HeatmeterReadsControl;
            var modelsSet = e.NewValue as Model;

            if (readsControl != null && modelsSet != null)
            {
                readsControl.SetDatabase(modelsSet);
            }
        }

        public void SetDatabase(Model database)
        {
            if (ViewModel != null)
            {
                ViewModel.SetDatabase(database);
            }
        }

        #endregion

        #region Column settings

        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                // The menu item's Tag holds the column's field name used as the key into Columns;
                // settings are saved even when no matching column is found.
                var col = DataGrid.Columns[menuItem.Tag.ToString()];
                if (col != null)
                {
                    col.Visible = menuItem.IsChecked;
                }

                SaveColumnSettings();
            }
        }

        /// <summary>
        /// Сохраняет настройки столбцов
        /// </summary>
        private void SaveColumnSettings()
        {
            // Skipped while a load or reset is running, so those intermediate states are never
            // written.
            if (_disableSaving == false)
            {
                ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.HeatmeterPanel);
            }
        }

        /// <summary>
        /// Загружает настройки столбцов
        /// </summary>
        private void LoadColumnSettings()
        {
            // Columns are reset to defaults first so stored settings apply on top of a known
            // state; saving is off so change handlers fired meanwhile do not overwrite the stored
            // settings before they are read.
            _disableSaving = true; // Отключаем запись
            ResetColumns();

            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.HeatmeterPanel, _columnMenuItems);

            // Включаем запись
            _disableSaving = false;
        }

        /// <summary>
        /// It is designated to initialize names of columns and their menu items.
        /// Don't forget to add names in such order.
        /// </summary>
        private void GenerateHelperDictionary()
        {
            // Keys are the menu items' names; the same dictionary is passed to ColumnSettingHelper
            // for both loading and resetting.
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
                {DeviceTypeNameMenuItem.Name, DeviceTypeNameMenuItem},
                {RadioNumberMenuItem.Name, RadioNumberMenuItem},
                {AlarmsMenuItem.Name, AlarmsMenuItem},
                {FlowMenuItem.Name, FlowMenuItem},
                {Volume2MenuItem.Name, Volume2MenuItem},
                {Volume1MenuItem.Name, Volume1MenuItem},
                {ReturnTemperatureMenuItem.Name, ReturnTemperatureMenuItem},
                {FlowTemperatureMenuItem.Name, FlowTemperatureMenuItem},
                {EnergyMenuItem.Name, EnergyMenuItem},
                {VolumeMenuItem.Name, VolumeMenuItem},
                {ClientNumberItem.Name, ClientNumberItem},
                {ManufacturerNumberItem.Name, ManufacturerNumberItem},
                {MeasuredDateMenuItem.Name, MeasuredDateMenuItem},
                {ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem},
                {MeasurementKindMenuItem.Name, MeasurementKindMenuItem}
            }; 
        }

        /// <summary>
        /// Метод для сброса столбцов к исходным значениям
        /// </summary>
       private void ResetColumns()
        {
            ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку reset menu item
        /// </summary>
        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            // Saving is off during the reset so each column change it triggers does not write
            // separately; one explicit save afterwards stores the final default layout.
            _disableSaving = true;

            ResetColumns();
           
            _disableSaving = false;

            SaveColumnSettings();
        }

        /// <summary>
        /// Изменилась позиция столбца
        /// </summary>        
        private void OnColumnPositionChanged(object sender, EventArgs e)
        {
            // Attached to every column's VisiblePosition in OnLoaded, so each drag of a column
            // saves the layout, unless _disableSaving is set.
            SaveColumnSettings();
        }

        #endregion

        #region IReadPanel methods

        public void RefreshPanelOnNextLoad(bool reloadPanel)
        {
            // Requests before any data was ever loaded, or with reloadPanel false, are ignored.
            // When visible, the flag is set and the handler called directly so the refresh happens
            // now; when hidden, the flag waits for the next Loaded event.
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
                    {
                        _refreshPanelOnLoad = true;
                    }
                }
            }
        }

        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            if (!_refreshPanelOnLoad)
            {
                return;
            }

            _refreshPanelOnLoad = false;
            // The ShowReads call is queued on the dispatcher instead of run inline, so it executes
            // after the current event handling; the filter parameters are read from the popup when
            // the queued action runs.
            Dispatcher.BeginInvoke(
                new Action(
                    () =>
                        ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters())));
        }

        #endregion

        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete runs the view model's delete command with a null parameter, and only when
            // CanExecute(null) allows it.
            if (e.Key == Key.Delete && ViewModel.DeleteReadCommand.CanExecute(null))
            {
                ViewModel.DeleteReadCommand.Execute(null);
            }
        }
    }
}
