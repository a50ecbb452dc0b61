/*
 * Editable tree node view model whose delete handler detaches it from its parent's children, or
 * from the tree's root list when it has no parent, then deselects it and refreshes the tree's
 * selection.
 */
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
  public class AddressNodeViewModel:AddressNodeViewModelBase
  {
    public AddressNodeViewModel(TreeStructureBase treeStructure, IAddressNode addressNode)
        : base(treeStructure, addressNode)
    {
    }

    protected override void OnDeleteEntity()
    {
      // Membership is checked before removal, so a node that is already detached is left alone.
      if (Parent != null && Parent.Childrens.Contains(this))
      {
        Parent.Childrens.Remove(this);
      }
      else if (Parent == null && TreeStructure != null && TreeStructure.RootNodes.Contains(this))
      {
        TreeStructure.RootNodes.Remove(this);
      }
      IsSelected = false;
      if (TreeStructure != null)
        TreeStructure.RefreshSeleted();
    }
  }
}
