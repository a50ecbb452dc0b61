/*
 * Provides a tree node view model for a measurement point, wrapping the entity as
 * IMeasurementPoint. Its key combines the device type and radio number. Its parent key is the key
 * of the address node the point belongs to, so the point hangs under that address in the tree.
 * Deleting the entity removes the node from its parent's children, deselects it and asks the tree
 * structure to refresh the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels
{
    public class MeasurementPointNodeViewModelBase : TreeNodeBase
    {
        /// <summary>
        /// True only for cold or hot water values measured in M3. Reading it requires Node to be
        /// set.
        /// </summary>
        public bool IsWatermeter
        {
            get
            {
                return Node.MeasuredValue == MeasuredValue.ColdWaterM3 ||
                       Node.MeasuredValue == MeasuredValue.HotWaterM3;
            }
        }

        public static string KeyPrefix = "MP_";
        public IMeasurementPoint Node { get { return Entity as IMeasurementPoint; } }

        /// <summary>
        /// Scans every node of the tree on each read and returns the points whose
        /// MainMeasurementPoint equals this point's entity.
        /// </summary>
        public MeasurementPointNodeViewModelBase[] ChildPoints
        {
            get
            {
                return TreeStructure.AllNodes.Where(node => (node is MeasurementPointNodeViewModelBase) && Equals(((MeasurementPointNodeViewModelBase)node).Node.MainMeasurementPoint, Node)).Cast<MeasurementPointNodeViewModelBase>().ToArray();
            }
        }

        public MeasurementPointNodeViewModelBase(TreeStructureBase treeStructure, IMeasurementPoint measurementPoint)
            : base(treeStructure, measurementPoint)
        {
        }

        protected override string GenerateUniqueKey()
        {
            return GenerateUniqueKey(Node);
        }

        protected override string GenerateParentUniqueKey()
        {
            // Uses the address key builder, so the result matches the key the parent address node
            // generated for itself.
            return AddressNodeViewModelBase.GenerateUniqueKey(Node.AddressNode);
        }

        /// <summary>
        /// The removal is guarded by Contains, so a node that is already detached is only
        /// deselected.
        /// </summary>
        protected override void OnDeleteEntity()
        {
            if (Parent != null && Parent.Childrens.Contains(this))
            {
                Parent.Childrens.Remove(this);
            }

            IsSelected = false;

            if (TreeStructure != null)
            {
                TreeStructure.RefreshSeleted();
            }
        }

        protected override bool IsExpandedOnLoad
        {
            get { return false; }
        }

        /// <summary>
        /// For example, a point of type T with radio number 1234 gives MP_[T,1234]. With no point
        /// the result is an empty string, whereas the address builder returns RootKey in that case.
        /// </summary>
        public static string GenerateUniqueKey(IMeasurementPoint measurementPoint)
        {
            if (measurementPoint != null)
                return string.Format("{0}[{1},{2}]", KeyPrefix, measurementPoint.Type, measurementPoint.RadioNumber);
            return string.Empty;
        }

        protected override string GetDisplayName()
        {
            // DeviceDisplayName is a localized format string that receives the radio number as {0}
            // and the localized type name as {1}.
            return Node == null ? string.Empty : string.Format(LanguageManager.Current.GetString("DeviceDisplayName"), Node.RadioNumber, LanguageManager.String(Node.Type.ToString()));
        }

        protected override string GetEntityName
        {
            get
            {
                if (Node == null)
                    return string.Empty;

                return Node.Name;
            }
        }
    }
}
