/*
 * Implements an editable address-structure tree on top of AddressStructureBase. It turns the view
 * model's show-reading events into ShowReadsRequest objects for an externally bound command. It
 * passes the view model's remove and modify notifications on as its own events, and maps Delete
 * and F2 to the view model's delete and edit commands. Drag-and-drop starts from the last selected
 * node, which is kept in _draggedItem. GetDragDropEffect decides which node kinds may be dropped
 * where, and a drop is handed to the view model's ChangeParent. Right-click selects the row under
 * the pointer, or clears the selection on empty space, before it builds the context menu.
 */
using GalaSoft.MvvmLight.Command;
using Torroza.Controls.AddressStructure.AddressStructureBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels;
using Torroza.Controls.ReadsPanels.Classes;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AT.Models.Devices;
using Torroza.Controls.AddressStructure.AddressStructureBase.ContextMenu;
using Torroza.Database.Local;
using Torroza.Models.Routes;


namespace Torroza.Controls.AddressStructure.EditableAddressStructure
{
    public class EditableAddressStructure : AddressStructureBase.AddressStructureBase
    {
        public static readonly DependencyProperty ShowReadsCommandProperty =
            DependencyProperty.Register("ShowReadsCommand", typeof(RelayCommand<ShowReadsRequest>), typeof(EditableAddressStructure), new PropertyMetadata(null, ShowReadsCommandChanged));

        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get { return (RelayCommand<ShowReadsRequest>)GetValue(ShowReadsCommandProperty); }
            set { SetValue(ShowReadsCommandProperty, value); }
        }

        /// <summary>
        /// Only a non-null RelayCommand is copied into _showReadsCommand, so clearing the binding
        /// to null leaves the previously stored command in place.
        /// </summary>
        public static void ShowReadsCommandChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EditableAddressStructure view = d as EditableAddressStructure;
            RelayCommand<ShowReadsRequest> showReadsCommand = e.NewValue as RelayCommand<ShowReadsRequest>;

            if (view != null && showReadsCommand != null)
            {
                view.SetShowReadsCommand(showReadsCommand);
            }
        }

        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> showReadsCommand)
        {
            this._showReadsCommand = showReadsCommand;
        }

        /// <summary>
        /// Copy of ShowReadsCommand read by the three show-reading handlers. When it is null those
        /// handlers do nothing.
        /// </summary>
        private RelayCommand<ShowReadsRequest> _showReadsCommand;
        /// <summary>
        /// Pointer position, relative to this control, recorded on every left-button press.
        /// OnMouseMove compares against it to decide when a drag begins.
        /// </summary>
        private Point _dragStart;
        /// <summary>
        /// Node that a drag will carry. It is set whenever the selection changes to a TreeNodeBase,
        /// and cleared when the selection is dropped by a click on blank space or a right-click on
        /// the empty tree.
        /// </summary>
        private TreeNodeBase _draggedItem;

        /// <summary>
        /// Null whenever DataContext is not an EditableAddressStructureViewModel. OnKeyDown guards
        /// against this, but the constructor's subscriptions and OnDrop do not.
        /// </summary>
        private EditableAddressStructureViewModel Vm
        {
            get { return DataContext as EditableAddressStructureViewModel; }
        }

        public event AddressNodesModifyHandler AddressNodesRemove;

        public EditableAddressStructure()
            : base(new EditableAddressStructureViewModel())
        {
            // In the designer the control stays as plain as the base makes it: no drop support,
            // templates, context menus or view-model subscriptions.
            if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic) return;

            AllowDrop = true;

            // Both resources are pack URIs into this assembly, so the node templates and context
            // menus come from its XAML dictionaries.
            ItemTemplateSelector = GetITemplateSelector(
                "/Torroza.Controls;component" +
                "/AddressStructure/EditableAddressStructure/Assets/NodeTemplate.xaml");
            ContextMenuSelector = new AddressStructureContextMenuSelector(
                "/Torroza.Controls;component" +
                "/AddressStructure/EditableAddressStructure/Assets/ContextMenuDictionary.xaml");

            Vm.ShowMeasurementReading += _viewModel_ShowMeasurementReading;
            Vm.ShowDiagnositicReading += _viewModel_ShowDiagnositicReading;
            Vm.ShowAlarmReading += _viewModel_ShowAlarmReading;
            Vm.AddressNodesRemove += _viewModel_AddressNodesRemove;
            // Modifications are forwarded through the AddressNodesModify event.
            Vm.AddressNodesModify += OnAddressNodesModify;
        }

        private void _viewModel_AddressNodesRemove(IEnumerable<IAddressNode> addressNodes)
        {
            if (AddressNodesRemove != null)
            {
                AddressNodesRemove(addressNodes);

            }
        }

        /// <summary>
        /// The three show-reading handlers differ only in ReadKind. Each one builds a request and
        /// runs the command only if CanExecute accepts it.
        /// </summary>
        void _viewModel_ShowAlarmReading(IMeasurementPoint measurementPoint)
        {
            if (_showReadsCommand == null) return;

            ShowReadsRequest request = new ShowReadsRequest
            {
                MeasurementPoint = measurementPoint,
                ReadKind = ReadKind.Alarms
            };

            // DeviceType is filled only when the point is the concrete MeasurementPoint type.
            // Other IMeasurementPoint implementations leave it unset.
            if (measurementPoint is MeasurementPoint)
            {
                request.DeviceType = measurementPoint.Type;
            }

            if (_showReadsCommand.CanExecute(request))
            {
                _showReadsCommand.Execute(request);
            }
        }

        void _viewModel_ShowDiagnositicReading(IMeasurementPoint measurementPoint)
        {
            if (_showReadsCommand == null) return;

            ShowReadsRequest request = new ShowReadsRequest
            {
                MeasurementPoint = measurementPoint,
                ReadKind = ReadKind.Diagnostics
            };

            if (measurementPoint is MeasurementPoint)
            {
                request.DeviceType = measurementPoint.Type;
            }

            if (_showReadsCommand.CanExecute(request))
            {
                _showReadsCommand.Execute(request);
            }
        }

        void _viewModel_ShowMeasurementReading(IMeasurementPoint measurementPoint)
        {
            if (_showReadsCommand == null) return;

            ShowReadsRequest request = new ShowReadsRequest
            {
                MeasurementPoint = measurementPoint,
                ReadKind = ReadKind.Measurements
            };

            if (measurementPoint is MeasurementPoint)
            {
                request.DeviceType = measurementPoint.Type;
            }

            if (_showReadsCommand.CanExecute(request))
            {
                _showReadsCommand.Execute(request);
            }
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Vm == null) return;

            // Delete takes precedence over F2. Both commands run with a null parameter, so they
            // act on whatever the view model has selected. The key is always passed on to the base
            // afterwards.
            if (e.Key == Key.Delete &&
                Vm.DeleteCommand != null &&
                Vm.DeleteCommand.CanExecute(null))
            {
                Vm.DeleteCommand.Execute(null);
            }
            else if (e.Key == Key.F2 &&
                     Vm.EditCommand != null &&
                     Vm.EditCommand.CanExecute(null))
            {
                Vm.EditCommand.Execute(null);
            }

            base.OnKeyDown(e);
        }



        protected virtual void OnAddressNodesModify(IEnumerable<IAddressNode> addressnodes)
        {
            if (AddressNodesModify != null)
            {
                AddressNodesModify(addressnodes);
            }
        }
        public event AddressNodesModifyHandler AddressNodesModify;

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // A release over an Image or TextBlock counts as a click on a node's content and keeps
            // the selection. A release anywhere else, such as blank row or tree area, deselects
            // the node and cancels any pending drag source.
            if (e.ChangedButton == MouseButton.Left &&
                !(e.OriginalSource is Image) &&
                !(e.OriginalSource is TextBlock))
            {
                TreeNodeBase item = SelectedItem as TreeNodeBase;

                if (item != null)
                {
                    item.IsSelected = false;
                    _draggedItem = null;
                }
            }

            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // The event is marked handled even when no effect is set, so dragging something that
            // did not start here leaves the effect at its default.
            e.Handled = true;
            if (_draggedItem == null) return;

            // The target is the node bound to the nearest TreeViewItem above the element under the
            // pointer, not the element itself.
            TreeNodeBase target = GetNearestContainer(e.OriginalSource as UIElement);

            if (target == null) return;

            e.Effects = GetDragDropEffect(target, _draggedItem);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            e.Handled = true;

            // The drop applies whatever target lies under the pointer. Which moves are allowed is
            // only signalled to the user through OnDragOver's effects.
            TreeNodeBase target = GetNearestContainer(e.OriginalSource as UIElement);

            if (target != null)
            {
                Vm.ChangeParent(target, _draggedItem);
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(this);
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {

            // The distance is measured from where the press happened.
            if (e.LeftButton == MouseButtonState.Pressed && _draggedItem != null)
            {
                // Movement that begins outside any TreeViewItem, such as on a scrollbar, never
                // starts a drag.
                if (FindAnchestor<TreeViewItem>((DependencyObject)e.OriginalSource) == null)
                {
                    return;
                }
                Point position = e.GetPosition(this);

                // A drag starts once the pointer has moved past the system minimum drag distance
                // on either axis. For example, with a 4-pixel minimum, a press at (10,10) and a
                // move to (15,11) exceeds it horizontally. DoDragDrop blocks until the drop
                // completes.
                if (Math.Abs(position.X - _dragStart.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - _dragStart.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    DataObject dragData = new DataObject(_draggedItem);

                    DragDrop.DoDragDrop(this, dragData, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Returns the element itself when it is already of type T, otherwise the first visual
        /// ancestor of type T, or null when the root is passed.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current)
               where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }

                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);

            return null;
        }


        private DragDropEffects GetDragDropEffect(TreeNodeBase selected, TreeNodeBase dragged)
        {
          

            // Dropping a node onto itself, or dragging with no source, is never allowed.
            if (selected == null || dragged == null || selected == dragged) return DragDropEffects.None;

            if (dragged is AddressNodeViewModel && selected is MeasurementPointNodeViewModel)
                return DragDropEffects.None;

            // A measurement point may move only under an address node that is not its current
            // parent and whose type is Local, Building or Staircase. Because && binds tighter than
            // ||, the parent check alone is enough to refuse.
            if (dragged is MeasurementPointNodeViewModel && (selected is AddressNodeViewModel) && ((selected as AddressNodeViewModel).Node != null))
            {

                var measurent = (MeasurementPointNodeViewModel)dragged;
                var addr = (AddressNodeViewModel)selected;
                if (addr == measurent.Parent ||
                    addr.Node.Type != AddressNodeTypes.Local &&
                    addr.Node.Type != AddressNodeTypes.Building &&
                    addr.Node.Type != AddressNodeTypes.Staircase)
                    return DragDropEffects.None;
                else
                    return DragDropEffects.Move;


            }

            // From here on both nodes must be address nodes with a Node, and the target must not
            // already be the parent. Only four parent-child pairings return Move: Local into
            // Building, Local into Staircase, Staircase into Building, and Building into Group.
            // Everything else, Group included, returns None.
            AddressNodeViewModel draggedItem = dragged as AddressNodeViewModel;
            AddressNodeViewModel targetItem = selected as AddressNodeViewModel;

            if (draggedItem == null || draggedItem.Node == null ||
                targetItem == null ||
                (targetItem.Node == null)) return DragDropEffects.None;

            if (targetItem == draggedItem.Parent) return DragDropEffects.None;

            if (draggedItem.Node.Type == AddressNodeTypes.Local &&
                targetItem.Node.Type == AddressNodeTypes.Building) return DragDropEffects.Move;

            if (draggedItem.Node.Type == AddressNodeTypes.Local &&
                targetItem.Node.Type == AddressNodeTypes.Staircase) return DragDropEffects.Move;

            if (draggedItem.Node.Type == AddressNodeTypes.Staircase &&
                targetItem.Node.Type == AddressNodeTypes.Building) return DragDropEffects.Move;

            if (draggedItem.Node.Type == AddressNodeTypes.Building &&
                targetItem.Node.Type == AddressNodeTypes.Group) return DragDropEffects.Move;

            return DragDropEffects.None;
        }

        /// <summary>
        /// The search starts at the parent of the given element and climbs the visual tree
        /// recursively. It stops at the first TreeViewItem, whose DataContext is returned, or null
        /// if that is not a TreeNodeBase. It yields null after passing the root.
        /// </summary>
        private TreeNodeBase GetNearestContainer(DependencyObject originalSource)
        {
            if (originalSource == null) return null;

            DependencyObject parent = VisualTreeHelper.GetParent(originalSource);

            if (parent is TreeViewItem)
            {
                return ((TreeViewItem)parent).DataContext as TreeNodeBase;
            }

            return GetNearestContainer(parent);
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            if(e.NewValue is TreeNodeBase)
            {
                _draggedItem = (TreeNodeBase)e.NewValue;
            }
            base.OnSelectedItemChanged(e);
        }

        /// <summary>
        /// The walk goes up from the clicked element. If a TreeViewItem is met first, that row is
        /// selected. If the TreeView itself is met first, the click was on empty space and the
        /// selection is cleared. Either way the event is handled and the menu is built for the
        /// resulting SelectedItem.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            DependencyObject dependencyObject = e.OriginalSource as DependencyObject;

            while (dependencyObject != null)
            {
                if (dependencyObject is TreeViewItem)
                {
                    if (ViewModel != null)
                    {
                        // The view model's Selected is reset before the row is selected, so the
                        // new selection replaces the old one instead of adding to it.
                        ViewModel.Selected = null;
                    }
                    ((TreeViewItem)dependencyObject).IsSelected = true;
                    e.Handled = true;
                    OpenContextMenu();

                    break;
                }
                else if (dependencyObject is TreeView)
                {
                    if (ViewModel != null)
                    {
                        ViewModel.Selected = null;
                    }

                    TreeNodeBase item = SelectedItem as TreeNodeBase;

                    if (item != null)
                    {
                        item.IsSelected = false;
                        _draggedItem = null;
                    }

                    e.Handled = true;
                    OpenContextMenu();

                    break;
                }

                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }

            base.OnMouseRightButtonDown(e);
        }

        /// <summary>
        /// The context menu is rebuilt on every right-click for the current SelectedItem, which is
        /// null after a click on empty space.
        /// </summary>
        void OpenContextMenu()
        {
            if (ContextMenuSelector != null)
            {
                ContextMenu = ContextMenuSelector.GetContextMenu(this, SelectedItem as TreeNodeBase);
            }
        }
    }
}
