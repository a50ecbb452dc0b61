/*
 * Code-behind for the watermeter reads panel. It creates a WatermeterReadsViewModel as
 * DataContext. Static change callbacks pass the database, show-reads command and export commands
 * from its dependency properties on to that view model. It keeps DataGrid column visibility, order
 * and sort state in step through ColumnSettingHelper, with the _disableSaving flag stopping saves
 * while columns are loaded or reset. Loading has two steps: a one-time OnLoaded that wires column
 * listeners and publishes the internal filtering command, and OnRefreshPanelLoad, which reruns the
 * reads query on a later load when RefreshPanelOnNextLoad has asked for it.
 */
namespace Torroza.Controls.ReadsPanels.Views
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using AT.Models.Devices;
  using Torroza.Assets.Settings;
  using Torroza.Controls.Classes;
  using Torroza.Controls.ReadsPanels.Classes;
  using FilteringControl;
  using GalaSoft.MvvmLight.Command;
  using Torroza.Database.Local;
  using Torroza.Database.Local.Views;
  using ViewModels;
  using Xceed.Wpf.DataGrid;
  using Column = Xceed.Wpf.DataGrid.Column;
  using DataGridControl = Xceed.Wpf.DataGrid.DataGridControl;
  using ColumnBase = Xceed.Wpf.DataGrid.ColumnBase;
  using DataGridSelectionChangedEventArgs = Xceed.Wpf.DataGrid.DataGridSelectionChangedEventArgs;

  public partial class WatermeterReadsControl : IReadPanel
  {
    #region Constructors

    public WatermeterReadsControl()
    {
      InitializeComponent();

      // Must run before LoadColumnSettings, which passes _columnMenuItems to ColumnSettingHelper.
      GenerateHelperDictionary();

      // ViewModel Nem hívom a forceview-val mert a caolumncollectionben beállított listének aszinkornak kell lennie csak a kelplethez kellene a force view de az özé se feltétlen szükséges
      ViewModel = new WatermeterReadsViewModel(this);

      LoadColumnSettings();

      // OnLoaded detaches itself after the first load, while OnRefreshPanelLoad stays attached so
      // every later Loaded event can run a pending refresh.
      Loaded += OnLoaded;
      Loaded += OnRefreshPanelLoad;
    }

    #endregion

    #region Public Properties

    // Database of selected Customer
    public Model ModelsSet
    {
      get { return (Model)GetValue(ModelsSetProperty); }
      set { SetValue(ModelsSetProperty, value); }
    }

    // Command when user press Display Reads button
    public RelayCommand<ShowReadsRequest> ShowReadsCommand
    {
      get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
      set { SetValue(ShowReadsCommandProperty, value); }
    }

    // Command when user press Export
    public IExportCommand ExportCommand
    {
      get { return (IExportCommand)GetValue(ExportCommandProperty); }
      set { SetValue(ExportCommandProperty, value); }
    }

    // Command when user press Export PC2
    public IExportCommand ExportPc2Command
    {
      get { return (IExportCommand)GetValue(ExportPc2CommandProperty); }
      set { SetValue(ExportPc2CommandProperty, value); }
    }

    // Special command, when a row with RadioNumber clicked in another control
    public RelayCommand<ShowReadsRequest> ShowWaterMeterReadsCommand
    {
      get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowWaterMeterReadsCommandProperty); }
      set { SetValue(ShowWaterMeterReadsCommandProperty, value); }
    }

    private RelayCommand<ShowReadsRequest> _showWaterMeterReadsCommandInternal;

    // Special command, when a row with RadioNumber clicked in another control
    [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Dependency property")]
    internal RelayCommand<ShowReadsRequest> ShowWaterMeterReadsCommandInternal
    {
      get
      {
        // Created lazily and cached, so every read returns the same command instance.
        return _showWaterMeterReadsCommandInternal ?? (_showWaterMeterReadsCommandInternal = new RelayCommand<ShowReadsRequest>(request =>
        {
          // Does not query directly. It presets the filtering popup with the request's dates,
          // device type and measured value, and selects the device by radio number. The cast
          // requires the request's measurement point to be an IWmbusDevice, otherwise an
          // InvalidCastException is thrown.
          this.FilteringPanel.FilteringPopup.SetDataFilter(new SetDataFilterArgs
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

    // ViewModel for whole control
    private WatermeterReadsViewModel ViewModel
    {
      // Returns null whenever DataContext holds anything other than a WatermeterReadsViewModel,
      // which is why the methods below check for null.
      get { return DataContext as WatermeterReadsViewModel; }
      set { DataContext = value; }
    }

    /// <summary>
    /// Az Xceed DataGridControl vezérlőjének publikus visszaadása
    /// </summary>
    public DataGridControl DataGridControl
    {
      get { return DataGrid; }
    }

    #endregion

    #region ReadPanel

    /// <summary>
    /// Billentyűkódesemény kezelése
    /// </summary>
    private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
    {
      // Delete kezelés
      if (e.Key == Key.Delete && ViewModel.DeleteReadCommand.CanExecute(null))
        ViewModel.DeleteReadCommand.Execute(null);
    }

    #endregion

    #region ModelsSet

    public static readonly DependencyProperty ModelsSetProperty =
      DependencyProperty.Register("ModelsSet", typeof(Model), typeof(WatermeterReadsControl), new PropertyMetadata(null, ModelsSetChanged));

    /// <summary>
    /// Ha a ModelSet változik akkor beállítjuk az adatbázist a ViewModelben
    /// </summary>
    public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as WatermeterReadsControl;
      var database = e.NewValue as Model;

      // Only non-null values are passed on, so clearing ModelsSet to null leaves the view model's
      // current database in place.
      if (control != null && database != null)
        control.SetDatabase(database);
    }

    public void SetDatabase(Model database)
    {
      // With no view model yet, the database is not passed on.
      if (ViewModel != null)
        ViewModel.SetDatabase(database);
    }

    #endregion

    #region ShowReadsCommand

    public static readonly DependencyProperty ShowReadsCommandProperty =
      DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(WatermeterReadsControl), new PropertyMetadata(null, ShowReadsCommandChanged));

    public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as WatermeterReadsControl;
      var showReadsCommand = e.NewValue as RelayCommand<ShowReadsRequest>;

      // Null commands are ignored here and again in SetShowReadsCommand.
      if (control != null && showReadsCommand != null)
        control.SetShowReadsCommand(showReadsCommand);
    }

    public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
    {
      if (ViewModel != null && showReadsCommand != null)
        ViewModel.SetShowReadsCommand(showReadsCommand);
    }
    #endregion

    #region ExportCommand

    public static readonly DependencyProperty ExportCommandProperty =
      DependencyProperty.Register("ExportCommand", typeof(IExportCommand), typeof(WatermeterReadsControl), new PropertyMetadata(null, ExportCommandChanged));

    public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as WatermeterReadsControl;
      var exportCommand = e.NewValue as IExportCommand;

      // A null export command is ignored, so the view model keeps the previous one.
      if (control != null && exportCommand != null)
        control.SetExportCommand(exportCommand);
    }

    public void SetExportCommand(IExportCommand exportCommand)
    {
      if (ViewModel != null && exportCommand != null)
        ViewModel.SetExportCommand(exportCommand);
    }

    public static readonly DependencyProperty ExportPc2CommandProperty =
     DependencyProperty.Register("ExportPc2Command", typeof(IExportCommand), typeof(WatermeterReadsControl), new PropertyMetadata(null, ExportPc2CommandChanged));

    public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as WatermeterReadsControl;
      var exportPc2Command = e.NewValue as IExportCommand;

      // Same pattern as ExportCommand, but forwarded to SetExportPc2Command.
      if (control != null && exportPc2Command != null)
        control.SetExportPc2Command(exportPc2Command);
    }

    public void SetExportPc2Command(IExportCommand exportCommand)
    {
      if (ViewModel != null && exportCommand != null)
        ViewModel.SetExportPc2Command(exportCommand);
    }

    #endregion

    #region ShowWaterMeterReadsCommand

    /// <summary>
    /// Registered without a change callback. OnLoaded fills it with
    /// ShowWaterMeterReadsCommandInternal, so anything bound to it receives the filtering command.
    /// </summary>
    public static readonly DependencyProperty ShowWaterMeterReadsCommandProperty =
      DependencyProperty.Register("ShowWaterMeterReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(WatermeterReadsControl), new PropertyMetadata(null));

    #endregion

    #region Settings

    /// <summary>
    /// Keyed by each MenuItem's Name. Two items with the same Name would make the initializer in
    /// GenerateHelperDictionary throw an ArgumentException.
    /// </summary>
    private Dictionary<string, MenuItem> _columnMenuItems;

    /// <summary>
    /// Loads column settings for this panel
    /// </summary>
    private void LoadColumnSettings()
    {
      // Stops SaveColumnSettings while columns are reset and reloaded, so the position and
      // visibility changes this causes do not write in-between layouts to storage.
      _disableSaving = true;

      // If the column collection changes, then the changes has to be applied before loading new settings. (Collections: Aggregates)
      ResetColumns();

      ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.WatermeterPanel, _columnMenuItems);

      _disableSaving = false;
    }
    /// <summary>
    /// Helps with lookups from DataGrid column Name to Menuitem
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
        {ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem},
        {MeasuredDateMenuItem.Name, MeasuredDateMenuItem},
        {WatermeterNumberMenuItem.Name, WatermeterNumberMenuItem},
        {VolumeMenuItem.Name, VolumeMenuItem},
        {ReverseVolumeMenuItem.Name, ReverseVolumeMenuItem}
      };
    }

    /// <summary>
    /// Resets the columns of this datagrid
    /// </summary>
    private void ResetColumns()
    {
      ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
    }

    private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
    {
      _disableSaving = true;

      ResetColumns();

      _disableSaving = false;

      // The reset runs with saving off, then one save stores the default layout as the current
      // settings.
      SaveColumnSettings();
    }

    /// <summary>
    /// Handling checked property of column visibility menu items
    /// </summary>
    private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
    {
      var item = sender as MenuItem;
      if (item != null)
      {
        // The menu item's Tag holds the column key. If no column matches, only the visibility
        // change is skipped, and settings are still saved.
        var column = DataGrid.Columns[item.Tag.ToString()];
        if (column != null)
          column.Visible = item.IsChecked;

        SaveColumnSettings();
      }
    }

    #endregion

    #region OnLoaded

    /// <summary>
    /// Set by RefreshPanelOnNextLoad and consumed, then cleared, by OnRefreshPanelLoad.
    /// </summary>
    private bool _refreshPanelOnLoad;
    private bool _disableSaving;

    public void RefreshPanelOnNextLoad(bool reloadPanel)
    {
      // Does nothing until the view model has loaded data at least once and the filter button's
      // popup is a FilteringPopup. In that case the filter is cleared even when reloadPanel is
      // false.
      if (ViewModel != null && ViewModel.WasEverDataLoaded && this.FilteringPanel.FilterButton.FilteringPopup is FilteringPopup)
      {
        ((FilteringPopup)this.FilteringPanel.FilterButton.FilteringPopup).ClearFilter();

        //If the panel selects not because this button but another one reloading is not relevant
        if (reloadPanel)
        {
          // When visible, the refresh starts now through OnRefreshPanelLoad. Otherwise the flag
          // waits for the next Loaded event.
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

    /// <summary>
    /// loading view's storyboard and events 
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Unsubscribing makes the wiring below run only once, even though a control can be loaded
      // several times.
      Loaded -= OnLoaded;

      //Added here because panel is created in xaml
      ShowWaterMeterReadsCommand = ShowWaterMeterReadsCommandInternal;

      //only for safety
      if (ViewModel == null)
        ViewModel = new WatermeterReadsViewModel(this);

      // For each column, a change of visible position saves the column settings, and a change of
      // sort direction reports the column's field name, sort path and new direction to the view
      // model.
      DataGrid.Columns.ToList().ForEach(col =>
          {
            var visiblePositionPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase));

            if (visiblePositionPropertyDescriptor != null)
              visiblePositionPropertyDescriptor.AddValueChanged(col, OnColumnPositionChanged);

            var sortDirectionPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));
            if (sortDirectionPropertyDescriptor != null)
            {
              sortDirectionPropertyDescriptor.RemoveValueChanged(col, (a, b) => this.ToString());
              sortDirectionPropertyDescriptor.AddValueChanged(col, (a, b) => { ViewModel.SortingStateChanged(col.FieldName, DataGridColumnHelper.GetSortPath(col), col.SortDirection); });
            }
          });
    }

    private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
    {
      if (!_refreshPanelOnLoad)
        return;

      // Cleared before dispatching, so a later Loaded event does not queue a second query.
      _refreshPanelOnLoad = false;

      // Dispatched asynchronously so the query runs after the current load pass, using the
      // filtering popup's current parameters.
      Dispatcher.BeginInvoke((Action)(() => ViewModel.ShowReads.Execute(this.FilteringPanel.FilteringPopup.GetShowReadsCommandParameters())));
    }

    #endregion

    /// <summary>
    /// Applies SelectedItems changes on Xceed DataGridControl to the ViewModel
    /// </summary>
    private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
    {
      if (ViewModel != null)
      {
        // SelectedItems becomes null, not an empty list, when nothing is selected.
        List<IViewRead> selectedModels = null;
        if (((DataGridControl)sender).SelectedItems.Count > 0)
        {
          selectedModels = new List<IViewRead>();
          // The selection is copied into a new list and each item is cast to IViewRead. An item of
          // any other type throws an InvalidCastException.
          new List<object>((IEnumerable<object>)((DataGridControl)sender).SelectedItems).ForEach(elem =>
          {
            selectedModels.Add((IViewRead)elem);
          });
        }

        ViewModel.SelectedItems = selectedModels;
      }
    }

    private void OnColumnPositionChanged(object sender, EventArgs e)
    {
      SaveColumnSettings();
    }

    /// <summary>
    /// Saves the column settings for this DataGridControl
    /// </summary>
    private void SaveColumnSettings()
    {
      // Skipped while _disableSaving is set during loading or resetting of columns.
      if (!_disableSaving)
        ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.WatermeterPanel);
    }
  }
}
