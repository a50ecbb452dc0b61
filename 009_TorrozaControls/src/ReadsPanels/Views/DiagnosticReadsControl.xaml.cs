/*
 * A WPF user control that lists diagnostic reads in an Xceed DataGridControl and hands the data
 * work to a DiagnosticReadsViewModel, which it creates with a reference to itself and uses as its
 * DataContext. Three dependency properties (database model, export command and show-reads command)
 * pass non-null values to the view model through their change callbacks. Column visibility,
 * position and sort changes are saved or reported through ColumnSettingHelper and the view model,
 * and the _disableSaving flag stops saves while columns are being loaded or reset. A refresh
 * requested while the panel is hidden is flagged and then run on its next Loaded event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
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
    /// <summary>
    /// Логика взаимодействия для DiagnosticReadsControl.xaml
    /// </summary>
    public partial class DiagnosticReadsControl : UserControl, IReadPanel
    {
        /// <summary>
        /// Set by RefreshPanelOnNextLoad when a reload is requested, and read and cleared by
        /// OnRefreshPanelLoad.
        /// </summary>
        bool _refreshPanelOnLoad;

        /// <summary>
        /// True while columns are being reset or loaded, so that changes made by the helper are not
        /// written back to settings halfway through.
        /// </summary>
        bool _disableSaving;

        /// <summary>
        /// Maps each column menu item's Name to the item. It is filled by GenerateHelperDictionary
        /// and passed to ColumnSettingHelper to reset and load columns.
        /// </summary>
        Dictionary<string, MenuItem> _columnMenuItems;

        #region Dependency properties

        /// <summary>
        /// The change callback passes only non-null models to the view model, so setting null
        /// leaves the view model's earlier database in place.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty =
            DependencyProperty.Register(nameof(ModelsSet), typeof(Model), typeof(DiagnosticReadsControl)
                , new PropertyMetadata(null, ModelsSetChanged));

        public static readonly DependencyProperty ExportCommandProperty =
            DependencyProperty.Register(nameof(ExportCommand), typeof(IExportCommand), typeof(DiagnosticReadsControl)
                , new PropertyMetadata(null, ExportCommandChanged));

        public static readonly DependencyProperty ShowReadsCommandProperty =
            DependencyProperty.Register(nameof(ShowReadsCommand), typeof(RelayCommand<ShowReadsRequest>), typeof(DiagnosticReadsControl)
                , new PropertyMetadata(null, ShowReadsCommandChanged));

        /// <summary>
        /// Has no change callback. OnLoaded assigns the internal command to it so that bindings can
        /// reach it.
        /// </summary>
        public static readonly DependencyProperty ShowDiagnosticReadsCommandProperty =
            DependencyProperty.Register(nameof(ShowDiagnosticReadsCommand), typeof(RelayCommand<ShowReadsRequest>),
                typeof(DiagnosticReadsControl));

        #endregion

        #region Properties

        public PanelType PanelType => PanelType.DiagnosticsPanel;

        public DataGridControl DataGridControl => DataGrid;

        public Model ModelsSet
        {
            get => (Model)GetValue(ModelsSetProperty);
            set => SetValue(ModelsSetProperty, value);
        }

        public IExportCommand ExportCommand
        {
            get => (IExportCommand)GetValue(ExportCommandProperty);
            set => SetValue(ExportCommandProperty, value);
        }

        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get => (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty);
            set => SetValue(ShowReadsCommandProperty, value);
        }

        public RelayCommand<ShowReadsRequest> ShowDiagnosticReadsCommand
        {
            get => (RelayCommand<ShowReadsRequest>)GetValue(ShowDiagnosticReadsCommandProperty);
            set => SetValue(ShowDiagnosticReadsCommandProperty, value);
        }

        /// <summary>
        /// The view model is the DataContext itself. The getter returns null if DataContext holds
        /// anything other than a DiagnosticReadsViewModel.
        /// </summary>
        public DiagnosticReadsViewModel ViewModel
        {
            get => DataContext as DiagnosticReadsViewModel;
            set => DataContext = value;
        }

        RelayCommand<ShowReadsRequest> _showDiagnosticReadsCommandInternal;

        /// <summary>
        /// Created once, on first access. It loads no reads itself: it turns the request into
        /// filter arguments keyed on the measurement point's radio number and sets them on the
        /// filtering popup.
        /// </summary>
        internal RelayCommand<ShowReadsRequest> ShowDiagnosticReadsCommandInternal =>
            _showDiagnosticReadsCommandInternal ?? (_showDiagnosticReadsCommandInternal = new RelayCommand<ShowReadsRequest>(request =>
            {
                var args = new SetDataFilterArgs()
                {
                    DateFrom = request.DateFrom,
                    DateTo = request.DateTo,
                    DeviceType = request.DeviceType,
                    ElementName = $"{request.MeasurementPoint.RadioNumber}",
                    ElementType = FilteredElementType.RadioNumber,
                    MeasuredValue = request.MeasurementPoint.MeasuredValue,
                };
                FilteringPanel.FilteringPopup.SetDataFilter(args);
            }));
        #endregion

        #region Constructor

        public DiagnosticReadsControl()
        {
            // Named menu items exist only after InitializeComponent, and the dictionary must be
            // built before LoadColumnSettings uses it.
            InitializeComponent();
            GenerateHelperDictionary();
            ViewModel = new DiagnosticReadsViewModel(this);
            LoadColumnSettings();
            Loaded += OnLoaded;
            // OnLoaded unsubscribes itself after the first load, while OnRefreshPanelLoad stays
            // subscribed so it can run a pending refresh on any later load.
            Loaded += OnRefreshPanelLoad;
        }

        #endregion

        #region Event handlers

        void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnLoaded;
            ShowDiagnosticReadsCommand = ShowDiagnosticReadsCommandInternal;
            // Recreates the view model if DataContext was replaced or cleared between construction
            // and load.
            if (ViewModel == null)
            {
                ViewModel = new DiagnosticReadsViewModel(this);
            }

            // Watches each column that exists at load time. A VisiblePosition change saves the
            // settings, and a SortDirection change passes the field name, sort path and direction
            // to the view model.
            DataGrid.Columns.ToList().ForEach(col =>
            {
                DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase))
                    ?.AddValueChanged(col, OnColumnPositionChanged);
                DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase))
                    ?.AddValueChanged(col, (a, b) =>
                    {
                        ViewModel.SortingStateChanged(col.FieldName, DataGridColumnHelper.GetSortPath(col), col.SortDirection);
                    });
            });
        }

        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Stays null, not an empty list, when nothing is selected.
                List<IViewRead> selectedModels = null;

                if (((DataGridControl)sender).SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();
                    // Copies the selection to a list and then casts each item to IViewRead, so an
                    // item of any other type throws here.
                    var values = new List<Object>((IEnumerable<object>)((DataGridControl)sender).SelectedItems);
                    values.ForEach(elem => { selectedModels.Add((IViewRead)elem); });
                }

                ViewModel.SelectedItems = selectedModels;
            }
        }

        private void OnHeaderKeyDown(object sender, KeyEventArgs e)
        {
            // Blocks the semicolon, Tab, comma and quote keys (on US layouts) from reaching the
            // header editor.
            if (e.Key == Key.Oem1 || e.Key == Key.Tab || e.Key == Key.OemComma || e.Key == Key.Oem7)
            {
                e.Handled = true;
            }

            // Return commits the edit. It writes the text box's text into the ColumnHeaderManager
            // entry keyed by the header's LocalizeValue, then runs the accept command with that
            // same key.
            if (e.Key == Key.Return)
            {
                var control = (ContentControl)sender;
                var textBox = VisualTreeHelpers.FindChild<TextBox>(control);
                var header = (ColumnHeader)control.Content;
                ViewModel.ColumnHeaderManager[header.LocalizeValue].CurrentValue = textBox.Text;
                ViewModel.AcceptColumnHeaderCommand.Execute(header.LocalizeValue);
                e.Handled = true;
            }
        }

        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                // The menu item's Tag must hold the column's field name. Settings are saved even
                // when no column matches.
                var column = DataGrid.Columns[menuItem.Tag.ToString()];
                if (column != null)
                {
                    column.Visible = menuItem.IsChecked;
                }

                SaveColumnSettings();
            }
        }

        private void SaveColumnSettings()
        {
            // Does nothing while a load or reset is in progress.
            if (!_disableSaving)
            {
                ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.DiagnosticsPanel);
            }
        }

        private void LoadColumnSettings()
        {
            // Resets to defaults first and then applies the stored settings, with saving
            // suppressed the whole time.
            _disableSaving = true;
            ResetColumns();

            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.DiagnosticsPanel, _columnMenuItems);
            _disableSaving = false;
        }

        private void GenerateHelperDictionary()
        {
            _columnMenuItems = new Dictionary<string, MenuItem>
            {
                { MeasurementPointNameMenuItem.Name, MeasurementPointNameMenuItem },
                { GroupMenuItem.Name, GroupMenuItem},
                { BuildingMenuItem.Name, BuildingMenuItem},
                { StaircaseMenuItem.Name, StaircaseMenuItem},
                { LocalMenuItem.Name, LocalMenuItem},
                { OwnerMenuItem.Name, OwnerMenuItem},
                { LocationMenuItem.Name, LocationMenuItem},
                { NoteMenuItem.Name, NoteMenuItem},
                { DeviceTypeNameMenuItem.Name, DeviceTypeNameMenuItem},
                { RadioNumberMenuItem.Name, RadioNumberMenuItem},
                { DeviceDateMenuItem.Name, DeviceDateMenuItem},
                { MeasuredDateMenuItem.Name, MeasuredDateMenuItem},
                { ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem},
                { BatteryTimeLeftMenuItem.Name, BatteryTimeLeftMenuItem},
                { ManufacturerCodeMenuItem.Name, ManufacturerCodeMenuItem},
                { AfcMenuItem.Name, AfcMenuItem},
                { RssiMenuItem.Name, RssiMenuItem},
                { BatteryVoltageMenuItem.Name, BatteryVoltageMenuItem},
                { BatteryWorkTimeMenuItem.Name, BatteryWorkTimeMenuItem},
                { ErrorCodeMenuItem.Name, ErrorCodeMenuItem},
                { ExternalTemperatureItem.Name, ExternalTemperatureItem},
            };
        }

        private void ResetColumns()
        {
            ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
        }

        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation with localized texts. On Yes, it resets with saving suppressed
            // and then saves once, so the stored settings become the defaults.
            if (MessageBox.Show(LanguageManager.Current.GetString("ResetPanelColumnsSettings", false),
                    LanguageManager.Current.GetString("Warning", false), MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                _disableSaving = true;
                ResetColumns();
                _disableSaving = false;
                SaveColumnSettings();
            }
        }

        private void OnColumnPositionChanged(object sender, EventArgs e)
        {
            SaveColumnSettings();
        }

        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            if (!_refreshPanelOnLoad)
            {
                return;
            }

            // Clears the flag before queuing, so later Loaded events do not repeat the refresh.
            _refreshPanelOnLoad = false;
            // BeginInvoke queues the refresh on the dispatcher so it runs after the current work,
            // using the filter popup's parameters as they are at that moment.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
        }

        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected read through the view model's command, and only when the
            // command allows it.
            if (e.Key == Key.Delete)
            {
                if (ViewModel.DeleteReadCommand.CanExecute(null))
                {
                    ViewModel.DeleteReadCommand.Execute(null);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ignores values that are null or of the wrong type, so clearing the property does not
        /// reach the view model.
        /// </summary>
        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DiagnosticReadsControl;
            var props = e.NewValue as Model;
            if (control != null && props != null)
            {
                control.SetDatabase(props);
            }
        }

        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DiagnosticReadsControl;
            var props = e.NewValue as IExportCommand;
            if (control != null && props != null)
            {
                control.SetExportCommand(props);
            }
        }

        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DiagnosticReadsControl;
            var props = e.NewValue as RelayCommand<ShowReadsRequest>;
            if (control != null && props != null)
            {
                control.SetShowReadsCommand(props);
            }
        }

        public void SetDatabase(Model database)
        {
            // Does nothing when there is no view model.
            ViewModel?.SetDatabase(database);
        }

        public void SetExportCommand(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
            {
                ViewModel.SetExportCommand(exportCommand);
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
        /// Acts only after data has been loaded at least once and only when reloadPanel is true.
        /// For example, a visible panel with loaded data queues its refresh at once, while a hidden
        /// one sets the flag and refreshes on its next Loaded.
        /// </summary>
        public void RefreshPanelOnNextLoad(bool reloadPanel)
        {
            if (ViewModel?.WasEverDataLoaded == true)
            {
                if (reloadPanel)
                {
                    if (IsVisible)
                    {
                        // The flag is set even when the panel is visible, because
                        // OnRefreshPanelLoad returns early without it.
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

        #endregion

        #region Events

        /// <summary>
        /// Passes the interface's event through to UIElement.IsVisibleChanged.
        /// </summary>
        event DependencyPropertyChangedEventHandler IReadPanel.IsVisibleChanged
        {
            add
            {
                IsVisibleChanged += value;
            }
            remove
            {
                IsVisibleChanged -= value;
            }
        }


        /// <summary>
        /// Exposes UIElement.IsVisible through the interface.
        /// </summary>
        bool IReadPanel.IsVisible => IsVisible;

        #endregion
    }
}
