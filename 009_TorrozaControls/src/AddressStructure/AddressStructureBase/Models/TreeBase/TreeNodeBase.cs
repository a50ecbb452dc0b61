using System;
using System.Linq;
using System.Collections.Specialized;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase
{
    /// <summary>
    /// A tree node that keeps a sorted view of its children. Its expanded state lives in the owning
    /// TreeStructure's IsExpandedObjects, keyed by Key.
    /// </summary>
    public abstract class TreeNodeBase : NodeBase
    {
        private SortableObservableCollection<NodeBase> _childrenCollection;
        private string _displayName;
        private string _toolTip;
        private bool _isSelected;

        protected abstract string GetDisplayName();

        protected abstract bool IsExpandedOnLoad { get; }

        protected abstract string GetEntityName { get; }

        /// <summary>
        /// Collection root.
        /// </summary>
        public TreeStructureBase TreeStructure { get; private set; }
        /// <summary>
        /// Does leaf has additional item (like near getting type of device).
        /// </summary>
        public virtual bool HasAdditionalItems { get; private set; }

        /// <summary>
        /// Childrna collection.
        /// </summary>
        public SortableObservableCollection<NodeBase> ChildrenCollection
        {
            // Built once, on first read, from Childrens and sorted. It stays null while Childrens
            // is null. After it is built, CollectionChange keeps it in step.
            get
            {
                if (_childrenCollection == null && Childrens != null)
                {
                    _childrenCollection = new SortableObservableCollection<NodeBase>(Childrens);
                    _childrenCollection.Sort();
                }
                return _childrenCollection;
            }
        }

        /// <summary>
        /// Display name. (Wyświetlana nazwa).
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Cached after the first read. RefreshProperties clears the cache so the name is
                // computed again.
                return _displayName ?? (_displayName = GetDisplayName());
            }
            set
            {
                _displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Tooltip wyświetlany przy najechaniu na element.
        /// </summary>
        public string ToolTip
        {
            get
            {
                // Recomputed while empty. OnParentChange empties it, so a move picks up the new
                // parent path.
                if (string.IsNullOrEmpty(_toolTip))
                {
                    _toolTip = GetToolTip();
                }

                return _toolTip;
            }
        }

        /// <summary>
        /// Nódź jest zaznaczony-wskazany przez podświetlenie na oknie (klikniecie na nie).
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
                // Runs on every set, even when the value is unchanged, so the tree recomputes its
                // Selected node each time.
                OnSelectedChange(value);
            }
        }

        public virtual void OnSelectedChange(bool isSelected)
        {
            TreeStructure?.RefreshSeleted();
        }

        /// <summary>
        /// Czy nódź jest rozwinięty.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                // The node holds no expanded flag of its own. It is expanded only while its
                // current Key is present in IsExpandedObjects. A node with no key or no tree is
                // always reported collapsed.
                if (Key != null)
                {
                    var key = Key;
                    return TreeStructure != null && TreeStructure.IsExpandedObjects.ContainsKey(key);
                }

                return false;
            }
            set
            {
                // On a detached node (no TreeStructure) the set is ignored and no change
                // notification is raised.
                if (TreeStructure != null)
                {
                    TreeStructure.SedExpandedObjects(this, value);
                    OnExpandedChange();
                    RaisePropertyChanged("IsExpanded");
                } 
            }
        }

        protected virtual void OnExpandedChange()
        {
            // Children are sorted only while the node is expanded. A collapsed node's children are
            // sorted when it is next expanded.
            if (IsExpanded)
            {
                _childrenCollection?.Sort();
            }
        }

        /// <summary>
        /// Expands this node first, then each ancestor in turn up to the root.
        /// </summary>
        public void SetExpandToRoot()
        {
            IsExpanded = true;
            (Parent as TreeNodeBase)?.SetExpandToRoot();
        }

        /// <summary>
        /// Po kolei rozwijanie obektu i jego dzieci tylko najpierw dajemy , że sam obdiekt i dopiero wchodzimy w jego dzieci.
        /// </summary>
        public void ExpandAll()
        {
            IsExpanded = true;

            foreach (var children in Childrens.OfType<TreeNodeBase>())
            {
                children.ExpandAll();
            }
        }

        public void CollapseAll()
        {
            IsExpanded = false;

            foreach (var children in Childrens.OfType<TreeNodeBase>())
            {
                children.CollapseAll();
            }
        }

        /// <summary>
        /// Collapses every sibling of the child on the path, then repeats one level up with this
        /// node as the child to keep. The path to the starting node stays expanded. Roots are never
        /// collapsed, because a root has no TreeNodeBase parent.
        /// </summary>
        public void CollapseAllBranchToRoot(TreeNodeBase exceptionalChildren)
        {
            foreach (var childNode in Childrens.OfType<TreeNodeBase>())
            {
                if (childNode != exceptionalChildren)
                {
                    childNode.IsExpanded = false;
                }
            }

            (Parent as TreeNodeBase)?.CollapseAllBranchToRoot(this);
        }

        protected TreeNodeBase(TreeStructureBase treeStructure, object entity) : base(entity)
        {
            TreeStructure = treeStructure;
        }

        protected override void Dispose(bool disposing)
        {
            TreeStructure = null;
            if (_childrenCollection != null)
            {
                _childrenCollection.Clear();
                _childrenCollection = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Metoda odświerzania danych w objekcie kiedy zmieniony zostanie jedynie wewnętrzny obiekt.
        /// </summary>
        public void RefreshProperties(object entity)
        {
            // Both branches refresh the bindings and the key. The only difference is that a new
            // entity is stored first.
            if (Entity != entity)
            {
                Entity = entity;
                RefreshProperties();
                ChangeKey();
            }
            else
            {
                RefreshProperties();
                ChangeKey();
            }

            OnRefreshProperties();
        }

        protected virtual void OnRefreshProperties() { }

        /// <summary>
        /// Re-registers the node under the key produced by GenerateUniqueKey. It throws if the new
        /// key is already taken by another node, or if the old key is not registered.
        /// </summary>
        public void ChangeKey()
        {
            var newKey = GenerateUniqueKey();

            if (Key == newKey)
            {
                SetKeys();
            }
            else
            {
                if (TreeStructure.AllNodesDictionary.ContainsKey(newKey))
                {
                    throw new ApplicationException("New key exist");
                }
                if (!TreeStructure.AllNodesDictionary.ContainsKey(Key))
                {
                    throw new ApplicationException("Old key not exist");
                }

                TreeStructure.AllNodesDictionary.Remove(Key);
                // This has to be read before SetKeys, because IsExpanded looks up the key that is
                // still current at this point.
                var isExpanded = false;
                // najpierw usuwamy klucze kiedy zmieniamy bo w innym razie, gdy rozwinięty jest drzewo itemów i i
                // jeden z itemów będzie na liście rozwiniętych objektów i jego klucz ulegnie zmianie, 
                // to pojawi się zdublowanie kluczy, co spowoduje crash
                if (IsExpanded)
                {
                    TreeStructure.IsExpandedObjects.Remove(Key);
                    isExpanded = true;
                }

                SetKeys();
                TreeStructure.AllNodesDictionary.Add(Key, this);

                // ToList takes a snapshot of the children before each one re-keys itself and its
                // own subtree.
                Childrens.OfType<TreeNodeBase>().ToList().ForEach(e => e.ChangeKey());

                if (isExpanded)
                {
                    // Setting IsExpanded stores the expanded state again under the new key.
                    IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Metoda reprodukujca jedynie powiązania.
        /// </summary>
        public virtual void RefreshProperties()
        {
            // Clearing the cache forces GetDisplayName to run on the next read.
            _displayName = null;
            RaisePropertyChanged("DisplayName");
            RaisePropertyChanged("IsExpanded");
            RaisePropertyChanged("Entity");
        }

        /// <summary>
        /// Only Add and Remove are mirrored into ChildrenCollection, and only the first item of
        /// each event. A new child is sorted into place only when this node is expanded.
        /// </summary>
        public override void CollectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.CollectionChange(sender, e);

            if (_childrenCollection != null)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    _childrenCollection.Add(e.NewItems[0] as NodeBase);
                    if (IsExpanded)
                    {
                        _childrenCollection.Sort();
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    _childrenCollection.Remove(e.OldItems[0] as NodeBase);
                }
            }
        }

        private string ParentToiltip => Parent is TreeNodeBase ? (Parent as TreeNodeBase).ToolTip : string.Empty;

        protected virtual string GetToolTip()
        {
            // The tooltip is the parent's tooltip, a slash, then this entity's name. For example,
            // "Main St" and "12" give "Main St/12". A parent whose key ends with ",Group]" ends
            // the chain, so group names are left out of the path.
            if (Parent != null && !Parent.Key.EndsWith(",Group]"))
            {
                return ParentToiltip + "/" + GetEntityName;
            }

            return GetEntityName; 
        }

        protected override void OnParentChange()
        {
            _toolTip = string.Empty;
            base.OnParentChange();
        }

        /// <summary>
        /// Zwracanie wyświetlanej nazwy.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
