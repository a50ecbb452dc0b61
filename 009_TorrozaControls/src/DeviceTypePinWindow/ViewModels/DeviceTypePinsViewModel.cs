/*
 * Backs a window that lists PIN entries per device type from a Model instance. The list is read
 * straight from the model on each access. Delete acts on the model here, while add and edit are
 * handed to subscribers through events that carry the current list. Command enablement follows
 * Selected, so every change of selection re-queries the three commands. After any change to the
 * model, RefreshCollection must be called so bound views read the list again.
 */
namespace Torroza.Controls.DeviceTypePinWindow.ViewModels
{
	using System.Collections.Generic;
	using System.Linq;
	using GalaSoft.MvvmLight;
	using GalaSoft.MvvmLight.Command;
	using Torroza.Database.Local;

	public class DeviceTypePinsViewModel : ViewModelBase
	{
		private readonly Model _modelsSet;

		private PinDeviceType _selected;
		private RelayCommand _addCommand;
		private RelayCommand _editCommand;
		private RelayCommand _deleteCommand;

		public List<PinDeviceType> Collection
		{
			// Builds a new list from the model on every read, so a view sees changes only after a
			// Collection change notification; a null model yields null rather than an empty list.
			get { return _modelsSet == null ? null : _modelsSet.PinDeviceType.ToList(); }
		}

		public PinDeviceType Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
				// Runs before the Selected notification so Edit and Delete are enabled or disabled
				// as soon as the selection changes.
				OnSelectedChanged();
				RaisePropertyChanged("Selected");
			}
		}

		public RelayCommand AddCommand
		{
			get { return _addCommand ?? (_addCommand = new RelayCommand(OnAddCommandExecuted, CanRaiseAddCommand)); }
		}
		public RelayCommand EditCommand
		{
			get { return _editCommand ?? (_editCommand = new RelayCommand(OnEditCommandExecuted, CanRaiseEditCommand)); }
		}
		public RelayCommand DeleteCommand
		{
			get { return _deleteCommand ?? (_deleteCommand = new RelayCommand(OnDeleteCommandExecuted, CanRaiseDeleteCommand)); }
		}

		public event EmptyEventArgs AddCommandExecuted;
		public event EntityEventArgs EditCommandExecuted;

		public delegate void EmptyEventArgs(List<PinDeviceType> addedPins);
		public delegate void EntityEventArgs(PinDeviceType selected, List<PinDeviceType> addedPins);

		public DeviceTypePinsViewModel(Model currentModelsSet)
		{
			_modelsSet = currentModelsSet;
		}

		private void OnAddCommandExecuted()
		{
			if (AddCommandExecuted != null)
				AddCommandExecuted(Collection);
		}

		private bool CanRaiseAddCommand()
		{
			return true;
		}

		private bool CanRaiseEditCommand()
		{
			return Selected != null;
		}

		private void OnEditCommandExecuted()
		{
			// Edit is forwarded only with a selection; the subscriber receives the selection
			// together with a fresh snapshot of all entries.
			if (EditCommandExecuted != null && Selected != null)
				EditCommandExecuted(Selected, Collection);
		}

		private bool CanRaiseDeleteCommand()
		{
			return Selected != null;
		}

		private void OnDeleteCommandExecuted()
		{
			// Relies on CanRaiseDeleteCommand keeping the command disabled while nothing is
			// selected; the entry is removed from the model by Id and the list is then
			// re-announced.
			_modelsSet.RemovePinDeviceType(Selected.Id);
			RefreshCollection();
		}

		private void OnSelectedChanged()
		{
			AddCommand.RaiseCanExecuteChanged();
			EditCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();
		}

		public void RefreshCollection()
		{
			// Raising the notification alone is enough because the Collection getter rebuilds the
			// list from the model.
			RaisePropertyChanged("Collection");
		}

		public void AddPinCode(int deviceTypeId, byte[] pin)
		{
			// Does not refresh the list itself; callers follow with RefreshCollection, as the
			// window code does.
			_modelsSet.AddPinDeviceType(deviceTypeId, pin);
		}

		internal void UpdatePinCode(int oldDeviceTypeId, int newDeviceTypeId, byte[] newPin)
		{
			_modelsSet.UdatePinDeviceType(oldDeviceTypeId, newDeviceTypeId, newPin);
		}
	}
}
