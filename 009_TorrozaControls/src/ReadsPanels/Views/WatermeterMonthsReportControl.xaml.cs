/*
 * Shows water meter volumes for a range of months in an Xceed data grid, with one grid column
 * generated per month. The constructor creates the view model as the DataContext. The dependency
 * properties' change callbacks pass the database and commands from the host on to that view model.
 * Each CollectionReloaded event from the view model rebuilds the month columns and their menu
 * entries. Column visibility is saved and restored through ColumnSettingHelper, with the
 * _disableSaving flag blocking writes while columns are reset. A host can also ask for a reload
 * that runs at once or on the next Loaded event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.Export.ExportTemplateConfiguration.Views;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Xceed.Wpf.DataGrid;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Torroza.Controls.ReadsPanels.Views
{
    public partial class WatermeterMonthsReportControl : UserControl, IReadPanel
    {

        /// <summary>
        /// When the host binds a new Model, the callback passes it to the view model as the
        /// database. A null new value is ignored.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty =
            DependencyProperty.Register("ModelsSet", typeof(Model),
                typeof(WatermeterMonthsReportControl), new PropertyMetadata(null, ModelsSetChanged));

		/// <summary>
		/// The callback forwards the new command to the view model, and SetShowReadsCommand also
		/// drops null.
		/// </summary>
		public static readonly DependencyProperty ShowReadsCommandProperty =
            DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>),
                typeof(WatermeterMonthsReportControl), new PropertyMetadata(null, ShowReadsCommandChanged));
	    /// <summary>
	    /// The callback forwards a non-null export command to the view model.
	    /// </summary>
	    public static readonly DependencyProperty ExportCommandProperty =
            DependencyProperty.Register("ExportCommand", typeof(IExportCommand),
                typeof(WatermeterMonthsReportControl), new PropertyMetadata(null, ExportCommandChanged));
        /// <summary>
        /// Handled the same way as ExportCommand, but routed to the view model's PC2 export setter.
        /// </summary>
        public static readonly DependencyProperty ExportPc2CommandProperty =
            DependencyProperty.Register("ExportPc2Command", typeof(IExportCommand),
                typeof(WatermeterMonthsReportControl), new PropertyMetadata(null, ExportPc2CommandChanged));
        /// <summary>
        /// This property has no change callback. OnLoaded assigns it the internal command so a host
        /// can bind to it.
        /// </summary>
        public static readonly DependencyProperty ShowWaterMeterMonthlyReportCommandProperty =
			DependencyProperty.Register("ShowWaterMeterMonthlyReportCommand", typeof(RelayCommand<ShowReadsRequest>),
				typeof(WatermeterMonthsReportControl), new PropertyMetadata(null, null));

        /// <summary>
        /// The view model is stored only as the DataContext. The getter returns null whenever the
        /// DataContext holds some other type.
        /// </summary>
        public WatermeterMonthsReportViewModel ViewModel
        {
            get { return DataContext as WatermeterMonthsReportViewModel; }
            set { DataContext = value; }
        }

        public Model ModelsSet
        {
            get { return (Model)GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }

        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
            set { SetValue(ShowReadsCommandProperty, value); }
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

        public RelayCommand<ShowReadsRequest> ShowWaterMeterMonthlyReportCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowWaterMeterMonthlyReportCommandProperty); }
            set { SetValue(ShowWaterMeterMonthlyReportCommandProperty, value); }
        }

        public WatermeterMonthsReportControl()
        {
            InitializeComponent();
            // This must run before LoadColumnSettings, because ResetColumns walks _columnMenuItems
            // and would fail on a null dictionary.
            GenerateHelperDictionary();

            // The view model gets a reference to this control.
            ViewModel = new WatermeterMonthsReportViewModel(this);

            LoadColumnSettings();
            ViewModel.CollectionReloaded += _viewModel_CollectionReloaded;

            // This panel hides the filter popup's single-record checkbox and alarm filters.
            FilteringPanel.FilteringPopup.FiltrOnlyOneRecordCheckBox.Visibility = Visibility.Collapsed;
            FilteringPanel.FilteringPopup.AlarmsStackPanel.Visibility = Visibility.Collapsed;
            // OnLoaded removes itself after its first run. OnRefreshPanelLoad stays attached but
            // does nothing unless a refresh was requested.
            Loaded += OnLoaded;
            Loaded += OnRefreshPanelLoad;
        }

        private RelayCommand<ShowReadsRequest> _showWaterMeterMonthlyReportCommandInternal = null;
        /// <summary>
        /// The command is created lazily once and then reused. It does not load data itself; it
        /// sets the filter popup's date range and device type, and filters by the request's
        /// measurement point name.
        /// </summary>
        internal RelayCommand<ShowReadsRequest> ShowWaterMeterMonthlyReportCommandInternal
        {
            get
            {
                return _showWaterMeterMonthlyReportCommandInternal ??
					(_showWaterMeterMonthlyReportCommandInternal = new RelayCommand<ShowReadsRequest>(
						(request) =>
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
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes the command hookup and sort listeners one-time setup, even if
            // the control is loaded again.
            Loaded -= OnLoaded;

            ShowWaterMeterMonthlyReportCommand = ShowWaterMeterMonthlyReportCommandInternal;
            // If the DataContext no longer holds the view model, a new one is created and the
            // reload handler is attached again.
            if (ViewModel == null)
            {
                ViewModel = new WatermeterMonthsReportViewModel(this);
                ViewModel.CollectionReloaded += _viewModel_CollectionReloaded;
            }
            // Only columns that exist when this first runs get the sort listener, so month columns
            // added afterwards are not covered.
            DataGrid.Columns.ToList().ForEach(col =>
            {
                // get the actual DependencyPropertyDescriptor for the Column

                var desc = System.ComponentModel.DependencyPropertyDescriptor
                    .FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));
                // add an event listener using the descriptor
                if (desc != null)
                {
                    desc.RemoveValueChanged(col, (a, b) =>
                    {
                    });

                    desc.AddValueChanged(col, (a, b) =>
                    {

                        // On every sort direction change, the view model receives the column's
                        // field name, its sort path from DataGridColumnHelper and the new
                        // direction.
                        ViewModel.SortingStateChanged(col.FieldName, DataGridColumnHelper.GetSortPath(col), col.SortDirection);

                    });
                }
            });

        }

        private void _viewModel_CollectionReloaded(object sender)
        {
            GenerateVolumeColumns();
        }

        /// <summary>
        /// The grid selection is copied into a list of IViewRead. Every selected item must
        /// implement IViewRead or the cast throws. An empty selection sets SelectedItems to null
        /// rather than to an empty list.
        /// </summary>
        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                List<IViewRead> selectedModels = null;
                var dataGrid = (DataGridControl)sender;
                if (dataGrid.SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();
                    var selection = new List<Object>(dataGrid.SelectedItems);
                    selection.ForEach(elem => selectedModels.Add((IViewRead) elem));
                }

                ViewModel.SelectedItems = selectedModels;
            }
        }

        /// <summary>
        /// The menu item's Tag holds the column field name. For the generated month items this is
        /// "LastMonthReads[i]", matching their FieldName. Settings are saved after every toggle.
        /// </summary>
        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                var column = DataGrid.Columns[menuItem.Tag.ToString()];
                if (column != null)
                {
                    column.Visible = menuItem.IsChecked;
                }
                SaveColumnSettings();
            }
        }

        /// <summary>
        /// Reset and load set _disableSaving so that partial column states are not written.
        /// </summary>
        private void SaveColumnSettings()
        {
            if (!_disableSaving)
            {
                ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.WatermeterMonthlyReport);
            }
        }

        /// <summary>
        /// Every column is first made visible with its menu item checked, and then the stored
        /// settings are applied. Columns with no saved entry stay visible.
        /// </summary>
        private void LoadColumnSettings()
        {
            _disableSaving = true;

            ResetColumns();
            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.WatermeterMonthlyReport, _columnMenuItems);

            _disableSaving = false;
        }


        private Dictionary<string, MenuItem> _columnMenuItems;
        private bool _refreshPanelOnLoad;
        private bool _disableSaving;

        /// <summary>
        /// The keys are the menu items' element names. ColumnSettingHelper receives this dictionary
        /// so it can keep the checkmarks in step with loaded column visibility.
        /// </summary>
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
                {MeasuredValueNameMenuItem.Name, MeasuredValueNameMenuItem},
                {NoteMenuItem.Name, NoteMenuItem},
                {DeviceTypeNameMenuItem.Name, DeviceTypeNameMenuItem},
                {RadioNumberMenuItem.Name, RadioNumberMenuItem},
                {AlarmsMenuItem.Name, AlarmsMenuItem},
                {WatermeterNumberMenuItem.Name, WatermeterNumberMenuItem}

            };
        }

        private void ResetColumns()
        {
            DataGrid.Columns.ToList().ForEach(e => e.Visible = true);
            _columnMenuItems.ToList().ForEach(e => e.Value.IsChecked = true);
        }

        /// <summary>
        /// Nothing changes unless the user confirms. Saving is suppressed while columns are reset,
        /// then the all-visible state is saved once.
        /// </summary>
        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LanguageManager.Current.GetString("ResetPanelColumnsSettings"), LanguageManager.Current.GetString("Warning"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;

            _disableSaving = true;
            ResetColumns();
            _disableSaving = false;

            SaveColumnSettings();
        }

        /// <summary>
        /// This is a one-shot request: the flag is cleared before the reload is queued, so a second
        /// Loaded event does not reload again.
        /// </summary>
        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            if (!_refreshPanelOnLoad)
            {
                return;
            }
            _refreshPanelOnLoad = false;

            // BeginInvoke defers the reload until after the current dispatcher work. The filter
            // parameters are read from the popup when the queued action runs, not when it was
            // queued.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
        }

        /// <summary>
        /// This identifies the panel for the shared column and export settings keyed by PanelType.
        /// </summary>
        public PanelType PanelType => PanelType.WatermeterMonthlyReport;

        public DataGridControl DataGridControl => DataGrid;

        /// <summary>
        /// The Delete key runs the view model's delete command with a null parameter, and only when
        /// CanExecute allows it.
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

        /// <summary>
        /// The month columns are rebuilt on the UI thread through Dispatcher.Invoke. An exception
        /// inside the rebuild is caught and ignored, leaving the columns as far as the rebuild got.
        /// </summary>
        private void GenerateVolumeColumns()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // The resource dictionary is loaded again on every rebuild, to get the
                    // "RightAlignF3" cell template for the volume cells.
                    var volumeColumnTemplate = new ResourceDictionary
                    {
                        Source = new Uri("/Torroza.Controls;component/ReadsPanels/Assets/Assets.xaml", UriKind.Relative)
                    }["RightAlignF3"] as DataTemplate;

                    // Remove old columns
                    DataGrid.Columns.Where(e => e.Index > 12).ToList().ForEach(e => DataGrid.Columns.Remove(e));

                    // Columns at index 0–12 are kept as the fixed columns. Every column after them
                    // and every month menu entry is discarded before regenerating.
                    MonthlyReadsMenuItem.Items.Clear();
                    for (int i = 0; i < ViewModel.TotalMonths; ++i)
                    {
                        // Months run newest first. With FirstMonth January and TotalMonths 3, i=0
                        // gives March, i=1 February and i=2 January, so LastMonthReads[0] appears
                        // under the latest month.
                        var currentMonth = ViewModel.FirstMonth.AddMonths(ViewModel.TotalMonths - i - 1);
                        var column = new Column()
                        {
                            FieldName = $"LastMonthReads[{i}]",
                            Title = $"{string.Format(LanguageManager.UiCulture, "{0}\r\n{1:Y}", LanguageManager.Current.GetString("VolumeWithUnit"), currentMonth)}",
                            MinWidth = 60,
                            CellContentTemplate = volumeColumnTemplate,
                            DisplayMemberBindingInfo = new DataGridBindingInfo()
                            {
                                Path = new System.Windows.PropertyPath($"LastMonthReads[{i}]")
                            }
                        };
                        // The title puts the localized volume label and the year-month of the
                        // column on two lines, using the UI culture.
                        DataGrid.Columns.Add(column);

                        // The new month items start checked. Saved visibility settings are not
                        // reapplied to regenerated columns here.
                        var item = new MenuItem()
                        {
                            Header = $"{currentMonth:y}",
                            IsCheckable = true,
                            IsChecked = true,
                            StaysOpenOnClick = true,
                            Tag = $"LastMonthReads[{i}]",
                        };
                        item.Click += ColumnVisibilityChangeClick;
                        MonthlyReadsMenuItem.Items.Add(item);
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The listed keys are suppressed in the header editor: on a US layout they produce
        /// semicolon, comma and quote, plus Tab.
        /// </summary>
        private void OnHeaderKeyDown(object sender, KeyEventArgs e)
        {
	        if (e.Key == Key.Oem1 || e.Key == Key.Tab || e.Key == Key.OemComma || e.Key == Key.Oem7)
	        {
		        e.Handled = true;
	        }

	        // Handling enter key which means accept this change
	        if (e.Key == Key.Return)
            {
                // Enter copies the text box value into the ColumnHeaderManager entry for this
                // header's LocalizeValue. The accept command then runs with the same key, so the
                // value must be set first.
                var contentControl = (ContentControl)sender;
                var textbox = VisualTreeHelpers.FindChild<TextBox>(contentControl);
                var column = (ColumnHeader)contentControl.Content;
                ViewModel.ColumnHeaderManager[column.LocalizeValue].CurrentValue = textbox.Text;
                ViewModel.AcceptColumnHeaderCommand.Execute(column.LocalizeValue);
                e.Handled = true;
            }
        }

        private void OpenExportConfig(object sender, RoutedEventArgs e)
        {
            // This opens a non-modal export template window for this panel type.
            var view = new ExportTemplateConfigurationWindow(PanelType.WatermeterMonthlyReport);
            view.Show();
        }



        /// <summary>
        /// Change callbacks only forward values when the object is this control and the new value
        /// has the expected type.
        /// </summary>
        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            if (d is WatermeterMonthsReportControl control && e.NewValue is Model database)
            {
                control.SetDatabase(database);
            }
        }

        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WatermeterMonthsReportControl control && e.NewValue is RelayCommand<ShowReadsRequest> cmd)
            {
                control.SetShowReadsCommand(cmd);
            }
        }

        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WatermeterMonthsReportControl control && e.NewValue is IExportCommand cmd)
            {
                control.SetExportCommand(cmd);
            }
        }


        public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WatermeterMonthsReportControl control && e.NewValue is IExportCommand cmd)
            {
                control.SetExportPc2Command(cmd);
            }
        }

        /// <summary>
        /// If there is no view model, the database is dropped without error.
        /// </summary>
        public void SetDatabase(Model database)
        {
            ViewModel?.SetDatabase(database);
        }
        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
        {
            if (ViewModel != null && showReadsCommand != null)
            {
                ViewModel.SetShowReadsCommand(showReadsCommand);
            }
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

        /// <summary>
        /// A reload request counts only after the view model has loaded data at least once. If the
        /// control is visible, the reload is queued at once. Otherwise the flag waits for the next
        /// Loaded event, which OnRefreshPanelLoad handles.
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
    }}
