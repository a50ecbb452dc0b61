/*
 * A WPF tree view whose DataContext is an AddressStructureViewModelBase, with the tree's items
 * bound to the view model's RootNodes. A database model comes in through the ModelsSet dependency
 * property. If it arrives before the control has loaded, it is stored and handed on from OnLoaded.
 * After loading, it goes straight to the view model, which clears its old nodes first. A
 * right-click walks up the visual tree to either select the clicked item or clear the selection,
 * then asks ContextMenuSelector for a menu. Cleanup detaches the view model before cleaning it up,
 * and Dispose simply calls Cleanup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Torroza.Controls.AddressStructure.AddressStructureBase.ContextMenu;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.Template;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Database.Local;
using GalaSoft.MvvmLight;

namespace Torroza.Controls.AddressStructure.AddressStructureBase
{
    /// <summary>
    /// Derived classes pass their view model to the constructor and may set ContextMenuSelector;
    /// without a selector, a right-click still changes the selection but leaves ContextMenu as it
    /// was.
    /// </summary>
    public abstract class AddressStructureBase : TreeView, IDisposable
    {
        #region Dependency Property Fields

        /// <summary>
        /// ModelsSetChanged runs on every change, but a null new value is ignored, so clearing
        /// ModelsSet does not clear the view model's database.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty =
            DependencyProperty.Register(
                "ModelsSet",
                typeof(Model),
                typeof(AddressStructureBase),
                new PropertyMetadata(null, ModelsSetChanged));

        #endregion

        #region Private Fields

        /// <summary>
        /// Holds a model set before Loaded; it is read only in OnLoaded, and if several are set
        /// early, the last one wins.
        /// </summary>
        private Model _database;
        /// <summary>
        /// Set once in the Loaded handler; from then on SetDatabase forwards to the view model
        /// instead of storing.
        /// </summary>
        private bool _isLoaded;

        #endregion

        protected IContextMenuSelector ContextMenuSelector;

        /// <summary>Extra columns a window declares beside the tree (header and per-node template).</summary>
        public System.Collections.ObjectModel.ObservableCollection<TreeViewItem> AdditionalColumns { get; } = new System.Collections.ObjectModel.ObservableCollection<TreeViewItem>();

        /// <summary>The filter popup of this tree; it works on the tree's view model.</summary>
        public FilterAdressStructureContent SearchPopup
        {
            get => _searchPopup;
            // ViewModel is read at the moment of assignment, so a later DataContext change is not
            // passed to the popup; the popup ignores a null view model.
            set { _searchPopup = value; if (value != null) value.AddressStructureViewModel = ViewModel; }
        }

        private FilterAdressStructureContent _searchPopup;

        #region Public Properties

        public Model ModelsSet
        {
            get { return (Model)GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }

        public AddressStructureViewModelBase ViewModel
        {
            get
            {
                // Null in design mode, after Cleanup has cleared DataContext, or when DataContext
                // holds some other type.
                return DataContext as AddressStructureViewModelBase;
            }
        }

        #endregion

        #region Constructors

        protected AddressStructureBase(AddressStructureViewModelBase viewmodel)
        {
            // In the designer the constructor returns early, so no DataContext, binding, styles or
            // Loaded hook are set up.
            if (ViewModelBase.IsInDesignModeStatic) return;

            DataContext = viewmodel;
            AllowDrop = false;
            // The path is relative to DataContext, so ItemsSource follows whatever RootNodes the
            // view model exposes.
            SetBinding(ItemsSourceProperty, new Binding("RootNodes"));

            var resourcesStyleDictionary = new ResourceDictionary
            {
                Source =
                    new Uri(
                        @"/Torroza.Controls;component/AddressStructure/AddressStructureBase/Assets/Style.xaml",
                        UriKind.RelativeOrAbsolute)
            };

            Resources.MergedDictionaries.Add(resourcesStyleDictionary);

            Loaded += AddressTree_Loaded;
        }

        private void AddressTree_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing means a second Loaded, for example after the control is re-added to
            // the visual tree, does not run OnLoaded again.
            Loaded -= AddressTree_Loaded;
            _isLoaded = true;
            OnLoaded();
        }

        #endregion

        #region Methods

        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var addressTree = d as AddressStructureBase;
            var newValue = e.NewValue as Model;
            if (addressTree != null && newValue != null)
            {
                addressTree.SetDatabase(newValue);
            }
        }

        protected void SetDatabase(Model database)
        {
            // After loading, clearCollection is true, so the view model cleans up its existing
            // nodes before reading the new model.
            if (_isLoaded)
            {
                ViewModel?.SetDatabase(database, true);
            }
            else
            {
                _database = database;
            }
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // Walks from the clicked element up through its visual parents; the first TreeViewItem
            // or TreeView found decides what happens.
            for (var obj = e.OriginalSource as DependencyObject;
                obj != null;
                obj = VisualTreeHelper.GetParent(obj))
            {
                if (obj is TreeViewItem)
                {
                    // The view model's selection is cleared, then the clicked container is
                    // selected, so the context menu is built for that node.
                    if (ViewModel != null)
                        ViewModel.Selected = null;
                    (obj as TreeViewItem).IsSelected = true;
                    e.Handled = true;
                    OpenContextMenu();
                    break;
                }

                // Reaching the TreeView itself means the click hit empty space: the current node
                // is deselected, so the selector receives null.
                if (obj is TreeView)
                {
                    if (ViewModel != null)
                        ViewModel.Selected = null;
                    // SelectedItem is the bound data item, so clearing its own IsSelected is what
                    // removes the selection.
                    var sellected = SelectedItem as TreeNodeBase;
                    if (sellected != null)
                        sellected.IsSelected = false;
                    e.Handled = true;
                    OpenContextMenu();
                    break;
                }
            }

            // The base handler runs even when the event has been marked handled above.
            base.OnMouseRightButtonDown(e);
        }

        private void OpenContextMenu()
        {
            // ContextMenu is replaced on every right-click with whatever the selector returns for
            // the current node.
            if (ContextMenuSelector != null)
                ContextMenu = ContextMenuSelector.GetContextMenu(this, SelectedItem as TreeNodeBase);
        }

        protected DataTemplateSelector GetITemplateSelector(string xamlTemplateUriString)
        {
            return new NodeTemplateSelector(xamlTemplateUriString);
        }

        /// <summary>
        /// Overrides must call this base method, or a model set before loading is never applied.
        /// </summary>
        protected virtual void OnLoaded()
        {
            if (_database != null)
            {
                SetDatabase(_database);
            }
        }

        public virtual void Cleanup()
        {
            if (ViewModel != null)
            {
                // DataContext is cleared first, which detaches the RootNodes binding; the view
                // model is then cleaned up through the kept reference.
                var tempModel = ViewModel;
                DataContext = null;
                tempModel.Cleanup();
            }

            ItemsSource = null;
        }

        public void ColapseSellected()
        {
            // Collapses only the selected subtree; with nothing selected, every root node is
            // collapsed instead.
            if (SelectedItem is TreeNodeBase)
            {
                (SelectedItem as TreeNodeBase).CollapseAll();
            }
            else
            {
                if (DataContext is TreeStructureBase)
                {
                    foreach (var item in (DataContext as TreeStructureBase).RootNodes)
                    {
                        item.CollapseAll();
                    }
                }
            }
        }

        public void Refresh()
        {
            // Reloads the view model's current database, clearing existing nodes first.
            ViewModel.Refresh();
        }

        public void Dispose()
        {
            Cleanup();
        }

        #endregion
    }
}
