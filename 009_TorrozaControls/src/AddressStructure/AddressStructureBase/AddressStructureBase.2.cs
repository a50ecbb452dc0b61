/*
 * Provides an abstract WPF tree view that receives its data model through the ModelsSet dependency
 * property and passes it to the view model held in DataContext, whose RootNodes collection feeds
 * ItemsSource. A model assigned before the control has loaded is kept in _database and handed over
 * when the Loaded event fires, so the view model only gets data once the visual tree exists. A
 * right click selects the clicked item, or clears the selection when the click lands on empty tree
 * space, and then asks ContextMenuSelector for a menu that fits that selection. Cleanup detaches
 * and cleans up the view model and clears the items, and Dispose simply calls it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Database.Local;
using System.Windows.Input;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.ContextMenu;
using Torroza.Controls.AddressStructure.AddressStructureBase.Template;

namespace Torroza.Controls.AddressStructure.AddressStructureBase
{
    public abstract class AddressStructureBase : TreeView, IDisposable
    {
        /// <summary>
        /// Changes go through ModelsSetChanged, which ignores a null new value, so clearing the
        /// property does not clear the view model's data.
        /// </summary>
        public static readonly DependencyProperty ModelsSetProperty = DependencyProperty.Register("ModelsSet", typeof(Model), typeof(AddressStructureBase), new PropertyMetadata(null, ModelsSetChanged));

        /// <summary>
        /// Derived classes set this; while it stays null, right clicks still change the selection
        /// but no context menu is assigned.
        /// </summary>
        protected IContextMenuSelector ContextMenuSelector;
        /// <summary>
        /// Becomes true in the first Loaded event and never goes back, and SetDatabase checks it to
        /// decide whether to forward the model or hold it.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// Holds a model that arrived before loading, and OnLoaded forwards it.
        /// </summary>
        private Model _database;

        public Model ModelsSet
        {
            get { return (Model)GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }
        /// <summary>
        /// Returns null when DataContext is not an AddressStructureViewModelBase, for example after
        /// Cleanup has set it to null, so callers check it first.
        /// </summary>
        public AddressStructureViewModelBase ViewModel
        {
            get
            {
                return DataContext as AddressStructureViewModelBase;
            }
        }

        protected AddressStructureBase(AddressStructureViewModelBase viewmodel)
        {
            // In the designer the constructor stops here, leaving no DataContext, binding, merged
            // styles or Loaded handler.
            if (ViewModelBase.IsInDesignModeStatic)
                return;

            DataContext = viewmodel;

            AllowDrop = false;

            // The binding path resolves against DataContext, so the view model passed in must
            // expose RootNodes.
            SetBinding(ItemsSourceProperty, new Binding("RootNodes"));

            ResourceDictionary RD =
                new ResourceDictionary()
                {
                    Source = new Uri("/Inkasent.Controls;component/AddressStructure/AddressStructureBase/Assets/Style.xaml",
                                     UriKind.RelativeOrAbsolute)
                };

            Resources.MergedDictionaries.Add(RD);

            Loaded += AddressTree_Loaded;
        }

        private void AddressTree_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is removed first so that the deferred hand over runs only once, even if
            // the control is unloaded and loaded again.
            Loaded -= AddressTree_Loaded;
            _isLoaded = true;
            OnLoaded();
        }

        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var addressTree = d as AddressStructureBase;
            var newModels = e.NewValue as Model;

            if (addressTree != null && newModels != null)
            {
                addressTree.SetDatabase(newModels);
            }
        }

        /// <summary>
        /// Before loading, only the latest model is kept, and a later call overwrites an earlier
        /// one. After loading, the view model reloads with its collection cleared.
        /// </summary>
        protected void SetDatabase(Model database)
        {
            if (_isLoaded)
            {
                if (ViewModel != null)
                    ViewModel.SetDatabase(database, true);
            }
            else
            {
                _database = database;
            }
        }        

        /// <summary>
        /// Walks up the visual tree from the element under the mouse. The first TreeViewItem or
        /// TreeView it meets decides the outcome, so a nearer TreeViewItem wins over the enclosing
        /// TreeView.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            for (var originalSource = e.OriginalSource as DependencyObject; originalSource != null; originalSource = VisualTreeHelper.GetParent(originalSource))
            {
                if (originalSource is TreeViewItem)
                {
                    // The view model's Selected is reset before the clicked item is marked
                    // selected, and the menu is then built from the resulting SelectedItem.
                    if (ViewModel != null)
                        ViewModel.Selected = null;

                    (originalSource as TreeViewItem).IsSelected = true;
                    e.Handled = true;
                    OpenContextMenu();
                    break;
                } 
                else if (originalSource is TreeView)
                {
                    if (ViewModel != null)
                        ViewModel.Selected = null;

                    // A click on empty tree space deselects the current node, so the context menu
                    // is requested for no node.
                    var item = SelectedItem as TreeNodeBase;
                    if (item != null)
                        item.IsSelected = false;

                    e.Handled = true;
                    OpenContextMenu();
                    break;
                }
            }

           // The base handler runs in every case, including after e.Handled was set.
           base.OnMouseRightButtonDown(e);
        }   
        /// <summary>
        /// SelectedItem is passed as null when it is not a TreeNodeBase, and the returned menu
        /// replaces ContextMenu on each call.
        /// </summary>
        private void OpenContextMenu()
        {            
            if(ContextMenuSelector != null)
                ContextMenu = ContextMenuSelector.GetContextMenu(this, SelectedItem as Models.TreeBase.TreeNodeBase);
        }


        /// <summary>
        /// Each call builds a new NodeTemplateSelector from the given XAML URI string.
        /// </summary>
        protected DataTemplateSelector GetITemplateSelector(string xamlTemplateUriString)
        {
            return new NodeTemplateSelector(xamlTemplateUriString);
        }

        /// <summary>
        /// An override that skips this base call leaves a model set before loading undelivered.
        /// </summary>
        protected virtual void OnLoaded()
        {
            if (_database != null)
            {
                SetDatabase(_database);
            }
        }

        /// <summary>
        /// The view model is detached from DataContext before its Cleanup runs, so bindings no
        /// longer reach it while it tears down.
        /// </summary>
        public virtual void Cleanup()
        {
            if (ViewModel != null)
            {
                var vm = ViewModel;
                DataContext = null;
                vm.Cleanup();
            }
            ItemsSource = null;
        }

        /// <summary>
        /// With a selected node, only that node's subtree collapses. With none, every root node
        /// collapses, provided DataContext is a TreeStructureBase.
        /// </summary>
        public void ColapseSellected()
        {
            var item = SelectedItem as TreeNodeBase;
            if (item != null)
            {
                item.CollapseAll();
            }
            else
            {
                var item2 = DataContext as TreeStructureBase;
                if (item2 != null)
                {
                    foreach (var rootNode in item2.RootNodes)
                    {
                        rootNode.CollapseAll();
                    }
                }
            }
        }

        /// <summary>
        /// Needs a view model in DataContext, and reloads the current database with the collection
        /// cleared.
        /// </summary>
        public void Refresh()
        {
            ViewModel.Refresh();
        }

        public void Dispose()
        {
            Cleanup();
        }        
    }
}
