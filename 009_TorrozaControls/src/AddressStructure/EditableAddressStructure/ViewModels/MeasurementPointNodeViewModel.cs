/*
 * Tree node for a measurement point in the editable address structure. Deleting it detaches it
 * from its parent's child list and refreshes the tree's selection.
 */
using Torroza.Controls.AddressStructure.AddressStructureBase.Models;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    public class MeasurementPointNodeViewModel : MeasurementPointNodeViewModelBase
    {
        public MeasurementPointNodeViewModel(TreeStructureBase treeStructure, IMeasurementPoint measurementPoint) : base(treeStructure, measurementPoint)
        {
        }

        protected override void OnDeleteEntity()
        {
            // A node without a parent, or one no longer in its parent's list, is only deselected.
            if (Parent != null && Parent.Childrens.Contains(this)) {
                Parent.Childrens.Remove(this);

            }
            // Deselected before the tree refreshes its selection, so the refresh no longer sees
            // this node as selected.
            IsSelected = false;
            TreeStructure?.RefreshSeleted();
        }
    }
}
