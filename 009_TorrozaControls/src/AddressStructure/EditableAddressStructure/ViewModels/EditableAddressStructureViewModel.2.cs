/*
 * View model for an editable tree of address nodes and measurement points, built on
 * AddressStructureViewModelBase, which supplies Selected, AllNodes, AllNodesDictionary, RootNodes
 * and Database. Each user action is a lazily created RelayCommand whose CanExecute depends on the
 * type of the Selected node, and RaiseAllCanExecuteChanged re-evaluates them. Add and edit actions
 * open a modal window on a copy of the entity and persist it only when the dialog returns true.
 * The tree is then patched in place, or, after deletes, fully reloaded with the expanded nodes
 * restored. Saves, deletes and main-meter assignments run on BackgroundWorker instances, with
 * BusyAgregator switched on before the work and off in the completed handler. Listeners learn of
 * changes through the reading, remove and modify events.
 */
namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.Entity;
	using System.Linq;
	using System.Windows;
	using AT.Models.Devices;
	using Torroza.Assets.Languages;
	using Torroza.Assets.Logs;
	using Torroza.Database.Local;
	using Torroza.Models.Routes;
	using Torroza.Controls.AddressStructure.AddressStructureBase.Models;
	using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
	using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
	using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
	using Torroza.Controls.AddressStructure.CheckableAddressStructure;
	using Torroza.Controls.AddressStructure.EditableAddressStructure.Views;
	using GalaSoft.MvvmLight.Command;
	using System.Reflection;
	using Torroza.Controls.Reports.WaterBilance;
	using System.Threading;

	/// <summary>
	/// Editable address structure view model.
	/// </summary>
	public sealed class EditableAddressStructureViewModel : AddressStructureViewModelBase
	{
		/// <summary>
		/// Holds show measurement readings command
		/// </summary>
		private RelayCommand _showMeasurementReadingsCommand;

		/// <summary>
		/// Holds show diagnositic readings command
		/// </summary>
		private RelayCommand _showDiagnositicReadingsCommand;

		/// <summary>
		/// Holds show alarm readings command
		/// </summary>
		private RelayCommand _showAlarmReadingsCommand;

		/// <summary>
		/// Holds add group command
		/// </summary>
		private RelayCommand _addGroupCommand;

		/// <summary>
		/// Holds add nuilding command
		/// </summary>
		private RelayCommand _addBuildingCommand;

		/// <summary>
		/// Holds add local command
		/// </summary>
		private RelayCommand _addLocalCommand;

		/// <summary>
		/// Holds add staircase command
		/// </summary>
		private RelayCommand _addStaircaseCommand;

		/// <summary>
		/// Holds add point command
		/// </summary>
		private RelayCommand _addMeasurementPointCommand;

		/// <summary>
		/// Holds show child meters command
		/// </summary>
		private RelayCommand _showChildMetersCommand;

		/// <summary>
		/// Holds last added measured value
		/// </summary>
		private MeasuredValue? _savedMeasuredValue;

		/// <summary>
		/// Holds last added location type
		/// </summary>
		private LocationTypes? _savedLocation;

		/// <summary>
		/// Holds last added device type
		/// </summary>
		private Types? _savedDeviceType;

		/// <summary>
		/// Holds last added device model;
		/// </summary>
		private Enum _savedDeviceModel;

		/// <summary>
		/// Holds edit command
		/// </summary>
		private RelayCommand<object> _editCommand;

		/// <summary>
		/// Holds device exchange command
		/// </summary>
		private RelayCommand _deviceExchangeCommand;

		/// <summary>
		/// Holds measurement point balance command
		/// </summary>
		private RelayCommand _measurementPointBalanceCommand;

		/// <summary>
		/// Holds delete item command
		/// </summary>
		private RelayCommand _deleteCommand;

		/// <summary>
		/// Holds background worker to prevent UI locking
		/// </summary>
		private BackgroundWorker _backgroundWorker;

		/// <summary>
		/// Address nodes removed by the last delete worker, kept so the completed handler can raise
		/// AddressNodesRemove with them; it is reset to null once that handler has run.
		/// </summary>
		private IAddressNode[] _wasDeleteaddressNode;

		/// <summary>
		/// Occurs when show measurement reading pressed
		/// </summary>
		public event ShowReadingHandler ShowMeasurementReading;

		/// <summary>
		/// Occurs when show diagnostic reading pressed
		/// </summary>
		public event ShowReadingHandler ShowDiagnositicReading;

		/// <summary>
		/// Occurs when show alarm reading pressed
		/// </summary>
		public event ShowReadingHandler ShowAlarmReading;

		/// <summary>
		/// Occurs when address node deleted
		/// </summary>
		public event AddressNodesModifyHandler AddressNodesRemove;

		/// <summary>
		/// Occurs when address node modified
		/// </summary>
		public event AddressNodesModifyHandler AddressNodesModify;

		/// <summary>
		/// Initializes a new instance of the EditableAddressStructureViewModel class.
		/// </summary>
		public EditableAddressStructureViewModel() : this(false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the EditableAddressStructureViewModel class.
		/// </summary>
		public EditableAddressStructureViewModel(bool? externalReloadCollectionHandled) : base(externalReloadCollectionHandled)
		{
		}

		/// <summary>
		/// Gets the show measurement readings command
		/// </summary>
		public RelayCommand ShowMeasurementReadingsCommand
		{
			// Each command getter creates its RelayCommand on first access and then reuses it;
			// Dispose nulls the backing fields, so a later access builds a fresh command.
			get
			{
				return _showMeasurementReadingsCommand ?? (_showMeasurementReadingsCommand = new RelayCommand(OnShowMeasurementReadings));
			}
		}

		/// <summary>
		/// Gets the show diagnositc readings command
		/// </summary>
		public RelayCommand ShowDiagnositicReadingsCommand
		{
			get
			{
				return _showDiagnositicReadingsCommand ?? (_showDiagnositicReadingsCommand = new RelayCommand(OnShowDiagnositicReadings));
			}
		}

		/// <summary>
		/// Gets the show alarm readings command
		/// </summary>
		public RelayCommand ShowAlarmReadingsCommand
		{
			get
			{
				return _showAlarmReadingsCommand ?? (_showAlarmReadingsCommand = new RelayCommand(OnShowAlarmReadings));
			}
		}

		/// <summary>
		/// Gets the add group command
		/// </summary>
		public RelayCommand AddGroupCommand
		{
			get
			{
				// Groups can be added only when nothing is selected, which is why AddAddressNode
				// treats a group with no selection as a new root.
				return _addGroupCommand ?? (_addGroupCommand = new RelayCommand(OnAddGroup, CanAddGroup));
			}
		}

		/// <summary>
		/// Gets the add building command
		/// </summary>
		public RelayCommand AddBuildingCommand
		{
			get
			{
				return _addBuildingCommand ?? (_addBuildingCommand = new RelayCommand(OnAddBuilding, CanAddBuilding));
			}
		}

		/// <summary>
		/// Gets the add local command
		/// </summary>
		public RelayCommand AddLocalCommand
		{
			get
			{
				return _addLocalCommand ?? (_addLocalCommand = new RelayCommand(OnAddLocal, CanAddLocal));
			}
		}

		/// <summary>
		/// Gets the add staircase command
		/// </summary>
		public RelayCommand AddStaircaseCommand
		{
			get
			{
				return _addStaircaseCommand ?? (_addStaircaseCommand = new RelayCommand(OnAddStaircase, CanAddStaircase));
			}
		}

		/// <summary>
		/// Adds address node of the given type to the selected node
		/// </summary>
		/// <param name="addressNodeType">Type of the node to add</param>
		private void AddAddressNode(AddressNodeTypes addressNodeType)
		{
			// The selection is captured before the dialog opens, so the new node attaches to
			// whatever was selected when the command ran.
			var selectedAddressNodeViewModel = Selected as AddressNodeViewModel;
			var addressNodeNew = new AddressNodeNew { Type = addressNodeType };

			// The name validator compares against the siblings of the selected node, or against
			// the root nodes when nothing is selected, so a duplicate name and type at the same
			// level is rejected inside the dialog.
			var window = new AddressNodeEditWindow(addressNodeNew, e => ValidateEditAddresNodeName(e, selectedAddressNodeViewModel != null ? selectedAddressNodeViewModel.Node : null), true);
			window.ShowDialog();
			if (window.DialogResult != null && window.DialogResult.Value)
			{
				try
				{
					if (selectedAddressNodeViewModel != null && selectedAddressNodeViewModel.Node != null)
					{
						// The parent is set only after the dialog, just before SaveAsNew, so the
						// edit window works on a parentless node.
						addressNodeNew.Parent = selectedAddressNodeViewModel.Node;
					}

					// The view model is built from the entity returned by SaveAsNew, and it is
					// registered in both AllNodes and AllNodesDictionary so later lookups by key
					// find it.
					var addressNode = addressNodeNew.SaveAsNew(Database);
					var addressNodeViewModel = new AddressNodeViewModel(this, addressNode);
					AllNodes.Add(addressNodeViewModel);
					AllNodesDictionary.Add(addressNodeViewModel.Key, addressNodeViewModel);
					// A node with a parent goes under that parent in the tree and the parent is
					// expanded to show it. Without a parent, only a group is added to RootNodes;
					// the CanExecute checks require a selected address node for the other types,
					// so that branch is normally reached only by groups.
					if (selectedAddressNodeViewModel != null)
					{
						selectedAddressNodeViewModel.Childrens.Add(addressNodeViewModel);
						addressNodeViewModel.Parent = selectedAddressNodeViewModel;
						selectedAddressNodeViewModel.IsExpanded = true;
					}
					else if (addressNodeType == AddressNodeTypes.Group)
					{
						RootNodes.Add(addressNodeViewModel);
					}

					// The old selection is cleared first so that exactly one node ends up
					// selected: the one just created.
					if (Selected != null)
					{
						Selected.IsSelected = false;
					}

					addressNodeViewModel.IsSelected = true;
				}
				catch (Exception exception)
				{
					// A failed save is logged and reported, and the tree is left unchanged because
					// the error is thrown before the tree is touched.
					Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodBase.GetCurrentMethod().Name), exception);
					MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("AddressPointCreateError", false), MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		/// <summary>
		/// Does validation for edit address node name
		/// </summary>
		/// <param name="addressNode">Node to validate</param>
		/// <param name="parent">Parent of the node</param>
		/// <returns>validation result</returns>
		public bool ValidateEditAddresNodeName(IAddressNode addressNode, IAddressNode parent)
		{
			// The node to validate is required; a null parent instead means the root level.
			if (addressNode == null)
			{
				throw new ArgumentNullException("addressNode");
			}

			// Root siblings come from the view models in RootNodes, while child siblings come from
			// the parent entity's Childrens, and only those that are AddressNode are compared.
			var addressNodes = parent == null ? RootNodes.OfType<AddressNodeViewModel>().Select(s => s.Node).ToArray() : parent.Childrens.OfType<AddressNode>().ToArray();
			// True when no sibling has both the same name and the same type. For example, a
			// sibling Building "A" rejects a new Building "A" but accepts a Staircase "A".
			return !addressNodes.Any(e => e != null && e.Name == addressNode.Name && e.Type == addressNode.Type); // doesn't exist
		}

		/// <summary>
		/// Gets the add measurement point command
		/// </summary>
		public RelayCommand AddMeasurementPointCommand
		{
			get
			{
				return _addMeasurementPointCommand ?? (_addMeasurementPointCommand = new RelayCommand(OnAddMeasurementPoint, CanAddMeasurementPoint));
			}
		}

		/// <summary>
		/// Gets the show child meter command
		/// </summary>
		public RelayCommand ShowChildMetersCommand
		{
			get
			{
				return _showChildMetersCommand ?? (_showChildMetersCommand = new RelayCommand(ShowChildMetersCommandExec, CanShowChildMeters));
			}
		}

		/// <summary>
		/// Executor for command
		/// </summary>
		private void ShowChildMetersCommandExec()
		{
			// Works only for a selected measurement point; the CanExecute check further limits it
			// to water meters.
			var selectedMP = Selected as MeasurementPointNodeViewModel;
			if (selectedMP == null)
			{
				return;
			}

			// The selected point's chain of main points is collected so none of them can be
			// offered as its child, which would make a point its own ancestor.
			var mainMeasurePoints = GetMainMeasurementPoints(selectedMP.Node);

			// A candidate must not be the selected point itself and must measure the same medium,
			// with Cold and Hot treated as one group. It must also be either unassigned or already
			// assigned to the selected point, and must not lie in the selected point's main chain.
			// Example: a Hot meter may list Cold meters, but a Cold meter already under another
			// main point is left out.
			var checkable = AllNodes.OfType<MeasurementPointNodeViewModel>().Where(e =>
				e != selectedMP &&
					((new[] { MeasuredValue.Cold, MeasuredValue.Hot }.Contains(selectedMP.Node.MeasuredValue) && new[] { MeasuredValue.Cold, MeasuredValue.Hot }.Contains(e.Node.MeasuredValue)) || e.Node.MeasuredValue == selectedMP.Node.MeasuredValue) &&
					(e.Node.MainMeasurementPoint == null || e.Node.MainMeasurementPoint == selectedMP.Node) &&
					!mainMeasurePoints.Contains(e.Node)
				).Select(s => s.Node).ToArray();

			// The points whose main point is currently the selected one start checked in the
			// picker.
			var initialChecked = GetSubMeasurementPoint(selectedMP);

			// All address nodes are passed to the picker along with the candidates and the initial
			// selection.
			var addressNodes = AllNodes.OfType<AddressNodeViewModel>().Select(s => s.Node).ToArray();
			// With no candidates the picker is not opened; a warning is shown instead.
			if (!checkable.Any())
			{
				MessageBox.Show(LanguageManager.String("NoMeasurementPoints"), LanguageManager.String("Warning"));
				return;
			}

			var mPointsPicker = new MeasurePointsPickerWindow(checkable, initialChecked, addressNodes)
			{
				Title = String.Format("{0}: {1} {2}", LanguageManager.String("SubMesurementPointsMeter"), LanguageManager.String(selectedMP.Node.Type.ToString()), selectedMP.Node.RadioNumber)
			};

			var res = mPointsPicker.ShowDialog();
			// Busy is raised after the modal picker closes, and both branches below clear it in
			// their completed handler.
			BusyAgregator.IsBusyChanged(this, true);
			if (res.HasValue && res.Value)
			{
				// A null result from the picker is treated as an empty selection, so confirming
				// with nothing checked detaches every current child.
				var checkableMeasurementPoints = mPointsPicker.GetCheckedMeasurePoints() ?? new IMeasurementPoint[0];

				var bw = new BackgroundWorker();
				bw.DoWork += assignMainMeasurementPoint_DoWork;
				bw.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
				{
					// After the worker finishes, the selected node's displayed properties are
					// reloaded from its entity, and the picker is disposed only at this point.
					selectedMP.RefreshProperties(selectedMP.Entity);
					mPointsPicker.Dispose();
					bw.Dispose();
					BusyAgregator.IsBusyChanged(this, false);
				};
				bw.RunWorkerAsync(checkableMeasurementPoints);
			}
			else
			{
				var bw = new BackgroundWorker();
				// On cancel the busy state is held for about 700 ms on a worker before the picker
				// is disposed and busy is cleared.
				bw.DoWork += delegate { Thread.Sleep(700); };
				bw.RunWorkerCompleted += delegate
				{
					mPointsPicker.Dispose();
					bw.Dispose();
					BusyAgregator.IsBusyChanged(this, false);
				};
				bw.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Assigns main measurement point
		/// </summary>
		private void assignMainMeasurementPoint_DoWork(object sender, DoWorkEventArgs e)
		{
			// The argument is the array of checked points passed to RunWorkerAsync; the target
			// main point is the current Selected node.
			var checkableMeasurementPoints = e.Argument as IMeasurementPoint[];

			var selectedMeasurementPointNodeViewModel = Selected as MeasurementPointNodeViewModel;

			if (selectedMeasurementPointNodeViewModel == null || checkableMeasurementPoints == null)
			{
				return;
			}

			// Only the checked points not yet pointing at the selected node are changed in memory,
			// so those already assigned are left alone.
			foreach (var item in checkableMeasurementPoints
				.Where(item => item.MainMeasurementPoint != selectedMeasurementPointNodeViewModel.Node))
			{
				// для обновления свойств мастерских точек на view.
				item.MainMeasurementPoint = selectedMeasurementPointNodeViewModel.Node;
			}

			// The new assignment is persisted for the whole checked set at once.
			Database.AssignMainMeasurementPoint(
				checkableMeasurementPoints,
				selectedMeasurementPointNodeViewModel.Node);

			// to remove items that are uncheced
			// get children that where checked - unchecked

			var toRemoveMeasurePoints = GetSubMeasurementPoint(selectedMeasurementPointNodeViewModel)
				.Where(e => !checkableMeasurementPoints.Contains(e)).ToArray();

			// The sub-points are collected after the assignment above, so the newly checked ones
			// are included, but the Contains filter leaves only the previously assigned points
			// that were unchecked; those are detached here.
			foreach (var item in toRemoveMeasurePoints)
			{
				item.MainMeasurementPoint = null;
			}

			// A single SaveChanges persists the detachments.
			Database.SaveChanges();
		}

		/// <summary>
		/// Returns the nodes of every measurement point, other than the given one, whose
		/// MainMeasurementPoint is the given point's node, so these are its direct children only,
		/// with no deeper levels.
		/// </summary>
		private IMeasurementPoint[] GetSubMeasurementPoint(MeasurementPointNodeViewModel measurementPointNodeViewModel)
		{
			var initialChecked = AllNodes.OfType<MeasurementPointNodeViewModel>()
				.Where(e => e != measurementPointNodeViewModel &&
					e.Node.MainMeasurementPoint != null &&
					e.Node.MainMeasurementPoint == measurementPointNodeViewModel.Node)
				.Select(s => s.Node).ToArray();
			return initialChecked;
		}

		/// <summary>
		/// Walks up the MainMeasurementPoint links recursively. For A whose main is B, whose main
		/// is C, the result is [B, C], nearest first; a point with no main point gives an empty
		/// array.
		/// </summary>
		private IMeasurementPoint[] GetMainMeasurementPoints(IMeasurementPoint mp)
		{
			if (mp == null || mp.MainMeasurementPoint == null)
			{
				return new IMeasurementPoint[0];
			}
			var result = new List<IMeasurementPoint>()
			{
				mp.MainMeasurementPoint
			};

			result.AddRange(GetMainMeasurementPoints(mp.MainMeasurementPoint));
			return result.ToArray();
		}

		/// <summary>
		/// Does validate can show child meters
		/// </summary>
		/// <returns>can or not</returns>
		private bool CanShowChildMeters()
		{
			// Child meters apply only to a selected measurement point flagged as a water meter.
			return Selected is MeasurementPointNodeViewModel && (Selected as MeasurementPointNodeViewModel).IsWatermeter;
		}

		/// <summary>
		/// Used as the duplicate check in the add and exchange windows: a device type and radio
		/// number pair is valid only if no loaded measurement point already has both.
		/// </summary>
		private bool ValidateDeviceIsNotExist(Types type, uint radioNumber)
		{
			return !AllNodes.OfType<MeasurementPointNodeViewModel>().Any(a =>
			{
				return a.Node != null && a.Node.Type == type && a.Node.RadioNumber == radioNumber; // exist
			});
		}

		/// <summary>
		/// Adds measurement point to selected temporary address node
		/// </summary>
		private void OnAddMeasurementPoint()
		{
			// The new point is prefilled with the medium, location, device type and model of the
			// last point added in this view model.
			var measurementPointNodeNew = new MeasurementPointNew();
			if (_savedMeasuredValue.HasValue)
			{
				measurementPointNodeNew.MeasuredValue = _savedMeasuredValue.Value;
			}

			if (_savedLocation.HasValue)
			{
				measurementPointNodeNew.Location = _savedLocation.Value;
			}

			// The model is restored only together with a saved device type, since a model value
			// has meaning only for its type.
			if (_savedDeviceType.HasValue)
			{
				measurementPointNodeNew.Type = _savedDeviceType.Value;
				measurementPointNodeNew.Model = _savedDeviceModel;
			}

			var window = new MeasurementPointEditWindow(measurementPointNodeNew, ValidateDeviceIsNotExist, true);
			window.ShowDialog();
			if (window.DialogResult != null && window.DialogResult.Value)
			{
				try
				{
					// The selection is read after the dialog closes, and the new point is attached
					// to it only if it is an address node with an entity.
					var selectedAddressNodeViewModel = Selected as AddressNodeViewModel;
					if (selectedAddressNodeViewModel != null && selectedAddressNodeViewModel.Node != null)
					{
						measurementPointNodeNew.AddressNode = selectedAddressNodeViewModel.Node;
					}

					// Without a database the unsaved object is used as the point, so the tree can
					// still show it.
					var measurementPoint = Database == null ? measurementPointNodeNew : measurementPointNodeNew.SaveAsNew(Database);
					// The tree is updated only when there is an address node to hang the point
					// under.
					if (selectedAddressNodeViewModel != null && selectedAddressNodeViewModel.Node != null)
					{
						// update all nodes and childs and dictionary
						var measurementPointNodeViewModel = new MeasurementPointNodeViewModel(this, measurementPoint);
						AllNodes.Add(measurementPointNodeViewModel);
						AllNodesDictionary.Add(measurementPointNodeViewModel.Key, measurementPointNodeViewModel);
						selectedAddressNodeViewModel.Childrens.Add(measurementPointNodeViewModel);
						measurementPointNodeViewModel.Parent = selectedAddressNodeViewModel;
						selectedAddressNodeViewModel.IsExpanded = true;

						if (Selected != null)
						{
							Selected.IsSelected = false;
						}

						measurementPointNodeViewModel.IsSelected = true;

						// The remembered defaults are updated only after the point has been added
						// to the tree, so a failed add keeps the previous defaults.
						_savedMeasuredValue = measurementPoint.MeasuredValue;
						_savedLocation = measurementPoint.Location;
						_savedDeviceType = measurementPoint.Type;
						_savedDeviceModel = measurementPoint.Model;
					}
				}
				catch (Exception exception)
				{
					// On any failure, the new point is removed from the database before the error
					// is logged and shown.
					Database.RemoveMeasurementPoint(measurementPointNodeNew, true);
					Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodBase.GetCurrentMethod().Name), exception);
					MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("AddressPointAddError", false), MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		/// <summary>
		/// Does validate can add a measurement point 
		/// </summary>
		/// <returns>can or not</returns>
		private bool CanAddMeasurementPoint()
		{
			// Measurement points hang only under address nodes.
			return Selected is AddressNodeViewModel;
		}

		private void OnAddGroup()
		{
			AddAddressNode(AddressNodeTypes.Group);
		}

		private bool CanAddGroup()
		{
			return Selected == null;
		}

		private void OnAddBuilding()
		{
			AddAddressNode(AddressNodeTypes.Building);
		}

		private bool CanAddBuilding()
		{
			// Building, local and staircase nodes all require a selected address node as parent.
			return Selected is AddressNodeViewModel;
		}

		private void OnAddLocal()
		{
			AddAddressNode(AddressNodeTypes.Local);
		}

		private bool CanAddLocal()
		{
			return Selected is AddressNodeViewModel;
		}

		private void OnAddStaircase()
		{
			AddAddressNode(AddressNodeTypes.Staircase);
		}

		private bool CanAddStaircase()
		{
			return Selected is AddressNodeViewModel;
		}

		/// <summary>
		/// Gets the edit command
		/// </summary>
		public RelayCommand<object> EditCommand
		{
			get
			{
				// The command parameter lets a caller restrict editing to measurement points; with
				// no parameter, edit follows the type of the Selected node.
				return _editCommand ?? (_editCommand = new RelayCommand<object>(OnEdit, CanEdit));
			}
		}

		/// <summary>
		/// Executes edit command
		/// </summary>
		/// <param name="parameter">command parameter</param>
		private void OnEdit(object parameter)
		{
			if (parameter != null)
			{
				// With a parameter, the selected measurement point is edited only when the
				// parameter is a MeasurementPoint; other parameters do nothing.
				if ((parameter is MeasurementPoint) && Selected is MeasurementPointNodeViewModel)
				{
					OnEditMeasurementPoint(Selected as MeasurementPointNodeViewModel);
				}
			}
			else
			{
				// Without a parameter, a measurement point and an address node each open their own
				// edit window.
				if (Selected is MeasurementPointNodeViewModel)
				{
					OnEditMeasurementPoint(Selected as MeasurementPointNodeViewModel);
				}
				else if (Selected is AddressNodeViewModel)
				{
					OnEditAddressNode(Selected as AddressNodeViewModel);
				}
			}
		}

		/// <summary>
		/// Does validate if can edit address node or measurement point
		/// </summary>
		/// <param name="parameter">command parameter</param>
		/// <returns>can or not</returns>
		private bool CanEdit(object parameter)
		{
			return Selected != null;
		}

		/// <summary>
		/// Gets the device exchange command object
		/// </summary>
		public RelayCommand DeviceExchangeCommand
		{
			get
			{
				return _deviceExchangeCommand ?? (_deviceExchangeCommand = new RelayCommand(OnDeviceExchange, CanDeviceExchange));
			}
		}

		/// <summary>
		/// Executes device exchange command
		/// </summary>
		private void OnDeviceExchange()
		{
			if (Selected is MeasurementPointNodeViewModel)
			{
				var selectedMeasurementPointNodeViewModel = Selected as MeasurementPointNodeViewModel;
				// The exchange window edits a copy of the selected point, so the tree entity
				// changes only when SaveDeviceExchange runs.
				var measurementPointNodeNew = new MeasurementPointNew(selectedMeasurementPointNodeViewModel.Node);

				// The same type and radio number uniqueness check as for new points is applied to
				// the exchanged device.
				var deviceExchangeWindow = new DeviceExchangeWindow(measurementPointNodeNew, ValidateDeviceIsNotExist);
				bool? result = deviceExchangeWindow.ShowDialog();

				if (result == true)
				{
					try
					{
						if (Database != null)
						{
							// The node is refreshed from the entity that SaveDeviceExchange
							// returns; without a database the confirmed dialog has no effect.
							selectedMeasurementPointNodeViewModel.RefreshProperties(measurementPointNodeNew.SaveDeviceExchange(Database, selectedMeasurementPointNodeViewModel.Node));
						}
					}
					catch (Exception exception)
					{
						Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodBase.GetCurrentMethod().Name), exception);
						MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("DeviceExchangeError", false), MessageBoxButton.OK, MessageBoxImage.Error);
					}
				}
			}
		}

		/// <summary>
		/// Does validate can exchange device
		/// </summary>
		/// <returns>can or not</returns>
		private bool CanDeviceExchange()
		{
			return Selected is MeasurementPointNodeViewModel;
		}

		/// <summary>
		/// Gets measurement point balance command object
		/// </summary>
		public RelayCommand MeasurementPointBalanceCommand
		{
			get
			{
				// The balance report is available only for a selected water meter that is flagged
				// as a main meter.
				return _measurementPointBalanceCommand ?? (_measurementPointBalanceCommand = new RelayCommand(OnMeasurementPointBalance, () => Selected is MeasurementPointNodeViewModel && (Selected as MeasurementPointNodeViewModel).IsWatermeter && (Selected as MeasurementPointNodeViewModel).Node.MainMeter));
			}
		}

		/// <summary>
		/// Opens watermeter balance report
		/// </summary>
		private void OnMeasurementPointBalance()
		{
			var mpvm = Selected as MeasurementPointNodeViewModel;
			if (mpvm != null && mpvm.Node != null)
			{
				// The report window gets the point's entity and the current database and is shown
				// modally.
				var window = new WaterBilanceWindow(mpvm.Node, Database);
				window.ShowDialog();
			}
		}

		/// <summary>
		/// Gets the delete command
		/// </summary>
		public RelayCommand DeleteCommand
		{
			get
			{
				return _deleteCommand ?? (_deleteCommand = new RelayCommand(OnDelete, CanDelete));
			}
		}

		/// <summary>
		/// Executes delete command
		/// </summary>
		private void OnDelete()
		{
			// Builds a label such as "Building: Name" or "Measurement point: Name" for the
			// confirmation message; an unknown address node type leaves an empty prefix before the
			// name.
			string selectedNodeString = string.Empty;

			if (Selected is AddressNodeViewModel)
			{
				var addressNode = (Selected as AddressNodeViewModel).Node;
				if (addressNode != null)
				{
					selectedNodeString = (addressNode.Type == AddressNodeTypes.Building) ? LanguageManager.String("Building") :
						(addressNode.Type == AddressNodeTypes.Group) ? LanguageManager.String("Group") :
						(addressNode.Type == AddressNodeTypes.Local) ? LanguageManager.String("Local") :
						(addressNode.Type == AddressNodeTypes.Staircase) ? LanguageManager.String("Staircase") : String.Empty;
					selectedNodeString = string.Format("{0}: {1} ", selectedNodeString, addressNode.Name);
				}
			}
			else if (Selected is MeasurementPointNodeViewModel)
			{
				var measurePoint = (Selected as MeasurementPointNodeViewModel).Node;
				if (measurePoint != null)
				{
					selectedNodeString = string.Format("{0}: {1}", LanguageManager.String("MeasurementPoint"), measurePoint.Name);
				}
			}
			// The dialog defaults to Cancel, and Selected is checked again before deleting because
			// it may have changed while the dialog was open.
			var res = MessageBox.Show(Application.Current.MainWindow, string.Format("{0}: \n{1} ?", LanguageManager.String("DeleteQuestion"), selectedNodeString),
				LanguageManager.String("DeleteHeaderQuestion"), MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
			if (res == MessageBoxResult.OK && Selected != null)
			{
				DeleteSelected();
			}
		}

		/// <summary>
		/// Does validate if can delete selected node
		/// </summary>
		/// <returns>can or not</returns>
		private bool CanDelete()
		{
			return Selected != null;
		}

		/// <summary>
		/// Invokes raise can execute changes
		/// </summary>
		protected override void RaiseAllCanExecuteChanged()
		{
			// Each command listed here re-queries its CanExecute; this override is the place to
			// refresh them after the selection changes.
			AddGroupCommand.RaiseCanExecuteChanged();
			AddBuildingCommand.RaiseCanExecuteChanged();
			AddLocalCommand.RaiseCanExecuteChanged();
			AddStaircaseCommand.RaiseCanExecuteChanged();
			AddMeasurementPointCommand.RaiseCanExecuteChanged();
			ShowMeasurementReadingsCommand.RaiseCanExecuteChanged();
			ShowDiagnositicReadingsCommand.RaiseCanExecuteChanged();
			ShowAlarmReadingsCommand.RaiseCanExecuteChanged();
			EditCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();
			MeasurementPointBalanceCommand.RaiseCanExecuteChanged();
			ShowChildMetersCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// An item destructor
		/// </summary>
		~EditableAddressStructureViewModel()
		{
			// The finalizer passes false, but Dispose below does the same clearing either way.
			Dispose(false);
		}

		/// <summary>
		/// Disposes internal resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Command fields and event subscribers are dropped so this view model no longer holds
			// references to handlers or bound commands.
			_deleteCommand = null;
			_editCommand = null;
			_showMeasurementReadingsCommand = null;
			_showDiagnositicReadingsCommand = null;
			_showAlarmReadingsCommand = null;
			_addGroupCommand = null;
			_addBuildingCommand = null;
			_addLocalCommand = null;
			_addStaircaseCommand = null;
			_addMeasurementPointCommand = null;
			_measurementPointBalanceCommand = null;
			_showChildMetersCommand = null;
			AddressNodesRemove = null;
			ShowMeasurementReading = null;
			ShowDiagnositicReading = null;
			ShowAlarmReading = null;
			AddressNodesModify = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sorts children collection that for AddresStructure sorting things
		/// </summary>
		public void SortChildrenCollection()
		{
			// Calls the base OnReloadedCollection directly, because the override in this class is
			// empty, then refreshes edit and delete availability and sorts the children of every
			// node.
			base.OnReloadedCollection();
			EditCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();
			foreach (var item in AllNodes)
			{
				item.ChildrenCollection.Sort();
			}
		}

		/// <summary>
		/// Changes parent
		/// </summary>
		/// <param name="parent">New parent</param>
		/// <param name="child">Child</param>
		public void ChangeParent(TreeNodeBase parent, TreeNodeBase child)
		{
			// parent has to be NOT MeasurementPointNodeViewModel
			if (parent == null || child == null)
			{
				return;
			}

			// Only an address node can be the new parent; a drop on a measurement point is
			// ignored.
			var parentAddressNode = parent.Entity as IAddressNode;
			if (parentAddressNode == null)
			{
				return;
			}

			if (child.Entity is IAddressNode)
			{
				var childAddressNode = child.Entity as IAddressNode;
				// Relies on the order of the AddressNodeTypes values: an address node moves only
				// under a parent whose type value is lower than its own, so equal or lower-ranked
				// targets are refused.
				if (childAddressNode.Type <= parentAddressNode.Type)
				{
					return;
				}

				// A sibling with the same name and type under the target blocks the move, matching
				// the check used when adding.
				if (parent.Childrens.OfType<AddressNodeViewModel>().Any
					(s => s.Node != null && s.Node.Name == childAddressNode.Name && s.Node.Type == childAddressNode.Type)
				)
				{
					MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("MovingItemExistsAllready"),
					   LanguageManager.String("MovingError"));
					return;
				}

				if (Database != null)
				{
					// The move is persisted first, and the node is refreshed from the entity the
					// database returns.
					child.RefreshProperties(Database.MoveAddressNode(childAddressNode, parentAddressNode));
				}
			}
			else if (child.Entity is IMeasurementPoint)
			{
				var childMeasurementPoint = child.Entity as IMeasurementPoint;
				if (Database != null)
				{
					// A measurement point is moved by saving a copy with the new address node
					// through ModifyMeasurementPoint.
					var measurementPointNodeNew = new MeasurementPointNew(childMeasurementPoint)
					{
						AddressNode = parentAddressNode
					};
					child.RefreshProperties(Database.ModifyMeasurementPoint(measurementPointNodeNew));
				}
			}

			// The node is detached from its old parent, or from the root list when it was a root,
			// before being added under the new parent, so it never appears twice in the tree. This
			// tree update runs even when Database is null.
			if (child.Parent != null && child.Parent.Childrens.Contains(child))
			{
				child.Parent.Childrens.Remove(child);
			}
			else if (RootNodes.Contains(child))
			{
				RootNodes.Remove(child);
			}
			child.Parent = parent;
			parent.Childrens.Add(child);
			parent.IsExpanded = true;
		}

		/// <summary>
		/// Gets all required nodes
		/// </summary>
		/// <returns>required nodes</returns>
		protected override IEnumerable<TreeNodeBase> GetAllRequiredNodes()
		{
			// With no database or no measurement point set, the tree loads empty.
			if (Database == null || Database.MeasurementPoint == null)
			{
				return new TreeNodeBase[0];
			}

			var result = new List<TreeNodeBase>();
			// Measurement points are wrapped before address nodes, and every entity of both sets
			// is loaded.
			foreach (var item in Database.MeasurementPoint)
			{
				result.Add(new MeasurementPointNodeViewModel(this, item));
			}

			foreach (var item in Database.AddressNode)
			{
				result.Add(new AddressNodeViewModel(this, item));
			}

			return result;
		}

		/// <summary>
		/// Gets all optional nodes
		/// </summary>
		/// <returns>optional nodes</returns>
		protected override IEnumerable<TreeNodeBase> GetAllOptionalNodes()
		{
			// Nothing in this view model is optional; every node comes from the required list.
			return new TreeNodeBase[0];
		}

		/// <summary>
		/// Handles on reload collection event
		/// </summary>
		public override void OnReloadingCollection()
		{
		}

		/// <summary>
		/// Handles on reload collection event
		/// </summary>
		public override void OnReloadedCollection()
		{
		}

		/// <summary>
		/// Opens show measurement readings window
		/// </summary>
		private void OnShowMeasurementReadings()
		{
			// Each reading command forwards the selected point's entity to its event, and does
			// nothing when there is no subscriber or the selection is not a measurement point.
			if (ShowMeasurementReading != null && Selected is MeasurementPointNodeViewModel)
			{
				ShowMeasurementReading((Selected as MeasurementPointNodeViewModel).Node);
			}
		}

		/// <summary>
		/// Opens show diagnostic readings window
		/// </summary>
		private void OnShowDiagnositicReadings()
		{
			if (ShowDiagnositicReading != null && Selected is MeasurementPointNodeViewModel)
			{
				ShowDiagnositicReading((Selected as MeasurementPointNodeViewModel).Node);
			}
		}

		/// <summary>
		/// Opens show alarm readings window
		/// </summary>
		private void OnShowAlarmReadings()
		{
			if (ShowAlarmReading != null && Selected is MeasurementPointNodeViewModel)
			{
				ShowAlarmReading((Selected as MeasurementPointNodeViewModel).Node);
			}
		}

		/// <summary>
		/// Deletes selected node
		/// </summary>
		private void DeleteSelected()
		{
			BusyAgregator.IsBusyChanged(this, true);
			// The selected node and all of its descendants are deleted together, so removing an
			// address node also removes every point and node below it.
			var items = Selected.GetAllChildren().ToList();
			items.Add(Selected);
			_backgroundWorker = new BackgroundWorker();
			// The completed handler is unsubscribed in the handler itself, so each delete uses a
			// new worker.
			_backgroundWorker.RunWorkerCompleted += _backgroundWorkerDelete_RunWorkerCompleted;
			_backgroundWorker.DoWork += _backgroundWorkerDelete_DoWork;
			_backgroundWorker.RunWorkerAsync(items);
		}

		/// <summary>
		/// Edit address node
		/// </summary>
		/// <param name="addressNodeViewModel">Address node to edit</param>
		private void OnEditAddressNode(AddressNodeViewModel addressNodeViewModel)
		{
			if (addressNodeViewModel == null)
			{
				throw new ArgumentNullException("addressNodeViewModel");
			}

			// Editing works on a copy, so the tree node keeps its old values if the dialog is
			// cancelled.
			var addressNodeNew = new AddressNodeNew(addressNodeViewModel.Node);

			// The duplicate-name check is against the node's current siblings. An unchanged name is
			// not checked (the edit view model skips it), so the node never matches itself.
			var editWindow = new AddressNodeEditWindow(addressNodeNew, e => ValidateEditAddresNodeName(e, addressNodeNew.Parent), false);
			var res = editWindow.ShowDialog();

			if (res == true)
			{
				// Busy is raised only after a confirmed dialog and cleared on both paths of the
				// completed handler.
				BusyAgregator.IsBusyChanged(this, true);
				RunWorkerCompletedEventHandler handler = (sender, e) =>
					{
						// A failure in the worker sets Cancel and shows an edit error; the modify
						// event is not raised on this path.
						if (e.Cancelled)
						{
							BusyAgregator.IsBusyChanged(this, false);
							MessageBox.Show(Application.Current.MainWindow, string.Format("{0}: {1}", LanguageManager.String("EditError"), e.Error == null ? string.Empty : e.Error.Message));
							return;
						}
						else
						{
							addressNodeViewModel.RefreshProperties(addressNodeViewModel.Node);
							// The keys of the expanded nodes, plus the edited node, are collected
							// and re-expanded after the refresh.
							var expanded = IsExpandedObjects.Select(s => s.Key).ToList();
							expanded.Add(addressNodeViewModel.Key);
							AllNodesDictionary.Where(a => expanded.Contains(a.Key)).ToList().ForEach(ee => ee.Value.IsExpanded = true);
						}
						// Listeners are told about the modified node only on success.
						OnAddressNodesModify(new IAddressNode[] { addressNodeViewModel.Node });
						BusyAgregator.IsBusyChanged(this, false);
					};
				DoWorkEventHandler doWork = (sender, e) =>
				{
					try
					{
						// Only name, comment and owner are copied from the edited copy to the tree
						// entity, and that entity is then saved.
						addressNodeViewModel.Node.Name = addressNodeNew.Name;
						addressNodeViewModel.Node.Comment = addressNodeNew.Comment;
						addressNodeViewModel.Node.Owner = addressNodeNew.Owner;
						Database.ModifyAddressNode(addressNodeViewModel.Node);
					}
					catch (Exception)
					{
						// Any save error is turned into a cancellation, which the completed
						// handler reports.
						e.Cancel = true;
					}
					finally
					{
						if (_backgroundWorker != null)
						{
							_backgroundWorker.Dispose();
							_backgroundWorker = null;
						}
					}
				};
				_backgroundWorker = new BackgroundWorker();
				_backgroundWorker.RunWorkerCompleted += handler;
				_backgroundWorker.DoWork += doWork;
				_backgroundWorker.RunWorkerAsync(addressNodeNew);
			}
		}

		/// <summary>
		/// Edit measurement point
		/// </summary>
		/// <param name="measurementPointNodeViewModel">Point to edit</param>
		private void OnEditMeasurementPoint(MeasurementPointNodeViewModel measurementPointNodeViewModel)
		{
			if (measurementPointNodeViewModel == null)
			{
				throw new ArgumentNullException("measurementPointNodeViewModel");
			}

			var measurementPointNodeNew = new MeasurementPointNew(measurementPointNodeViewModel.Node);

			// No duplicate validator is given, so editing a point does not check its type and
			// radio number against the others.
			var editWindow = new MeasurementPointEditWindow(measurementPointNodeNew, null, false);
			var res = editWindow.ShowDialog();

			if (res == true)
			{
				BusyAgregator.IsBusyChanged(this, true);
				RunWorkerCompletedEventHandler handler = (sender, e) =>
					{
						if (e.Cancelled)
						{
							BusyAgregator.IsBusyChanged(this, false);
							MessageBox.Show(Application.Current.MainWindow, string.Format("{0}: {1}", LanguageManager.String("EditError"), e.Error == null ? string.Empty : e.Error.Message));
						}
						else
						{
							// On success the node is refreshed from the edited copy, which was
							// saved in the worker.
							measurementPointNodeViewModel.RefreshProperties(measurementPointNodeNew);
							BusyAgregator.IsBusyChanged(this, false);
						}
					};
				DoWorkEventHandler doWork = (sender, e) =>
				{
					try
					{
						// Saves the copy's values to the database; a thrown error becomes a
						// cancellation.
						measurementPointNodeNew.Save(Database);
					}
					catch (Exception)
					{
						e.Cancel = true;
					}
					finally
					{
						if (_backgroundWorker != null)
						{
							_backgroundWorker.Dispose();
							_backgroundWorker = null;
						}
					}
				};
				_backgroundWorker = new BackgroundWorker();
				_backgroundWorker.RunWorkerCompleted += handler;
				_backgroundWorker.DoWork += doWork;
				_backgroundWorker.RunWorkerAsync(measurementPointNodeNew);
			}
		}

		/// <summary>
		/// Background worker do background work task
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">DoWork event arguments</param>
		private void _backgroundWorkerDelete_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// The argument is the list of tree nodes built by DeleteSelected; an empty list
				// returns at once, with nothing changed.
				var nodeBases = e.Argument as IEnumerable<NodeBase>;
				if (nodeBases != null)
				{
					var items = nodeBases as NodeBase[] ?? nodeBases.ToArray();
					if (!items.Any())
					{
						return;
					}

					// Nodes are split by kind, because points and address nodes are removed
					// through separate database calls.
					var addressNodes = items.OfType<AddressNodeViewModel>().Select(s => s.Node).ToList();
					var measurementPoints = items.OfType<MeasurementPointNodeViewModel>().Select(s => s.Node).ToList();

					// The progress handler is subscribed for the duration of the removal so
					// ProgressStatus follows the database's progress reports.
					Database.Progress += Database_Progress;
					Database.ProgressObject.Reset(3);
					// The totals let the progress object measure each removal phase against its
					// item count.
					Database.ProgressObject.MeasurementPointTotal = measurementPoints.Count;
					Database.ProgressObject.AddressNodeTotal = addressNodes.Count;
					Message = LanguageManager.String("Deleting");
					// Measurement points are removed before address nodes.
					if (measurementPoints.Any())
					{
						Database.RemoveMeasurementPoints(measurementPoints);
					}

					if (addressNodes.Any())
					{
						Database.RemoveAddressNodes(addressNodes);
						// The removed address nodes are recorded only after RemoveAddressNodes
						// returns, so the remove event is raised only for nodes that were actually
						// deleted.
						_wasDeleteaddressNode = addressNodes.ToArray();
					}
					Database.Progress -= Database_Progress;
					ProgressStatus = null;
					Message = null;
				}
			}
			catch (Exception exception)
			{
				// Setting Cancel reports the failure to the completed handler as a cancellation.
				Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodBase.GetCurrentMethod().Name), exception);
				e.Cancel = true;
				e.Result = exception;
			}
		}

		private void Database_Progress(Database.Local.Model sender, Progress progress)
		{
			// Each progress report updates the shown status and keeps the busy indicator on.
			ProgressStatus = progress.ProgressStatus;
			BusyAgregator.IsBusyChanged(this, true);
		}

		/// <summary>
		/// Background worker completed event
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Background work completed event arguments</param>
		private void _backgroundWorkerDelete_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
			{
				BusyAgregator.IsBusyChanged(this, false);
				MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("DeletingError"));
			}
			else
			{
				// On success the selected node, which is the root of the deleted branch, is
				// removed from the view; on failure an error is shown and the tree is left as it
				// was until the reload below.
				RemoveNodeBase(Selected);
				BusyAgregator.IsBusyChanged(this, false);
			}
			// Listeners hear about the removed address nodes whenever some were recorded, even
			// when a later step of the worker failed.
			if (_wasDeleteaddressNode != null && _wasDeleteaddressNode.Any() && AddressNodesRemove != null)
			{
				AddressNodesRemove(_wasDeleteaddressNode);
			}
			_wasDeleteaddressNode = null;
			if (_backgroundWorker != null)
			{
				_backgroundWorker.RunWorkerCompleted -= _backgroundWorkerDelete_RunWorkerCompleted;
				_backgroundWorker.DoWork -= _backgroundWorkerDelete_DoWork;
				_backgroundWorker.Dispose();
				_backgroundWorker = null;

				Selected = null;
				// The expanded keys are captured before SetDatabase rebuilds the tree, then used
				// to re-expand the matching new nodes, so the user's expansion state survives the
				// reload.
				var expanded = IsExpandedObjects.Select(s => s.Key).ToList();
				SetDatabase(Database, false);
				AllNodesDictionary.Where(a => expanded.Contains(a.Key)).ToList().ForEach(ee => ee.Value.IsExpanded = true);
			}
		}

		/// <summary>
		/// Raises AddressNodesModify only when someone is subscribed.
		/// </summary>
		private void OnAddressNodesModify(IEnumerable<IAddressNode> addressnodes)
		{
			if (AddressNodesModify != null)
			{
				AddressNodesModify(addressnodes);
			}
		}
	}
}
