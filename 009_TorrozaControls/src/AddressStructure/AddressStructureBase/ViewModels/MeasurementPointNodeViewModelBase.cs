/*
 * A tree node view model for a measurement point, wrapping an IMeasurementPoint. Its key comes
 * from the device type and radio number. Its parent key is the key of its address node, so points
 * hang beneath address nodes in the tree. It reports whether the point is a water meter, finds
 * points whose main point is this one, and on deletion removes itself from its parent and
 * refreshes the selection.
 */
using System.Linq;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using AT.Models.Devices;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels
{
    public class MeasurementPointNodeViewModelBase : TreeNodeBase
    {
        public static string KeyPrefix = "MP_";

        public bool IsWatermeter
        {
            // True only for hot or cold water volume.
            get { return (Node.MeasuredValue == MeasuredValue.HotWaterVolume) || (Node.MeasuredValue == MeasuredValue.ColdWaterVolume); }
        }

        public IMeasurementPoint Node
        {
            get { return Entity as IMeasurementPoint; }
        }

        public MeasurementPointNodeViewModelBase[] ChildPoints
        {
            get
            {
                // Scans every node in the tree on each read.
                return TreeStructure.AllNodes
                    .Where(node => node is MeasurementPointNodeViewModelBase && Equals(((MeasurementPointNodeViewModelBase)node).Node.MainMeasurementPoint, Node))
                    .Cast<MeasurementPointNodeViewModelBase>().ToArray();
            }
        }

        #region Constructors

        public MeasurementPointNodeViewModelBase(TreeStructureBase treeStructure, IMeasurementPoint measurementPoint)
            : base(treeStructure, measurementPoint)
        {
        }
        #endregion

        #region Methods

        public static string GenerateUniqueKey(IMeasurementPoint measurementPoint)
        {
            if (measurementPoint != null)
            {
                // For radio number 12345, the key is "MP_[" + type name + ",12345]"; two points
                // with the same type and radio number share a key.
                return string.Format("{0}[{1},{2}]", KeyPrefix, measurementPoint.Type, measurementPoint.RadioNumber);
            }
            // A null point yields an empty key.
            return string.Empty;
        }

        protected override string GenerateUniqueKey()
        {
            return GenerateUniqueKey(Node);
        }

        protected override string GenerateParentUniqueKey()
        {
            // Built with the address-node key scheme; a point without an address node gets the
            // root key as its parent key.
            return AddressNodeViewModelBase.GenerateUniqueKey(Node.AddressNode);
        }

        protected override void OnDeleteEntity()
        {
            // Removes this node from its parent's children, deselects it, then asks the tree to
            // refresh its selection.
            if (Parent != null && Parent.Childrens.Contains(this))
                Parent.Childrens.Remove(this);

            IsSelected = false;
            if (TreeStructure != null)
                TreeStructure.RefreshSeleted();
        }

        #endregion
        #region Overrides

        protected override bool IsExpandedOnLoad
        {
            get { return false; }
        }

        protected override string GetDisplayName()
        {
            if (Node != null)
            {
                // The localized DeviceDisplayName format receives the radio number as {0} and the
                // localized type name as {1}; one device type is looked up under a different
                // language key instead of its enum name.
                return string.Format(
                    Assets.Languages.LanguageManager.Current.GetString("DeviceDisplayName", false),
                    Node.RadioNumber,
                    Assets.Languages.LanguageManager.String((Node.Type == AT.Models.Devices.Types.NornelinElf) ? "APT-ELF-2" : Node.Type.ToString()));
            }

            return string.Empty;
        }

        protected override string GetEntityName => Node?.Name ?? string.Empty;

        #endregion
    }
}
