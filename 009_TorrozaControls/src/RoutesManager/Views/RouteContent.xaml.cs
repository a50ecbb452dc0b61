/*
 * A user control that shows one route's buildings in a ListView, backed by a RouteContentViewModel
 * built from the route and the local database model. Public move, refresh and delete methods
 * forward to that view model and do nothing while the DataContext is null. Dragging a node out of
 * the address tree adds its buildings at the drop position. Dragging an item already in the list
 * reorders the route through ReplaceBuilding. The attached IsDragOver flag is set on the list item
 * under the cursor during a drag and cleared on leave or drop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torroza.Controls.RoutesManager.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.RoutesManager.Views
{
    /// <summary>
    /// Логика взаимодействия для RouteContent.xaml
    /// </summary>
    public partial class RouteContent : UserControl
    {
        

        /// <summary>
        /// A direct cast, so a DataContext of any other type throws on read.
        /// </summary>
        public RouteContentViewModel ViewModel
        {
            get { return (RouteContentViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }

        public RouteContent(RouteViewModel route, Database.Local.Model currentModelsSet)
        {
            InitializeComponent();
            ViewModel = new RouteContentViewModel(route, currentModelsSet);
            this.AllowDrop = true;
            this.BorderThickness = new Thickness(0);
            this.DragEnter += RouteListView_DragEnter;
            // Handlers go through AddHandler on the control itself, so routed events bubbling up
            // from any ListViewItem inside are caught here.
            this.AddHandler(ListViewItem.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(ListViewItem_PeviewLeftButtonDown));
            this.AddHandler(ListViewItem.DropEvent, new DragEventHandler(ListViewItem_Drop));
            this.AddHandler(ListViewItem.DragEnterEvent, new DragEventHandler(ListViewItem_DragEnter));
            this.AddHandler(ListViewItem.DragLeaveEvent, new DragEventHandler(ListViewItem_DragLeave));
            this.MouseEnter += MyTabItemContent_MouseEnter;
        }

        internal void RefreshStructure()
        {
            if (ViewModel != null)
            {
                ViewModel.RefreshView();
            }
        }

        internal void DeleteSelectedBuilding()
        {
            if (ViewModel != null)
            {
                ViewModel.DeleteSelectedBuilding();
            }
        }

        /// <summary>
        /// Re-enables dropping, because RouteListView_DragEnter turns AllowDrop off when the
        /// dragged node is of an unsupported type.
        /// </summary>
        void MyTabItemContent_MouseEnter(object sender, MouseEventArgs e)
        {
            this.AllowDrop = true;
        }


        /// <summary>
        /// Registered without metadata, so an element that never had it set reads false.
        /// </summary>
        public static readonly DependencyProperty IsDragOverProperty = DependencyProperty.RegisterAttached("IsDragOver",
          typeof(Boolean), typeof(RouteContent));

        public static bool GetIsDragOver(UIElement element)
        {
          return (bool)element.GetValue(IsDragOverProperty);
        }

        public static void SetIsDragOver(UIElement element, bool value)
        {
          element.SetValue(IsDragOverProperty, value);
        }

        /// <summary>
        /// Перемещает выделенное здание в самое начало
        /// </summary>
        public void MoveToFirst()
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.MoveToFirstSelectedBuilding();
            }
        }

        /// <summary>
        /// Перемещает выделенное здание в самый конец
        /// </summary>
        public void MoveToLast()
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.MoveToLastSelectedBuilding();
            }
        }

        /// <summary>
        /// Перемещает выделенное здание вверх
        /// </summary>
        public void MoveUp()
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.MoveUpSelectedBuilding();
            }
        }

        /// <summary>
        /// Перемещает выделенное здание вниз
        /// </summary>
        public void MoveDown()
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.MoveDownSelectedBuilding();
            }
        }

        /// <summary>
        /// Accepts only street or building nodes; any other address type turns AllowDrop off and
        /// marks the event handled. Data that carries no IAddressNode leaves AllowDrop true.
        /// </summary>
        private void RouteListView_DragEnter(object sender, DragEventArgs e)
        {
            this.AllowDrop = true;
            IAddressNode address = (IAddressNode)e.Data.GetData(typeof(IAddressNode));
            if (address != null)
            {
                if (address.Type == AddressNodeTypes.Street || address.Type == AddressNodeTypes.Building)
                {
                    
                    this.AllowDrop = true;
                }
                else
                {
                    
                    this.AllowDrop = false;
                    e.Handled = true;
                }
            }
        }

        private void ListViewItem_Drop(object sender, DragEventArgs e)
        {
            // Stays -1 when the drop lands outside any item or the target item's OrderNumber is
            // null, and is then passed unchanged to AddBuildingNode.
            int ind = -1;
            e.Handled = true;
            ListViewItem lvi = GetParentListViewItem(e.OriginalSource as FrameworkElement);
            if (lvi != null)
            {
                var data = lvi.DataContext;
                // Exact type comparison, so a derived type of AddressNodeRoute does not supply an
                // index.
                if (data.GetType() == typeof(Database.Local.AddressNodeRoute))
                {
                    if (((Database.Local.AddressNodeRoute)data).OrderNumber != null)
                    {
                        ind = (int)((Database.Local.AddressNodeRoute)data).OrderNumber;
                    }
                }
                SetIsDragOver(lvi, false);
            }

            var buildingVM = (AddressStructure.EditableAddressStructure.ViewModels.AddressNodeViewModel)e.Data.GetData(typeof(AddressStructure.EditableAddressStructure.ViewModels.AddressNodeViewModel));
            if (buildingVM != null)
            {
                // A street adds only its direct children of type Building. For example, a street
                // with three buildings and one other child adds three nodes. A building adds
                // itself alone.
                if (buildingVM.Node.Type == AddressNodeTypes.Street)
                {
                    List<IAddressNode> buildings =
                        buildingVM.Node.Childrens.Where(elem => (elem.Type == AddressNodeTypes.Building)).ToList();
                    ViewModel.AddBuildingNode(buildings, ind);
                }
                else if (buildingVM.Node.Type == AddressNodeTypes.Building)
                {
                    ViewModel.AddBuildingNode(new List<IAddressNode> { buildingVM.Node }, ind);
                }
            }
            else
            {
                // Reorder path: ListViewItem_PeviewLeftButtonDown places the item in the
                // DataObject with SetData(object), which keys it by its runtime type, so this
                // lookup matches when the item is an AddressNodeRoute.
                Database.Local.AddressNodeRoute replacedBuildingVM = (Database.Local.AddressNodeRoute)e.Data.GetData(typeof(Database.Local.AddressNodeRoute));
                if (replacedBuildingVM != null)
                {
                    ListViewItem li2 = GetParentListViewItem(e.OriginalSource as FrameworkElement);
                    if (li2 != null)
                    {
                        int newIndex = ((IRouteAddressNode)li2.Content).OrderNumer;
                        // Dropping an item onto itself gives equal order numbers and triggers no
                        // reorder.
                        if (newIndex != replacedBuildingVM.OrderNumer)
                        {
                            ViewModel.ReplaceBuilding(newIndex, replacedBuildingVM.OrderNumer);
                        }
                    }
                }
            }

            
            // Returns keyboard focus to this control after the drop.
            this.Focus();
        }

        /// <summary>
        /// Selects the clicked item and starts a Move drag that carries it. DoDragDrop blocks until
        /// the drop completes, and any exception it throws is swallowed. Marking the event handled
        /// stops the ListView's own mouse-down processing.
        /// </summary>
        private void ListViewItem_PeviewLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Focus();
            if (ItemsListView.Items.Count > 0)
            {
                ListViewItem li = GetParentListViewItem(e.OriginalSource as FrameworkElement);
                if (li != null)
                {
                    li.IsSelected = true;
                    IRouteAddressNode node = li.Content as IRouteAddressNode;
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        DataObject data = new DataObject();
                        data.SetData(node);
                        try
                        {
                            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                        }
                        catch (Exception)
                        {
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        private void ListViewItem_DragLeave(object sender, DragEventArgs e)
        {
            ListViewItem lvi = GetParentListViewItem(e.OriginalSource as FrameworkElement);
            if (lvi != null)
            {
                SetIsDragOver(lvi, false);
            }
        }

        /// <summary>
        /// Highlights the item under the cursor and reports no drop effect for it.
        /// </summary>
        private void ListViewItem_DragEnter(object sender, DragEventArgs e)
        {
            ListViewItem lvi = GetParentListViewItem(e.OriginalSource as FrameworkElement);
            if (lvi != null)
            {
                SetIsDragOver(lvi, true);
            }

            e.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time and starts from the parent, so the element
        /// passed in is never returned itself. Returns null at the tree root or at a parent that is
        /// not a FrameworkElement. Matches ListViewItem exactly, not derived types.
        /// </summary>
        private ListViewItem GetParentListViewItem(FrameworkElement child)
        {
            if (child != null)
            {
                var vis = VisualTreeHelper.GetParent(child) as FrameworkElement;
                if (vis != null)
                {
                    if (vis.GetType() != typeof(ListViewItem))
                    {
                        return GetParentListViewItem(vis);
                    }

                    return vis as ListViewItem;
                }
                else
                {
                    return null;
                }
            }

            return null;
        }
    }
}
