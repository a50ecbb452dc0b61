/*
 * Detaches an editable address node from its tree when its entity is deleted: it is unlinked from
 * its parent's children, or from the tree's root list if it has no parent, then deselected before
 * the tree refreshes its selection.
 */
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    public class AddressNodeViewModel : AddressNodeViewModelBase
    {
        public AddressNodeViewModel(TreeStructureBase treeStructure, IAddressNode addressNode)
            : base(treeStructure, addressNode)
        {
        }

        protected override void OnDeleteEntity()
        {
            // A null Parent marks a top-level node, held in RootNodes rather than a child list;
            // the Contains checks skip removal if the node is already gone.
            if (Parent == null)
            {
                if (TreeStructure != null && TreeStructure.RootNodes.Contains(this))
                {
                    TreeStructure.RootNodes.Remove(this);
                }
            }
            else
            {
                if (Parent.Childrens.Contains(this))
                {
                    Parent.Childrens.Remove(this);
                }
            }

            // Deselection and the refresh still run when nothing was removed.
            IsSelected = false;

            if (TreeStructure != null)
            {
                TreeStructure.RefreshSeleted();
            }
        }
    }
}
