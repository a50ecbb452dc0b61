/*
 * Adds tree-view behaviour to a hierarchical node: a sorted child list for binding, a cached
 * display name, a path-like tool tip, selection and expansion. Expansion is not stored on the node
 * but in the owning TreeStructureBase's IsExpandedObjects, keyed by the node's Key. Selection
 * changes make the tree rescan its nodes for the selected one. ChangeKey keeps the tree's
 * AllNodesDictionary and expansion map in step when a key changes, recursing into children, and
 * RefreshProperties(object) is the entry point that swaps the entity, raises notifications and
 * rekeys.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Torroza.Assets.Classes;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase
{
    public abstract class TreeNodeBase : NodeBase
    {
        private SortableObservableCollection<NodeBase> _childrenCollection;

        private string _displayName;

        private string _toolTip;

        public TreeStructureBase TreeStructure { get; private set; }
        public virtual bool HasAdditionalItems { get; private set; }

        public SortableObservableCollection<NodeBase> ChildrenCollection
        {
            get
            {
                // Built lazily from Childrens and sorted once; afterwards CollectionChange keeps
                // it in step and OnExpandedChange re-sorts it. It stays null while Childrens is
                // null.
                if (_childrenCollection == null && this.Childrens != null)
                {
                    _childrenCollection = new SortableObservableCollection<NodeBase>(this.Childrens);
                    _childrenCollection.Sort();
                }
                return _childrenCollection;
            }
        }

        private bool _isSelected;

        public string DisplayName
        {
            get
            {
                // Caches the GetDisplayName result; RefreshProperties sets the field back to null
                // so the next read recomputes it.
                return _displayName ?? (_displayName = GetDisplayName());
            }
            set
            {
                _displayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }        

        public string ToolTip
        {
            get
            {
                // A null or empty field is recomputed; OnParentChange sets it to empty so the path
                // is rebuilt after the node moves.
                if (string.IsNullOrEmpty(_toolTip))
                {
                    _toolTip = GetToolTip();
                }

                return _toolTip;
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
                // The notification is raised before the tree recomputes its Selected node, which
                // it does by scanning all nodes for the first selected one.
                OnSelectedChange(value);
            }
        }

        public virtual void OnSelectedChange(bool isSelected)
        {
            if (this.TreeStructure != null)
            {
                this.TreeStructure.RefreshSeleted();
            }
        }

        public bool IsExpanded
        {
            get
            {
                // Without a key or an owning tree a node reads as collapsed; otherwise it is
                // expanded exactly when its key is present in the tree's map.
                if (this.Key != null)
                {
                    string tmp = this.Key;
                    return this.TreeStructure != null && this.TreeStructure.IsExpandedObjects.ContainsKey(tmp);                    
                }
                else
                {
                    return false;
                }                
            }
            set
            {
                // Without an owning tree the setter does nothing, not even raise a notification.
                if (this.TreeStructure != null)
                {
                    this.TreeStructure.SedExpandedObjects(this, value);
                    
                    // Runs after the map is updated, so OnExpandedChange reads the new state and
                    // sorts the children when expanding.
                    OnExpandedChange();                    
                    
                    RaisePropertyChanged("IsExpanded");
                }
            }
           
        }

        protected virtual void OnExpandedChange()
        {
            if (IsExpanded && _childrenCollection != null)
            {
                _childrenCollection.Sort();
            }
        }

        public void SetExpandToRoot()
        {
            IsExpanded = true;

            // The walk stops at the first ancestor that is not a TreeNodeBase.
            if (this.Parent is TreeNodeBase)
            {
                (this.Parent as TreeNodeBase).SetExpandToRoot();                
            }
        }

        public void ExpandAll()
        {
            IsExpanded = true;
            // Childrens must not be null here, since OfType on null throws.
            foreach (var child in this.Childrens.OfType<TreeNodeBase>())
            {
                child.ExpandAll();
            }
        }

        public void CollapseAll()
        {
            IsExpanded = false;
            foreach (var child in this.Childrens.OfType<TreeNodeBase>())
            {
                child.CollapseAll();
            }
        }

        /// <summary>
        /// Collapses this node's children except exceptionalChildren, then asks the parent to do
        /// the same with this node spared. E.g. called on C (under B, under A) with null, C's
        /// children, B's other children and A's other children collapse, while C, B and A keep
        /// their state.
        /// </summary>
        public void CollapseAllBranchToRoot(TreeNodeBase exceptionalChildren)
        {
            foreach (var child in this.Childrens.OfType<TreeNodeBase>())
            {
                if (child != exceptionalChildren)
                {
                    child.IsExpanded = false;
                }
            }

            if (this.Parent is TreeNodeBase)
            {
                (this.Parent as TreeNodeBase).CollapseAllBranchToRoot(this);
            }
        }
        
        protected TreeNodeBase(TreeStructureBase treeStructure, object entity)
            : base(entity)
        {
            this.TreeStructure = treeStructure;
        }

        /// <summary>
        /// Drops the tree reference and empties the child list before the base cleanup.
        /// </summary>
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

        protected abstract string GetDisplayName();

        public void RefreshProperties(object entity)
        {
            // Both branches refresh and rekey; the entity is only swapped when a different
            // instance is passed.
            if (this.Entity != entity)
            {
                this.Entity = entity;
                RefreshProperties();
                this.ChangeKey();
            }
            else
            {
                RefreshProperties();
                this.ChangeKey();
            }

            OnRefreshProperties();
        }

        protected virtual void OnRefreshProperties()
        {
        }

        public void ChangeKey()
        {
            string newkey = this.GenerateUniqueKey();
            // When the key is unchanged, only SetKeys runs and the dictionaries are left alone.
            if (this.Key == newkey)
            {
                SetKeys();
            }
            else
            {
                // A clash with another node's key or a missing old entry throws before anything
                // has been changed.
                if (TreeStructure.AllNodesDictionary.ContainsKey(newkey))
                {
                    throw new Exception("New key exist");
                }

                if (!TreeStructure.AllNodesDictionary.ContainsKey(this.Key))
                {
                    throw new Exception("Old key not exist");
                }

                TreeStructure.AllNodesDictionary.Remove(this.Key);

                var isExpanded = false;
                // Expansion is read before SetKeys because IsExpanded looks up the current key;
                // the old map entry is removed and, after rekeying, the setter records the same
                // state under the new key.
                if (this.IsExpanded)
                {
                    this.TreeStructure.IsExpandedObjects.Remove(this.Key);
                    isExpanded = true;
                }

                SetKeys();

                TreeStructure.AllNodesDictionary.Add(this.Key, this);

                // Children are rekeyed after this node is registered under its new key; ToList
                // takes a snapshot first.
                this.Childrens.OfType<TreeNodeBase>().ToList().ForEach(e => e.ChangeKey());

                if (isExpanded)
                {
                    this.IsExpanded = true;
                }
            }
        }

        public virtual void RefreshProperties()
        {
            _displayName = null;
            RaisePropertyChanged("DisplayName");
            RaisePropertyChanged("IsExpanded");
            RaisePropertyChanged("Entity");
        }

        public override void CollectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.CollectionChange(sender, e);
            if (_childrenCollection != null)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // Only the first item of an Add or Remove event is mirrored, and a collapsed
                    // node is not re-sorted until it expands.
                    _childrenCollection.Add(e.NewItems[0] as NodeBase);
                    if (this.IsExpanded)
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

        private string ParentToiltip
        {
            get
            {
                if (this.Parent is TreeNodeBase)
                {
                    return (this.Parent as TreeNodeBase).ToolTip;
                }

                return string.Empty;
            }
        }

        protected virtual string GetToolTip()
        {            
            if (this.Parent != null)
            {
                // Builds a backslash path from the parent's tool tip: a parent tip \City and name
                // Street give \City\Street. A parent that is not a TreeNodeBase contributes an
                // empty string, giving \Street. The Replace collapses a doubled separator, such as
                // when the parent's tip is just \.
                return string.Format("{0}\\{1}", ParentToiltip, GetEntityName).Replace(@"\\", @"\");
            }

            // A node with no parent gets a leading backslash, e.g. \City.
            return @"\" + GetEntityName;            
        }

        protected override void OnParentChange()
        {
            _toolTip =string.Empty;
            base.OnParentChange();
        }

        public override string ToString()
        {
            return DisplayName;
        }

        protected abstract bool IsExpandedOnLoad { get; }
        protected abstract string GetEntityName { get; }
    }
}
