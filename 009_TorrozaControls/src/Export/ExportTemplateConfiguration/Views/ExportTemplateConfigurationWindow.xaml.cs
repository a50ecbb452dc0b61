/*
 * Code-behind for a window where the user picks and orders export columns by moving ColumnHeader
 * items between an "available" list and a "chosen" list, both bound to observable collections on
 * the view model. Items move by drag and drop (DragStart begins a drag, and each drop handler
 * calls ElementDropped) or by double-click. After a drop, the view model's selection and index are
 * set to the moved item and Refresh is called. Drag-over handlers auto-scroll each list near its
 * edges. Saving closes the window, and closing calls Cleanup on the view model.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Export.ExportTemplateConfiguration.ViewModels;
using Torroza.Controls.ReadsPanels.Classes;

namespace Torroza.Controls.Export.ExportTemplateConfiguration.Views
{
    public partial class ExportTemplateConfigurationWindow : Window
    {
        /// <summary>
        /// Typed view of DataContext, so XAML bindings and this code share the same view model
        /// instance.
        /// </summary>
        public ExportConfigurationViewModel ViewModel
        {
            get => (ExportConfigurationViewModel) DataContext;
            set => DataContext = value;
        }

        /// <summary>
        /// Inner ScrollViewers of the two list boxes. Each is looked up once here and looked up
        /// again on use if still null.
        /// </summary>
        private ScrollViewer _availableHeadersScrollViewer;
        private ScrollViewer _chosenHeadersScrollViewer;
        private PanelType _panelType;

        /// <summary>
        /// Chaining to this() runs the parameterless constructor first, so Owner is set before the
        /// XAML is loaded.
        /// </summary>
        public ExportTemplateConfigurationWindow(PanelType panelType) : this()
        {
            InitializeComponent();
            _panelType = panelType;
            ViewModel = new ExportConfigurationViewModel(_panelType);
            // The lookups can return null here; the drag-over and double-click handlers retry them
            // through the null-coalescing assignments.
            _availableHeadersScrollViewer = VisualTreeHelpers.FindChild<ScrollViewer>(AvailableHeaders);
            _chosenHeadersScrollViewer = VisualTreeHelpers.FindChild<ScrollViewer>(ChosenHeaders);

            ViewModel.OnSaved += ViewModel_OnSaved;
            Closed += ExportTemplateConfigurationWindow_Closed;

            var propertyName = string.Empty;

            // Picks the localized name shown in the title. Any other panel type throws, after the
            // view model has already been created and subscribed.
            switch (_panelType)
            {
                case PanelType.WatermeterPanel:
                    propertyName = LanguageManager.String("Water");
                    break;
                case PanelType.WatermeterMonthlyReport:
                    propertyName = LanguageManager.String("MonthlyReport");
                    break;
                case PanelType.HeatmeterPanel:
                    propertyName = LanguageManager.String("HeatmetersReads");
                    break;
                case PanelType.HeatdivisorsPanel:
                    propertyName = LanguageManager.String("DivisorsReads");
                    break;
                case PanelType.GasmeterPanel:
                    propertyName = LanguageManager.String("Gas");
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            Title = LanguageManager.String("ExportConfigurationWindowTitle") + $" ({propertyName})";
        }

        /// <summary>
        /// Sets only the owner, so the window is tied to the main application window.
        /// </summary>
        public ExportTemplateConfigurationWindow()
        {
            Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// Closing the window by any route, including ViewModel_OnSaved, ends here.
        /// </summary>
        private void ExportTemplateConfigurationWindow_Closed(object sender, System.EventArgs e)
        {
            ViewModel?.Cleanup();
        }

        #region Handlers

        private void ViewModel_OnSaved(object sender, System.EventArgs e)
        {
            Close();
        }

        private void FocusOnAvailable(object sender, RoutedEventArgs e)
        {
            AvailableHeaders.Focus();

            e.Handled = true;
        }

        private void FocusOnChosen(object sender, RoutedEventArgs e)
        {
            ChosenHeaders.Focus();

            e.Handled = true;
        }

        /// <summary>
        /// Only a press over an actual list item starts a drag. The item object itself becomes the
        /// drag data, which is why the drop handlers test for the ColumnHeader type.
        /// </summary>
        private void DragStart(object sender, MouseButtonEventArgs e)
        {
            var sourceListbox = (ListBox) sender;

            var hitData = GetDataFromListBox(sourceListbox, e.GetPosition(sourceListbox));
            if (hitData != null)
            {
                DragDrop.DoDragDrop(sourceListbox, hitData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Handles both cases: a header dragged in from the chosen list, and reordering within the
        /// available list.
        /// </summary>
        private void AvailableHeadersDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(ColumnHeader)))
            {
                return;
            }
            var dropped = ElementDropped(ViewModel.ChosenHeaders, AvailableHeaders, ViewModel.AvailableHeaders, e);

            ViewModel.SelectedAvailableHeader = dropped.Item1;
            ViewModel.AvailableSelectedIndex = dropped.Item2;

            ViewModel.Refresh();

            e.Handled = true;
        }

        /// <summary>
        /// Mirror of AvailableHeadersDrop with the roles of the two lists swapped.
        /// </summary>
        private void ChosenHeadersDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(ColumnHeader)))
            {
                return;
            }
            var dropped = ElementDropped(ViewModel.AvailableHeaders, ChosenHeaders, ViewModel.ChosenHeaders, e);

            ViewModel.SelectedChosenHeader = dropped.Item1;
            ViewModel.ChosenSelectedIndex = dropped.Item2;

            ViewModel.Refresh();

            e.Handled = true;
        }

        private void AvailableHeadersPreviewDragOver(object sender, DragEventArgs e)
        {
            var scrollViewer = _availableHeadersScrollViewer ?? (_availableHeadersScrollViewer = VisualTreeHelpers.FindChild<ScrollViewer>(AvailableHeaders));
            OnDragOver(AvailableHeaders, scrollViewer, e);
        }

        private void ChosenHeadersPreviewDragOver(object sender, DragEventArgs e)
        {
            var scrollViewer = _chosenHeadersScrollViewer ?? (_chosenHeadersScrollViewer = VisualTreeHelpers.FindChild<ScrollViewer>(ChosenHeaders));
            OnDragOver(ChosenHeaders, scrollViewer, e);
        }

        /// <summary>
        /// Moves the double-clicked header to the end of the other list. A double-click on empty
        /// space is only marked handled.
        /// </summary>
        private void ListBoxDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var sourceListbox = (ListBox) sender;
            var column = (ColumnHeader) GetDataFromListBox(sourceListbox, e.GetPosition(sourceListbox));

            if (column == null)
            {
                e.Handled = true;
                return;
            }

            // The header is appended, so the target list is scrolled to the bottom to keep it in
            // view.
            if (sourceListbox == AvailableHeaders)
            {
                ViewModel.ChosenHeaders.Add(column);
                ViewModel.AvailableHeaders.Remove(column);
                var scrollViewer = _chosenHeadersScrollViewer ?? (_chosenHeadersScrollViewer = VisualTreeHelpers.FindChild<ScrollViewer>(ChosenHeaders));
                scrollViewer.ScrollToBottom();
            }
            else
            {
                ViewModel.ChosenHeaders.Remove(column);
                ViewModel.AvailableHeaders.Add(column);
                var scrollViewer = _availableHeadersScrollViewer ?? (_availableHeadersScrollViewer = VisualTreeHelpers.FindChild<ScrollViewer>(AvailableHeaders));
                scrollViewer.ScrollToBottom();
            }

            e.Handled = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the bound item under a point, or null. It walks up the visual tree from the hit
        /// element until the ItemContainerGenerator recognises a container; reaching the list box
        /// itself means the point was not over any item.
        /// </summary>
        private static object GetDataFromListBox(ListBox source, Point point)
        {
            if (source.InputHitTest(point) is UIElement element)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }

                    // Runs after each climb, so a hit on the list box's own background or scroll
                    // area yields null.
                    if (element == source)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Moves the dragged header into the target collection and returns it together with its new
        /// index.
        /// </summary>
        private System.Tuple<ColumnHeader, int> ElementDropped(ObservableCollection<ColumnHeader> sourceDataContext, ListBox target, ObservableCollection<ColumnHeader> targetDataContext, DragEventArgs e)
        {
            var item = (ColumnHeader) e.Data.GetData(typeof(ColumnHeader));

            var targetItem = (ColumnHeader) GetDataFromListBox(target, e.GetPosition(target));

            // Both indexes are -1 when not found: targetItem is null after a drop on empty space,
            // and the dragged item is missing when it came from the other list.
            var targetIndex = targetDataContext.IndexOf(targetItem);
            var removedIdx = targetDataContext.IndexOf(item);
            var insertIdx = 0;

            // Cross-list drop: the header is inserted before the item under the cursor, or
            // appended, and then removed from the source. Example: target [A,B,C], D dropped on B
            // gives targetIndex 1 and [A,D,B,C], returning (D,1).
            if (removedIdx == -1)
            {
                insertIdx = targetIndex != -1 ? targetIndex : targetDataContext.Count;
                targetDataContext.Insert(insertIdx, item);
                sourceDataContext.Remove(item);
            }
            else
            {
                // Same-list reorder: Move needs an index inside the current list, so a drop on
                // empty space uses Count-1, the last slot. Example: [A,B,C], A dropped below C
                // gives Move(0,2) and [B,C,A].
                insertIdx = targetIndex != -1 ? targetIndex : targetDataContext.Count - 1;
                targetDataContext.Move(removedIdx, insertIdx);
            }

            return new System.Tuple<ColumnHeader, int>(item, insertIdx);
        }

        /// <summary>
        /// Auto-scroll during a drag: within 15 units of the top or bottom edge, each drag-over
        /// event shifts the offset by one step, so holding the pointer there keeps scrolling.
        /// </summary>
        private void OnDragOver(ListBox listbox, ScrollViewer scrollViewer, DragEventArgs e)
        {
            var position = e.GetPosition(listbox);
            if (position.Y < 15)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 1);
            }

            if (position.Y > listbox.RenderSize.Height - 15)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 1);
            }

            e.Handled = true;
        }

        #endregion
    }
}
