/*
 * A control that lists routes in the ComboBoxRotes combo box, sorted by name, with a
 * NewRouteCommand entry kept last, and shows the selected route's ContentControl in
 * RoutesTabControl. Setting the ModelsSet dependency property passes the database model to the
 * view model and reloads the route list. The view model's OnRouteAdd and OnRouteDelete events
 * update both the model (AddRoute/RemoveRoute) and the combo items. Rename mode (the view model's
 * Edit flag) ends on Enter, Escape, opening the dropdown or context menu, and unloading; leaving
 * it re-sorts the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torroza.Controls.RoutesManager.ViewModels;
using Torroza.Database.Local;
using Torroza.Models.Routes;

namespace Torroza.Controls.RoutesManager.Views
{
    /// <summary>
    /// Логика взаимодействия для RouteManagerControl.xaml
    /// </summary>
    public partial class RouteManagerControl : UserControl
    {

        public Model ModelsSet
        {
            get { return (Model)GetValue(ModelsSetProperty); }
            set { SetValue(ModelsSetProperty, value); }
        }



        // Using a DependencyProperty as the backing store for ModelsSet.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ModelsSetProperty =
            DependencyProperty.Register("ModelsSet", typeof(Model), typeof(RouteManagerControl), new PropertyMetadata(null, ModelsSetChanged));


        /// <summary>
        /// Ignores a null new value, so clearing ModelsSet keeps the routes already shown.
        /// </summary>
        public static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RouteManagerControl rm = d as RouteManagerControl;
            Model ms = e.NewValue as Model;
            if (rm != null && ms != null)
            {
                rm.SetDatabase(ms);
            }
        }

        /// <summary>
        /// The model is handed to the view model before the routes are reloaded from
        /// modelSet.Route.
        /// </summary>
        private void SetDatabase(Model modelSet)
        {
            if (ViewModel != null)
            {
                this.ViewModel.CurrentModelsSet = modelSet;
            }

            this.SetCurrentRoutes( modelSet.Route.ToList().Select(e=>(IRoute)e).ToList());
        }

        public RouteManagerViewModel ViewModel
        {
            get { return (RouteManagerViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// At construction, ModelsSet still holds its default null, so the real model arrives later
        /// through ModelsSetChanged.
        /// </summary>
        public RouteManagerControl()
        {
            InitializeComponent();
            CreateViewModel();
        }

        /// <summary>
        /// Creates the view model only once, while DataContext is null. Removing the Unloaded
        /// handler before adding it keeps a single subscription across repeated calls from
        /// SetCurrentRoutes.
        /// </summary>
        private void CreateViewModel()
        {
            if (this.ViewModel == null)
            {
                this.ViewModel = new RouteManagerViewModel(this.ModelsSet);
                this.ViewModel.OnRouteAdd += this.OnRouteAdd;
                this.ViewModel.OnRouteDelete += this.OnRouteDelete;
                this.ViewModel.PropertyChanged += this.ViewModel_PropertyChanged;
            }
            this.Unloaded -= this.RouteManagerControl_Unloaded;
            this.Unloaded += this.RouteManagerControl_Unloaded;
        }

        /// <summary>
        /// Runs when Edit turns false, for example after a rename. It re-sorts routes by name, puts
        /// the NewRouteCommand entry last, and restores the previous selection.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs ee)
        {
            if (ee.PropertyName == "Edit" && !this.ViewModel.Edit)
            {
                var tabItems = this.ComboBoxRotes.Items.OfType<RouteViewModel>().Where(e => !(e is NewRouteCommand)).OrderBy(ob => ob.Name).ToList();
                object currentSelectedItem = this.ComboBoxRotes.SelectedItem;
                
                if (this.ComboBoxRotes.Items.OfType<NewRouteCommand>().Any())
                    tabItems.Add(this.ComboBoxRotes.Items.OfType<NewRouteCommand>().First());
                // Clearing the items drops the selection, so the previous item is set again once
                // the items are re-added.
                this.ComboBoxRotes.Items.Clear();
                tabItems.ForEach(e => this.ComboBoxRotes.Items.Add(e));
                this.ComboBoxRotes.SelectedItem = currentSelectedItem;
            }
            
        }

        /// <summary>
        /// Unloading while renaming cancels the rename: NewName is reset to the selected route's
        /// current name before edit mode ends.
        /// </summary>
        private void RouteManagerControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.ComboBoxRotes.IsEditable)
            {
                if (this.ViewModel.Selected != null)
                {
                    this.ViewModel.NewName = this.ViewModel.Selected.Name;
                }
                this.ViewModel.Edit = false;
            }
        }

        /// <summary>
        /// Only routes present in the combo are removed from the model and the list. With two
        /// routes plus the new-route entry (three items), deleting one leaves two items and selects
        /// index 0. When only the new-route entry is left (one item), the selection is not changed.
        /// </summary>
        private void OnRouteDelete(List<RouteViewModel> tabItemsToDelete)
        {
            tabItemsToDelete.ForEach(elem =>
            {
                if (this.ComboBoxRotes.Items != null && this.ComboBoxRotes.Items.Contains(elem))
                {
                    this.ModelsSet.RemoveRoute(elem);
                    this.ComboBoxRotes.Items.Remove(elem);
                    if (this.ComboBoxRotes.Items.Count > 1)
                    {
                        this.ComboBoxRotes.SelectedIndex = 0;
                    }
                }
            }
          );
        }

        /// <summary>
        /// When areNewRoutes is true, the routes are first stored in the model. Route names serve
        /// as the identity key: an existing entry with the same name is refreshed instead of added
        /// again. The list is then re-sorted with the new-route entry last, and the first route
        /// passed in is selected, or null if the list is empty.
        /// </summary>
        private void OnRouteAdd(List<RouteViewModel> tabItem, bool areNewRoutes)
        {
            if(areNewRoutes)
            {
                tabItem.ForEach(item => { this.ModelsSet.AddRoute(item); });
            }
            tabItem.ForEach(elem =>
                              {
                                  bool presented = false;
                                  for (int i = 0; i < this.ComboBoxRotes.Items.Count; i++)
                                  {
                                      {
                                          if (!(this.ComboBoxRotes.Items[i] is NewRouteCommand))
                                          {
                                              RouteViewModel vm = (RouteViewModel)this.ComboBoxRotes.Items[i];
                                              if (vm != null && vm.Name == elem.Name)
                                              {
                                                  vm.RefreshStructure();
                                                  presented = true;
                                              }
                                          }
                                      }
                                  }

                                  if (!presented)
                                      this.ComboBoxRotes.Items.Add(elem);
                              }
            );
            
            var tabItems = this.ComboBoxRotes.Items.OfType<RouteViewModel>().Where(e => !(e is NewRouteCommand)).OrderBy(ob => ob.Name).ToList();
            if (this.ComboBoxRotes.Items.OfType<NewRouteCommand>().Any())
                tabItems.Add(this.ComboBoxRotes.Items.OfType<NewRouteCommand>().First());
            this.ComboBoxRotes.Items.Clear();
            tabItems.ForEach(e => this.ComboBoxRotes.Items.Add(e));
            this.ComboBoxRotes.SelectedItem = tabItem.FirstOrDefault();

        }

        /// <summary>
        /// Clears the combo and loads the routes through the view model. The new-route entry is
        /// then appended after them, and the first item is selected if nothing is selected yet.
        /// </summary>
        public void SetCurrentRoutes(List<IRoute> currentRoutes)
        {
            this.CreateViewModel();
            if (this.ViewModel != null)
            {
                if (this.ComboBoxRotes.Items != null)
                {
                    this.ComboBoxRotes.Items.Clear();
                }
                this.ViewModel.AddRoutes(currentRoutes);
                if (this.ComboBoxRotes.Items != null)
                {
                    this.ComboBoxRotes.Items.Add(new NewRouteCommand(this.ViewModel.AddRouteCommand));
                }

                if (this.ComboBoxRotes.SelectedItem == null)
                {
                    if (this.ComboBoxRotes.Items != null && this.ComboBoxRotes.Items.Count > 0)
                    {
                        this.ComboBoxRotes.SelectedIndex = 0;
                    }
                }
            }

        }

        /// <summary>
        /// Unlike SetCurrentRoutes, neither clears the combo nor appends the new-route entry. It
        /// only feeds the model's current routes to the view model again.
        /// </summary>
        public void RefreshRoutes()
        {
            this.ViewModel.AddRoutes(this.ModelsSet.Route.ToList().Select(e => (IRoute)e).ToList());
            if (this.ComboBoxRotes.SelectedItem == null)
            {
                if (this.ComboBoxRotes.Items != null && this.ComboBoxRotes.Items.Count > 0)
                {
                    this.ComboBoxRotes.SelectedIndex = 0;
                }
            }
        }

        private void ContextMenu_OnOpened(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.Edit = false;
            }
        }

        private void ComboBoxRotes_OnDropDownOpened(object sender, EventArgs e)
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.Edit = false;
            }
        }

        /// <summary>
        /// F2 starts a rename, Delete removes the selected building, and Escape cancels a rename by
        /// restoring the old name. Enter ends edit mode and, if the view model actually left it,
        /// selects the last entry and then the previous item again. That raises selection changes
        /// twice, so the content area is reassigned for the current route.
        /// </summary>
        private void Controls_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (this.ViewModel != null)
            {
                if (e.Key == Key.F2)
                {
                    this.ViewModel.RenameRouteCommand.Execute(null);
                }
                else if (e.Key == Key.Enter)
                {
                    object currentitem = this.ComboBoxRotes.SelectedItem;
                   
                    this.ViewModel.Edit = false;
                    if (!this.ViewModel.Edit)
                    {
                        this.ComboBoxRotes.SelectedIndex = this.ComboBoxRotes.Items.Count - 1;
                        this.ComboBoxRotes.SelectedItem = currentitem;
                    }
                }
                else if (e.Key == Key.Delete)
                {
                    this.ViewModel.DeleteBuildingCommand.Execute(null);
                }
                else if (e.Key == Key.Escape)
                {
                    if (this.ViewModel.Selected != null)
                    {
                        this.ViewModel.NewName = this.ViewModel.Selected.Name;
                    }
                    this.ViewModel.Edit = false;
                }
            }
        }

        /// <summary>
        /// The new-route entry, a null selection, or a route without a view all show an empty
        /// transparent Grid instead of a route view.
        /// </summary>
        private void ComboBoxRotes_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.ComboBoxRotes.SelectedItem is RouteViewModel && (this.ComboBoxRotes.SelectedItem as RouteViewModel).ContentControl != null)
            {
                this.RoutesTabControl.Content = (this.ComboBoxRotes.SelectedItem as RouteViewModel).ContentControl;
            }
            else
            {
                this.RoutesTabControl.Content = new Grid() { Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent) }; ;
            }
  
        }

       
    }
}
