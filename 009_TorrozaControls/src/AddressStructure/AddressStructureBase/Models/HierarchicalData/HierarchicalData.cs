/*
 * Turns flat entities into a sortable tree of view-model nodes. Each node derives its own key and
 * its parent's key. ReloadCollection keeps the required nodes and their parent chains, then links
 * each kept node under the node whose key matches its parent key. A node's Parent follows its
 * children collection through change events.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort;
using Torroza.Controls.Mvvm;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData
{
    /// <summary>A node of a tree built from flat entities: each names its own key and its parent's key.</summary>
    public abstract class NodeBase : ViewModelBase
    {
        /// <summary>The parent key of top-level nodes.</summary>
        public const string RootKey = "[Root]";

        NodeBase _parent;

        protected NodeBase(object entity)
        {
            Entity = entity;
            Childrens = new SortableObservableCollection<NodeBase>();
            // With this subscription, every later Add or Remove on Childrens updates the child's
            // Parent. Dispose unsubscribes.
            Childrens.CollectionChanged += CollectionChange;
        }

        public object Entity { get; set; }
        public string Key { get; private set; }
        public string ParentKey { get; private set; }
        public SortableObservableCollection<NodeBase> Childrens { get; private set; }

        public NodeBase Parent
        {
            get => _parent;
            set { if (_parent == value) return; _parent = value; OnParentChange(); RaisePropertyChanged(nameof(Parent)); }
        }

        protected abstract string GenerateUniqueKey();
        protected abstract string GenerateParentUniqueKey();

        public void SetKeys()
        {
            Key = GenerateUniqueKey();
            ParentKey = GenerateParentUniqueKey();
        }

        /// <summary>Keeps the children's Parent in step with the collection.</summary>
        public virtual void CollectionChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A removed child is detached only if it still points here, so a node already moved
            // under another parent keeps its new Parent. An event without OldItems or NewItems
            // changes no Parent.
            foreach (NodeBase node in e.OldItems ?? new NodeBase[0]) if (node.Parent == this) node.Parent = null;
            foreach (NodeBase node in e.NewItems ?? new NodeBase[0]) node.Parent = this;
        }

        protected virtual void OnParentChange() { }

        public IEnumerable<NodeBase> GetAllChildren() => Childrens.SelectMany(c => new[] { c }.Concat(c.GetAllChildren()));

        public void DeleteEntity() => OnDeleteEntity();

        protected virtual void OnDeleteEntity()
        {
            // Removing the node from its parent's collection fires CollectionChange there, which
            // clears this node's Parent.
            if (Parent != null) Parent.Childrens.Remove(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (Childrens != null) Childrens.CollectionChanged -= CollectionChange;
            Childrens = null;
            _parent = null;
            Entity = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Builds the tree: every required node is shown under its parent; an optional node only where some
    /// required node stands below it.
    /// </summary>
    public abstract class DataGenerator<T> : ViewModelBase where T : NodeBase
    {
        protected DataGenerator() { }

        protected DataGenerator(bool? externalReloadCollectionHandle)
        {
            ExternalReloadCollectionHandle = externalReloadCollectionHandle;
        }

        public bool? ExternalReloadCollectionHandle { get; }
        /// <summary>Required nodes that fail it are left out on the next reload.</summary>
        public Func<T, bool> Filter { get; set; }
        public List<T> AllNodes { get; private set; } = new List<T>();
        public Dictionary<string, T> AllNodesDictionary { get; private set; } = new Dictionary<string, T>();
        public SortableObservableCollection<T> RootNodes { get; private set; } = new SortableObservableCollection<T>();

        protected abstract IEnumerable<T> GetAllRequiredNodes();
        protected abstract IEnumerable<T> GetAllOptionalNodes();
        public virtual void OnReloadingCollection() { }
        public virtual void OnReloadedCollection() { }
        protected virtual void RaiseAllCanExecuteChanged() { }
        protected virtual void OnRootNodesChange() => RaisePropertyChanged(nameof(RootNodes));

        public void ReloadCollection()
        {
            OnReloadingCollection();
            CleanupCollection();
            // Filter is read on each reload, and a null Filter keeps all required nodes. Optional
            // nodes are never filtered.
            var required = GetAllRequiredNodes().Where(n => Filter == null || Filter(n)).ToList();
            var optional = GetAllOptionalNodes().ToList();
            var all = new Dictionary<string, T>();
            foreach (var node in required.Concat(optional))
            {
                node.SetKeys();
                // When keys collide the first node wins. Required nodes are enumerated first, so a
                // required node beats an optional one with the same key.
                if (!all.ContainsKey(node.Key)) all.Add(node.Key, node);
            }
            var used = new HashSet<string>();
            // Walks up from each required node through parent keys and marks each key as used. The
            // walk stops at a key already marked, which also ends any cycle. Example: required C
            // has parent B, and optional B has parent A. A, B and C are marked, and an optional D
            // that no walk reaches is dropped.
            foreach (var node in required)
                for (var n = node; n != null && used.Add(n.Key);)
                    n = n.ParentKey != null && all.TryGetValue(n.ParentKey, out var p) ? p : null;
            // Only marked nodes enter AllNodes and AllNodesDictionary. Keys are already unique
            // here, so Add cannot throw.
            foreach (var node in all.Values.Where(n => used.Contains(n.Key)))
            {
                AllNodes.Add(node);
                AllNodesDictionary.Add(node.Key, node);
            }
            var roots = new List<T>();
            foreach (var node in AllNodes)
            {
                // A node becomes a root if its parent key is null, matches no kept node, or
                // matches itself. Adding a node to Childrens also sets its Parent through
                // CollectionChange.
                if (node.ParentKey != null && AllNodesDictionary.TryGetValue(node.ParentKey, out var parent) && parent != node) parent.Childrens.Add(node);
                else roots.Add(node);
            }
            // RootNodes is replaced rather than refilled, so OnRootNodesChange raises the change
            // that bindings need.
            RootNodes = new SortableObservableCollection<T>(roots);
            RootNodes.Sort();
            OnRootNodesChange();
            RaisePropertyChanged(nameof(AllNodesDictionary));
            OnReloadedCollection();
            RaiseAllCanExecuteChanged();
        }

        /// <summary>Takes a node and everything below it out of the tree.</summary>
        public void RemoveNodeBase(T node)
        {
            foreach (var n in node.GetAllChildren().OfType<T>().Concat(new[] { node }).ToList())
            {
                AllNodes.Remove(n);
                // The dictionary entry is removed only when it maps to this very instance.
                if (n.Key != null && AllNodesDictionary.TryGetValue(n.Key, out var stored) && stored == n) AllNodesDictionary.Remove(n.Key);
            }
            // Removing the node from its parent's Childrens clears its Parent. Its descendants
            // stay linked under it.
            if (node.Parent != null) node.Parent.Childrens.Remove(node);
            else RootNodes.Remove(node);
        }

        protected virtual void CleanupCollection()
        {
            AllNodes = new List<T>();
            AllNodesDictionary = new Dictionary<string, T>();
            RootNodes = new SortableObservableCollection<T>();
            OnRootNodesChange();
        }

        public void Cleanup() => Dispose();

        protected override void Dispose(bool disposing)
        {
            AllNodes = null;
            AllNodesDictionary = null;
            RootNodes = null;
            base.Dispose(disposing);
        }
    }
}
