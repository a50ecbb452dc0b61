/*
 * Code-behind for a WPF panel that lists gas meter reads in an Xceed data grid and passes most of
 * its work to a GasmeterReadsViewModel built around the control. The constructor fills a map of
 * column menu items, creates the view model and applies stored column settings. After that, column
 * visibility, position and reset actions are saved through ColumnSettingHelper unless
 * _disableSaving is set. Dependency property callbacks hand the model set, export commands and
 * show-reads command on to the view model. A refresh request runs at once when the panel is
 * visible, or is held until the next Loaded event.
 */
using Torroza.Controls.Export.ExportTemplateConfiguration.Views;
using Torroza.Assets.Languages;
using System.Windows;
using Xceed.Wpf.DataGrid;
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using JetBrains.Annotations;
using Torroza.Assets.Settings;

namespace Torroza.Controls.ReadsPanels.Views
{
    public partial class GasmeterReadsControl : IReadPanel
    {
        /// <summary>
        /// When a new value is a Model it goes to SetDatabase. A null new value fails the pattern
        /// match in ModelsSetChanged and is not forwarded.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty = DependencyProperty.Register
            (nameof(ModelsSet), typeof(Model), typeof(GasmeterReadsControl), new PropertyMetadata(null, ModelsSetChanged));

        /// <summary>
        /// The change callback forwards only non-null IExportCommand values to the view model.
        /// </summary>
        public static readonly DependencyProperty ExportCommandProperty = DependencyProperty.Register
            (nameof(ExportCommand), typeof(IExportCommand), typeof(GasmeterReadsControl), new PropertyMetadata(null, ExportCommandChanged));

        /// <summary>
        /// Same forwarding as ExportCommand, but through the view model's SetExportPc2Command.
        /// </summary>
        public static readonly DependencyProperty ExportPc2CommandProperty = DependencyProperty.Register
            (nameof(ExportPc2Command), typeof(IExportCommand), typeof(GasmeterReadsControl), new PropertyMetadata(null, ExportPc2CommandChanged));

        /// <summary>
        /// Changes are forwarded to the view model through ShowReadsCommandChanged and
        /// SetShowReadsCommand, which both skip null.
        /// </summary>
        public static readonly DependencyProperty ShowReadsCommandProperty = DependencyProperty.Register
            (nameof(ShowReadsCommand), typeof(RelayCommand<ShowReadsRequest>), typeof(GasmeterReadsControl), new PropertyMetadata(null, ShowReadsCommandChanged));

        /// <summary>
        /// Has no change callback. OnLoaded writes ShowGasMeterReadsCommandInternal into it, so
        /// anything bound to it receives the control's own command only after the first load.
        /// </summary>
        public static readonly DependencyProperty ShowGasMeterReadsCommandProperty = DependencyProperty.Register
            (nameof(ShowGasMeterReadsCommand), typeof(RelayCommand<ShowReadsRequest>), typeof(GasmeterReadsControl), new PropertyMetadata(null));

        /// <summary>
        /// Set when a refresh is requested. A visible panel consumes and clears it at once; a hidden
        /// one does so on the next Loaded event.
        /// </summary>
        private bool _refreshPanelOnLoad;

        /// <summary>
        /// While true, SaveColumnSettings writes nothing. Reset and load set it so the column
        /// states they pass through are not written back as the user's settings.
        /// </summary>
        private bool _disableSaving;

        /// <summary>
        /// Keys are the menu items' Name values. The map is passed to ColumnSettingHelper for both
        /// reset and load, so it must be filled before LoadColumnSettings runs.
        /// </summary>
        private Dictionary<string, MenuItem> _columnMenuItems;

        /// <summary>
        /// Lazy backing field for ShowGasMeterReadsCommandInternal, so the command is created only
        /// once.
        /// </summary>
        private RelayCommand<ShowReadsRequest> _showGasMeterReadsCommandInternal;

        public PanelType PanelType => PanelType.GasmeterPanel;

        public DataGridControl DataGridControl => DataGrid;

        public Model ModelsSet
        {
            get
            {
                return (Model) GetValue(ModelsSetProperty);
            }
            set
            {
                SetValue(ModelsSetProperty, value);
            }
        }

        public IExportCommand ExportCommand
        {
            get
            {
                return (IExportCommand) GetValue(ExportCommandProperty);
            }
            set
            {
                SetValue(ExportCommandProperty, value);
            }
        }

        public IExportCommand ExportPc2Command
        {
            get
            {
                return (IExportCommand) GetValue(ExportPc2CommandProperty);
            }
            set
            {
                SetValue(ExportPc2CommandProperty, value);

            }
        }

        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get
            {
                return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty);
            }
            set
            {
                SetValue(ShowReadsCommandProperty, value);
            }
        }

        public RelayCommand<ShowReadsRequest> ShowGasMeterReadsCommand
        {
            get
            {
                return (RelayCommand<ShowReadsRequest>)GetValue(ShowGasMeterReadsCommandProperty);
            }
            set
            {
                SetValue(ShowGasMeterReadsCommandProperty, value);
            }
        }

        /// <summary>
        /// Runs no query itself. It sets the filtering popup's data filter to the request's dates,
        /// device type and measurement point name. request.MeasurementPoint must be non-null, or
        /// reading Name throws.
        /// </summary>
        [NotNull]
        internal RelayCommand<ShowReadsRequest> ShowGasMeterReadsCommandInternal => _showGasMeterReadsCommandInternal ?? (_showGasMeterReadsCommandInternal =
                                                                                  new RelayCommand<ShowReadsRequest>(request =>
                                                                                  {
                                                                                      FilteringPanel.FilteringPopup.SetDataFilter(new SetDataFilterArgs()
                                                                                      {
                                                                                          DateFrom = request.DateFrom,
                                                                                          DateTo = request.DateTo,
                                                                                          DeviceType = request.DeviceType,
                                                                                          ElementName = request.MeasurementPoint.Name,
                                                                                          ElementType = FilteredElementType.MeasurementPointName
                                                                                      });
                                                                                  }));

        /// <summary>
        /// Reads DataContext with an "as" cast, so it returns null whenever DataContext is null or
        /// of another type. That is why most methods check it before use.
        /// </summary>
        public GasmeterReadsViewModel ViewModel
        {
            get
            {
                return DataContext as GasmeterReadsViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        /// <summary>
        /// Order matters: GenerateHelperDictionary must run before LoadColumnSettings, which needs
        /// _columnMenuItems. OnRefreshPanelLoad stays subscribed for every load, while OnLoaded
        /// removes itself after the first one.
        /// </summary>
        public GasmeterReadsControl()
        {
            InitializeComponent();

            GenerateHelperDictionary();
            ViewModel = new GasmeterReadsViewModel(this);

            LoadColumnSettings();

            Loaded += OnLoaded;
            Loaded += OnRefreshPanelLoad;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Unsubscribing first keeps the column change handlers from being attached again each
            // time the control is reloaded.
            Loaded -= OnLoaded;
            ShowGasMeterReadsCommand = ShowGasMeterReadsCommandInternal;

            // Puts a new view model back if DataContext was cleared or replaced after
            // construction.
            if (ViewModel == null)
            {
                ViewModel = new GasmeterReadsViewModel(this);
            }

            // Only the columns present at first load are tracked. A move of one of them saves the
            // settings, and a sort change sends its field name, sort path and direction to the
            // view model.
            DataGrid.Columns.ToList().ForEach(col =>
            {
                DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty,
                        typeof(ColumnBase))

                    ?
                    .AddValueChanged(col, OnColumnPositionChanged);

                DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty,
                    typeof(ColumnBase))

                    ?
                    .AddValueChanged(col, (a, b) =>
                    {
                        ViewModel.SortingStateChanged(col.FieldName, col.GetSortPath(), col.SortDirection);
                    });
            });
        }

        /// <summary>
        /// An empty selection leaves selectedModels null, not an empty list, so the view model must
        /// accept null. Each selected item is cast to IViewRead, and the cast throws if one is of
        /// another type.
        /// </summary>
        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                List<IViewRead> selectedModels = null;

                if (((DataGridControl) sender).SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();

                    var selectedItems = new List<object>((IEnumerable<object>) ((DataGridControl) sender).SelectedItems);

                    selectedItems.ForEach(elem =>
                    {
                        selectedModels.Add((IViewRead) elem);
                    });
                }

                ViewModel.SelectedItems = selectedModels;
            }
        }

        private void OnHeaderKeyDown(object sender, KeyEventArgs e)
        {
            // These keys are marked handled so the key event is not passed further while a header
            // is being edited.
            if (e.Key == Key.Oem1 || e.Key == Key.Tab || e.Key == Key.OemComma || e.Key == Key.Oem7)
            {
                e.Handled = true;
            }

            // On Return the edited text is stored under the header's LocalizeValue key first, and
            // then the accept command runs with that same key.
            if (e.Key == Key.Return)
            {
                var contentControl = (ContentControl)sender;
                var tb = contentControl.FindChild<TextBox>();
                var columnHeader = (ColumnHeader)contentControl.Content;

                ViewModel.ColumnHeaderManager[columnHeader.LocalizeValue].CurrentValue = tb.Text;

                ViewModel.AcceptColumnHeaderCommand.Execute(columnHeader.LocalizeValue);

                e.Handled = true;
            }
        }

        private void OpenExportConfig(object sender, RoutedEventArgs e)
        {
            // Opens a non-modal export template window for the gas meter panel type.
            var window = new ExportTemplateConfigurationWindow(PanelType.GasmeterPanel);
            window.Show();
        }

        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;

            if (menuItem != null)
            {
                // The menu item's Tag holds the column field name. If no column matches, nothing
                // changes visibility, but the settings are still saved.
                var col = DataGrid.Columns[menuItem.Tag.ToString()];

                if (col != null)
                {
                    col.Visible = menuItem.IsChecked;
                }

                SaveColumnSettings();
            }
        }

        private void SaveColumnSettings()
        {
            // Any call made while a reset or load is under way is skipped.
            if (!_disableSaving)
            {
                ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.GasmeterPanel);
            }
        }

        /// <summary>
        /// Resets columns to their defaults, then applies the stored settings. Both steps run with
        /// saving suppressed, so the defaults cannot overwrite the stored settings before they are
        /// read.
        /// </summary>
        private void LoadColumnSettings()
        {
            _disableSaving = true;

            ResetColumns();

            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.GasmeterPanel, _columnMenuItems);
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
                { AlarmsMenuItem.Name, AlarmsMenuItem },
                { MeasuredDateMenuItem.Name, MeasuredDateMenuItem },
                { ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem },
                { VolumeTariff2MenuItem.Name, VolumeTariff2MenuItem },
                { VolumeTariff1MenuItem.Name, VolumeTariff1MenuItem },
                { EnergyMenuItem.Name, EnergyMenuItem },
                { VolumeCorrectedMenuItem.Name, VolumeCorrectedMenuItem },
                { VolumeMenuItem.Name, VolumeMenuItem },
            };
        }

        private void ResetColumns()
        {
            ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
        }

        /// <summary>
        /// Runs only when the user answers Yes. Saving is suppressed during the reset, and then a
        /// single save writes the default layout as the new stored settings.
        /// </summary>
        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LanguageManager.Current.GetString("ResetPanelColumnsSettings"),
                    LanguageManager.Current.GetString("Warning"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                _disableSaving = true;
                ResetColumns();
                _disableSaving = false;
                SaveColumnSettings();
            }
        }

        private void OnColumnPositionChanged(object sender, System.EventArgs e)
        {
            SaveColumnSettings();
        }

        /// <summary>
        /// Clears the flag before queuing the work, so a later Loaded does not start a second
        /// refresh. BeginInvoke defers the ShowReads call until current dispatcher work is done,
        /// and it uses the filter popup's parameters as they are at that moment.
        /// </summary>
        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            if (!_refreshPanelOnLoad)
            {
                return;
            }

            _refreshPanelOnLoad = false;
            Dispatcher.BeginInvoke((System.Action) (() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
        }

        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes reads only when the view model's command allows it. The command is
            // called with a null parameter.
            if (e.Key == Key.Delete && ViewModel.DeleteReadCommand.CanExecute(null))
            {
                ViewModel.DeleteReadCommand.Execute(null);
            }
        }

        /// <summary>
        /// This and the following static callbacks find the owning control and forward the new
        /// value only when it has the expected type.
        /// </summary>
        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GasmeterReadsControl control && e.NewValue is Model set)
            {
                control.SetDatabase(set);
            }
        }

        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GasmeterReadsControl control && e.NewValue is IExportCommand command)
            {
                control.SetExportCommand(command);
            }
        }

        public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GasmeterReadsControl control && e.NewValue is IExportCommand command)
            {
                control.SetExportPc2Command(command);
            }
        }

        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GasmeterReadsControl control && e.NewValue is RelayCommand<ShowReadsRequest> command)
            {
                control.SetShowReadsCommand(command);
            }
        }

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
            {
                ViewModel.SetExportCommand(exportCommand);
            }
        }

        public void SetExportPc2Command(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
            {
                ViewModel.SetExportPc2Command(exportCommand);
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
        /// Nothing happens unless reloadPanel is true and the view model has loaded data before, so
        /// a panel that never showed data is not refreshed. When visible, the handler is called
        /// directly; it clears the flag and queues the refresh. When hidden, the flag stays set
        /// until the next Loaded event.
        /// </summary>
        public void RefreshPanelOnNextLoad(bool reloadPanel)
        {
            if (ViewModel != null && ViewModel.WasEverDataLoaded && reloadPanel)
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
}
