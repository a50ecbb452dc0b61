/*
 * Code-behind for a WPF control that shows diagnostic reads in an Xceed data grid, with a
 * DiagnosticReadsViewModel as its DataContext. Dependency properties pass a database model, an
 * export command and a show-reads command on to that view model, and publish an internal command
 * that fills the filtering popup. Column visibility, order and sorting are saved through
 * ColumnSettingHelper under PanelType.DiagnosticsPanel, and _disableSaving stops saves while
 * columns are changed by code. Outside callers can ask for a reload, which runs right away if the
 * control is visible and otherwise on its next Loaded event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Xceed.Wpf.DataGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using AT.Models.Devices;

namespace Torroza.Controls.ReadsPanels.Views
{
    /// <summary>
    /// Interaction logic for DiagnosticReadsControl.xaml
    /// </summary>
    public partial class DiagnosticReadsControl : UserControl, IReadPanel
    {
        #region static part

        /// <summary>
        /// Its change callback passes only non-null models on, so setting ModelsSet back to null
        /// leaves the view model's database as it was.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty = DependencyProperty.Register
            (
                "ModelsSet",
                typeof (Model),
                typeof (DiagnosticReadsControl),
                new PropertyMetadata(null, ModelsSetChanged)
            );

        public Model ModelsSet
        {
            get { return (Model) GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }

        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filteringControl = d as DiagnosticReadsControl;
            var model = e.NewValue as Model;

            if (filteringControl != null && model != null)
            {
                filteringControl.SetDatabase(model);
            }
        }

        /// <summary>
        /// This does nothing when DataContext holds anything other than a DiagnosticReadsViewModel,
        /// because ViewModel then returns null.
        /// </summary>
        public void SetDatabase(Model database)
        {
            if (ViewModel != null)
            {
                ViewModel.SetDatabase(database);
            }
        }

        /// <summary>
        /// As with ModelsSet, a null command is not passed on to the view model.
        /// </summary>
        public static readonly DependencyProperty ExportCommandProperty = DependencyProperty.Register
           (
               "ExportCommand",
               typeof(IExportCommand),
               typeof(DiagnosticReadsControl),
               new PropertyMetadata(null, ExportCommandChanged)
           );

        public IExportCommand ExportCommand
        {
            get { return (IExportCommand)GetValue(ExportCommandProperty); }
            set { SetValue(ExportCommandProperty, value); }
        }

        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filteringControl = d as DiagnosticReadsControl;
            var exportCommand = e.NewValue as IExportCommand;

            if (filteringControl != null && exportCommand != null)
            {
                filteringControl.SetExportCommand(exportCommand);
            }
        }

        public void SetExportCommand(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
            {
                ViewModel.SetExportCommand(exportCommand);
            }
        }

        /// <summary>
        /// The callback and SetShowReadsCommand both skip null, so the view model keeps the last
        /// non-null command.
        /// </summary>
        public static readonly DependencyProperty ShowReadsCommandProperty = DependencyProperty.Register
            (
                "ShowReadsCommand",
                typeof(RelayCommand<ShowReadsRequest>),
                typeof(DiagnosticReadsControl),
                new PropertyMetadata(null, ShowReadsCommandChanged)
            );

        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
            set { SetValue(ShowReadsCommandProperty, value); }
        }

        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = d as DiagnosticReadsControl;
            var showReadsRequest = e.NewValue as RelayCommand<ShowReadsRequest>;

            if (panel != null && showReadsRequest != null)
            {
                panel.SetShowReadsCommand(showReadsRequest);
            }
        }

        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
        {
            if (ViewModel != null && showReadsCommand != null)
            {
                ViewModel.SetShowReadsCommand(showReadsCommand);
            }
        }

        /// <summary>
        /// This property has no change callback. OnLoaded writes the internal command into it, so
        /// bindings and callers read the command from here.
        /// </summary>
        public static readonly DependencyProperty ShowDiagnosticReadsCommandProperty = DependencyProperty.Register
            (
                "ShowDiagnosticReadsCommand",
                typeof(RelayCommand<ShowReadsRequest>),
                typeof(DiagnosticReadsControl),
                new PropertyMetadata(null)
            );

        public RelayCommand<ShowReadsRequest> ShowDiagnosticReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowDiagnosticReadsCommandProperty); }
            set { SetValue(ShowDiagnosticReadsCommandProperty, value); }
        }

        #endregion

        /// <summary>
        /// RefreshPanelOnNextLoad sets this flag, and OnRefreshPanelLoad clears it the first time
        /// it acts on it.
        /// </summary>
        private bool _refreshPanelOnLoad;
        /// <summary>
        /// While true, SaveColumnSettings does nothing. This keeps column changes made while
        /// loading or resetting from being saved over the stored settings.
        /// </summary>
        private bool _disableSaving;
        /// <summary>
        /// Maps each column menu item's Name to the item, for ColumnSettingHelper to reset and load
        /// check states.
        /// </summary>
        private Dictionary<string, MenuItem> _columnMenuItems;

        #region commands

        private RelayCommand<ShowReadsRequest> _showDiagnosticReadsCommandInternal;

        internal RelayCommand<ShowReadsRequest> ShowDiagnosticReadsCommandInternal
        {
            get
            {
                // The command is created once, on first access. The measurement point must
                // implement IWmbusDevice or the cast throws. Its radio number becomes the element
                // name as plain text, so radio number 12345 filters on "12345" with ElementType
                // RadioNumber.
                return _showDiagnosticReadsCommandInternal ?? (_showDiagnosticReadsCommandInternal = new RelayCommand<ShowReadsRequest>
                    (
                        request =>
                        {
                            var setDataFilterArgs = new SetDataFilterArgs
                            {
                                DateFrom = request.DateFrom,
                                DateTo = request.DateTo,
                                DeviceType = request.DeviceType,
                                ElementName = string.Format("{0}", ((IWmbusDevice)request.MeasurementPoint).RadioNumber),
                                ElementType = FilteredElementType.RadioNumber,
                                MeasuredValue = request.MeasurementPoint.MeasuredValue
                            };

                            FilteringPanel.FilteringPopup.SetDataFilter(setDataFilterArgs);
                        }
                    ));
            }
        }

        #endregion

        #region properties
        /// <summary>
        /// Reads DataContext on each access, so it is null whenever the DataContext is not a
        /// DiagnosticReadsViewModel. That is why most callers check it for null.
        /// </summary>
        private DiagnosticReadsViewModel ViewModel
        {
            get { return DataContext as DiagnosticReadsViewModel; }
            set { DataContext = value; }
        }

        public DataGridControl DataGridControl
        {
            get { return DataGrid; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// The menu-item dictionary has to exist before LoadColumnSettings runs, since loading
        /// passes _columnMenuItems to ColumnSettingHelper. The view model is set before loading as
        /// well.
        /// </summary>
        public DiagnosticReadsControl()
        {
            InitializeComponent();
            GenerateHelperDictionary();
            ViewModel = new DiagnosticReadsViewModel(this);
            LoadColumnSettings();
            Loaded += OnLoaded;
            // OnLoaded removes itself after its first run. OnRefreshPanelLoad stays subscribed, so
            // each later load can run a pending refresh.
            Loaded += OnRefreshPanelLoad;
        }

        #endregion

        #region events

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Unsubscribing first means the column change watchers below are attached only once,
            // even if the control is loaded again.
            Loaded -= OnLoaded;

            ShowDiagnosticReadsCommand = ShowDiagnosticReadsCommandInternal;
            
            // Creates a new view model if the DataContext was cleared or replaced after
            // construction.
            if (ViewModel == null)
            {
                ViewModel = new DiagnosticReadsViewModel(this);
            }

            // Watches every column. A change in VisiblePosition saves the column settings, and a
            // change in SortDirection reports the new sort state to the view model.
            DataGrid.Columns.ToList().ForEach(col =>
            {
                var propertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase));
                if (propertyDescriptor != null)
                    propertyDescriptor.AddValueChanged(col, OnColumnPositionChanged);

                var sortDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));
                if (sortDescriptor != null)
                {
                    sortDescriptor.AddValueChanged(col, (a, b) =>
                    {
                        // The lambda captures col, so each handler reports its own column's field
                        // name, sort path and direction.
                        ViewModel.SortingStateChanged(col.FieldName, col.GetSortPath(), col.SortDirection);
                    });
                }
            });
        }

        /// <summary>
        /// Passes the grid selection to the view model as a list of IViewRead. An empty selection
        /// gives null, not an empty list.
        /// </summary>
        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel == null)
                return;

            List<IViewRead> selectedModels = null;

            if (((DataGridControl) sender).SelectedItems.Count > 0)
            {
                selectedModels = new List<IViewRead>();

                // The selected items are copied into a new list, then each one is cast to
                // IViewRead. An item of any other type throws.
                var list = new List<object>(((DataGridControl) sender).SelectedItems);
                list.ForEach(elem => selectedModels.Add((IViewRead) elem));
            }

            ViewModel.SelectedItems = selectedModels;
        }

        /// <summary>
        /// The menu item's Tag holds the column's field name. The column's visibility follows the
        /// item's check state, and the change is saved right away.
        /// </summary>
        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null)
                return;

            var column = DataGrid.Columns[menuItem.Tag.ToString()];
            if (column != null)
            {
                column.Visible = menuItem.IsChecked;
            }

            SaveColumnSettings();
        }

        private void SaveColumnSettings()
        {
            if (_disableSaving)
            {
                return;
            }

            ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.DiagnosticsPanel);
        }

        /// <summary>
        /// Columns are first reset to their defaults, then the saved settings are applied. Saving
        /// stays off the whole time, so position changes made while loading are not written back.
        /// </summary>
        private void LoadColumnSettings()
        {
            _disableSaving = true;

            ResetColumns();

            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.DiagnosticsPanel, _columnMenuItems);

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
                {DeviceTypeNameMenuItem.Name, DeviceTypeNameMenuItem},
                {RadioNumberMenuItem.Name, RadioNumberMenuItem},
                {DeviceDateMenuItem.Name, DeviceDateMenuItem},
                {MeasuredDateMenuItem.Name, MeasuredDateMenuItem},
                {ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem},
                {RemainingWorkTimeMenuItem.Name, RemainingWorkTimeMenuItem},
                {ManufacturerCodeMenuItem.Name, ManufacturerCodeMenuItem},
                {AfcMenuItem.Name, AfcMenuItem},
                {RssiMenuItem.Name, RssiMenuItem},
                {BatteryVoltageMenuItem.Name, BatteryVoltageMenuItem},
                {BatteryWorkTimeMenuItem.Name, BatteryWorkTimeMenuItem},
                {ErrorCodeMenuItem.Name, ErrorCodeMenuItem},
                {ExternalTemperatureItem.Name, ExternalTemperatureItem}
            };
        }

        private void ResetColumns()
        {
            ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
        }

        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            // Saving is turned off during the reset so that each column change does not save on
            // its own. One save at the end then stores the defaults.
            _disableSaving = true;
            ResetColumns();
            _disableSaving = false;
            SaveColumnSettings();
        }

        private void OnColumnPositionChanged(object sender, EventArgs e)
        {
            SaveColumnSettings();
        }

        #endregion

        /// <summary>
        /// Does nothing until the view model has loaded data at least once, and does nothing when
        /// reloadPanel is false. A visible panel refreshes at once; a hidden one waits for its next
        /// Loaded event.
        /// </summary>
        public void RefreshPanelOnNextLoad(bool reloadPanel)
        {
            if (ViewModel == null || !ViewModel.WasEverDataLoaded) 
                return;
            
            if (reloadPanel)
            {
                _refreshPanelOnLoad = true;
                if (IsVisible)
                    OnRefreshPanelLoad(this, new RoutedEventArgs());
            }
        }

        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            // The flag makes each request run once. Loads with no pending request return here.
            if (!_refreshPanelOnLoad)
                return;

            _refreshPanelOnLoad = false;

            // BeginInvoke runs the show-reads command later, on the dispatcher queue, after the
            // current load work. The filter parameters are read from the popup at that later time.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
        }

        /// <summary>
        /// The Delete key deletes only when the view model's delete command can execute. ViewModel
        /// is not checked for null here.
        /// </summary>
        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && ViewModel.DeleteReadCommand.CanExecute(null))
            {
                ViewModel.DeleteReadCommand.Execute(null);
            }
        }

        /// <summary>
        /// Explicit IReadPanel members that hand the control's own visibility event, IsVisible and
        /// DataContext to code that sees only the interface.
        /// </summary>
        event DependencyPropertyChangedEventHandler IReadPanel.IsVisibleChanged
        {
            add { IsVisibleChanged += value; }
            remove { IsVisibleChanged -= value; }
        }

        bool IReadPanel.IsVisible
        {
            get { return IsVisible; }
        }

        object IReadPanel.DataContext
        {
            get { return DataContext; }
        }
    }
}
