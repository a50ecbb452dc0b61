/*
 * Dialog code-behind for editing or adding a measurement point. It hands the point, the optional
 * device-uniqueness check and the new flag to MeasurementPointEditViewModel. It closes with true
 * only after AcceptChange succeeds, and it calls the view model's Cleanup once the window has
 * closed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels;
using Torroza.Models.Routes;
using AT.Models.Devices;
using Torroza.Assets.Languages;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.Views
{
    /// <summary>
    /// Interaction logic for MeasurementPointEditWindow.xaml
    /// </summary>
    public partial class MeasurementPointEditWindow
    {
        internal MeasurementPointEditViewModel ViewModel
        {
            get { return DataContext as MeasurementPointEditViewModel; }
            private set { DataContext = value; }
        }

        public MeasurementPointEditWindow(IMeasurementPoint measurementPoint, Func<AT.Models.Devices.Types, uint, bool> validationUniquenessDevice = null, bool isNew = false)
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;

            // Only a new point gets the localized add title, and an existing one keeps the title
            // the window already has.
            if (isNew)
            {
                Title = LanguageManager.String("AddMeasurementPoint");
            }

            ViewModel = new MeasurementPointEditViewModel(measurementPoint, validationUniquenessDevice, isNew);
        }

        protected override void OnClosed(EventArgs e)
        {
            // ViewModel yields null if DataContext holds anything other than this view model, so
            // the guard avoids a null call.
            if (ViewModel != null)
            {
                ViewModel.Cleanup();
            }

            base.OnClosed(e);
        }

        private void AcceptButton_OnClick(object sender, RoutedEventArgs e)
        {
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
            // Escape takes the cancel path and sets a false result, and the base handler still
            // runs afterwards.
            if (e.Key == Key.Escape)
                CancelButton_OnClick(this, e);

            base.OnKeyDown(e);
        }

        private void AcceptButton_OnMouseEnter(object sender, MouseEventArgs e)
        {
            AcceptButton.Focus();
        }
    }
}
