/*
 * Tree node for a measurement point that, when its entity is deleted, detaches itself from its
 * parent's children, clears its selection and asks the owning tree to refresh selection.
 */
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    public class MeasurementPointNodeViewModel : MeasurementPointNodeViewModelBase
    {
        public MeasurementPointNodeViewModel(TreeStructureBase treeStructure, IMeasurementPoint measurementPoint)
            : base(treeStructure, measurementPoint)
        {
        }

        protected override void OnDeleteEntity()
        {
            // The Contains check skips removal when the node has no parent or was already
            // detached.
            if (Parent != null && Parent.Childrens.Contains(this))
            {
                Parent.Childrens.Remove(this);
            }
            // Cleared before the refresh, so that call runs with this node already unselected.
            IsSelected = false;
            if (TreeStructure != null)
            {
                TreeStructure.RefreshSeleted();
            }
        }
    }
}
