/*
 * A leaf node for one measurement point, whose count is 1 when checked and 0 otherwise. Every
 * change is reported to the parent address node. A direct assignment goes through
 * RefreshCheckedCount. A pushed-down state goes through RefreshSoftCheckedCount, which the parent
 * tallies until all its children have reported.
 */
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeChecked;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.CheckableAddressStructure.ViewModels
{
    public class CheckableMeasurementPointNodeViewModel : MeasurementPointNodeViewModelBase, ICheckable
    {
        #region Properties

        private bool? _isChecked = false;
        public bool? IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked.Equals(value))
                    return;
                // Null is stored as false, so a direct assignment leaves the leaf either checked
                // or unchecked.
                _isChecked = value == true;
                RaisePropertyChanged(nameof(IsChecked));
                OnIsChecked();
            }
        }

        public int CheckedMeasurePointsCount
        {
            get => IsChecked.HasValue && IsChecked.Value ? 1 : 0;
            // Writes are ignored, because the value is always derived from IsChecked.
            set { }
        }

        #endregion

        public CheckableMeasurementPointNodeViewModel(TreeStructureBase treeStructure, IMeasurementPoint measurementPoint) : base(treeStructure, measurementPoint) { }

        public void RefreshCheckedCount() => (Parent as ICheckable)?.RefreshCheckedCount();

        public void SetSofyChecked(bool? isChecked)
        {
            _isChecked = isChecked;
            RaisePropertyChanged(nameof(IsChecked));
            // This notifies the parent's batching tally rather than forcing an immediate
            // recompute.
            RefreshSoftCheckedCount();
        }

        public void RefreshSoftCheckedCount() => (Parent as ICheckable)?.RefreshSoftCheckedCount();

        private void OnIsChecked()
        {
            RefreshCheckedCount();
        }
    }
}
