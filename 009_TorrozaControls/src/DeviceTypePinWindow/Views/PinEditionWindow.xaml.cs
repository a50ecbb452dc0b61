/*
 * Dialog shell around PinEditionViewModel: it exposes the chosen device type and PIN to the
 * caller, prefills data once on load, and closes when the view model requests it.
 */
namespace Torroza.Controls.DeviceTypePinWindow.Views
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using Torroza.Assets.Languages;
	using Torroza.Controls.DeviceTypePinWindow.ViewModels;
	using Torroza.Database.Local;

	/// <summary>
	/// Interaction logic for PinEditionWindow.xaml
	/// </summary>
	public partial class PinEditionWindow : Window
	{
		public PinEditionViewModel ViewModel
		{
			get { return (PinEditionViewModel)DataContext; }
			set { DataContext = value; }
		}

		public int DeviceTypeId
		{
			get
			{
				if (this.ViewModel.SelectedDeviceType.HasValue)
				{
					return this.ViewModel.SelectedDeviceType.Value;
				}
				// Throws when no device type is chosen, so callers read it only after the dialog
				// returned true.
				throw new ArgumentNullException("Nie wybrano identyfikatora urządzenia");
			}
		}

		public byte[] PinCode
		{
			get { return this.ViewModel.PinCode; }
		}

		public PinEditionWindow(PinDeviceType selected, List<PinDeviceType> addedPins)
		{
			InitializeComponent();
			Owner = Application.Current.MainWindow;
			Title = LanguageManager.String("PinEdition");
			this.ViewModel = new PinEditionViewModel(selected, addedPins);
			this.ViewModel.CloseWindowRequest += this.ViewModel_CloseWindowRequest;
			Loaded += this.PinEditionWindow_Loaded;
		}

		private void PinEditionWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribed first so the prefill runs only on the first load.
			Loaded -= this.PinEditionWindow_Loaded;
			this.ViewModel.LoadInitialData();
		}

		private void ViewModel_CloseWindowRequest(bool result)
		{
			// Setting DialogResult on a window shown with ShowDialog closes it and hands the value
			// back to the caller.
			this.DialogResult = result;
		}
	}
}
