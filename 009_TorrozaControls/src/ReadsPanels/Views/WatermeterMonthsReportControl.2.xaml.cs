/*
 * Shows a monthly water meter volume report in an Xceed DataGrid and connects it to a view model
 * held as the control's DataContext. Outside code supplies the database and commands through
 * dependency properties, and their change callbacks pass each non-null value on to the view model.
 * Whenever the view model reloads its collection, the month columns are rebuilt from its
 * FirstMonth and TotalMonths. A context menu toggles column visibility, and each change is saved
 * unless _disableSaving is set while settings are reset or loaded. Reloads requested through
 * RefreshPanelOnNextLoad run at once if the control is visible, otherwise on its next Loaded
 * event.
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
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local.Views;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.ReadsPanels.Views
{
    /// <summary>
    /// Логика взаимодействия для WatermeterMonthsReportControl.xaml
    /// </summary>
    public partial class WatermeterMonthsReportControl : UserControl, IReadPanel
    {
        #region Dependency Properties

        /// <summary>
        /// Модель базы данных
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty =
            DependencyProperty.Register("ModelsSet", typeof(Database.Local.Model), typeof(WatermeterMonthsReportControl),
                new PropertyMetadata(null, ModelsSetChanged));

        /// <summary>
        /// Команда запуска вывода данных в таблице
        /// </summary>
        public static readonly DependencyProperty ShowReadsCommandProperty = DependencyProperty.Register("ShowReadsCommand",
            typeof(RelayCommand<ShowReadsRequest>), typeof(WatermeterMonthsReportControl), new PropertyMetadata(null, ShowReadsCommandChanged));

        /// <summary>
        /// Команда вывода диалога экспорта данных
        /// </summary>
        public static readonly DependencyProperty ExportCommandProperty =
            DependencyProperty.Register("ExportCommand", typeof(IExportCommand), typeof(WatermeterMonthsReportControl),
                new PropertyMetadata(null, ExportCommandChanged));

        /// <summary>
        /// Команда вывода диалога экспорта данных
        /// </summary>
        public static readonly DependencyProperty ExportPc2CommandProperty =
            DependencyProperty.Register("ExportPc2Command", typeof(IExportCommand), typeof(WatermeterMonthsReportControl),
                new PropertyMetadata(null, ExportPc2CommandChanged));

        /// <summary>
        /// Вывод текущих месячных показаний выбранного счетчика
        /// </summary>
        public static readonly DependencyProperty ShowWaterMeterMonthlyReportCommandProperty =
            DependencyProperty.Register("ShowWaterMeterMonthlyReportCommand",
                typeof(RelayCommand<ShowReadsRequest>), typeof(WatermeterMonthsReportControl), new PropertyMetadata((PropertyChangedCallback)null));
        #endregion

        #region External properties
        /// <summary>
        /// Модель базы данных
        /// </summary>
        public Database.Local.Model ModelsSet
        {
            get { return (Database.Local.Model)GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }

        /// <summary>
        /// Only non-null models are passed on, so setting ModelsSet to null leaves the view model's
        /// database as it was.
        /// </summary>
        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as WatermeterMonthsReportControl;
            var newValue = e.NewValue as Database.Local.Model;
            if (control != null && newValue != null)
            {
                control.SetDatabase(newValue);
            }
        }

        /// <summary>
        /// If the DataContext is not a WatermeterMonthsReportViewModel, the database is dropped
        /// rather than kept for later.
        /// </summary>
        public void SetDatabase(Database.Local.Model database)
        {
            if (ViewModel != null)
            {
                ViewModel.SetDatabase(database);
            }
        }

        /// <summary>
        /// Команда запуска вывода данных в таблице
        /// </summary>
        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
            set { SetValue(ShowReadsCommandProperty, value); }
        }

        /// <summary>
        /// Передает новое значение свойства <see cref="ShowReadsCommand"/> в модель представления
        /// </summary>
        /// <param name="d"> Объект <see cref="WatermeterMonthsReportControl"/></param>
        /// <param name="e"> Команда запуска формирования таблицы</param>
        public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as WatermeterMonthsReportControl;
            var newValue = e.NewValue as RelayCommand<ShowReadsRequest>;
            if (control != null && newValue != null)
            {
                control.SetShowReadsCommand(newValue);
            }
        }

        /// <summary>
        /// The null check repeats the one in the callback because this public method can also be
        /// called directly.
        /// </summary>
        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
        {
            if (ViewModel != null && showReadsCommand != null)
            {
                ViewModel.SetShowReadsCommand(showReadsCommand);
            }
        }

        /// <summary>
        /// Команда запуска экспорта данных в файл
        /// </summary>
        public IExportCommand ExportCommand
        {
            get { return (IExportCommand)GetValue(ExportCommandProperty); }
            set { SetValue(ExportCommandProperty, value); }
        }

        public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as WatermeterMonthsReportControl;
            var newValue = e.NewValue as IExportCommand;
            if (control != null && newValue != null)
            {
                control.SetExportCommand(newValue);
            }
        }

        /// <summary>
        /// Like SetShowReadsCommand, this does nothing while ViewModel is null or the command is
        /// null.
        /// </summary>
        public void SetExportCommand(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
            {
                ViewModel.SetExportCommand(exportCommand);
            }
        }

        /// <summary>
        /// Команда запуска экспорта данных в файл
        /// </summary>
        public IExportCommand ExportPc2Command
        {
            get { return (IExportCommand)GetValue(ExportPc2CommandProperty); }
            set { SetValue(ExportPc2CommandProperty, value); }
        }

        public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as WatermeterMonthsReportControl;
            var newValue = e.NewValue as IExportCommand;
            if (control != null && newValue != null)
            {
                control.SetExportPc2Command(newValue);
            }
        }

        /// <summary>
        /// The PC2 export command goes to its own slot in the view model, separate from
        /// ExportCommand.
        /// </summary>
        public void SetExportPc2Command(IExportCommand exportCommand)
        {
            if (ViewModel != null && exportCommand != null)
            {
                ViewModel.SetExportPc2Command(exportCommand);
            }
        }

        /// <summary>
        /// Команда показа значений потребления месячных показаний выбранного счетчика
        /// </summary>
        public RelayCommand<ShowReadsRequest> ShowWaterMeterMonthlyReportCommand
        {
            // This property has no change callback. OnLoaded assigns the internal command to it,
            // so anything reading it after the first Loaded gets the command that sets the filter.
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowWaterMeterMonthlyReportCommandProperty); }
            set { SetValue(ShowWaterMeterMonthlyReportCommandProperty, value); }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// The command is created once and cached. It loads no reads itself: it passes the
        /// request's dates, device type and measurement point name to the filtering popup,
        /// filtering by measurement point name. The request and its MeasurementPoint must be
        /// non-null, or the lambda throws a NullReferenceException.
        /// </summary>
        internal RelayCommand<ShowReadsRequest> ShowWaterMeterMonthlyReportCommandInternal
        {
            get
            {
                return _showWaterMeterMonthlyReportCommandInternal ??
                    (_showWaterMeterMonthlyReportCommandInternal = new RelayCommand<ShowReadsRequest>(request =>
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

        #region View Model

        /// <summary>
        /// This is just the DataContext cast to the view model type, so replacing DataContext from
        /// outside changes what every Set* method targets, or makes them do nothing.
        /// </summary>
        private WatermeterMonthsReportViewModel ViewModel
        {
            get { return DataContext as WatermeterMonthsReportViewModel; }
            set { DataContext = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Marks a pending reload. RefreshPanelOnNextLoad sets it and OnRefreshPanelLoad clears it.
        /// </summary>
        private bool _refreshPanelOnLoad;
        /// <summary>
        /// While true, SaveColumnSettings writes nothing, so the all-visible state set during a
        /// reset or load is not saved.
        /// </summary>
        private bool _disableSaving;
        /// <summary>
        /// Maps each column menu item's element name to the item. ResetColumns uses it, and it is
        /// passed to ColumnSettingHelper.LoadColumnSettings.
        /// </summary>
        private Dictionary<string, MenuItem> _columnMenuItems;
        private RelayCommand<ShowReadsRequest> _showWaterMeterMonthlyReportCommandInternal;

        public DataGridControl DataGridControl => DataGrid;

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор класса <see cref="WatermeterMonthsReportControl"/>
        /// </summary>
        public WatermeterMonthsReportControl()
        {
            // The order matters. The menu items exist only after InitializeComponent, the
            // dictionary must be built before LoadColumnSettings because ResetColumns iterates it,
            // and the view model must exist before its event is subscribed.
            InitializeComponent();
            GenerateHelperDictionary();
            ViewModel = new WatermeterMonthsReportViewModel(this);
            LoadColumnSettings();
            ViewModel.CollectionReloaded += _viewModel_CollectionReloaded;
            // Hides two filter options that the popup offers but this panel does not use.
            FilteringPanel.FilteringPopup.FiltrOnlyOneRecordCheckBox.Visibility = Visibility.Collapsed;
            FilteringPanel.FilteringPopup.AlarmsStackPanel.Visibility = Visibility.Collapsed;
            // OnLoaded removes itself after its first run, while OnRefreshPanelLoad stays
            // attached.
            Loaded += OnLoaded;
            Loaded += OnRefreshPanelLoad;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            // Publishes the internal filter command through the public dependency property once
            // the control is loaded.
            ShowWaterMeterMonthlyReportCommand = ShowWaterMeterMonthlyReportCommandInternal;

            // ViewModel is null here if the DataContext was replaced after construction. The view
            // model is then recreated and its reload event subscribed again.
            if (ViewModel == null)
            {
                ViewModel = new WatermeterMonthsReportViewModel(this);
                ViewModel.CollectionReloaded += _viewModel_CollectionReloaded;
            }

            // Only columns present when this runs get a sort listener. Month columns that
            // GenerateVolumeColumns adds or recreates later are not covered here.
            DataGrid.Columns.ToList().ForEach(col =>
            {
                var prop = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty,
                                                                                 typeof(ColumnBase));
                if (prop != null)
                {
                    prop.RemoveValueChanged(col, (a, b) => this.ToString());
                    prop.AddValueChanged(col, (a, b) =>
                    {
                        // Each change of a column's SortDirection passes the field name, sort path
                        // and new direction to the view model.
                        ViewModel.SortingStateChanged(col.FieldName, col.GetSortPath(), col.SortDirection);
                    });
                }
            });
        }

        /// <summary>
        /// Every reload rebuilds the month columns, since the view model's FirstMonth and
        /// TotalMonths decide their number and titles.
        /// </summary>
        private void _viewModel_CollectionReloaded(object sender)
        {
            GenerateVolumeColumns();
        }

        #endregion

        #region Events

        /// <summary>
        /// Событие изменения селекта в таблице
        /// </summary>
        private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                // When nothing is selected the view model gets null, not an empty list.
                List<IViewRead> selectedModels = null;
                if (((DataGridControl)sender).SelectedItems.Count > 0)
                {
                    selectedModels = new List<IViewRead>();
                    var items = new List<object>(((DataGridControl)sender).SelectedItems.Cast<object>());
                    // Each selected item is cast to IViewRead, so an item of another type would
                    // throw an InvalidCastException.
                    items.ForEach(elem => selectedModels.Add((IViewRead)elem));
                }
                ViewModel.SelectedItems = selectedModels;
            }
        }

        /// <summary>
        /// The menu item's Tag holds the field name of the column it controls. For month items this
        /// is "LastMonthReads[i]".
        /// </summary>
        private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
        {
            var menuItemClicked = sender as MenuItem;
            if (menuItemClicked != null)
            {
                var col = DataGrid.Columns[menuItemClicked.Tag.ToString()];
                if (col != null)
                {
                    col.Visible = menuItemClicked.IsChecked;
                }
                // Settings are saved even when no column matched the Tag.
                SaveColumnSettings();
            }
        }

        #endregion

        #region Panel Settings / Layout / Visibility / etc

        /// <summary>
        /// Сохраняет настройки таблицы
        /// </summary>
        private void SaveColumnSettings()
        {
            if (!_disableSaving)
            {
                ColumnSettingHelper.SaveColumnSettings(this.DataGrid, PanelType.WatermeterMonthlyReport);
            }
        }

        /// <summary>
        /// Загружает настройки таблицы
        /// </summary>
        private void LoadColumnSettings()
        {
            // The flag blocks saving until the grid has been reset and the stored settings
            // applied.
            _disableSaving = true;

            // Resetting first makes every column and menu item visible and checked, so the stored
            // settings are applied on a known state.
            ResetColumns();

            ColumnSettingHelper.LoadColumnSettings(this.DataGrid, PanelType.WatermeterMonthlyReport, _columnMenuItems);

            _disableSaving = false;
        }

        /// <summary>
        /// Создает словарь с элементами кадждой колонки для показа ColumnsSettings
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

        /// <summary>
        /// Сброс настроек таблицы
        /// </summary>
        private void ResetColumns()
        {
            //Показываем все колонки таблицы
            DataGrid.Columns.ToList().ForEach(e => e.Visible = true);
            //Сбрасываем состояние контекстного меню
            _columnMenuItems.ToList().ForEach(e => e.Value.IsChecked = true);
        }

        /// <summary>
        /// The reset runs with saving off. Saving is then turned back on and called once, so the
        /// all-visible layout is persisted.
        /// </summary>
        private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
        {
            _disableSaving = true;

            ResetColumns();

            _disableSaving = false;
            SaveColumnSettings();
        }

        #endregion

        /// <summary>
        /// Вызывается из вне, после изменения фильтра чтобы обновить таблицу
        /// </summary>
        /// <param name="reloadPanel"></param>
        public void RefreshPanelOnNextLoad(bool reloadPanel)
        {
            // Nothing happens, and no flag is set, before the view model has loaded data at least
            // once or when reloadPanel is false.
            if (ViewModel != null && ViewModel.WasEverDataLoaded)
            {
                if (reloadPanel)
                {
                    // When visible, the flag is set and the handler is called at once; it clears
                    // the flag and queues the reload. When hidden, the flag waits for the next
                    // Loaded.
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
        /// This handler stays attached for the control's whole life, so it runs on every Loaded. It
        /// only reloads when RefreshPanelOnNextLoad set the flag, and it
        /// clears the flag so each request reloads once.
        /// </summary>
        private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
        {
            if (!_refreshPanelOnLoad)
            {
                return;
            }
            _refreshPanelOnLoad = false;
            // The reload is queued on the dispatcher, and the filter parameters are read from the
            // popup when it runs, not when it is queued.
            Dispatcher.BeginInvoke((Action)(() => ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters())), null);
        }

        private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes reads only when DeleteReadCommand reports it can run, with null as
            // the argument in both calls.
            if (e.Key == Key.Delete && ViewModel.DeleteReadCommand.CanExecute(null))
            {
                ViewModel.DeleteReadCommand.Execute(null);
            }
        }

        /// <summary>
        /// Формирует колонки месяцев с названиями столбцов
        /// </summary>
        private void GenerateVolumeColumns()
        {
            // The resource dictionary is loaded again on each rebuild, and its "RightAlignF3"
            // template is used for the month cells.
            var rightAlignStyle = new ResourceDictionary { Source = new Uri("/Torroza.Controls;component/ReadsPanels/Assets/Assets.xaml", UriKind.Relative) };
            var rightAlignTemplate = rightAlignStyle["RightAlignF3"] as DataTemplate;

            //Удаление динамических колонок для пересоздания
            DataGrid.Columns.Where(e => e.Index > 12).ToList().ForEach(e => DataGrid.Columns.Remove(e));

            //Создание новых колонок
            MonthlyReadsMenuItem.Items.Clear();
            // The removal above keeps every column whose Index is 12 or lower and drops the rest,
            // so only month columns are rebuilt. The month submenu is cleared to match.
            for (int i = 0; i < ViewModel.TotalMonths; i++)
            {
                // Columns run newest first. With FirstMonth in January and TotalMonths 3, i=0
                // gives March, i=1 February and i=2 January, so LastMonthReads[0] is the latest
                // month.
                var month = ViewModel.FirstMonth.AddMonths(ViewModel.TotalMonths - i - 1);

                // The title puts the localized "VolumeWithUnit" text over the month in year-month
                // form, formatted with LanguageManager.UiCulture. The field name and binding path
                // both index LastMonthReads by i.
                var newColumn = new Column
                {
                    FieldName = $"LastMonthReads[{i}]",
                    Title = string.Format(LanguageManager.UiCulture, "{0}\r\n{1:Y}",
                        LanguageManager.Current.GetString("VolumeWithUnit"), month),
                    MinWidth = 60,
                    CellContentTemplate = rightAlignTemplate,
                    DisplayMemberBindingInfo = new DataGridBindingInfo
                    {
                        Path = new PropertyPath($"LastMonthReads[{i}]")
                    }
                };

                DataGrid.Columns.Add(newColumn);

                // The Tag equals the column's FieldName so ColumnVisibilityChangeClick can find
                // it. New month items always start checked, just as their columns start visible.
                // The header uses the current culture, not UiCulture.
                var monthItem = new MenuItem
                {
                    Header = string.Format("{0:y}", month),
                    IsCheckable = true,
                    IsChecked = true,
                    StaysOpenOnClick = true,
                    Tag = $"LastMonthReads[{i}]"
                };
                monthItem.Click += ColumnVisibilityChangeClick;
                MonthlyReadsMenuItem.Items.Add(monthItem);
            }
        }
    }
}
