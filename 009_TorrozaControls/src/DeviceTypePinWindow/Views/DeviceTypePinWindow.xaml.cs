/*
 * Hosts the PIN list: it creates the list view model from the given Model and answers that view
 * model's add and edit events by opening PinEditionWindow modally. Only when that dialog closes
 * with a true result are its device type and PIN written back through the view model and the list
 * refreshed.
 */
namespace Torroza.Controls.DeviceTypePinWindow.Views
{
	using System.Collections.Generic;
	using System.Windows;
	using Torroza.Assets.Languages;
	using Torroza.Controls.DeviceTypePinWindow.ViewModels;
	using Torroza.Database.Local;

	/// <summary>
	/// Interaction logic for DeviceTypePinWindow.xaml
	/// </summary>
	public partial class DeviceTypePinWindow : Window
	{
		public DeviceTypePinsViewModel ViewModel
		{
			get { return (DeviceTypePinsViewModel)DataContext; }
			set { DataContext = value; }
		}

		public DeviceTypePinWindow(Model currentModelsSet)
		{
			InitializeComponent();
			Owner = Application.Current.MainWindow;
			Title = LanguageManager.String("DeviceTypePins"); ;
			this.ViewModel = new DeviceTypePinsViewModel(currentModelsSet);
			this.ViewModel.AddCommandExecuted += this.ViewModel_AddCommandExecuted;
			this.ViewModel.EditCommandExecuted += this.ViewModel_EditCommandExecuted;
		}

		private void ViewModel_EditCommandExecuted(PinDeviceType selected, List<PinDeviceType> addedPins)
		{
			// The initializer runs after the PinEditionWindow constructor, so this Owner replaces
			// the main window set there and the dialog is centred on this window.
			var window = new PinEditionWindow(selected, addedPins)
			{
				Owner = this,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};
			window.Closed += (s, e) =>
				{
					if (window.DialogResult == true)
					{
						// The old DeviceType_Id identifies the entry to change, because the dialog
						// may have switched it to another type.
						this.ViewModel.UpdatePinCode(selected.DeviceType_Id, window.DeviceTypeId, window.PinCode);
						this.ViewModel.RefreshCollection();
					}
				};
			window.ShowDialog();
		}

		private void ViewModel_AddCommandExecuted(List<PinDeviceType> addedPins)
		{
			// A null selection puts the dialog in add mode, so it prefills nothing.
			var window = new PinEditionWindow(null, addedPins)
			{
				Owner = this,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};
			window.Closed += (s, e) =>
			{
				if (window.DialogResult == true)
				{
					this.ViewModel.AddPinCode(window.DeviceTypeId, window.PinCode);
					this.ViewModel.RefreshCollection();
				}
			};
			window.ShowDialog();
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}
	}
}
