using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase
{
    /// <summary>
    /// The root of a tree. It holds the root nodes, the selected node and the keys of the expanded
    /// nodes.
    /// </summary>
    public abstract class TreeStructureBase : DataGenerator<TreeNodeBase>
    {
        public delegate void CollapseHanddler();

        private RelayCommand _collapseSelectedNodeCommand;
        private Dictionary<string, string> _isExpandedObjects;
        private SortableObservableCollection<TreeNodeBase> _rootCollection;

        /// <summary>
        /// Zaznaczony obiekt.
        /// </summary>
        private TreeNodeBase _selected;

        /// <summary>
        /// Zaznaczony obiekt.
        /// </summary>
        public TreeNodeBase Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // OnSelectedChanged runs before listeners are notified of the new value.
                _selected = value;
                OnSelectedChanged();
                RaisePropertyChanged("Selected");
            }
        }

        /// <summary>
        /// Główna kolekcja.
        /// </summary>
        public SortableObservableCollection<TreeNodeBase> RootCollection
        {
            get
            {
                // Built once from RootNodes and sorted. It stays null while RootNodes is null.
                if (_rootCollection == null && RootNodes != null)
                {
                    _rootCollection = new SortableObservableCollection<TreeNodeBase>(RootNodes);
                    _rootCollection.Sort();
                }
                return _rootCollection;
            }
        }

        /// <summary>
        /// Lista rozwinięch objektów.
        /// </summary>
        public Dictionary<string, string> IsExpandedObjects
        {
            get
            {
                // Presence of a key is what marks a node as expanded. Collapsed nodes are removed,
                // so every stored value is "True".
                return _isExpandedObjects ?? (_isExpandedObjects = new Dictionary<string, string>());
            }
        }

        /// <summary>
        /// Czy wyświetlać gałęzie, które są puste (gałąź bez elementów)
        /// </summary>
        public bool IsHidingEmptyNodes { get; set; }

        public RelayCommand CollapseSelectedNodeCommand
        {
            get
            {
                return _collapseSelectedNodeCommand ?? 
                    (_collapseSelectedNodeCommand = new RelayCommand(
                        () =>
                        {
                            CollapseSelected?.Invoke();
                        }));
            }
        }

        public event CollapseHanddler CollapseSelected;

        /// <summary>
        /// Metoda aktywowana po zmianie objektów na drzewie.
        /// </summary>
        public void OnIsExpandedObjectsChange()
        {
            // Refreshes every node so its IsExpanded binding re-reads the dictionary.
            if (AllNodes != null)
            {
                foreach (var node in AllNodes)
                {
                    node.RefreshProperties();
                }
            }
        }

        /// <summary>
        /// (TYLKO)Rozwojenie wskazanego objektu. W górze!
        /// </summary>
        public void SetExpandToRoot(string uniqueKey, bool isSelected)
        {
            // Unknown keys are ignored.
            if (AllNodesDictionary.ContainsKey(uniqueKey))
            {
                AllNodesDictionary[uniqueKey].SetExpandToRoot();
                
                if (isSelected)
                {
                    // Setting IsSelected already makes the tree refresh Selected from all nodes.
                    // The assignment below sets the same node directly.
                    AllNodesDictionary[uniqueKey].IsSelected = true;
                    Selected = AllNodesDictionary[uniqueKey];
                }
            }
        }

        /// <summary>
        /// Metoda rozwijanie wskazanegu nodea oraz zapis/odchacz (ustawienie node)
        /// </summary>
        public void SedExpandedObjects(TreeNodeBase treeNodeBase, bool value)
        {
            // rozwijanie objektu i  zarejestrowanie go w jednej z list.
            if (treeNodeBase != null && treeNodeBase.Key != null)
            {
                // Nodes without a key are never recorded.
                var key = treeNodeBase.Key;
                var valueToString = value.ToString();

                // usunięcie wpisu z listy objektów już rozwiniętych kiedy zamykamy i dodanie kiedy otwieramy.
                if (IsExpandedObjects.ContainsKey(key))
                {
                    if (value)
                    {
                        IsExpandedObjects[key] = valueToString;
                    }
                    else
                    {
                        IsExpandedObjects.Remove(key);
                    }
                }
                else
                {
                    if (value)
                    {
                        IsExpandedObjects.Add(key, valueToString);
                    }
                }

                // zmieniając stan odświerzamy objekt w drzewie - ta metoda jest używana w IsExpanded podczas setowania.
                treeNodeBase.RefreshProperties();
            }
        }

        protected override void OnRootNodesChange()
        {
            _rootCollection = null;
            RaisePropertyChanged("RootCollection");
            base.OnRootNodesChange();
        }

        protected TreeStructureBase()
        { }

        protected TreeStructureBase(bool? externalReloadCollectionHandle) : base(externalReloadCollectionHandle)
        { }

        protected virtual void CleanupCollection(bool clearExpandedObjects = true)
        {
            // With clearExpandedObjects false, the expanded keys survive the reload. Nodes rebuilt
            // with the same keys then show as expanded again.
            Selected = null;

            if (clearExpandedObjects && _isExpandedObjects != null)
            {
                _isExpandedObjects.Clear();
                _isExpandedObjects = null;
            }

            base.CleanupCollection();
            RaisePropertyChanged("RootCollection");
            RaisePropertyChanged("RootNodes");
        }

        protected override void Dispose(bool disposing)
        {
            Selected = null;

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

            CollapseSelected = null;
            _collapseSelectedNodeCommand = null;
            base.Dispose(disposing);
        }

        protected virtual void OnSelectedChanged()
        { }

        internal void RefreshSeleted()
        {
            // The first node marked selected wins. If no node is selected, Selected becomes null.
            Selected = AllNodes.FirstOrDefault(f => f.IsSelected);
        }
    }
}
