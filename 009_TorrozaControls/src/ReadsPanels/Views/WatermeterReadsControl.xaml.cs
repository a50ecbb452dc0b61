/*
 * A WPF panel that lists water-meter reads in an Xceed data grid and passes user actions to a
 * WatermeterReadsViewModel it sets as its own DataContext. The host supplies the database model
 * and the show-reads and export commands through dependency properties, and the change callbacks
 * forward each non-null value to the view model. Column order, visibility and sorting are saved
 * and restored through ColumnSettingHelper under PanelType.WatermeterPanel. The _disableSaving
 * flag stops saves during bulk column changes. The _refreshPanelOnLoad flag defers a reload of
 * reads until the control is next loaded.
 */
using AT.Models.Devices;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.Export.ExportTemplateConfiguration.Views;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.ReadsPanels.Views
{
    /// <summary>
    /// Панель водомерных показаний.
    /// </summary>
    public partial class WatermeterReadsControl : UserControl, IReadPanel
    {
        #region Dependency properties
        /// <summary>
        /// Each callback below passes only non-null values of its matching type on to the view
        /// model, so setting a property back to null leaves the view model holding the previous
        /// value.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty = DependencyProperty.Register("ModelsSet", typeof(Model), typeof(WatermeterReadsControl), new PropertyMetadata(null, new PropertyChangedCallback(ModelsSetChanged)));
        public static readonly DependencyProperty ShowReadsCommandProperty = DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(WatermeterReadsControl), new PropertyMetadata(null, new PropertyChangedCallback(ShowReadsCommandChanged)));
        public static readonly DependencyProperty ExportCommandProperty = DependencyProperty.Register("ExportCommand", typeof(IExportCommand), typeof(WatermeterReadsControl), new PropertyMetadata(null, new PropertyChangedCallback(ExportCommandChanged)));
        public static readonly DependencyProperty ExportPc2CommandProperty = DependencyProperty.Register("ExportPc2Command", typeof(IExportCommand), typeof(WatermeterReadsControl), new PropertyMetadata(null, new PropertyChangedCallback(ExportPc2CommandChanged)));
        /// <summary>
        /// Has no change callback; OnLoaded writes the internal radio-number filter command here so
        /// that anything bound to this property can reach it.
        /// </summary>
        public static readonly DependencyProperty ShowWaterMeterReadsCommandProperty = DependencyProperty.Register("ShowWaterMeterReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(WatermeterReadsControl));
        #endregion

        /// <summary>
        /// Set by RefreshPanelOnNextLoad and consumed once by OnRefreshPanelLoad, which clears it
        /// before scheduling the reload.
        /// </summary>
        private bool _refreshPanelOnLoad;
        /// <summary>
        /// While true, SaveColumnSettings does nothing, so programmatic resets and loads of the
        /// column layout are not written back as user changes partway through.
        /// </summary>
        private bool _disableSaving;
        /// <summary>
        /// Maps each column-visibility menu item's element name to the item, letting
        /// ColumnSettingHelper sync check states with column visibility.
        /// </summary>
        private Dictionary<string, MenuItem> _columnMenuItems;

        private RelayCommand<ShowReadsRequest> _showWaterMeterReadsCommandInternal;
        internal RelayCommand<ShowReadsRequest> ShowWaterMeterReadsCommandInternal
        {
            get
            {
                // Built lazily and cached, so every read returns the same command instance. Its
                // request's MeasurementPoint must implement IWmbusDevice, or the cast throws
                // InvalidCastException. The command narrows the filter popup to that device's
                // radio number, date range, device type and measured value.
                return _showWaterMeterReadsCommandInternal ??
                    (_showWaterMeterReadsCommandInternal = new RelayCommand<ShowReadsRequest>((request) =>
                    {
                        FilteringPanel.FilteringPopup.SetDataFilter(new SetDataFilterArgs
                        {
                            DateFrom = request.DateFrom,
                            DateTo = request.DateTo,
                            DeviceType = request.DeviceType,
                            ElementName = $"{((IWmbusDevice)request.MeasurementPoint).RadioNumber}",
                            ElementType = FilteredElementType.RadioNumber,
                            MeasuredValue = request.MeasurementPoint.MeasuredValue,
                        });
                    }));
            }
        }

        public PanelType PanelType
        {
            // Column settings and the export template window use this same panel type.
            get { return PanelType.WatermeterPanel; }
        }

        public DataGridControl DataGridControl
        {
            get { return DataGrid; }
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

        public RelayCommand<ShowReadsRequest> ShowWaterMeterReadsCommand
        {
            get
            {
                return (RelayCommand<ShowReadsRequest>)GetValue(ShowWaterMeterReadsCommandProperty);
            }
            set { SetValue(ShowWaterMeterReadsCommandProperty, value); }
        }

        public WatermeterReadsViewModel ViewModel
        {
            // Returns null whenever DataContext holds anything other than a
            // WatermeterReadsViewModel, which is why most members below check ViewModel for null.
            get { return this.DataContext as WatermeterReadsViewModel; }
            set { this.DataContext = value; }
        }

        public WatermeterReadsControl()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the named menu items only exist after it.
            // It must also precede LoadColumnSettings, which reads the dictionary.
            GenerateHelperDictionary();

            ViewModel = new WatermeterReadsViewModel(this);
            LoadColumnSettings();
            Loaded += OnLoaded;

            // Two Loaded handlers: OnLoaded detaches itself after the first load, while
            // OnRefreshPanelLoad stays attached and acts only when a refresh is pending.
            Loaded += OnRefreshPanelLoad;
        }

        /// <summary>
        /// Обработчик события загрузки контрола.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means the column change hooks below are attached only once, even
            // if the control is unloaded and loaded again.
            Loaded -= OnLoaded;

            // The view model may have been replaced through DataContext after construction, so it
            // is recreated if missing.
            ShowWaterMeterReadsCommand = ShowWaterMeterReadsCommandInternal;

            if (ViewModel == null)
            {
                ViewModel = new WatermeterReadsViewModel(this);
            }

            DataGrid.Columns.ToList().ForEach(col =>
            {
                DependencyPropertyDescriptor positionDescriptor = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase));
                // Any column reorder saves the whole column layout immediately.
                if (positionDescriptor != null) positionDescriptor.AddValueChanged(col, OnColumnPositionChanged);

                DependencyPropertyDescriptor sortDirectionDescriptor = DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));
                if (sortDirectionDescriptor != null)
                {
                    sortDirectionDescriptor.RemoveValueChanged(col, (a, b) => this.ToString());
                    // Sort changes go to the view model along with the field name and sort path,
                    // rather than being stored by the column settings helper.
                    sortDirectionDescriptor.AddValueChanged(col, (a, b) =>
                    {
                        ViewModel.SortingStateChanged(col.FieldName, col.GetSortPath(), col.SortDirection);
                    });

                }

            });
        }

        /// <summary>
        /// Обработчик события смены позиции столбца.
        /// </summary>
        private void OnColumnPositionChanged(object sender, EventArgs e)
        {
            SaveColumnSettings();
        }

        /// <summary>
        /// Обработчик события изменения выбранных строк.
        /// </summary>
        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                List<IViewRead> selectedModels = null;

                // ViewModel.SelectedItems becomes null, not an empty list, when nothing is
                // selected. Each selected row is cast to IViewRead, so a row of another type
                // throws.
                if (((DataGridControl)sender).SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();
                    var selectedItems = new List<Object>(((DataGridControl)sender).SelectedItems);
                    selectedItems.ForEach(elem => selectedModels.Add((IViewRead)elem));
                }
                ViewModel.SelectedItems = selectedModels;
            }
        }

        /// <summary>
        /// Обработчик события изменения видимости столбца.
        /// </summary>
        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                // The menu item's Tag holds the column's field name. If no column matches,
                // visibility is left alone but settings are still saved.
                ColumnBase coll = DataGrid.Columns[menuItem.Tag.ToString()];
                if (coll != null)
                {
                    coll.Visible = menuItem.IsChecked;
                }
                SaveColumnSettings();
            }
        }

        /// <summary>
        /// Сохранение настроек столбцов.
        /// </summary>
        private void SaveColumnSettings()
        {
            if (!_disableSaving)
            {
                // Column settings are stored under PanelType.WatermeterPanel, while the PanelType
                // property reports Reads and export templates are opened for Reads.
                ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.WatermeterPanel);
            }
        }

        /// <summary>
        /// Загрузка настроек столбцов.
        /// </summary>
        private void LoadColumnSettings()
        {
            // Saving is turned off for the reset and the restore, so the stored layout is not
            // overwritten with default columns before it has been read.
            _disableSaving = true;
            ResetColumns();
            ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.WatermeterPanel, _columnMenuItems);
            _disableSaving = false;
        }

        private void GenerateHelperDictionary()
        {
            _columnMenuItems = new Dictionary<string, MenuItem>
            {
                {MeasurementPointNameMenuItem.Name,  MeasurementPointNameMenuItem},
                {GroupMenuItem.Name,                 GroupMenuItem},
                {BuildingMenuItem.Name,              BuildingMenuItem},
                {StaircaseMenuItem.Name,             StaircaseMenuItem},
                {LocalMenuItem.Name,                 LocalMenuItem},
                {OwnerMenuItem.Name,                 OwnerMenuItem},
                {LocationMenuItem.Name,              LocationMenuItem},
                {MeasuredValueNameMenuItem.Name,     MeasuredValueNameMenuItem},
                {NoteMenuItem.Name,                  NoteMenuItem},
                {DeviceTypeNameMenuItem.Name,        DeviceTypeNameMenuItem},
                {RadioNumberMenuItem.Name,           RadioNumberMenuItem},
                {AlarmsMenuItem.Name,                AlarmsMenuItem},
                {ReadTypeNameMenuItem.Name,          ReadTypeNameMenuItem},
                {MeasuredDateMenuItem.Name,          MeasuredDateMenuItem},
                {WatermeterNumberMenuItem.Name,      WatermeterNumberMenuItem},
                {VolumeMenuItem.Name,                VolumeMenuItem},
                {ReverseVolumeMenuItem.Name,         ReverseVolumeMenuItem},
            };
        }

        private void ResetColumns()
        {
            ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
        }

        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            // Anything other than a Yes answer leaves the columns unchanged.
            if (MessageBox.Show(LanguageManager.Current.GetString("ResetPanelColumnsSettings"), LanguageManager.Current.GetString("Warning"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            // Saving is held off during the reset and then done once, so the default layout is
            // persisted in a single write.
            _disableSaving = true;
            ResetColumns();
            _disableSaving = false;
            SaveColumnSettings();
        }

        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            // A no-op unless RefreshPanelOnNextLoad requested a reload.
            if (!_refreshPanelOnLoad) return;

            _refreshPanelOnLoad = false;
            // The reload is queued on the dispatcher rather than run inline, so it executes after
            // the current load or call has returned, using whatever parameters the filter popup
            // holds at that moment.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
            }));
        }

        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes reads only when the view model's delete command allows it, which is
            // decided with a null parameter.
            if (e.Key == Key.Delete && ViewModel.DeleteReadCommand.CanExecute(null))
            {
                ViewModel.DeleteReadCommand.Execute(null);
                return;
            }
        }

        private void OnHeaderKeyDown(object sender, KeyEventArgs e)
        {
            // These four keys are marked handled, so they never reach the header text box while it
            // is being edited.
            if (e.Key == Key.OemSemicolon || e.Key == Key.Tab || e.Key == Key.OemComma || e.Key == Key.OemQuotes)
                e.Handled = true;
            
            // Enter commits the edited header. The sender's content must be a ColumnHeader and its
            // visual tree must contain a TextBox. The text is written to the manager entry keyed
            // by the header's LocalizeValue, and that same key is passed to the accept command.
            if (e.Key == Key.Return)
            {
                var cc = (ContentControl)sender;
                var tb = VisualTreeHelpers.FindChild<TextBox>(cc);
                var header = (ColumnHeader)cc.Content;
                ViewModel.ColumnHeaderManager[header.LocalizeValue].CurrentValue = tb.Text;
                ViewModel.AcceptColumnHeaderCommand.Execute(header.LocalizeValue);
                e.Handled = true;
            }
        }

        private void OpenExportConfig(object sender, RoutedEventArgs e)
        {
            // Opened with Show, so the window is modeless and the panel stays usable while the
            // template is configured.
            var window = new ExportTemplateConfigurationWindow(PanelType.WatermeterPanel);
            window.Show();
        }
        #region Handle dependency property changes

        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WatermeterReadsControl view = d as WatermeterReadsControl;
            Model model = e.NewValue as Model;
            // Values that are null or not a Model are ignored, so clearing the property leaves the
            // view model's database unchanged.
            if (view != null && model != null)
            {
                view.SetDatabase(model);
            }
        }

        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WatermeterReadsControl view = d as WatermeterReadsControl;
            RelayCommand<ShowReadsRequest> command = e.NewValue as RelayCommand<ShowReadsRequest>;
            if (view != null && command != null)
            {
                view.SetShowReadsCommand(command);
            }
        }

        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WatermeterReadsControl view = d as WatermeterReadsControl;
            IExportCommand command = e.NewValue as IExportCommand;
            if (view != null && command != null)
            {
                view.SetExportCommand(command);
            }
        }

        public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WatermeterReadsControl view = d as WatermeterReadsControl;
            IExportCommand command = e.NewValue as IExportCommand;
            if (view != null && command != null)
            {
                view.SetExportPc2Command(command);
            }
        }

        #endregion

        /// <summary>
        /// Public entry point shared by the ModelsSet callback and direct callers; does nothing
        /// when there is no view model.
        /// </summary>
        public void SetDatabase(Model database)
        {
            if (ViewModel != null)
            {
                ViewModel.SetDatabase(database);
            }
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
        /// Acts only after data has been loaded at least once and the filter button's popup is a
        /// FilteringPopup. The filter is cleared even when reloadPanel is false.
        /// </summary>
        public void RefreshPanelOnNextLoad(bool reloadPanel)
        {
            if (ViewModel != null && ViewModel.WasEverDataLoaded && FilteringPanel.FilterButton.FilteringPopup is FilteringControl.FilteringPopup filter)
            {
                filter.ClearFilter();
                if (reloadPanel)
                {
                    // When visible, the flag is set and OnRefreshPanelLoad runs at once, clearing
                    // it and queueing the reload. When hidden, the flag stays set until the next
                    // Loaded event.
                    if (this.IsVisible)
                    {
                        _refreshPanelOnLoad = true;
                        OnRefreshPanelLoad(this, new RoutedEventArgs());
                    }
                    else
                        _refreshPanelOnLoad = true;
                }
            }
        }
    }
}
