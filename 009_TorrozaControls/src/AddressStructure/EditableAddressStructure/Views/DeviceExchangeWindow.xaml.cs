/*
 * Dialog code-behind that builds a DeviceExchangeViewModel for one measurement point and is owned
 * by the main window. It closes with a true result only when the view model accepts the change,
 * while cancel and Escape close it with false.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels;
using Torroza.Models.Routes;
using AT.Models.Devices;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.Views
{
    public partial class DeviceExchangeWindow
    {
        internal DeviceExchangeViewModel ViewModel
        {
            get { return DataContext as DeviceExchangeViewModel; }
            private set { DataContext = value; }
        }

        public DeviceExchangeWindow(IMeasurementPoint measurementPoint, Func<AT.Models.Devices.Types, uint, bool> validationUniquenessDevice)
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;

            ViewModel = new DeviceExchangeViewModel(measurementPoint, validationUniquenessDevice);

            // The swapped indices put the point name first, so a point named Point 7 gives "Point
            // 7 - " followed by the localized DeviceExchange text.
            Title = string.Format("{1} - {0}", LanguageManager.String("DeviceExchange"), measurementPoint.Name);
        }

        protected override void OnClosed(EventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.Cleanup();
            }

            base.OnClosed(e);
        }

        private void AcceptButton_OnClick(object sender, RoutedEventArgs e)
        {
            // A false result keeps the window open so the input can be corrected.
            if (ViewModel.AcceptChange())
            {
                DialogResult = true;
                Close();
            }
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                CancelButton_OnClick(this, e);

            base.OnKeyDown(e);
        }

        private void AcceptButton_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Moves focus to the button as soon as the pointer reaches it, so whichever input held
            // focus loses it before the click.
            AcceptButton.Focus();
        }
    }
}
