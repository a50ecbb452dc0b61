/*
 * A popup that filters a tree's measurement-point nodes by measured value. Once a view model is
 * assigned, the popup builds one checkbox for cold water volume and one for hot water volume. Each
 * box starts checked when some point in the tree measures that value. If the tree has no nodes
 * yet, the popup waits for the view model to report an AllNodesDictionary change. The show button
 * installs a Filter predicate that reads the checkboxes and reloads the tree. The delete button
 * removes the filter, reloads, and rebuilds the checkboxes.
 */
using Torroza.Controls.AddressStructure.AddressStructureBase.Converters;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using AT.Models.Devices;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using GalaSoft.MvvmLight;

namespace Torroza.Controls.AddressStructure.AddressStructureBase
{
    /// <summary>
    /// Логика взаимодействия для FilterAdressStructureContent.xaml
    /// </summary>
    public partial class FilterAdressStructureContent : Popup
    {
        public AddressStructureViewModelBase AddressStructureViewModel
        {
            get { return (AddressStructureViewModelBase)GetValue(AddressStructureProperty); }
            set { SetValue(AddressStructureProperty, value); }
        }

        /// <summary>
        /// The change callback ignores null, so clearing this property leaves the current
        /// checkboxes in place.
        /// </summary>
        public static readonly DependencyProperty AddressStructureProperty = DependencyProperty.Register(
            "AddressStructureViewModel", 
            typeof(AddressStructureViewModelBase), 
            typeof(FilterAdressStructureContent), 
            new PropertyMetadata(null, AddressStructureChanged));

        public static void AddressStructureChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var addressTree = d as FilterAdressStructureContent;
            var newValue = e.NewValue as AddressStructureViewModelBase;
            if (addressTree != null && newValue != null)
            {
                addressTree.SetAddressStructure(newValue);
            }
        }

        public FilterAdressStructureContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the checkboxes at once when nodes already exist; otherwise it subscribes and
        /// waits for them.
        /// </summary>
        private void SetAddressStructure(AddressStructureViewModelBase addressStructureViewModel)
        {
            if (addressStructureViewModel == null) return;
            if (addressStructureViewModel.AllNodes != null && addressStructureViewModel.AllNodes.Any())
            {
                SetContent(addressStructureViewModel);
                return;
            }
            // Removing before adding keeps a single subscription when the same view model is
            // assigned more than once before its nodes exist.
            addressStructureViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            addressStructureViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = sender as AddressStructureViewModelBase;
            // Only the first AllNodesDictionary change builds the content; the handler then
            // unsubscribes, so later reloads do not rebuild it.
            if (viewModel != null && e.PropertyName == "AllNodesDictionary")
            {
                viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                SetContent(viewModel);
            }
        }

        private void SetContent(AddressStructureViewModelBase addressStructureViewModel)
        {
            // The panel is cleared first, so a tree without measurement points ends up with no
            // checkboxes.
            FilterMeasuredValuePlace.Children.Clear();
            if (addressStructureViewModel == null || addressStructureViewModel.AllNodes == null ||
                !addressStructureViewModel.AllNodes.OfType<MeasurementPointNodeViewModelBase>().Any())
                return;

            // Distinct measured values of points that have an entity; for example, three cold
            // meters and one hot meter give the two values ColdWaterVolume and HotWaterVolume.
            var mvArray =
                addressStructureViewModel.AllNodes.OfType<MeasurementPointNodeViewModelBase>()
                    .Where(s => s.Node != null)
                    .Select(s => s.Node.MeasuredValue)
                    .Distinct()
                    .ToArray();

            var convert = new MeasuredValueToDisplayName();

            // Tag carries the MeasuredValue that the filter reads back; a box starts checked only
            // when the tree contains that value.
            FilterMeasuredValuePlace.Children.Add(
                new CheckBox
                {
                    Content =
                        convert.Convert(
                            MeasuredValue.ColdWaterVolume,
                            typeof(CheckBox),
                            null,
                            System.Globalization.CultureInfo.CurrentCulture),
                    Tag = MeasuredValue.ColdWaterVolume,
                    IsChecked = mvArray.Contains(MeasuredValue.ColdWaterVolume)
                });

            FilterMeasuredValuePlace.Children.Add(
                new CheckBox
                {
                    Content =
                        convert.Convert(
                            MeasuredValue.HotWaterVolume,
                            typeof(CheckBox),
                            null,
                            System.Globalization.CultureInfo.CurrentCulture),
                    Tag = MeasuredValue.HotWaterVolume,
                    IsChecked = mvArray.Contains(MeasuredValue.HotWaterVolume)
                });
        }

        private void ShowDataButton_OnClick(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
            if (AddressStructureViewModel != null)
            {
                // The checkboxes are read each time the predicate runs, not at click time.
                // Non-point nodes and points without an entity always pass. Points measuring a
                // value other than the two offered never pass. With only cold checked, hot meters
                // are hidden.
                AddressStructureViewModel.Filter = (nodeViewModel) =>
                {
                    var mvArray =
                        FilterMeasuredValuePlace.Children.OfType<CheckBox>()
                            .Where(cb => cb.IsChecked == true)
                            .Select(s => s.Tag as MeasuredValue?).Where(mv => mv.HasValue).ToArray();
                    var mpViewModel = nodeViewModel as MeasurementPointNodeViewModelBase;
                    return (mpViewModel == null || mpViewModel.Node == null || mvArray.Contains(mpViewModel.Node.MeasuredValue));
                };
                AddressStructureViewModel.ReloadCollection();
            }
        }

        private void DeleteFiltersButton_OnClick(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
            // When no filter is set, the button only closes the popup.
            if (AddressStructureViewModel != null && AddressStructureViewModel.Filter != null)
            {
                AddressStructureViewModel.Filter = null;
                AddressStructureViewModel.ReloadCollection();
                // Rebuilding the content re-checks the boxes to match the points now present,
                // undoing any earlier unchecking.
                SetContent(AddressStructureViewModel);
            }
        }
    }
}
