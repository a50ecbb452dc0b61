/*
 * Holds the tree-wide view state shared by the TreeNodeBase nodes: the selected node, a sorted
 * root list for binding, the map of expanded node keys, and a command that raises
 * CollapseSelected. Nodes write expansion through SedExpandedObjects and report selection through
 * RefreshSeleted. Because expansion is keyed by node key rather than held by the node, it lives
 * here. CleanupCollection and Dispose reset this state around the base data generator's own
 * cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Torroza.Assets.Classes;
using Torroza.Controls.AddressStructure.AddressStructureBase.Classes.Logging;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase
{
    public abstract class TreeStructureBase : DataGenerator<TreeNodeBase>, IDisposable
    {
        private RelayCommand _collapseSelectedNodeCommand;
        private Dictionary<string, string> _isExpandedObjects;
        private SortableObservableCollection<TreeNodeBase> _rootCollection;
        private TreeNodeBase _selected;
        
        protected TreeStructureBase()
        {
        }
        
        protected TreeStructureBase(bool? externalReloadCollectionHandle)
            : base(externalReloadCollectionHandle)
        {
        }

        public TreeNodeBase Selected
        {
            get { return _selected; }
            set
            {
                // OnSelectedChanged runs before the notification, so overrides see the new value
                // first.
                _selected = value;
                OnSelectedChanged();                
                RaisePropertyChanged("Selected");
            }
        }

        public SortableObservableCollection<TreeNodeBase> RootCollection
        {
            get
            {
                // Built once and sorted; OnRootNodesChange and CleanupCollection reset it so it
                // is rebuilt on the next read.
                if (_rootCollection == null && this.RootNodes != null)
                {
                    _rootCollection = new SortableObservableCollection<TreeNodeBase>(this.RootNodes);
                    _rootCollection.Sort();
                }
                return _rootCollection;
            }
        }     

        public Dictionary<string, string> IsExpandedObjects
        {
            get
            {
                // Created on first use. Only the keys matter, since SedExpandedObjects removes
                // collapsed entries and stores the text True for expanded ones.
                return _isExpandedObjects ?? (_isExpandedObjects = new Dictionary<string, string>());
            }
        }

        public bool IsHidingEmptyNodes { get; set; }

        public RelayCommand CollapseSelectedNodeCommand
        {
            get
            {
                return _collapseSelectedNodeCommand ?? (_collapseSelectedNodeCommand = new RelayCommand(delegate
                {
                    // The command raises the event only when a handler is attached.
                    if (this.CollapseSelected != null)
                    {
                        this.CollapseSelected();
                    }
                }));
            }
        }

        public delegate void CollapseHanddler();
        public event CollapseHanddler CollapseSelected;

        public void OnIsExpandedObjectsChange()
        {
            // Refreshes every node so bindings re-read IsExpanded after the map has been changed
            // as a whole.
            if (this.AllNodes != null)
            {
                foreach (var node in this.AllNodes)
                {
                    node.RefreshProperties();
                }
            }
        }

        public void SetExpandToRoot(string uniqueKey, bool isSelected)
        {
            // An unknown key is ignored silently.
            if (this.AllNodesDictionary.ContainsKey(uniqueKey))
            {
                this.AllNodesDictionary[uniqueKey].SetExpandToRoot();
                if (isSelected)
                {
                    // Setting IsSelected already makes the tree rescan through RefreshSeleted;
                    // Selected is then assigned directly to this node.
                    this.AllNodesDictionary[uniqueKey].IsSelected = true;
                    this.Selected = this.AllNodesDictionary[uniqueKey];
                }
            }
        }        

        public void SedExpandedObjects(TreeNodeBase treeNodeBase, bool value)
        {
            if (treeNodeBase != null && treeNodeBase.Key != null)
            {
                var key = treeNodeBase.Key;
                var valueStr = value.ToString();

                // True adds or overwrites the entry, false removes it, and false for an absent key
                // leaves the map unchanged; a null node or key does nothing.
                if (this.IsExpandedObjects.ContainsKey(key))
                {
                    if (value)
                    {
                        this.IsExpandedObjects[key] = valueStr;
                    }
                    else
                    {
                        this.IsExpandedObjects.Remove(key);
                    }
                }
                else 
                {
                    if (value)
                    {
                        this.IsExpandedObjects.Add(key, valueStr); 
                    }
                }
                
                // Makes the node raise its DisplayName, IsExpanded and Entity notifications.
                treeNodeBase.RefreshProperties();                
            }
        }

        protected override void OnRootNodesChange()
        {
            // Dropping the cached root list makes the next RootCollection read rebuild and sort it
            // from the new root nodes.
            _rootCollection = null;
            RaisePropertyChanged("RootCollection");
            base.OnRootNodesChange();
        }

        protected virtual void CleanupCollection(bool clearExpandedObjects = true)
        {
            // Selection is cleared first, before the base cleanup discards the nodes.
            this.Selected = null;

            // Passing false keeps the expansion map, so nodes that come back with the same keys
            // reopen after a reload.
            if (clearExpandedObjects && _isExpandedObjects != null)
            {
                _isExpandedObjects.Clear();
                _isExpandedObjects = null;
            }
            base.CleanupCollection();
            
            _rootCollection = null;
            RaisePropertyChanged("RootCollection");
            RaisePropertyChanged("RootNodes");
        }

        protected override void Dispose(bool disposing)
        {
            this.Selected = null;
            if (_rootCollection != null)
            {
                _rootCollection.Clear();
                _rootCollection = null;
            }

            if (_isExpandedObjects != null)
            {
                _isExpandedObjects.Clear();
                _isExpandedObjects = null;
            }
            // Removing the handlers and the command lets the subscribers be released along with
            // this instance.
            this.CollapseSelected = null;
            _collapseSelectedNodeCommand = null;

            base.Dispose(disposing);
        }

        protected virtual void OnSelectedChanged()
        {
        }    

        internal void RefreshSeleted()
        {
            // Takes the first selected node in AllNodes order, or null if there is none; AllNodes
            // must be non-null here.
            this.Selected = this.AllNodes.FirstOrDefault(f => f.IsSelected);
        }
    }
}
