/*
 * Hosts alarm reads in an Xceed DataGrid and passes the values bound to its dependency properties
 * (database model, export command, show-reads command) on to the AlarmReadsViewModel that the
 * constructor puts in DataContext. Column visibility, order and reset go through
 * ColumnSettingHelper under PanelType.AlarmsPanel, and a _disableSaving flag stops saves while the
 * columns are being reset or loaded. Reloading is deferred: RefreshPanelOnNextLoad sets a flag,
 * and OnRefreshPanelLoad consumes it, either at once or on the next Loaded event, by running the
 * view model's ShowReads with the filter popup's parameters. When the view model raises a change
 * for "Collection", the grid is rebound.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AT.Models.Devices;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.ReadsPanels.Views
{
    public partial class AlarmReadsControl : IReadPanel
    {
        /// <summary>
        /// A change callback fires only when the value differs from the previous one, and a null
        /// new value is ignored, so clearing ModelsSet leaves the view model's database as it was.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty = DependencyProperty.Register("ModelsSet", typeof(Model), typeof(AlarmReadsControl), new PropertyMetadata(null, ModelsSetChanged));
        public static readonly DependencyProperty ExportCommandProperty = DependencyProperty.Register("ExportCommand", typeof(IExportCommand), typeof(AlarmReadsControl), new PropertyMetadata(null, ExportCommandChanged));
        public static readonly DependencyProperty ShowReadsCommandProperty = DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(AlarmReadsControl), new PropertyMetadata(null, ShowReadsCommandChanged));
        /// <summary>
        /// This property has no change callback, so nothing is forwarded to the view model;
        /// OnLoaded fills it with ShowAlarmReadsCommandInternal so bindings can pick the command up
        /// from the control.
        /// </summary>
        public static readonly DependencyProperty ShowAlarmReadsCommandProperty = DependencyProperty.Register("ShowAlarmReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(AlarmReadsControl), new PropertyMetadata(null));

        /// <summary>
        /// The view model lives in DataContext, so the getter returns null if DataContext holds
        /// anything else; the forwarding methods below check for that null.
        /// </summary>
        private AlarmReadsViewModel ViewModel
        {
            get { return DataContext as AlarmReadsViewModel; }
            set { DataContext = value; }
        }

        public Model ModelsSet
        {
            get { return (Model)GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }

        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as AlarmReadsControl;
            var newVal = e.NewValue as Model;

            if (control != null && newVal != null)
            {
                control.SetDatabase(newVal);
            }
        }

        /// <summary>
        /// Does nothing when there is no view model, so a value set before one exists is not stored
        /// for later.
        /// </summary>
        public void SetDatabase(Model database)
        {
            if (ViewModel != null)
            {
                ViewModel.SetDatabase(database);
            }
        }

        public IExportCommand ExportCommand
        {
            get { return (IExportCommand)GetValue(ExportCommandProperty); }
            set { SetValue(ExportCommandProperty, value); }
        }

        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as AlarmReadsControl;
            var newVal = e.NewValue as IExportCommand;

            if (control != null && newVal != null)
            {
                control.SetExportCommand(newVal);
            }
        }

        public void SetExportCommand(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
            {
                ViewModel.SetExportCommand(exportCommand);
            }
        }

        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
            set { SetValue(ShowReadsCommandProperty, value); }
        }

        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as AlarmReadsControl;
            var newVal = e.NewValue as RelayCommand<ShowReadsRequest>;

            if (control != null && newVal != null)
            {
                control.SetShowReadsCommand(newVal);
            }
        }

        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
        {
            if (ViewModel != null && showReadsCommand != null)
            {
                ViewModel.SetShowReadsCommand(showReadsCommand);
            }
        }

        public RelayCommand<ShowReadsRequest> ShowAlarmReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowAlarmReadsCommandProperty); }
            set { SetValue(ShowAlarmReadsCommandProperty, value); }
        }

        /// <summary>
        /// Built on first access and then cached, so every read returns the same command instance.
        /// Executing it pushes the request's date range, device type and measured value into the
        /// filter popup, with the radio number of the measurement point as element name. The cast
        /// to IWmbusDevice throws InvalidCastException when the point does not implement it.
        /// </summary>
        internal RelayCommand<ShowReadsRequest> ShowAlarmReadsCommandInternal
        {
            get
            {
                return _showAlarmReadsCommandInternal ??
                (_showAlarmReadsCommandInternal = new RelayCommand<ShowReadsRequest>(request => {
                    FilteringPanel.FilteringPopup.SetDataFilter(new SetDataFilterArgs
                    {
                        DateFrom = request.DateFrom,
                        DateTo = request.DateTo,
                        DeviceType = request.DeviceType,
                        ElementName = string.Format("{0}", ((IWmbusDevice)request.MeasurementPoint).RadioNumber),
                        ElementType = FilteredElementType.RadioNumber,
                        MeasuredValue = request.MeasurementPoint.MeasuredValue
                    });
                }));
            }
        }

        /// <summary>
        /// Set when the panel should reload its reads the next time it loads; OnRefreshPanelLoad
        /// clears it.
        /// </summary>
        private bool _refreshPanelOnLoad;
        /// <summary>
        /// While true, SaveColumnSettings does nothing, so reset or load work does not write
        /// half-applied column state.
        /// </summary>
        private bool _disableSaving;
        /// <summary>
        /// Maps each column menu item's Name to the item; ColumnSettingHelper gets it for resetting
        /// and loading columns.
        /// </summary>
        private Dictionary<string, MenuItem> _columnMenuItems;
        private RelayCommand<ShowReadsRequest> _showAlarmReadsCommandInternal;
        

        /// <summary>
        /// InitializeComponent has to run first because the dictionary and column loading use the
        /// grid and menu items created from XAML. OnLoaded removes itself after the first load,
        /// while OnRefreshPanelLoad stays attached and runs on every Loaded event.
        /// </summary>
        public AlarmReadsControl()
        {
            InitializeComponent();
            GenerateHelperDictionary();
            ViewModel = new AlarmReadsViewModel(this);
            ViewModel.PropertyChanged += _viewModel_PropertyChanged;
            LoadColumnSettings();
            Loaded += OnLoaded;
            Loaded += OnRefreshPanelLoad;
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the grid rebuild even when the view model raises
        /// the change with the same collection instance.
        /// </summary>
        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Collection")
            {
                DataGrid.ItemsSource = null;
                DataGrid.ItemsSource = ViewModel.Collection;
            }
        }

        /// <summary>
        /// Unsubscribing first makes this setup run only once, so re-loading the control does not
        /// add duplicate column listeners.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnLoaded;
            ShowAlarmReadsCommand = ShowAlarmReadsCommandInternal;

            if (ViewModel == null)
            {
                ViewModel = new AlarmReadsViewModel(this);
            }

            // Each column gets two listeners: a change in visible position saves the column
            // settings, and a change in sort direction is reported to the view model.
            DataGrid.Columns.ToList().ForEach(col => {
                var elementDescriptor = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase));
                if (elementDescriptor != null)
                {
                    elementDescriptor.AddValueChanged(col, OnColumnPositionChanged);
                }

                var visibleDescriptor = DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));
                if (visibleDescriptor != null)
                {
                    // The lambda captures col, so each handler reports its own column's field
                    // name, sort path and direction.
                    visibleDescriptor.AddValueChanged(col, (a, b) => ViewModel.SortingStateChanged(col.FieldName, col.GetSortPath(), col.SortDirection));
                }
            });

        }

        /// <summary>
        /// The view model receives null rather than an empty list when nothing is selected;
        /// otherwise it gets a copy of the selected rows, and the cast throws if a row is not an
        /// IViewRead.
        /// </summary>
        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                List<IViewRead> selectedModels = null;

                if (((DataGridControl)sender).SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();
                    var selectedItems = new List<object>(((DataGridControl)sender).SelectedItems);
                    selectedItems.ForEach(elem => selectedModels.Add((IViewRead)elem));
                }

                ViewModel.SelectedItems = selectedModels;
            }
        }

        /// <summary>
        /// The menu item's Tag holds the column field name used to look up the column, and its
        /// check state becomes the column's visibility. Settings are saved even when no column
        /// matches.
        /// </summary>
        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            var mItem = sender as MenuItem;
            if (mItem != null)
            {
                var col = DataGrid.Columns[mItem.Tag.ToString()];
                if (col != null)
                {
                    col.Visible = mItem.IsChecked;
                }
                SaveColumnSettings();
            }
        }

        private void SaveColumnSettings()
        {
            if (!_disableSaving)
            {
                ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.AlarmsPanel);
            }
        }

        /// <summary>
        /// Columns are reset to defaults before the stored settings are applied, so settings that
        /// are missing fall back to the defaults.
        /// </summary>
        private void LoadColumnSettings()
        {
            _disableSaving = true;
            ResetColumns();
            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.AlarmsPanel, _columnMenuItems);
            _disableSaving = false;
        }

        private void GenerateHelperDictionary()
        {
            _columnMenuItems = new Dictionary<string, MenuItem>()
            {
                { MeasurementPointNameMenuItem.Name, MeasurementPointNameMenuItem },
                { GroupMenuItem.Name, GroupMenuItem },
                { BuildingMenuItem.Name, BuildingMenuItem },
                { StaircaseMenuItem.Name, StaircaseMenuItem },
                { LocalMenuItem.Name, LocalMenuItem },
                { OwnerMenuItem.Name, OwnerMenuItem },
                { LocationMenuItem.Name, LocationMenuItem },
                { NoteMenuItem.Name, NoteMenuItem },
                { DeviceTypeNameMenuItem.Name, DeviceTypeNameMenuItem },
                { RadioNumberMenuItem.Name, RadioNumberMenuItem },
                { MeasuredDateMenuItem.Name, MeasuredDateMenuItem },
                { ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem },
                { VolumeMenuItem.Name, VolumeMenuItem },
                { AlarmTypeNameMenuItem.Name, AlarmTypeNameMenuItem },
                { DurationMenuItem.Name, DurationMenuItem },
                { CountMenuItem.Name, CountMenuItem },
                { FirstOcurenceMenuItem.Name, FirstOcurenceMenuItem },
                { LastOcurenceMenuItem.Name, LastOcurenceMenuItem },
                { IsActiveMenuItem.Name, IsActiveMenuItem }
            };
        }

        private void ResetColumns()
        {
            ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
        }

        /// <summary>
        /// Saving is suppressed during the reset and then done once afterwards, so the stored
        /// settings match the defaults in a single write.
        /// </summary>
        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            _disableSaving = true;
            ResetColumns();
            _disableSaving = false;
            SaveColumnSettings();
        }

        private void OnColumnPositionChanged(object sender, System.EventArgs e)
        {
            SaveColumnSettings();
        }

        /// <summary>
        /// Acts only after data has been loaded at least once and only when reloadPanel is true. If
        /// visible, the reload starts at once through OnRefreshPanelLoad; otherwise the flag waits
        /// for the next Loaded event. For example, a hidden panel with loaded data called with true
        /// refreshes on its next Loaded event.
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
                    {
                        _refreshPanelOnLoad = true;
                    }
                }
            }
        }

        /// <summary>
        /// The flag is cleared before dispatching, so a second Loaded event before the queued
        /// action runs does not queue another reload. BeginInvoke runs ShowReads later on the
        /// dispatcher, after the current event handling has finished, using the filter popup's
        /// current parameters.
        /// </summary>
        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            if (!_refreshPanelOnLoad) return;

            _refreshPanelOnLoad = false;

            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
        }

        /// <summary>
        /// Delete runs the view model's delete command only when its CanExecute allows it, with no
        /// parameter.
        /// </summary>
        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                if (ViewModel.DeleteReadCommand.CanExecute(null))
                {
                    ViewModel.DeleteReadCommand.Execute(null);
                }
            }
        }

        #region IReadPanel members

        /// <summary>
        /// Exposes the grid through IReadPanel so callers can reach it without knowing this
        /// control's XAML names.
        /// </summary>
        public DataGridControl DataGridControl { get { return DataGrid; } }

        #endregion
    }
}
