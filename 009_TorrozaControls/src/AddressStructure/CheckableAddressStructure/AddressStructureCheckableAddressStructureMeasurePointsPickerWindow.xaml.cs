/*
 * A dialog for checking measurement points in an address tree. The constructor hands the
 * available, preselected and optional items to the tree, and Save closes the dialog with a true
 * result. The caller then reads the checked points and disposes the window, which disposes the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.CheckableAddressStructure
{
    public partial class MeasurePointsPickerWindow : IDisposable
    {
        public MeasurePointsPickerWindow(IMeasurementPoint[] available, IMeasurementPoint[] selected, IAddressNode[] optional)
        {
            InitializeComponent();
            // The models are passed to the tree only when it raises Loaded, not during
            // construction.
            CheckAddressTree.Loaded += (sender, args) => CheckAddressTree.SetModels(available, selected, optional);
        }

        public IEnumerable<IMeasurementPoint> GetCheckedMeasurePoints() => CheckAddressTree.GetCheckdMeasurePoints();

        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        public void Dispose() => CheckAddressTree.Dispose();

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (!FilteringPopup.IsOpen)
            {
                FilteringPopup.PlacementTarget = sender as UIElement;
                FilteringPopup.IsOpen = true;
            }
            else
            {
                // Closing the popup before reopening it lets an already open popup move to the
                // button that was just clicked.
                FilteringPopup.IsOpen = false;
                FilteringPopup.PlacementTarget = sender as UIElement;
                FilteringPopup.IsOpen = true;
            }
        }
    }
}
