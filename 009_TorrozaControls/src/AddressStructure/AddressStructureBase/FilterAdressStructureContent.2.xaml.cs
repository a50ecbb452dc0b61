/*
 * Builds a filter panel whose checkboxes choose which kinds of measured value the address tree
 * shows. When the AddressStructureViewModel property is set, the checkboxes are built at once if
 * the view model already has nodes, and otherwise when the view model next reports a change of
 * AllNodesDictionary. The show button installs a filter predicate on the view model, which reads
 * the checkboxes on each call, and then reloads the collection. The delete button removes the
 * filter, reloads and rebuilds the checkboxes. Both buttons close the panel through IsOpen.
 */
using Torroza.Controls.AddressStructure.AddressStructureBase.Converters;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AT.Models.Devices;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;

namespace Torroza.Controls.AddressStructure.AddressStructureBase
{
    /// <summary>
    /// Interaction logic for FilterAdressStructureContent.xaml
    /// </summary>
    public partial class FilterAdressStructureContent
    {
        public AddressStructureViewModelBase AddressStructureViewModel
        {
            get { return (AddressStructureViewModelBase)GetValue(AddressStructureProperty); }
            set { SetValue(AddressStructureProperty, value); }
        }
        /// <summary>
        /// AddressStructureChanged ignores a null new value, so unsetting the property leaves the
        /// current checkboxes in place.
        /// </summary>
        public static readonly DependencyProperty AddressStructureProperty = DependencyProperty.Register("AddressStructureViewModel", typeof(AddressStructureViewModelBase), typeof(FilterAdressStructureContent), new PropertyMetadata(null, AddressStructureChanged));

        public static void AddressStructureChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filterAdressStructureControls = d as FilterAdressStructureContent;
            var addressStructureViewModel = e.NewValue as AddressStructureViewModelBase;

            if (filterAdressStructureControls != null && addressStructureViewModel != null)
            {
                filterAdressStructureControls.SetAddressStructure(addressStructureViewModel);
            }
        }

        public FilterAdressStructureContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If the view model has no nodes yet, the method waits for PropertyChanged instead of
        /// building now. Removing the handler before adding it keeps repeated calls from attaching
        /// it twice.
        /// </summary>
        private void SetAddressStructure(AddressStructureViewModelBase addressStructureViewModel)
        {
            if (addressStructureViewModel != null)
            {
                if (addressStructureViewModel.AllNodes != null && addressStructureViewModel.AllNodes.Any())
                {
                    SetContent(addressStructureViewModel);
                }
                else
                {
                    addressStructureViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                    addressStructureViewModel.PropertyChanged += ViewModel_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Only the AllNodesDictionary notification counts. The handler unsubscribes itself, so the
        /// checkboxes are built once per waiting subscription.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is AddressStructureViewModelBase && e.PropertyName == "AllNodesDictionary")
            {
                ((AddressStructureViewModelBase)sender).PropertyChanged -= ViewModel_PropertyChanged;
                SetContent((AddressStructureViewModelBase)sender);
            }
        }

        private void SetContent(AddressStructureViewModelBase addressStructureViewModel)
        {
            // Clearing first leaves the panel empty when the view model has no measurement points.
            FilterMeasuredValuePlace.Children.Clear();

            if (addressStructureViewModel == null || addressStructureViewModel.AllNodes == null || !addressStructureViewModel.AllNodes.OfType<MeasurementPointNodeViewModelBase>().Any())
                return;

            // Collects the distinct measured values of measurement points that have a Node. It is
            // used only to set the initial check states.
            var measuredValueses = addressStructureViewModel.AllNodes.OfType<MeasurementPointNodeViewModelBase>().Where(s => s.Node != null).Select(s => s.Node.MeasuredValue).Distinct().ToArray();
            var converter = new MeasuredValueToDisplayName();

            // Only two checkboxes are offered, cold and hot water volume, and each starts checked
            // when its value occurs in the tree. For example, a tree with only cold water points
            // gives cold checked and hot unchecked.
            FilterMeasuredValuePlace.Children.Add(new CheckBox
            {
                Content = converter.Convert(MeasuredValue.ColdWaterVolume, typeof(CheckBox), null, System.Globalization.CultureInfo.CurrentCulture),
                Tag = MeasuredValue.ColdWaterVolume,
                IsChecked = measuredValueses.Contains(MeasuredValue.ColdWaterVolume)
            });

            FilterMeasuredValuePlace.Children.Add(new CheckBox
            {
                Content = converter.Convert(MeasuredValue.HotWaterVolume, typeof(CheckBox), null, System.Globalization.CultureInfo.CurrentCulture),
                Tag = MeasuredValue.HotWaterVolume,
                IsChecked = measuredValueses.Contains(MeasuredValue.HotWaterVolume)
            });
        }

        private void ShowDataButton_OnClick(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
            if (AddressStructureViewModel != null)
            {
                // The predicate reads the checkboxes on every call, so later changes to the boxes
                // take effect on the next reload without installing a new filter.
                AddressStructureViewModel.Filter = nodeViewModel =>
                {
                    var measuredValues = FilterMeasuredValuePlace.Children.OfType<CheckBox>().Where(cb => cb.IsChecked == true).Select(s => s.Tag as MeasuredValue?).Where(mv => mv.HasValue).ToArray();
                    // Nodes that are not measurement points, and points without a Node, always
                    // pass. A point passes only if its value is among the checked tags, so with no
                    // box checked every point is hidden.
                    return !(nodeViewModel is MeasurementPointNodeViewModelBase) || ((MeasurementPointNodeViewModelBase)nodeViewModel).Node == null || measuredValues.Contains(((MeasurementPointNodeViewModelBase)nodeViewModel).Node.MeasuredValue);
                };

                AddressStructureViewModel.ReloadCollection();
            }
        }

        private void DeleteFiltersButton_OnClick(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
            // Without an active filter nothing is reloaded, and the checkboxes keep their current
            // states.
            if (AddressStructureViewModel != null && AddressStructureViewModel.Filter != null)
            {
                AddressStructureViewModel.Filter = null;
                AddressStructureViewModel.ReloadCollection();
                // Rebuilding resets the check states to match what the tree contains.
                SetContent(AddressStructureViewModel);
            }
        }
    }
}
