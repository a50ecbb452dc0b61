/*
 * Drives the route list: adding, deleting, clearing and renaming routes, and forwarding
 * building-order commands to the selected route. Adding and deleting do not change a list here;
 * they raise OnRouteAdd and OnRouteDelete with route view models. Renaming is a mode. Setting Edit
 * to true copies the selected name into NewName and freezes Selected. Setting it back to false
 * validates NewName and writes it to the model, and a failed check keeps edit mode on. Clearing
 * removes a route's buildings on a BackgroundWorker while the busy flag is raised.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Controls.RoutesManager.Views;
using System;
using Torroza.Database.Local;
using Torroza.Models.Routes;

namespace Torroza.Controls.RoutesManager.ViewModels
{
    public class RouteManagerViewModel : ValidateViewModelBase
    {
        #region fields
        /// <summary>
        /// The isNew argument is true for a route made by the add command and false for routes
        /// passed in through AddRoutes.
        /// </summary>
        public delegate void NewRouteEventArgs(List<RouteViewModel> route, bool isNew);
        public delegate void RouteEventArgs(List<RouteViewModel> route);
        
        /// <summary>
        /// The last worker started by the clear command; its completion handler and Cleanup both
        /// dispose it.
        /// </summary>
        private BackgroundWorker _worker;
        private Model _currentModelsSet;
        private RouteViewModel _selected;
        private string _newName;
        private bool _edit;
        private RelayCommand _addRouteCommand;
        private RelayCommand _clearRouteCommand;
        private RelayCommand _deleteRouteCommand;
        private RelayCommand _renameRouteCommand;
        private RelayCommand _moveLastCommand;
        private RelayCommand _moveFirstCommand;
        private RelayCommand _movePreviousCommand;
        private RelayCommand _moveNextCommand;
        private RelayCommand _deleteBuildingCommand;
        #endregion fields

        #region properties

        /// <summary>
        /// Replacing the model resets the selection and leaves rename mode without validation,
        /// because the fields are written directly and not through their setters.
        /// </summary>
        public Model CurrentModelsSet
        {
            set
            {
                _currentModelsSet = value;
                OnCurrentModelsSetChange();
            }
        }

        #region events

        public event NewRouteEventArgs OnRouteAdd;
        public event RouteEventArgs OnRouteDelete;
        #endregion events

        #region view
        
        public RouteViewModel Selected
        {
            get { return _selected; }
            set
            {
                // Selection is frozen while renaming so the edited name stays tied to one route.
                // The assignment is dropped without notice.
                if (Edit)
                {
                    return;
                }
                _selected = value;
                RaisePropertyChanged("Selected");
            }
        }

        public string NewName
        {
            get { return _newName; }
            set
            {
                // Outside edit mode the value is dropped, but change is still raised so bindings
                // read back the unchanged value.
                if (Edit)
                {
                    _newName = value;
                }
                RaisePropertyChanged("NewName");
            }
        }

        public bool Edit
        {
            get { return _edit; }
            set
            {
                if(_edit ==value)
                {
                    return ;
                }
                // Turning edit mode on always passes. Turning it off commits the rename, and on
                // failure _edit stays true.
                if (OnEditValid(value))
                {
                    _edit = value;
                    RaisePropertyChanged("Edit");
                }
            }
        }

        public RelayCommand AddRouteCommand
        {
            // Each command is created on first read and the same instance is returned afterwards.
            get { return _addRouteCommand ?? (_addRouteCommand = new RelayCommand(OnAddRouteCommandExecuted)); }
        }
        public RelayCommand ClearRouteCommand
        {
            get { return _clearRouteCommand ?? (_clearRouteCommand = new RelayCommand(OnClearRouteCommandExecuted)); }
        }
        public RelayCommand DeleteRouteCommand
        {
            get { return _deleteRouteCommand ?? (_deleteRouteCommand = new RelayCommand(OnDeleteRouteCommandExecuted)); }
        }
        public RelayCommand RenameRouteCommand
        {
            get { return _renameRouteCommand ?? (_renameRouteCommand = new RelayCommand(OnRenameRouteCommandExecuted)); }
        }
        public RelayCommand MoveLastCommand
        {
            get { return _moveLastCommand ?? (_moveLastCommand = new RelayCommand(OnMoveLastCommandExecuted)); }
        }

        public RelayCommand MoveFirstCommand
        {
            get { return _moveFirstCommand ?? (_moveFirstCommand = new RelayCommand(OnMoveFirstCommandExecuted)); }
        }
        public RelayCommand MovePreviousCommand
        {
            get { return _movePreviousCommand ?? (_movePreviousCommand = new RelayCommand(OnMovePreviousCommandExecuted)); }
        }
        public RelayCommand MoveNextCommand
        {
            get { return _moveNextCommand ?? (_moveNextCommand = new RelayCommand(OnMoveNextCommandExecuted)); }
        }
        public RelayCommand DeleteBuildingCommand
        {
            get { return _deleteBuildingCommand ?? (_deleteBuildingCommand = new RelayCommand(OnDeleteBuildingCommandExecuted)); }
        }

        #endregion view

        #endregion properties

        #region constructors

        public RouteManagerViewModel(Model currentModelsSet)
        {
            _currentModelsSet = currentModelsSet;
        }

        #endregion constructors

        #region methods

        #region private

        #region model

        private void OnCurrentModelsSetChange()
        {
            _selected = null;
            _newName = null;
            _edit = false;

            RaisePropertyChanged("Selected");
            RaisePropertyChanged("NewName");
            RaisePropertyChanged("Edit");
        }

        private void OnAddRouteCommandExecuted()
        {
            // The name is the localized base name with the first free suffix, such as the base
            // itself, then base(1).
            var name = GetFreeRouteName(LanguageManager.Current.GetString("NewRoute", false));

            var newRoute = new RouteViewModel
                {
                    Name = name,
                    Buildings = new Collection<IRouteAddressNode>()
                };
            // The temporary route only supplies a name and an empty building list;
            // CreateRouteViewModel builds the view model with its content control.
            var model = CreateRouteViewModel(newRoute);

            if (OnRouteAdd != null)
            {
                OnRouteAdd(new List<RouteViewModel> { model } , true);
            }

            // Selected is set before edit mode starts, because the Selected setter ignores
            // assignments while Edit is true. Entering edit mode copies the name into NewName.
            Selected = model;
            Edit = true;
            NewName = name;
        }

        /// <summary>
        /// Rename mode is left first so the Selected setter is not blocked later. The pending name
        /// is put back first, as the route goes anyway, so leaving cannot fail validation.
        /// </summary>
        private void OnDeleteRouteCommandExecuted()
        {
            if (Selected != null && OnRouteDelete != null)
            {
                if (Edit)
                {
                    NewName = Selected.Name;
                    Edit = false;
                }
                OnRouteDelete(new List<RouteViewModel> { Selected });
            }
        }

        private void OnClearRouteCommandExecuted()
        {
            if (Selected != null)
            {
                // The route is found by name in the model; Worker_DoWork ignores an argument that
                // is not a Route.
                var route = _currentModelsSet.Route.FirstOrDefault(e => e.Name == Selected.Name);
                if (route != null)
                {
                    BusyAgregator.IsBusyChanged(this, true);
                    _worker = new BackgroundWorker();
                    _worker.DoWork += Worker_DoWork;
                    _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                    _worker.RunWorkerAsync(route);
                }
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after the worker finishes: it refreshes the selected route's view, then
            // disposes the worker and clears the busy flag.
            Selected.RefreshStructure();
            _worker.Dispose();
            BusyAgregator.IsBusyChanged(this, false);
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var route = e.Argument as Route;
            if (route != null)
            {
                // A copy is walked, so removals cannot disturb the loop even if they shrink
                // route.Buildings.
                route.Buildings.ToList().ForEach(bul => _currentModelsSet.RemoveAddressNodeRoute(bul));
            }
        }

        private void OnRenameRouteCommandExecuted()
        {
            if (Selected != null)
            {
                Edit = true;
            }
        }

        #endregion model

        #region view

        /// <summary>
        /// Each move and delete-building command does nothing without a selection; otherwise it
        /// forwards to the selected route view model.
        /// </summary>
        private void OnMovePreviousCommandExecuted()
        {
            if (Selected != null)
            {
                Selected.OnMovePreviousCommandExecuted();
            }
        }

        private void OnMoveFirstCommandExecuted()
        {
            if (Selected != null)
            {
                Selected.OnMoveFirstCommandExecuted();
            }
        }

        private void OnMoveLastCommandExecuted()
        {
            if (Selected != null)
            {
                Selected.OnMoveLastCommandExecuted();
            }
        }

        private void OnMoveNextCommandExecuted()
        {
            if (Selected != null)
            {
                Selected.OnMoveNextCommandExecuted();
            }
        }

        private void OnDeleteBuildingCommandExecuted()
        {
            if (Selected != null)
            {
                Selected.OnDeleteBuildingCommandExecuted();
            }
        }
        #endregion view
        
        /// <summary>
        /// Tries nameBase, then nameBase(1), nameBase(2) and so on, with case-sensitive exact
        /// comparison. For example, with X and X(1) taken it returns X(2).
        /// </summary>
        private string GetFreeRouteName(string nameBase)
        {
            var ret = "";
            var found = false;
            var i = 0;
            while (!found)
            {
                ret = i == 0 ? nameBase : string.Format("{0}({1})", nameBase, i);
                if (_currentModelsSet.Route.FirstOrDefault(e => e.Name == ret) == null)
                {
                    found = true;
                }
                else
                {
                    i++;
                }
            }
            return ret;
        }

        /// <summary>
        /// A null route throws ArgumentException. A nameless route is named after the localized
        /// header and its building count, or 0 when Buildings is null. The view model is given the
        /// route's Buildings and a content control built against the current model.
        /// </summary>
        private RouteViewModel CreateRouteViewModel(IRoute route)
        {
            if (route == null)
                throw new ArgumentException("Route cannot be null");

            if (string.IsNullOrEmpty(route.Name))
            {
                route.Name = string.Format("{0} {1}", LanguageManager.String("RouteHeader"), route.Buildings != null ? route.Buildings.Count : 0);
            }

            var model = new RouteViewModel
            {
                Name = route.Name,
                Buildings = route.Buildings,
            };
            
            var control = new RouteContent(model,_currentModelsSet);
            model.ContentControl = control;

            return model;
        }

        /// <summary>
        /// Checks, in this order, for a blank name, more than 200 characters, and a clash with
        /// another route's name. Keeping the same name skips the clash check. Each failure shows a
        /// localized message and returns false, so edit mode stays on. With no selection it also
        /// returns false.
        /// </summary>
        private bool OnRouteNameChanged()
        {
            var currRoute = Selected;
            if(currRoute!=null)
            {
                if (string.IsNullOrWhiteSpace(_newName))
                {
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("NameCantBeEmpty"));
                    return false;
                }
                if (_newName.Length>200)
                {
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("NameLengthMustBeLess200"));
                    return false;
                }

                if (currRoute.Name != _newName)
                {
                    if (_currentModelsSet.Route.Any(e => e.Name == _newName))
                    {
                        MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("RouteNameExists"));
                        return false;
                    }
                }

                // The model is updated before the view model's Name changes, so ModifyRoute
                // receives it still carrying the old name. NewName is then cleared.
                _currentModelsSet.ModifyRoute(currRoute, _newName);
                currRoute.Name = _newName;
                _newName = null;
                return true;
            }

            return false;
        }

        #endregion private

        #region internal
        
        /// <summary>
        /// Builds view models in order and skips any route whose name appeared earlier in this same
        /// list, so the first one wins. OnRouteAdd is raised once with isNew false even when
        /// nothing was built, then a message is shown if any route was skipped. Names are not
        /// checked against routes already shown.
        /// </summary>
        internal void AddRoutes(List<IRoute> currentRoutes)
        {
            var routesNotAdded = new List<string>();
            var tabs = new List<RouteViewModel>();
            currentRoutes.ForEach(elem => 
                {
                    if (tabs.All(e=>e.Name!=elem.Name))
                    {
                        tabs.Add(CreateRouteViewModel(elem));
                    }
                    else
                    {
                        routesNotAdded.Add(elem.Name);
                    }
                });
            if (OnRouteAdd != null)
            {
                OnRouteAdd(tabs, false);
            }            
            
            if(routesNotAdded.Count>0)
            {
                MessageBox.Show(Application.Current.MainWindow, "Nie dodano wszystkich tras");
            }
        }

        #endregion internal

        #region public

        public override void Cleanup()
        {
            if (_worker != null)
            {
                // Disposes only the last worker that was started; earlier workers were disposed
                // when they completed.
                _worker.Dispose();
            }
            base.Cleanup();
        }

        /// <summary>
        /// Entering edit mode with a selection loads its name into NewName and notifies.
        /// AcceptRouthRename returns true at once when entering, and when leaving it runs the
        /// rename check.
        /// </summary>
        private bool OnEditValid(bool edit)
        {
            if (edit && Selected != null)
            {
                _newName = Selected.Name;
                RaisePropertyChanged("NewName");
            }
            return AcceptRouthRename(edit);
        }

        private bool AcceptRouthRename(bool edit)
        {
            return edit || OnRouteNameChanged();
        }

        #endregion public

        #endregion methods

    }
}
