/*
 * Hosts an Xceed data grid of gas-meter reads and passes externally bound values (a database
 * model, two export commands and a show-reads command) to a GasmeterReadsViewModel that lives in
 * DataContext. Each dependency property's change callback pushes a non-null new value into the
 * view model. Column visibility, order and sort state are stored through ColumnSettingHelper, and
 * a _disableSaving flag stops saves while columns are reset or loaded. A refresh flag lets callers
 * ask for a reload that runs at once when the panel is visible, or on its next Loaded event.
 */
namespace Torroza.Controls.ReadsPanels.Views
{
	using Torroza.Assets.Settings;
	using Torroza.Controls.Classes;
	using Torroza.Controls.ReadsPanels.Classes;
	using Torroza.Controls.ReadsPanels.ViewModels;
	using Torroza.Database.Local.Views;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using GalaSoft.MvvmLight.Command;
	using Xceed.Wpf.DataGrid;

	public partial class GasmeterReadsControl : IReadPanel
	{
		#region dependency properties

		/// <summary>
		/// Binding a model here hands it to the view model through ModelsSetChanged. A null new
		/// value is ignored, so clearing the binding leaves the view model's database as it was.
		/// </summary>
		public static readonly DependencyProperty ModelsSetProperty =
			DependencyProperty.Register("ModelsSet", typeof( Database.Local.Model), typeof(GasmeterReadsControl), new PropertyMetadata(null, ModelsSetChanged));

		public Database.Local.Model ModelsSet
		{
			get { return (Database.Local.Model) GetValue(ModelsSetProperty); }
			set { SetValue(ModelsSetProperty, value); }
		}

		public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var uc = d as GasmeterReadsControl;
			var newValue = e.NewValue as Database.Local.Model;

			if (uc != null && newValue != null)
				uc.SetDatabase(newValue);
		}

		/// <summary>
		/// Does nothing when DataContext does not hold a GasmeterReadsViewModel.
		/// </summary>
		public void SetDatabase(Database.Local.Model database)
		{
			if (ViewModel != null)
				ViewModel.SetDatabase(database);
		}

		public static readonly DependencyProperty ExportCommandProperty =
			DependencyProperty.Register("ExportCommand", typeof(IExportCommand), typeof(GasmeterReadsControl), new PropertyMetadata(null, ExportCommandChanged));

		public IExportCommand ExportCommand
		{
			get { return (IExportCommand) GetValue(ExportCommandProperty); }
			set { SetValue(ExportCommandProperty, value); }
		}

		public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var uc = d as GasmeterReadsControl;
			var newValue = e.NewValue as IExportCommand;

			if (uc != null && newValue != null)
				uc.SetExportCommand(newValue);
		}

		/// <summary>
		/// Repeats the callback's null check, so direct callers that pass null are ignored as well.
		/// </summary>
		public void SetExportCommand(IExportCommand exportCommand)
		{
			if (ViewModel != null && exportCommand != null)
				ViewModel.SetExportCommand(exportCommand);
		}

		public static readonly DependencyProperty ExportPc2CommandProperty =
			DependencyProperty.Register("ExportPc2Command", typeof(IExportCommand), typeof(GasmeterReadsControl), new PropertyMetadata(null, ExportPc2CommandChanged));

		public IExportCommand ExportPc2Command
		{
			get { return (IExportCommand) GetValue(ExportPc2CommandProperty); }
			set { SetValue(ExportPc2CommandProperty, value); }
		}

		public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var uc = d as GasmeterReadsControl;
			var newValue = e.NewValue as IExportCommand;

			if (uc != null && newValue != null)
				uc.SetExportPc2Command(newValue);
		}

		public void SetExportPc2Command(IExportCommand exportCommand)
		{
			if (ViewModel != null && exportCommand != null)
				ViewModel.SetExportPc2Command(exportCommand);
		}

		public static readonly DependencyProperty ShowReadsCommandProperty =
			DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(GasmeterReadsControl), new PropertyMetadata(null, ShowReadsCommandChanged));

		public RelayCommand<ShowReadsRequest> ShowReadsCommand
		{
			get { return (RelayCommand<ShowReadsRequest>) GetValue(ShowReadsCommandProperty); }
			set { SetValue(ShowReadsCommandProperty, value); }
		}

		public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var uc = d as GasmeterReadsControl;
			var newValue = e.NewValue as RelayCommand<ShowReadsRequest>;

			if (uc != null && newValue != null)
				uc.SetShowReadsCommand(newValue);
		}

		public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
		{
			if (ViewModel != null && showReadsCommand != null)
				ViewModel.SetShowReadsCommand(showReadsCommand);
		}

		/// <summary>
		/// Has no change callback. OnLoaded sets it to ShowGasMeterReadsCommandInternal, so
		/// consumers that read it get the filter-setting command.
		/// </summary>
		public static readonly DependencyProperty ShowGasMeterReadsCommandProperty =
			DependencyProperty.Register("ShowGasMeterReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(GasmeterReadsControl), new PropertyMetadata(null));

		public RelayCommand<ShowReadsRequest> ShowGasMeterReadsCommand
		{
			get { return (RelayCommand<ShowReadsRequest>) GetValue(ShowGasMeterReadsCommandProperty); }
			set { SetValue(ShowGasMeterReadsCommandProperty, value); }
		}

		/// <summary>
		/// Created lazily and cached in the backing field. Executing it copies the request's dates
		/// and device type, plus its measurement point name, into the filtering popup, which then
		/// filters by measurement point name. The request and its MeasurementPoint are read without
		/// null checks.
		/// </summary>
		internal RelayCommand<ShowReadsRequest> ShowGasMeterReadsCommandInternal
		{
			get
			{
				return _showGasMeterReadsCommandInternal ??
					(_showGasMeterReadsCommandInternal = new RelayCommand<ShowReadsRequest>((request) =>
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

		#endregion dependency properties

		/// <summary>
		/// The getter returns null whenever DataContext holds something else, which is why most
		/// callers check ViewModel first.
		/// </summary>
		private GasmeterReadsViewModel ViewModel
		{
			get { return DataContext as GasmeterReadsViewModel; }
			set { DataContext = value; }
		}

		public DataGridControl DataGridControl
		{
			get { return DataGrid; }
		}

		/// <summary>
		/// Set by RefreshPanelOnNextLoad and cleared by OnRefreshPanelLoad once the refresh has
		/// been dispatched.
		/// </summary>
		private bool _refreshPanelOnLoad;
		/// <summary>
		/// True while columns are being reset or loaded, so the changes those steps cause are not
		/// written over the stored settings.
		/// </summary>
		private bool _disableSaving;
		/// <summary>
		/// Maps each menu item's Name to the item, so ColumnSettingHelper can keep the column
		/// toggle menu in step with the grid.
		/// </summary>
		private Dictionary<string, MenuItem> _columnMenuItems;
		private RelayCommand<ShowReadsRequest> _showGasMeterReadsCommandInternal;

		/// <summary>
		/// The order matters: the menu dictionary must exist before LoadColumnSettings passes it to
		/// the helper.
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

		#region event handlers

		/// <summary>
		/// Unsubscribes itself, so the column hooks are attached only once. If DataContext was
		/// replaced by something other than a GasmeterReadsViewModel, this overwrites it with a new
		/// view model.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			Loaded -= OnLoaded;

			ShowGasMeterReadsCommand = ShowGasMeterReadsCommandInternal;

			if (ViewModel == null)
				ViewModel = new GasmeterReadsViewModel(this);

			// Only columns present at this point get the position and sort listeners.
			DataGrid.Columns.ToList().ForEach(col =>
				{
					var descProperty = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase));

					if (descProperty != null)
						descProperty.AddValueChanged(col, OnColumnPositionChanged);

					var sortDirectionProperty = DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));

					// ViewModel is read when the sort changes, not when the handler is attached,
					// so it reports to whichever view model is current.
					if (sortDirectionProperty != null)
						sortDirectionProperty.AddValueChanged(col, (a, b) => ViewModel.SortingStateChanged(col.FieldName, DataGridColumnHelper.GetSortPath(col), col.SortDirection));
				});
		}

		/// <summary>
		/// Sends null to the view model when nothing is selected. Otherwise it sends a new list of
		/// the selected items cast to IViewRead.
		/// </summary>
		private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
		{
			if (ViewModel != null)
			{
				List<IViewRead> selectedModels = null;

				if (((DataGridControl) sender).SelectedItems.Count > 0)
				{
					selectedModels = new List<IViewRead>();

					// Copies the selection first, so the loop does not enumerate the grid's live
					// collection.
					var itemsSelected = new List<object>(((DataGridControl) sender).SelectedItems);

					itemsSelected.ForEach(elem => selectedModels.Add((IViewRead) elem));
				}

				ViewModel.SelectedItems = selectedModels;
			}
		}

		/// <summary>
		/// Each menu item's Tag holds a column field name. The column's visibility follows the
		/// item's checked state, and then the whole layout is saved.
		/// </summary>
		private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
		{
			var menuItem = sender as MenuItem;

			if (menuItem != null)
			{
				var column = DataGrid.Columns[menuItem.Tag.ToString()];

				if (column != null)
					column.Visible = menuItem.IsChecked;

				SaveColumnSettings();
			}
		}

		private void SaveColumnSettings()
		{
			if (!_disableSaving)
				ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.GasmeterPanel);
		}

		/// <summary>
		/// Columns are reset to the default layout before stored settings are applied. Saving stays
		/// off so that the changes made while loading do not trigger saves.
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
				{AlarmsMenuItem.Name, AlarmsMenuItem},
				{MeasuredDateMenuItem.Name, MeasuredDateMenuItem},
				{ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem},
				{VolumeTariff2MenuItem.Name, VolumeTariff2MenuItem},
				{VolumeTariff1MenuItem.Name, VolumeTariff1MenuItem},
				{EnergyMenuItem.Name, EnergyMenuItem},
				{VolumeCorrectedMenuItem.Name, VolumeCorrectedMenuItem},
				{VolumeMenuItem.Name, VolumeMenuItem}
			};
		}

		private void ResetColumns()
		{
			ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
		}

		/// <summary>
		/// Resets with saving off, then saves once, so the stored settings match the default
		/// layout.
		/// </summary>
		private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
		{
			_disableSaving = true;
			ResetColumns();
			_disableSaving = false;
			SaveColumnSettings();
		}

		/// <summary>
		/// Fires for each column whose VisiblePosition changes, and each time the full column
		/// settings are saved.
		/// </summary>
		private void OnColumnPositionChanged(object sender, System.EventArgs e)
		{
			SaveColumnSettings();
		}

		#endregion event handlers

		/// <summary>
		/// Acts only if the view model has loaded data before and reloadPanel is true. For example,
		/// a hidden panel called with true only sets the flag, and the reload waits for the next
		/// Loaded event. A visible panel refreshes at once.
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
						_refreshPanelOnLoad = true;
				}
			}
		}

		/// <summary>
		/// The flag is cleared before dispatching, so later Loaded events do not run the same
		/// refresh again. BeginInvoke runs the query asynchronously and reads the filter parameters
		/// from the popup when it executes.
		/// </summary>
		private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
		{
			if (!_refreshPanelOnLoad)
				return;

			_refreshPanelOnLoad = false;
			Dispatcher.BeginInvoke(new System.Action(() => { ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters()); }));
		}

		/// <summary>
		/// Delete runs DeleteReadCommand only when CanExecute(null) allows it.
		/// </summary>
		private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete)
				if (ViewModel.DeleteReadCommand.CanExecute(null))
					ViewModel.DeleteReadCommand.Execute(null);
		}
	}

	#region interface IReadPanel
	public partial class GasmeterReadsControl
	{
		/// <summary>
		/// The explicit IReadPanel members pass straight through to the control's own
		/// IsVisibleChanged, IsVisible and DataContext.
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
	#endregion
}
