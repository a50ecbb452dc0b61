/*
 * Holds the ordered building nodes of one route and edits their order numbers. The list is read
 * lazily from the shared model by route name and cached until RefreshView clears it and notifies
 * the view. Each read returns a new list sorted by order number, but order numbers are set on the
 * listed nodes themselves. Adding buildings runs on a BackgroundWorker with the busy flag raised
 * until it completes. Every move and delete changes order numbers in place and then refreshes.
 */
using GalaSoft.MvvmLight;
using Torroza.Controls.RoutesManager.Views;
using System.Linq;
using Torroza.Models.Routes;
using Torroza.Database.Local;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torroza.Controls.RoutesManager.ViewModels
{
    public class RouteContentViewModel : ViewModelBase
    {
        private BackgroundWorker _worker;
        private Model _currentModelsSet;
        private IRoute _route;   
        /// <summary>
        /// Cache of the route's nodes. Null means the next read of BuildingCollection reloads it
        /// from the model.
        /// </summary>
        private List<IRouteAddressNode> _buildingCollection;
        private IRouteAddressNode _selectedBuilding;
        /// <summary>
        /// Target order number for the pending add, where -1 means append. It is kept in a field
        /// because the worker receives only the building list.
        /// </summary>
        private int _dropIndex;
        
        public List<IRouteAddressNode> BuildingCollection
        {
            get
            {
                if(_buildingCollection==null)
                {
                    _buildingCollection = new List<IRouteAddressNode>();
                    if(_route!=null)
                    {
                        // The route is matched by name, not by reference, so a route whose name is
                        // not in the model gives an empty list.
                        var route = _currentModelsSet.Route.FirstOrDefault(e => e.Name == _route.Name);
                        if(route!=null)
                        {
                            foreach (var bul in route.Buildings)
                            {
                                _buildingCollection.Add(bul);
                            }
                        }
                    }
                }
                // A new sorted list is built on every read, so adding to the result never reaches
                // the cache. Loops that read BuildingCollection re-sort each time.
                return _buildingCollection.OrderBy(e=>e.OrderNumer).ToList();
            }
        }
        public IRouteAddressNode SelectedBuilding
        {
            get { return _selectedBuilding; }
            set
            {
                _selectedBuilding = value;
                RaisePropertyChanged("SelectedBuilding");
            }
        }

        public RouteContentViewModel(IRoute route, Model currentModelsSet)
        {
            _currentModelsSet = currentModelsSet;
            _route = route;
        }

        /// <summary>
        /// Clears the cache so the next read reloads from the model, then tells bound views to read
        /// the property again.
        /// </summary>
        public void RefreshView()
        {
            _buildingCollection = null;
            RaisePropertyChanged("BuildingCollection");
        }

        private void ReorganizeOrder()
        {
            // Renumbers every node 1, 2, 3 and so on in its current sort order, which closes gaps;
            // for example, order numbers 2, 5 and 9 become 1, 2 and 3.
            int index = 1;
            BuildingCollection.OrderBy(e => e.OrderNumer).ToList().ForEach(elem =>
                {
                    elem.OrderNumer = index;
                    index++;
                });
        }

        public void DeleteSelectedBuilding()
        {
            if( _route!=null && SelectedBuilding!=null)
            {
                _currentModelsSet.RemoveAddressNodeRoute(SelectedBuilding);
                SelectedBuilding = null;
                // The cache is cleared before renumbering so ReorganizeOrder reloads the list
                // without the removed node; the old cache would still hand the deleted node a
                // number.
                _buildingCollection = null;
                ReorganizeOrder();
                RefreshView();
            }
        }

        internal void AddBuildingNode(List<IAddressNode> buildings, int dropIndex)
        {
            // Must be set before the worker starts, because Worker_DoWork reads this field rather
            // than an argument.
            _dropIndex = dropIndex;
            if (buildings != null)
            {
                // The busy flag stays raised until Worker_RunWorkerCompleted clears it. A null
                // list starts no work and leaves the flag untouched.
                BusyAgregator.IsBusyChanged(this, true);
                _worker = new BackgroundWorker();
                _worker.DoWork += Worker_DoWork;
                _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                _worker.RunWorkerAsync(buildings);
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RefreshView();
            BusyAgregator.IsBusyChanged(this, false);
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var list = e.Argument as List<IAddressNode>;
            if (list != null)
            {
                if (_dropIndex == -1)
                {
                    // Appends after the highest current order number, or starts at 1 for an empty
                    // route; for example, with 1, 2 and 3 present, two new nodes get 4 and 5.
                    var beforeLast = BuildingCollection.OrderBy(y => y.OrderNumer).LastOrDefault();

                    var ind = beforeLast != null ? beforeLast.OrderNumer + 1 : 1;
                    foreach (var bui in list)
                    {
                        // Skips buildings already on the route, comparing address nodes against
                        // the cached list.
                        if (BuildingCollection.All(elem => elem.AddressNode != bui))
                        {
                            var node = new RouteAddressNode(_route, bui, ind);
                            _currentModelsSet.AddAddressNodeRoute(node,false);
                            ind++;
                        }
                    }
                }
                else
                {
                    // Makes room first: every node at or after the drop position moves back by the
                    // full input count. For example, dropping two buildings at 3 turns 3 and 4
                    // into 5 and 6, and the new nodes take 3 and 4. A skipped input still leaves
                    // its gap.
                    var ind = _dropIndex;
                    var buildingsCount = list.Count;
                    BuildingCollection.Where(b => b.OrderNumer >= _dropIndex).ToList().ForEach(b =>
                    {
                        b.OrderNumer = b.OrderNumer + buildingsCount;
                    });
                    foreach (var bui in list)
                    {
                        if (BuildingCollection.All(elem => elem.AddressNode != bui))
                        {
                            var node = new RouteAddressNode(_route, bui, ind);
                            _currentModelsSet.AddAddressNodeRoute(node, true);
                            ind++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the selected node with the node one number lower. If there are gaps, the selected
        /// node first steps down through the empty numbers. For example, with 1 and 4 and 4
        /// selected, it steps 4 to 3 to 2, meets 1, and the two end as 1 and 2. The Any check
        /// ensures a lower node exists, so the loop ends.
        /// </summary>
        internal void MoveUpSelectedBuilding()
        {
            if (SelectedBuilding != null)
            {
                if (BuildingCollection.Any(e => e.OrderNumer < SelectedBuilding.OrderNumer))
                {
                    var changed = false;
                    while (!changed)
                    {
                        var firstPrev = BuildingCollection.FirstOrDefault(e => e.OrderNumer == SelectedBuilding.OrderNumer - 1);
                        if (firstPrev == null)
                        {
                            SelectedBuilding.OrderNumer--;
                        }
                        else
                        {
                            SelectedBuilding.OrderNumer--;
                            firstPrev.OrderNumer++;
                            changed = true;
                        }
                    }
                }

                RefreshView();
            }
        }

        /// <summary>
        /// Mirror of MoveUpSelectedBuilding. The selected node steps up through empty numbers until
        /// it meets the next node, then the two swap; the Any check ensures the loop ends.
        /// </summary>
        internal void MoveDownSelectedBuilding()
        {
            if (SelectedBuilding != null)
            {
                if (BuildingCollection.Any(e => e.OrderNumer > SelectedBuilding.OrderNumer))
                {
                    var changed = false;
                    while (!changed)
                    {
                        var firstPrev = BuildingCollection.FirstOrDefault(e => e.OrderNumer == SelectedBuilding.OrderNumer + 1);
                        if (firstPrev == null)
                        {
                            SelectedBuilding.OrderNumer ++;
                        }
                        else
                        {
                            SelectedBuilding.OrderNumer ++;
                            firstPrev.OrderNumer --;
                            changed = true;
                        }
                    }
                }

                RefreshView();
            }
        }

        internal void MoveToLastSelectedBuilding()
        {
            if (SelectedBuilding != null)
            {
                // int.MaxValue sorts after every other node, and renumbering then turns it into
                // the node count.
                SelectedBuilding.OrderNumer = int.MaxValue;
                ReorganizeOrder();
                RefreshView();
            }
        }

        internal void MoveToFirstSelectedBuilding()
        {
            if (SelectedBuilding != null)
            {
                // -1 sorts before any node numbered from 1, and renumbering then turns it into 1.
                SelectedBuilding.OrderNumer = -1;
                ReorganizeOrder();
                RefreshView();
            }
        }

        /// <summary>
        /// Moves the node at oldPosition to newPosition one step at a time and shifts each node it
        /// passes by one the other way. For example, with old 4 and new 2, node 3 becomes 4, node 2
        /// becomes 3, and the dragged node becomes 2. If nothing holds oldPosition, the view is
        /// only refreshed.
        /// </summary>
        internal void ReplaceBuilding(int newPosition, int oldPosition)
        {
            var draggedItem = BuildingCollection.FirstOrDefault(e => e.OrderNumer == oldPosition);
            if (draggedItem != null)
            {
                if (oldPosition > newPosition)
                {
                    while (oldPosition > newPosition)
                    {
                        var toReplace = oldPosition--;
                        var dropItem = BuildingCollection.FirstOrDefault(e => e.OrderNumer == oldPosition);
                        if (dropItem != null)
                        {
                            dropItem.OrderNumer = oldPosition + 1;
                        }
                        draggedItem.OrderNumer--;
                    }
                }
                else if (oldPosition < newPosition)
                {
                    while (oldPosition < newPosition)
                    {
                        var toReplace = oldPosition++;
                        var dropItem = BuildingCollection.FirstOrDefault(e => e.OrderNumer == oldPosition);
                        if (dropItem != null)
                        {
                            dropItem.OrderNumer = oldPosition - 1;
                        }
                        draggedItem.OrderNumer++;
                    }
                }
            }
            RefreshView();
        }
    }
}
