/*
 * A tree node view model for one level of the address hierarchy (local, staircase, building,
 * group, street), wrapping an IAddressNode entity. It builds string keys from the node's chain of
 * ancestors, and the tree structure uses these keys to find a node and its parent in
 * AllNodesDictionary. It gathers the measurement points below it recursively and formats localized
 * display text that depends on the node type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels
{
    public abstract class AddressNodeViewModelBase : TreeNodeBase
    {
        /// <summary>
        /// The prefix separates address-node keys from measurement-point keys, which start with
        /// MP_.
        /// </summary>
        public static string KeyPrefix = "AN_";

        #region Public Propeties

        public IAddressNode Node
        {
            get { return Entity as IAddressNode; }
        }

        /// <summary>
        /// Recomputed on every read by walking the whole subtree.
        /// </summary>
        public int MeasurePointsCount
        {
            get { return GetMeasurePoints().Length; }
        }

        #endregion

        #region Constructors

        protected AddressNodeViewModelBase(TreeStructureBase treeStructure, IAddressNode addressNode)
            : base(treeStructure, addressNode)
        {
        }

        #endregion

        #region Methods

        private static IEnumerable<IAddressNode> GetPath(IAddressNode addressNode)
        {
            // Ancestors are ordered by the numeric value of their Type, not by how they were
            // reached, and the node itself goes last.
            var keyList = addressNode.GetAllParents().OrderBy(ob => ob.Type).ToList();

            keyList.Add(addressNode);

            return keyList;
        }

        internal static string GenerateUniqueKey(IAddressNode addressNode)
        {
            // A null node, such as a top-level node's parent, maps to the tree's root key.
            if (addressNode == null)
                return RootKey;

            var keysArray = GetPath(addressNode);
            // For example, building "5" whose only parent is street "Main" gives
            // "AN_[Main,Street]/[5,Building]", provided Street sorts before Building; paths with
            // the same names and types give the same key.
            return KeyPrefix + string.Join("/", keysArray.ToList().Select(s => string.Format("[{0},{1}]", s.Name, s.Type)));
        }

        public MeasurementPointNodeViewModelBase[] GetMeasurePoints()
        {
            var collection = new List<MeasurementPointNodeViewModelBase>();
            // Points found deeper in nested address nodes are added too; children of any other
            // kind are skipped.
            foreach (var childNode in Childrens)
            {
                if (childNode is MeasurementPointNodeViewModelBase)
                {
                    collection.Add(childNode as MeasurementPointNodeViewModelBase);
                }
                else if (childNode is AddressNodeViewModelBase)
                {
                    collection.AddRange(((AddressNodeViewModelBase)childNode).GetMeasurePoints());
                }
            }

            return collection.ToArray();
        }

        protected override string GenerateUniqueKey()
        {
            return GenerateUniqueKey(Node);
        }

        protected override string GenerateParentUniqueKey()
        {
            // A node without a parent gets the root key as its parent key.
            return GenerateUniqueKey(Node.Parent);
        }

        protected override void OnRefreshProperties()
        {
            // Refreshing climbs one level: the parent, if present in the dictionary, is refreshed
            // with the parent entity, and it can continue upward the same way.
            if ((Node != null) &&
                TreeStructure.AllNodesDictionary.ContainsKey(ParentKey))
            {
                TreeStructure.AllNodesDictionary[ParentKey].RefreshProperties(Node.Parent);
            }
        }

        #endregion

        #region Overrides

        protected override bool IsExpandedOnLoad
        {
            get { return false; }
        }

        protected override string GetDisplayName()
        {
            if (Node == null) return string.Empty;
            // Local shows name, owner and comment; staircase and building show name and comment;
            // group and street show the label and name.
            switch (Node.Type)
            {
                case AddressNodeTypes.Local:
                    return Assets.Languages.LanguageManager.String("Local") + ": " + Node.Name + "    " +
                           Assets.Languages.LanguageManager.String("Owner") + ": " + Node.Owner + "    " +
                           Assets.Languages.LanguageManager.String("Comments") + ": " + Node.Comment;

                case AddressNodeTypes.Staircase:
                    return Assets.Languages.LanguageManager.String("Staircase") + ": " + Node.Name + "    " +
                           Assets.Languages.LanguageManager.String("Comments") + ": " + Node.Comment;

                case AddressNodeTypes.Building:
                    return Assets.Languages.LanguageManager.String("Building") + ": " + Node.Name + "    " +
                           Assets.Languages.LanguageManager.String("Comments") + ": " + Node.Comment;


                case AddressNodeTypes.Group: 
                case AddressNodeTypes.Street:
                    var typeName = (Node.Type == AddressNodeTypes.Group)
                        ? Assets.Languages.LanguageManager.String("Group")
                        : (Node.Type == AddressNodeTypes.Street)
                            ? Assets.Languages.LanguageManager.String("Street")
                            : string.Empty;

                    if ((Node.Type == AddressNodeTypes.Group) ||
                        (Node.Type == AddressNodeTypes.Street) ||
                        (Node.Type == AddressNodeTypes.Staircase))
                    {
                        return typeName + ": " + Node.Name;
                    }

                    return Node.Name;

                default:
                    // Any address type not listed above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override string GetEntityName
        {
            get
            {
                if (Node == null) return string.Empty;
                return Node.Name;
            }
        }

        #endregion
    }
}
