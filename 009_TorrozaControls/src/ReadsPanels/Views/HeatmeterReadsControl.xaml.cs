/*
 * Code-behind for a WPF panel that lists heat meter reads in an Xceed DataGrid and keeps the
 * grid's column layout persisted through ColumnSettingHelper. Dependency properties receive the
 * database model, the export commands and the show-reads command, and their change callbacks pass
 * each non-null value on to HeatmeterReadsViewModel. Column visibility, position and sort changes
 * made in the UI are either saved as column settings or reported to the view model. A flag set by
 * RefreshPanelOnNextLoad makes the next Loaded event re-run the view model's ShowReads with the
 * filter popup's current parameters.
 */
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.Export.ExportTemplateConfiguration.Views;
using Torroza.Controls.FilteringControl;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;
using Torroza.Assets.Languages;
using GalaSoft.MvvmLight.Command;

namespace Torroza.Controls.ReadsPanels.Views
{
    /// <summary>
    /// Interaction logic for HeatmeterReadsControl.xaml
    /// </summary>
    public partial class HeatmeterReadsControl : UserControl, IReadPanel
    {
        #region private fields
        /// <summary>
        /// Set by RefreshPanelOnNextLoad and cleared by OnRefreshPanelLoad, so one request leads to
        /// at most one reload.
        /// </summary>
        private bool _refreshPanelOnLoad;
        /// <summary>
        /// While true, SaveColumnSettings does nothing, so reset and load steps do not write their
        /// in-between layouts to the stored settings.
        /// </summary>
        bool _disableSaving = false;
        /// <summary>
        /// Column-toggle menu items keyed by their member names; the names come from nameof, so
        /// renaming a menu item in XAML changes its key.
        /// </summary>
        Dictionary<string, MenuItem> _columnMenuItems;

        private RelayCommand<ShowReadsRequest> _showHeatMeterReadsCommandInternal;
        #endregion
        #region public properties

        internal RelayCommand<ShowReadsRequest> ShowHeatMeterReadsCommandInternal
        {
            get
            {
                // The command is created on first access and then reused, so every read of the
                // property returns the same instance.
                return _showHeatMeterReadsCommandInternal ?? (_showHeatMeterReadsCommandInternal =
                    new RelayCommand<ShowReadsRequest>(request =>
                    {
                        // Turns a show-reads request into a filter on the popup that matches one
                        // measurement point by name, inside the request's date range and device
                        // type.
                        FilteringPanel.FilteringPopup.SetDataFilter(
                            new SetDataFilterArgs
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
        /// <summary>
        /// Exposes the grid declared in XAML to code that only holds the control.
        /// </summary>
        public DataGridControl DataGridControl { get { return DataGrid; } }

        public PanelType PanelType { get { return PanelType.HeatmeterPanel; } }

        /// <summary>
        /// The getter returns null whenever DataContext holds something other than a
        /// HeatmeterReadsViewModel, which is why several methods check for null first.
        /// </summary>
        public HeatmeterReadsViewModel ViewModel { get { return DataContext as HeatmeterReadsViewModel; } set { this.DataContext = value; } }

        /// <summary>
        /// Only a non-null new model reaches the view model; see ModelsSetChanged.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty = DependencyProperty.Register("ModelsSet", typeof(Model),
           typeof(HeatmeterReadsControl), new PropertyMetadata(null, ModelsSetChanged));
        public Model ModelsSet
        {
            get { return (Model)GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }

        public static readonly DependencyProperty ExportCommandProperty = DependencyProperty.Register("ExportCommand", typeof(IExportCommand),
            typeof(HeatmeterReadsControl), new PropertyMetadata(null, ExportCommandChanged));
        public IExportCommand ExportCommand
        {
            get { return (IExportCommand)GetValue(ExportCommandProperty); }
            set { SetValue(ExportCommandProperty, value); }
        }

        public static readonly DependencyProperty ExportPc2CommandProperty = DependencyProperty.Register("ExportPc2Command", typeof(IExportCommand),
            typeof(HeatmeterReadsControl), new PropertyMetadata(null, ExportPc2CommandChanged));
        public IExportCommand ExportPc2Command
        {
            get { return (IExportCommand)GetValue(ExportPc2CommandProperty); }
            set { SetValue(ExportPc2CommandProperty, value); }
        }

        public static readonly DependencyProperty ShowReadsCommandProperty = DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>),
           typeof(HeatmeterReadsControl), new PropertyMetadata(null, ShowReadsCommandChanged));
        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
            set { SetValue(ShowReadsCommandProperty, value); }
        }

        /// <summary>
        /// Has no change callback; OnLoaded fills it with ShowHeatMeterReadsCommandInternal so
        /// outside code can bind to it and drive this panel's filter.
        /// </summary>
        public static readonly DependencyProperty ShowHeatMeterReadsCommandProperty = DependencyProperty.Register("ShowHeatMeterReadsCommand", typeof(RelayCommand<ShowReadsRequest>),
            typeof(HeatmeterReadsControl), new PropertyMetadata(null));
        public RelayCommand<ShowReadsRequest> ShowHeatMeterReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowHeatMeterReadsCommandProperty); }
            set { SetValue(ShowHeatMeterReadsCommandProperty, value); }
        }

        #endregion

        public HeatmeterReadsControl()
        {
            // Must run first, because the named menu items and DataGrid used by the next calls are
            // created here.
            InitializeComponent();
            GenerateHelperDictionary();
            ViewModel = new HeatmeterReadsViewModel(this);
            // Runs in the constructor, before OnLoaded attaches the column listeners, so changes
            // made while applying stored settings do not reach OnColumnPositionChanged.
            LoadColumnSettings();
            // OnLoaded removes itself after its first run; OnRefreshPanelLoad stays attached and
            // runs on every load, but returns at once unless a refresh was requested.
            Loaded += OnLoaded;
            Loaded += OnRefreshPanelLoad;
            Loaded += HeatmeterReadsControl_Loaded;
        }

        private void HeatmeterReadsControl_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshEnergyHeader();
        }

        private void RefreshEnergyHeader()
        {
            _ = ViewModel;
        }

        void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnLoaded;

            // Publishes the internal command through the dependency property so it can be reached
            // through bindings.
            ShowHeatMeterReadsCommand = ShowHeatMeterReadsCommandInternal;
            // Recreates the view model when DataContext has been replaced by a value of another
            // type.
            if (ViewModel == null)
            {
                ViewModel = new HeatmeterReadsViewModel(this);
            }

            // Listeners are attached only to the columns present at the first load.
            DataGrid.Columns.ToList().ForEach(col =>
            {
                // Any change of a column's visible position, for example after dragging a header,
                // saves the whole layout.
                System.ComponentModel.DependencyPropertyDescriptor
                    .FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase))
                    ?.AddValueChanged(col, OnColumnPositionChanged);
                System.ComponentModel.DependencyPropertyDescriptor
                    .FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase))
                    ?.AddValueChanged(col, (x, y) =>
                    {
                        // Sort changes are not saved here; the view model gets the field name,
                        // sort path and new direction.
                        ViewModel.SortingStateChanged(col.FieldName, DataGridColumnHelper.GetSortPath(col), col.SortDirection);
                    });
            });

        }

        /// <summary>
        /// SelectedItems becomes null when nothing is selected, not an empty list, so view model
        /// code must handle null; each selected item is cast to IViewRead.
        /// </summary>
        void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                List<IViewRead> selectedModels = null;
                if (DataGrid.SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();
                    List<object> list = new List<object>((IEnumerable<object>)DataGrid.SelectedItems);
                    list.ForEach(elem => { selectedModels.Add((IViewRead)elem); });
                }
                ViewModel.SelectedItems = selectedModels;
            }
        }



        void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            if (menu != null)
            {
                // The menu item's Tag holds the column's field name. The layout is saved even when
                // no column matches that name.
                var column = DataGrid.Columns[menu.Tag.ToString()];
                if (column != null)
                {
                    column.Visible = menu.IsChecked;
                }
                SaveColumnSettings();
            }
        }

        void SaveColumnSettings()
        {
            if (!_disableSaving)
                ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.HeatmeterPanel);
        }
        void LoadColumnSettings()
        {
            // Set before resetting so the reset and the applied settings are not saved back while
            // only partly done.
            _disableSaving = true;
            ResetColumns();
            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.HeatmeterPanel, _columnMenuItems);

            _disableSaving = false;
        }

        private void GenerateHelperDictionary()
        {
            // This map lets ColumnSettingHelper keep each menu item's check mark in step with the
            // column visibility it loads or resets.
            _columnMenuItems = new Dictionary<string, MenuItem>
            {
                {nameof(MeasurementPointNameMenuItem), MeasurementPointNameMenuItem},
                {nameof(GroupMenuItem), GroupMenuItem},
                {nameof(BuildingMenuItem), BuildingMenuItem},
                {nameof(StaircaseMenuItem), StaircaseMenuItem},
                {nameof(LocalMenuItem), LocalMenuItem},
                {nameof(OwnerMenuItem), OwnerMenuItem},
                {nameof(LocationMenuItem), LocationMenuItem},
                {nameof(NoteMenuItem), NoteMenuItem},
                {nameof(DeviceTypeNameMenuItem), DeviceTypeNameMenuItem},
                {nameof(RadioNumberMenuItem), RadioNumberMenuItem},
                {nameof(AlarmsMenuItem), AlarmsMenuItem},
                {nameof(FlowMenuItem), FlowMenuItem},
                {nameof(Volume2MenuItem), Volume2MenuItem},
                {nameof(Volume1MenuItem), Volume1MenuItem},
                {nameof(ReturnTemperatureMenuItem), ReturnTemperatureMenuItem},
                {nameof(FlowTemperatureMenuItem), FlowTemperatureMenuItem},
                {nameof(VolumeMenuItem), VolumeMenuItem},
                {nameof(EnergyMenuItem), EnergyMenuItem},
                {nameof(UnitMenuItem), UnitMenuItem},
                {nameof(ClientNumberItem), ClientNumberItem},
                {nameof(ManufacturerNumberItem), ManufacturerNumberItem},
                {nameof(MeasuredDateMenuItem), MeasuredDateMenuItem},
                {nameof(ReadTypeNameMenuItem), ReadTypeNameMenuItem},
                {nameof(HeatMeterReadTypeNameMenuItem), HeatMeterReadTypeNameMenuItem}
            };
        }

        private void ResetColumns()
        {
            ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
        }

        void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            // Shows a localized Yes/No warning; any answer other than Yes leaves the columns
            // unchanged.
            MessageBoxResult result = MessageBox.Show(LanguageManager.Current.GetString("ResetPanelColumnsSettings"),
                LanguageManager.Current.GetString("Warning"), MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }
            else
            {
                // Saving is paused during the reset, then one explicit save stores the default
                // layout as the new settings.
                _disableSaving = true;
                ResetColumns();
                _disableSaving = false;
                SaveColumnSettings();
            }
        }

        void OnColumnPositionChanged(object sender, EventArgs e)
        {
            SaveColumnSettings();
        }

        void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            if (!_refreshPanelOnLoad)
                return;

            // The flag is cleared before the work is queued, so another Loaded event does not
            // queue a second reload.
            _refreshPanelOnLoad = false;
            // BeginInvoke runs ShowReads after the current load handling ends, and the filter
            // parameters are read at that moment.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
        }

        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key runs the delete command only when the view model reports that it can
            // execute, with a null parameter.
            if (e.Key == Key.Delete &&
                ViewModel.DeleteReadCommand.CanExecute(null))
            {
                ViewModel.DeleteReadCommand.Execute(null);
            }
        }

        private void OnHeaderKeyDown(object sender, KeyEventArgs e)
        {

            // Semicolon, Tab, comma and quote keys are marked handled, so they do not reach the
            // header editor.
            if (e.Key == Key.OemSemicolon || e.Key == Key.Tab || e.Key == Key.OemComma || e.Key == Key.OemQuotes)
            {
                e.Handled = true;
            }


            // Enter commits the header edit: the sender must be a ContentControl whose Content is
            // a ColumnHeader and that contains a TextBox.
            if (e.Key == Key.Return)
            {

                var header = (ContentControl)sender;
                var textBox = header.FindChild<TextBox>();
                var columnHeader = (ColumnHeader)header.Content;
                // The typed text is stored under the header's LocalizeValue, and the accept
                // command gets that same key.
                ViewModel.ColumnHeaderManager[columnHeader.LocalizeValue].CurrentValue = textBox.Text;
                ViewModel.AcceptColumnHeaderCommand.Execute(columnHeader.LocalizeValue);
                e.Handled = true;
            }

        }

        private void OpenExportConfig(object sender, RoutedEventArgs e)
        {
            // Opens a separate, non-modal window for the heat meter panel's export templates.
            ExportTemplateConfigurationWindow exportConfigurationsWindow = new ExportTemplateConfigurationWindow(PanelType.HeatmeterPanel);
            exportConfigurationsWindow.Show();
        }

        #region DependencyProperty changed

        /// <summary>
        /// This static callback and the three below it ignore a null new value, so clearing a
        /// binding leaves the view model's earlier command or database in place.
        /// </summary>
        public static void ExportCommandChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var thisControl = d as HeatmeterReadsControl;
            var bindingValue = e.NewValue as IExportCommand;
            if (thisControl != null && bindingValue != null)
            {
                thisControl.SetExportCommand(bindingValue);
            }
        }

        public static void ExportPc2CommandChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var thisControl = d as HeatmeterReadsControl;
            var bindingValue = e.NewValue as IExportCommand;
            if (thisControl != null && bindingValue != null)
            {
                thisControl.SetExportPc2Command(bindingValue);
            }
        }

        public static void ShowReadsCommandChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var thisControl = d as HeatmeterReadsControl;
            var bindingValue = e.NewValue as RelayCommand<ShowReadsRequest>;
            if (thisControl != null && bindingValue != null)
            {
                thisControl.SetShowReadsCommand(bindingValue);
            }
        }

        public static void ModelsSetChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var thisControl = d as HeatmeterReadsControl;
            var bindingValue = e.NewValue as Model;
            if (thisControl != null && bindingValue != null)
            {
                thisControl.SetDatabase(bindingValue);
            }
        }

        #endregion

        public void SetExportCommand(IExportCommand exportCommand)
        {
            if (ViewModel != null &&
                exportCommand != null)
            {
                ViewModel.SetExportCommand(exportCommand);
            }
        }

        public void SetExportPc2Command(IExportCommand exportCommand)
        {
            if (ViewModel != null &&
                exportCommand != null)
            {
                ViewModel.SetExportPc2Command(exportCommand);
            }
        }

        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
        {
            if (ViewModel != null &&
                showReadsCommand != null)
            {
                ViewModel.SetShowReadsCommand(showReadsCommand);
            }
        }

        /// <summary>
        /// Unlike the other setters, this passes a null model through; only ModelsSetChanged
        /// filters out null.
        /// </summary>
        public void SetDatabase(Model database)
        {
            if (ViewModel != null)
            {
                ViewModel.SetDatabase(database);
            }
        }

        /// <summary>
        /// Has no effect until the view model has loaded data at least once. A false argument
        /// leaves any pending request as it is.
        /// </summary>
        public void RefreshPanelOnNextLoad(bool reloadPanel)
        {
            if (ViewModel != null &&
                ViewModel.WasEverDataLoaded)
            {
                if (reloadPanel)
                {
                    _refreshPanelOnLoad = true;
                    // When the panel is already visible, no Loaded event is expected, so the
                    // reload runs now; otherwise the next Loaded event runs it.
                    if (IsVisible)
                        OnRefreshPanelLoad(this, new RoutedEventArgs());
                }
            }
        }

        public void RefreshGrid()
        {
            // ShowReads is queued on the dispatcher, so RefreshItems below runs first when this is
            // called on the UI thread.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
            ViewModel.RefreshItems();
            RefreshEnergyHeader();
        }
    }
}
