/*
 * Code-behind for a WPF grid panel of alarm reads. The constructor creates an AlarmReadsViewModel
 * as the DataContext and applies saved column settings. The dependency properties forward a
 * database model, an export command and a show-reads command to that view model. Column order and
 * visibility are saved through ColumnSettingHelper, and _disableSaving holds that back while
 * columns are being rebuilt. On Loaded, one handler does one-time wiring of column position and
 * sort events, and another runs any refresh that was deferred while the panel was hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AT.Models.Devices;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Xceed.Wpf.DataGrid;
using Local = Torroza.Database.Local;

namespace Torroza.Controls.ReadsPanels.Views
{
  /// <summary>
  /// AlarmReadsControl.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class AlarmReadsControl : IReadPanel
  {
    /// <summary>
    /// Set when a refresh is requested; a visible panel uses it and clears it at once, a hidden one
    /// on its next Loaded event.
    /// </summary>
    private bool _refreshPanelOnLoad;
    /// <summary>
    /// True only while LoadColumnSettings or ResetColumnSettingsClick rearranges columns, so that
    /// SaveColumnSettings does nothing during those changes and no half-built layout is stored.
    /// </summary>
    private bool _disableSaving;
    /// <summary>
    /// Maps each column menu item's Name to the item, for ColumnSettingHelper's reset and load
    /// calls; filled by GenerateHelperDictionary before LoadColumnSettings needs it.
    /// </summary>
    private Dictionary<string, MenuItem> _columnMenuItems;

    private RelayCommand<ShowReadsRequest> _showAlarmReadsCommandInternal;

    public static readonly DependencyProperty ModelsSetProperty = DependencyProperty.Register("ModelsSet", typeof(Local.Model), typeof(AlarmReadsControl), new PropertyMetadata(null, ModelsSetChanged));

    public static readonly DependencyProperty ExportCommandProperty = DependencyProperty.Register("ExportCommand", typeof(IExportCommand), typeof(AlarmReadsControl), new PropertyMetadata(null, ExportCommandChanged));

    public static readonly DependencyProperty ShowReadsCommandProperty = DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(AlarmReadsControl), new PropertyMetadata(null, ShowReadsCommandChanged));

    /// <summary>
    /// Has no change callback; OnLoaded assigns ShowAlarmReadsCommandInternal to it, which exposes
    /// the internal command through this property.
    /// </summary>
    public static readonly DependencyProperty ShowAlarmReadsCommandProperty = DependencyProperty.Register("ShowAlarmReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(AlarmReadsControl), new PropertyMetadata());

    /// <summary>
    /// Created once on first access. It turns a request into a radio-number filter on the filtering
    /// popup. request.MeasurementPoint must be an IWmbusDevice, because the cast to read
    /// RadioNumber throws otherwise.
    /// </summary>
    internal RelayCommand<ShowReadsRequest> ShowAlarmReadsCommandInternal => _showAlarmReadsCommandInternal ?? (_showAlarmReadsCommandInternal = new RelayCommand<ShowReadsRequest>(delegate(ShowReadsRequest request)
    {
      FilteringPanel.FilteringPopup.SetDataFilter(new SetDataFilterArgs
      {
        DateFrom = request.DateFrom,
        DateTo = request.DateTo,
        DeviceType = request.DeviceType,
        ElementName = $"{((IWmbusDevice)request.MeasurementPoint).RadioNumber}",
        ElementType = FilteredElementType.RadioNumber,
        MeasuredValue = request.MeasurementPoint.MeasuredValue
      });
    }));

    public PanelType PanelType => PanelType.AlarmsPanel;

    public DataGridControl DataGridControl => DataGrid;

    public AlarmReadsViewModel ViewModel
    {
      // Returns null if the DataContext has been replaced by something that is not an
      // AlarmReadsViewModel, which is why OnLoaded recreates it.
      get => DataContext as AlarmReadsViewModel;
      set => DataContext = value;
    }

    public Local.Model ModelsSet
    {
      get => (Local.Model)GetValue(ModelsSetProperty);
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

    public RelayCommand<ShowReadsRequest> ShowAlarmReadsCommand
    {
      get => (RelayCommand<ShowReadsRequest>)GetValue(ShowAlarmReadsCommandProperty);
      set => SetValue(ShowAlarmReadsCommandProperty, value);
    }

    /// <summary>
    /// InitializeComponent must come first so the named grid and menu items exist. The dictionary
    /// must be built before LoadColumnSettings, which passes it to the helper.
    /// </summary>
    public AlarmReadsControl()
    {
      InitializeComponent();
      GenerateHelperDictionary();
      ViewModel = new AlarmReadsViewModel(this);
      LoadColumnSettings();
      Loaded += OnLoaded;
      Loaded += OnRefreshPanelLoad;
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      // Unsubscribing makes the column hooks below attach only once, even if the control is loaded
      // again. OnRefreshPanelLoad stays subscribed because it must run on every load.
      Loaded -= OnLoaded;
      ShowAlarmReadsCommand = ShowAlarmReadsCommandInternal;
      if (ViewModel == null) ViewModel = new AlarmReadsViewModel(this);
      // Only columns present at the first load get these hooks. A position change saves settings,
      // and a sort change reports the field name, sort path and direction to the view model.
      DataGrid.Columns.ToList().ForEach(delegate (ColumnBase col)
      {
        DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase))?.AddValueChanged(col, OnColumnPositionChanged);
        DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase))?.AddValueChanged(col, delegate (object a, EventArgs b)
        {
          ViewModel.SortingStateChanged(col.FieldName, DataGridColumnHelper.GetSortPath(col), col.SortDirection);
        });
      });
    }

    /// <summary>
    /// Copies the grid selection into a new list of IViewRead. Every selected item must implement
    /// IViewRead, or the cast throws. With nothing selected the view model receives null, not an
    /// empty list.
    /// </summary>
    private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
    {
      if (ViewModel != null)
      {
        List<Local.Views.IViewRead> selectedModels = null;
        if (((DataGridControl)sender).SelectedItems.Count > 0)
        {
          selectedModels = new List<Local.Views.IViewRead>();
          var tmp = new List<object>((IEnumerable<object>)((DataGridControl)sender).SelectedItems);
          tmp.ForEach(delegate (object elem)
          {
            selectedModels.Add((Local.Views.IViewRead)elem);
          });
        }

        ViewModel.SelectedItems = selectedModels;
      }
    }

    private void OnHeaderKeyDown(object sender, KeyEventArgs e)
    {
      // Swallows Tab, comma and the two Oem keys in the header editor, so those characters never
      // reach the header text.
      if (e.Key == Key.Oem1 || e.Key == Key.Tab || e.Key == Key.OemComma || e.Key == Key.Oem7)
      {
        e.Handled = true;
      }
      // Enter commits the edit. The TextBox text is stored in the ColumnHeaderManager entry keyed
      // by LocalizeValue, and only then is the accept command run with that same key, so the new
      // value must be set first.
      if (e.Key == Key.Return)
      {
        var parent = (ContentControl)sender;
        var tbox = VisualTreeHelpers.FindChild<TextBox>(parent);
        var value = (ColumnHeader)parent.Content;

        ViewModel.ColumnHeaderManager[value.LocalizeValue].CurrentValue = tbox.Text;
        ViewModel.AcceptColumnHeaderCommand.Execute(value.LocalizeValue);
        e.Handled = true;
      }
    }

    private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
    {
      var item = sender as MenuItem;
      if (item != null)
      {
        // The menu item's Tag holds the column field name. Settings are saved even when no column
        // matches.
        var column = DataGrid.Columns[item.Tag.ToString()];
        if (column != null)
        {
          column.Visible = item.IsChecked;
        }
        SaveColumnSettings();
      }
    }

    private void SaveColumnSettings()
    {
      if (_disableSaving) return;
      ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.AlarmsPanel);
    }

    private void LoadColumnSettings()
    {
      // Resetting first applies the saved settings on top of the default layout, and saving stays
      // off so those changes do not write back.
      _disableSaving = true;
      ResetColumns();
      ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.AlarmsPanel, _columnMenuItems);
      _disableSaving = false;
    }

    private void GenerateHelperDictionary()
    {
      _columnMenuItems = new Dictionary<string, MenuItem>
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
        { IsActiveMenuItem.Name, IsActiveMenuItem },
      };
    }

    private void ResetColumns()
    {
      ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
    }

    private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
    {
      // Uses localized prompt and title strings. Any answer other than Yes leaves the columns
      // unchanged.
      if (System.Windows.MessageBox.Show(LanguageManager.Current.GetString("ResetPanelColumnsSettings", false), LanguageManager.Current.GetString("Warning", false),
        MessageBoxButton.YesNo) != MessageBoxResult.Yes)
      {
        return;
      }
      // The reset runs with saving off, then one explicit save stores the default layout as the
      // new settings.
      _disableSaving = true;
      ResetColumns();
      _disableSaving = false;
      SaveColumnSettings();
    }

    private void OnColumnPositionChanged(object sender, EventArgs e)
    {
      SaveColumnSettings();
    }

    private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
    {
      // The flag is cleared before the work is queued, so a second Loaded event does not refresh
      // again.
      if (!_refreshPanelOnLoad) return;
      _refreshPanelOnLoad = false;
      // BeginInvoke defers the refresh until after the current dispatcher work. The filter
      // parameters are read from the popup when it actually runs.
      Dispatcher.BeginInvoke((Action)(() => ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters())));
    }

    private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
    {
      // Delete only removes reads when the view model's command allows it.
      if (e.Key == Key.Delete && ViewModel.DeleteReadCommand.CanExecute(null))
      {
        ViewModel.DeleteReadCommand.Execute(null);
      }
    }

    #region DependecyPropertyChanged handlers
    /// <summary>
    /// A null new value is ignored, so clearing ModelsSet does not clear the view model's database.
    /// The other two handlers work the same way.
    /// </summary>
    public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as AlarmReadsControl;
      if (control != null && e.NewValue is Local.Model database)
      {
        control.SetDatabase(database);
      }
    }

    public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as AlarmReadsControl;
      if (control != null && e.NewValue is IExportCommand exportCommand)
      {
        control.SetExportCommand(exportCommand);
      }
    }

    public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as AlarmReadsControl;
      if (control != null && e.NewValue is RelayCommand<ShowReadsRequest> showReadsCommand)
      {
        control.SetShowReadsCommand(showReadsCommand);
      }
    }
    #endregion DependecyPropertyChanged handlers

    #region Methods
    public void SetDatabase(Local.Model database)
    {
      // Unlike the two command setters below, this forwards a null database if called directly.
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
    /// Does nothing until the view model has loaded data at least once, or when reloadPanel is
    /// false; false also leaves an already pending refresh in place. A visible panel refreshes at
    /// once through OnRefreshPanelLoad. A hidden one only sets the flag and refreshes on its next
    /// Loaded event.
    /// </summary>
    public void RefreshPanelOnNextLoad(bool reloadPanel)
    {
      if ((ViewModel != null) && ViewModel.WasEverDataLoaded)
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
    #endregion Methods
  }
}
