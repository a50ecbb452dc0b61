/*
 * Shows reads in an Xceed data grid, passing its bindable inputs (database model, export and
 * show-reads commands) to a HeatdivisorReadsViewModel that is created in the constructor and
 * stored as the DataContext. Each property-changed callback ignores null values, and each setter
 * does nothing while the DataContext is not that view model. The grid's column layout is loaded at
 * construction with saving switched off. After that, the layout is saved again whenever columns
 * are shown, hidden, reordered or reset. The first Loaded event hooks column position and sort
 * notifications. Every Loaded event also checks a pending-refresh flag, set through IReadPanel,
 * and when it is set runs ShowReads with the current filter parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.FilteringControl;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.ReadsPanels.Views
{
	/// <summary>
	/// Interaction logic for HeatdivisorReadsControl.xaml
	/// </summary>
	public partial class HeatdivisorReadsControl : UserControl, IReadPanel
	{
		#region Private fields

		/// <summary>
		/// Marks a pending refresh; RefreshPanelOnNextLoad sets it and OnRefreshPanelLoad consumes
		/// and clears it.
		/// </summary>
		private bool _refreshPanelOnLoad;
		/// <summary>
		/// True while a stored or reset layout is being applied, so SaveColumnSettings does not
		/// write intermediate states back.
		/// </summary>
		private bool _disableSaving;
		/// <summary>
		/// Maps each column menu item's Name to the item; built in GenerateHelperDictionary before
		/// the column helpers that take it are called.
		/// </summary>
		private Dictionary<string, MenuItem> _columnMenuItems;

		#endregion

		#region Filter

		public FilteringPanel Filter
		{
			get { return FilteringPanel; }
		}

		#endregion

		#region ModelsSet

		//DependencyProperty as the backing store for ModelsSet.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ModelsSetProperty =
			DependencyProperty.Register("ModelsSet", typeof(Model), typeof(HeatdivisorReadsControl),
				new PropertyMetadata(null, ModelsSetChanged));

		//The value of ModelsSet
		public Model ModelsSet
		{
			get { return (Model)GetValue(ModelsSetProperty); }
			set { SetValue(ModelsSetProperty, value); }
		}

		//OnValueChanged implementation
		public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A null new value is ignored, so clearing ModelsSet leaves the view model's current
			// database in place.
			var control = d as HeatdivisorReadsControl;
			var value = e.NewValue as Model;
			if (control != null && value != null)
			{
				control.SetDatabase(value);
			}
		}

		public void SetDatabase(Model database)
		{
			// Does nothing when the DataContext has been replaced by an object that is not a
			// HeatdivisorReadsViewModel; the other Set methods below follow the same rule.
			if (ViewModel != null)
			{
				ViewModel.SetDatabase(database);
			}
		}

		#endregion

		#region ExportCommand

		//DependencyProperty as the backing store for ExportCommand.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ExportCommandProperty =
			DependencyProperty.Register("ExportCommand", typeof(IExportCommand), typeof(HeatdivisorReadsControl),
				new PropertyMetadata(null, ExportCommandChanged));

		//The value of ExportCommand
		public IExportCommand ExportCommand
		{
			get { return (IExportCommand)GetValue(ExportCommandProperty); }
			set { SetValue(ExportCommandProperty, value); }
		}

		//OnValueChanged implementation
		public static void ExportCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as HeatdivisorReadsControl;
			var value = e.NewValue as IExportCommand;
			if (control != null && value != null)
			{
				control.SetExportCommand(value);
			}
		}

		public void SetExportCommand(IExportCommand exportCommand)
		{
			if (ViewModel != null && exportCommand != null)
			{
				ViewModel.SetExportCommand(exportCommand);
			}
		}

		#endregion

		#region ExportPc2Command

		//DependencyProperty as the backing store for ExportPc2Command.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ExportPc2CommandProperty =
			DependencyProperty.Register("ExportPc2Command", typeof(IExportCommand), typeof(HeatdivisorReadsControl),
				new PropertyMetadata(null, ExportPc2CommandChanged));

		//The value of ExportPc2Command
		public IExportCommand ExportPc2Command
		{
			get { return (IExportCommand)GetValue(ExportPc2CommandProperty); }
			set { SetValue(ExportPc2CommandProperty, value); }
		}

		//OnValueChanged implementation
		public static void ExportPc2CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as HeatdivisorReadsControl;
			var value = e.NewValue as IExportCommand;
			if (control != null && value != null)
			{
				control.SetExportPc2Command(value);
			}
		}

		public void SetExportPc2Command(IExportCommand exportCommand)
		{
			if (ViewModel != null && exportCommand != null)
			{
				ViewModel.SetExportPc2Command(exportCommand);
			}
		}

		#endregion

		#region ShowReadsCommand

		//DependencyProperty as the backing store for ShowReadsCommand.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ShowReadsCommandProperty =
			DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>),
				typeof(HeatdivisorReadsControl),
				new PropertyMetadata(null, ShowReadsCommandChanged));

		//The value of ShowReadsCommand
		public RelayCommand<ShowReadsRequest> ShowReadsCommand
		{
			get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
			set { SetValue(ShowReadsCommandProperty, value); }
		}

		//OnValueChanged implementation
		public static void ShowReadsCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as HeatdivisorReadsControl;
			var value = e.NewValue as RelayCommand<ShowReadsRequest>;
			if (control != null && value != null)
			{
				control.SetShowReadsCommand(value);
			}
		}

		public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
		{
			if (ViewModel != null && showReadsCommand != null)
			{
				ViewModel.SetShowReadsCommand(showReadsCommand);
			}
		}

		#endregion

		#region ShowHeatDivisirReadsCommand

		/// <summary>
		/// Has no change callback: OnLoaded assigns ShowHeatDivisirReadsCommandInternal to it,
		/// exposing the control's own command through the property.
		/// </summary>
		public static readonly DependencyProperty ShowHeatDivisirReadsCommandProperty =
			DependencyProperty.Register("ShowHeatDivisirReadsCommand", typeof(RelayCommand<ShowReadsRequest>),
				typeof(HeatdivisorReadsControl), new PropertyMetadata(null));

		public RelayCommand<ShowReadsRequest> ShowHeatDivisirReadsCommand
		{
			get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowHeatDivisirReadsCommandProperty); }
			set { SetValue(ShowHeatDivisirReadsCommandProperty, value); }
		}

		private RelayCommand<ShowReadsRequest> _showHeatDivisirReadsCommandInternal;

		internal RelayCommand<ShowReadsRequest> ShowHeatDivisirReadsCommandInternal
		{
			get
			{
				// Created once on first access. Executing it copies the request's dates, device
				// type and measurement point name into the filtering popup as a filter on
				// measurement point name.
				return _showHeatDivisirReadsCommandInternal
				       ?? (_showHeatDivisirReadsCommandInternal = new RelayCommand<ShowReadsRequest>(request =>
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

		#region ViewModel

		/// <summary>
		/// Returns null whenever the DataContext is not a HeatdivisorReadsViewModel, which is why
		/// callers check it first.
		/// </summary>
		private HeatdivisorReadsViewModel ViewModel
		{
			get { return DataContext as HeatdivisorReadsViewModel; }
			set { DataContext = value; }
		}

		#endregion

		public DataGridControl DataGridControl
		{
			get { return DataGrid; }
		}

		public HeatdivisorReadsControl()
		{
			// Must run first: GenerateHelperDictionary reads the named menu items and
			// LoadColumnSettings works on DataGrid, both created here.
			InitializeComponent();

			GenerateHelperDictionary();

			ViewModel = new HeatdivisorReadsViewModel(this);
			// Depends on _columnMenuItems, which GenerateHelperDictionary filled two steps
			// earlier.
			LoadColumnSettings();

			// OnLoaded detaches itself after its first run, while OnRefreshPanelLoad stays
			// attached and runs on every Loaded event.
			Loaded += OnLoaded;
			Loaded += OnRefreshPanelLoad;
		}

		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			// Detaching first means the column notifications below are hooked once, not again each
			// time the panel is loaded.
			Loaded -= OnLoaded;

			ShowHeatDivisirReadsCommand = ShowHeatDivisirReadsCommandInternal;

			// Recreates the view model if the DataContext was cleared or replaced after
			// construction.
			if (ViewModel == null)
			{
				ViewModel = new HeatdivisorReadsViewModel(this);
			}

			// For each column, a VisiblePosition change saves the layout and a SortDirection
			// change reports the field, sort path and direction to the view model.
			DataGrid.Columns.ToList()
				.ForEach(col =>
				{
					var descriptor = DependencyPropertyDescriptor.FromProperty(ColumnBase.VisiblePositionProperty, typeof(ColumnBase));
					if (descriptor != null)
					{
						descriptor.AddValueChanged(col, OnColumnPositionChanged);
					}

					var sortDirectionDescriptor = DependencyPropertyDescriptor.FromProperty(ColumnBase.SortDirectionProperty, typeof(ColumnBase));
					if (sortDirectionDescriptor != null)
					{
						sortDirectionDescriptor.AddValueChanged(col, (a, b) =>
						{
							// ViewModel is read when the sort changes, not when the handler is
							// attached, so a view model recreated later still receives the
							// notification.
							ViewModel.SortingStateChanged(col.FieldName, col.GetSortPath(), col.SortDirection);
						});
					}
				});
		}

		#region DataGrid

		private void OnDataGridSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
		{
			if (ViewModel != null)
			{
				IList selectedItems = ((DataGridControl)sender).SelectedItems;
				List<IViewRead> selectedModels = null;
				// An empty selection gives the view model null rather than an empty list.
				// Otherwise every selected item is cast to IViewRead.
				if (selectedItems.Count > 0)
				{
					selectedModels = new List<IViewRead>();
					new List<object>(selectedItems.Cast<object>()).ForEach(elem => selectedModels.Add((IViewRead)elem));
				}
				ViewModel.SelectedItems = selectedModels;
			}
		}

		private void ColumnVisibilityChangeClick(object sender, RoutedEventArgs e)
		{
			var item = sender as MenuItem;
			if (item != null)
			{
				// The menu item's Tag holds the column's field name, which is used as the key into
				// DataGrid.Columns.
				var column = DataGrid.Columns[item.Tag.ToString()];
				if (column != null)
				{
					column.Visible = item.IsChecked;
				}

				// Runs even when no column matched the tag.
				SaveColumnSettings();
			}
		}

		private void SaveColumnSettings()
		{
			if (!_disableSaving)
			{
				// Skipped while _disableSaving is set by LoadColumnSettings or
				// ResetColumnSettingsClick.
				ColumnSettingHelper.SaveColumnSettings(DataGrid, PanelType.HeatdivisorsPanel);
			}
		}

		private void LoadColumnSettings()
		{
			// Saving stays off during the reset and load, so the layout being restored is not
			// saved back part-way through.
			_disableSaving = true;
			ResetColumns();
			ColumnSettingHelper.LoadColumnSettings(DataGrid, PanelType.HeatdivisorsPanel, _columnMenuItems);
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
				{AverageCurrentTemperatureMenuItem.Name, AverageCurrentTemperatureMenuItem},
				{AccountingPeriodStartDateMenuItem.Name, AccountingPeriodStartDateMenuItem},
				{DeviceTypeNameMenuItem.Name, DeviceTypeNameMenuItem},
				{RadioNumberMenuItem.Name, RadioNumberMenuItem},
				{AlarmsMenuItem.Name, AlarmsMenuItem},
				{MeasuredDateMenuItem.Name, MeasuredDateMenuItem},
				{ReadTypeNameMenuItem.Name, ReadTypeNameMenuItem},
				{IndicationMenuItem.Name, IndicationMenuItem},
				{AccountingPeriodTypeNameMenuItem.Name, AccountingPeriodTypeNameMenuItem},
				{PreviousAccountingPeriodIndicationMenuItem.Name, PreviousAccountingPeriodIndicationMenuItem},
				{PreviousAccountingPeriodAverageTemperatureMenuItem.Name, PreviousAccountingPeriodAverageTemperatureMenuItem},
				{SealRemovalDateTimeMenuItem.Name, SealRemovalDateTimeMenuItem}
			};

		}

		private void ResetColumns()
		{
			ColumnSettingHelper.ResetColumns(DataGrid, _columnMenuItems);
		}

		private void ResetColumnSettingsClick(object sender, RoutedEventArgs e)
		{
			// Saving is switched off for the reset and switched back on before the explicit save,
			// so the default layout is written once as the new stored state.
			_disableSaving = true;
			ResetColumns();
			_disableSaving = false;

			SaveColumnSettings();
		}

		#endregion

		private void OnColumnPositionChanged(object sender, EventArgs e)
		{
			SaveColumnSettings();
		}

		#region IReadPanel

		public void RefreshPanelOnNextLoad(bool reloadPanel)
		{
			// Acts only after the view model has loaded data at least once, and only when
			// reloadPanel is true. A false value leaves any pending flag as it is.
			if (ViewModel != null && ViewModel.WasEverDataLoaded)
			{
				if (reloadPanel)
				{
					// If the panel is visible, it refreshes at once through the same handler. If
					// it is hidden, the flag waits for the next Loaded event.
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

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void OnRefreshPanelLoad(object sender, RoutedEventArgs e)
		{
			// Returns at once unless a refresh is pending: the constructor hooks this handler to
			// every Loaded event, so each showing of the panel reaches here, but only the flag set
			// by RefreshPanelOnNextLoad lets the reads be fetched again.
			if (!_refreshPanelOnLoad)
			{
				return;
			}

			// The flag is cleared before dispatching, so a further Loaded event before the queued
			// call runs does not queue a second fetch.
			_refreshPanelOnLoad = false;
			// BeginInvoke queues the fetch on the dispatcher instead of running it inside the
			// Loaded handler. The filter parameters are read when the queued call runs.
			Dispatcher.BeginInvoke((Action)(() =>
			{
				ViewModel.ShowReads.Execute(FilteringPanel.FilteringPopup.GetShowReadsCommandParameters());
			}));
		}

		#endregion

		private void ReadsControl_OnKeyDown(object sender, KeyEventArgs e)
		{
			// The Delete key triggers the delete command only while its CanExecute returns true.
			// Other keys are ignored.
			if (e.Key==Key.Delete && ViewModel.DeleteReadCommand.CanExecute(null))
			{
				ViewModel.DeleteReadCommand.Execute(null);
			}
		}
	}
}
