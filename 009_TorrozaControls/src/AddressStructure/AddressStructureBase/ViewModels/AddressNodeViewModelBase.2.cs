/*
 * Provides a tree node view model for an address entity, such as a group, street, house, staircase
 * or account, wrapping the entity as IAddressNode. Its key is built from the path of names and
 * types leading to the node, and its parent key from the parent's path, which lets the tree
 * structure find the parent in AllNodesDictionary. Measurement points below the node are gathered
 * by recursion through child address nodes. The display name is chosen by node type, using
 * localized labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Assets.Languages;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels
{
    public abstract class AddressNodeViewModelBase : TreeNodeBase
    {
        /// <summary>
        /// Prefix of every address key. A key built without a node is RootKey instead.
        /// </summary>
        public static string KeyPrefix = "AN_";
        /// <summary>
        /// Null when Entity is not an IAddressNode.
        /// </summary>
        public IAddressNode Node { get { return Entity as IAddressNode; } }

        /// <summary>
        /// Recomputes the whole recursive collection on each read.
        /// </summary>
        public int MeasurePointsCount
        {
            get { return GetMeasurePoints().Length; }
        }

        protected AddressNodeViewModelBase(TreeStructureBase treeStructure, IAddressNode addressNode)
            : base(treeStructure, addressNode)
        {
        }

        /// <summary>
        /// Depth first: direct measurement point children are added, and child address nodes
        /// contribute their own points recursively. Children of other types are skipped.
        /// </summary>
        public MeasurementPointNodeViewModelBase[] GetMeasurePoints()
        {
            var list = new List<MeasurementPointNodeViewModelBase>();

            foreach (var node in Childrens)
            {
                if (node is MeasurementPointNodeViewModelBase)
                {
                    list.Add(node as MeasurementPointNodeViewModelBase);
                }
                else if (node is AddressNodeViewModelBase)
                {
                    list.AddRange(((AddressNodeViewModelBase)node).GetMeasurePoints());
                }
            }

            return list.ToArray();
        }

        protected override string GenerateUniqueKey()
        {
            return GenerateUniqueKey(Node);
        }

        protected override string GenerateParentUniqueKey()
        {
            return GenerateUniqueKey(Node.Parent);
        }

        /// <summary>
        /// Each path element becomes "[name,type]", the elements are joined with "/" and the whole
        /// is prefixed with KeyPrefix, so two nodes get the same key only if their ordered paths
        /// match in both names and types.
        /// </summary>
        internal static string GenerateUniqueKey(IAddressNode addressNode)
        {
            if (addressNode == null)
                return RootKey;

            IEnumerable<IAddressNode> addressNodes = GetPath(addressNode);
            return string.Format("{0}{1}", KeyPrefix, string.Join("/", addressNodes.ToList().Select(s => string.Format("[{0},{1}]", s.Name, s.Type))));
        }


        private static IEnumerable<IAddressNode> GetPath(IAddressNode addressNode)
        {
            // Parents are sorted by Type rather than kept in the order GetAllParents returns, so
            // the path follows the ordering of the type values. The node itself always comes last.
            var allParents = addressNode.GetAllParents().OrderBy(ob => ob.Type).ToList();
            allParents.Add(addressNode);

            return allParents;
        }

        /// <summary>
        /// Refreshes only the parent entry found in AllNodesDictionary under ParentKey, passing it
        /// the parent entity. If there is no such entry, nothing happens.
        /// </summary>
        protected override void OnRefreshProperties()
        {
            if (Node != null && TreeStructure.AllNodesDictionary.ContainsKey(ParentKey))
            {
                TreeStructure.AllNodesDictionary[ParentKey].RefreshProperties(Node.Parent);
            }
        }

        protected override bool IsExpandedOnLoad
        {
            get { return false; }
        }

        /// <summary>
        /// Accounts show name, owner and comment, and houses show name and comment. Groups, streets
        /// and staircases show a localized label followed by the name, and any other type shows
        /// only the name.
        /// </summary>
        protected override string GetDisplayName()
        {
            if (Node == null)
                return string.Empty;

            if (Node.Type == AddressNodeTypes.Account)
            {
                return string.Format("{0}: {1}    {2}: {3}    {4}: {5}",
                    LanguageManager.String("Local"), Node.Name,
                    LanguageManager.String("Owner"), Node.Owner,
                    LanguageManager.String("Comments"), Node.Comment);
            }
            if (Node.Type == AddressNodeTypes.House)
            {
                return string.Format("{0}: {1}    {2}: {3}", 
                    LanguageManager.String("Building"), Node.Name,
                    LanguageManager.String("Comments"), Node.Comment);
            }
            else
            {
                string prefix = Node.Type == AddressNodeTypes.Group ?
                    LanguageManager.String("Group") :
                    Node.Type == AddressNodeTypes.Street ?
                    LanguageManager.String("Street") :
                    Node.Type == AddressNodeTypes.Staircase ?
                    LanguageManager.String("Staircase") :
                    string.Empty;

                return Node.Type == AddressNodeTypes.Group || Node.Type == AddressNodeTypes.Street || Node.Type == AddressNodeTypes.Staircase
                    ? string.Format("{0}: {1}", prefix, Node.Name)
                    : Node.Name;
            }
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
