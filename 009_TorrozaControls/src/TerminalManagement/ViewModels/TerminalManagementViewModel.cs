/*
 * Manages the routes on a connected terminal. It loads the routes stored in the terminal database,
 * uploads selected candidate routes, deletes routes, clears their reads, and then saves or rejects
 * the changes. InitialLoadData connects the terminal, and the Connected handler fills
 * CurrentRoutes. Accept and Cancel save or reject the changes and then disconnect, and the
 * Disconnected handler reports the outcome through OnSaveCompleted. Uploads, deletions and read
 * clearing run on BackgroundWorker threads, and any dialogs they need are shown through the owner
 * window's dispatcher. The candidate list is the initial routes minus those whose names already
 * exist on the terminal, and selection changes on either list refresh the commands' can-execute
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text;
using GalaSoft.MvvmLight.Command;
using Torroza.Models.Routes;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Models.Models.Errors;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using Torroza.Assets.Logs;
using Torroza.Controls.Mvvm;
using Torroza.Controls.TerminalManagement.Classes;
using Microsoft.Win32;
using Torroza.Terminals;
using Data = System.Linq.Dynamic;

using Route = Torroza.Controls.TerminalManagement.Classes.Route;

namespace Torroza.Controls.TerminalManagement.ViewModels
{
    public class TerminalManagementViewModel : ViewModelBase
    {
        /// <summary>
        /// Window whose Dispatcher shows the warning and question dialogs raised from worker
        /// threads; it is also the parent of the Yes/No questions.
        /// </summary>
        private readonly Window _owner;
        /// <summary>
        /// PIN entries per device type. GetMeasurementPointWithAesKeys takes the first entry
        /// matching a measurement point's type to fill the last two key bytes.
        /// </summary>
        private readonly IEnumerable<IPinDeviceType> _pinDeviceTypes;
        /// <summary>
        /// Outcome passed to OnSaveCompleted when the terminal disconnects. It is set to true after
        /// changes are saved and to false after they are rejected.
        /// </summary>
        private bool _dialogResult;
        private TerminalBase _terminal;
        /// <summary>
        /// Most recently started worker. Each delete, clear or add run creates a fresh one with its
        /// own handlers.
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// Full set of candidate routes built in the constructor. RefreshRoutesToAdd derives
        /// RoutesToAdd from it by dropping names already on the terminal.
        /// </summary>
        private  List<RouteViewModel> _allRoutesToAdd;

        // Commands
        private RelayCommand _acceptCommand, _cancelCommand, _addRouteCommand, _removeRouteCommand, _isModeAddCommand, _isModeAddEndCommand, _clearDataCommand, _loadDataCommand, _showRoutErrorsCommand, _saveErrorsCommand, _saveUnreadCommand;
        
        /// <summary>
        /// Types the terminal cannot serve for the route being uploaded. AddRoute fills it through
        /// CanTerminalServDeviceType, and GetAddressNodeWithAesKeys2 leaves out points of these
        /// types, so it must be set before UploadRoute runs.
        /// </summary>
        private List<AT.Models.Devices.Types> _unservedDeviceTypes;
        /// <summary>
        /// When this array is non-empty, the add completion and SetNewSelectedToAdd narrow it to
        /// unselected routes and re-run the add command. When it is null or empty, they clear the
        /// candidate selection instead.
        /// </summary>
        private  RouteViewModel[] _allRouteToAdd;
        /// <summary>
        /// Routes of the current add run that had no buildings. It is reset at the start of each
        /// run and reported by name when the run completes.
        /// </summary>
        private  List<RouteViewModel> _routesToAddWithoutBuildings;
        /// <summary>
        /// Exception caught while adding routes on the worker thread. The completion handler clears
        /// it and rethrows it on the UI thread.
        /// </summary>
        private Exception _addRouteException;

        #region Private Fields
        // PROPERTIES
        private bool _isModeAdd;
        private bool _isCheckedAllMobileRoutes;
        private bool _IsCurrentRoutesHaveErrors;
        private List<RouteViewModel> _routesToAdd;
        private List<RouteViewModel> _currentRoutes;
        private bool _animate;
        /// <summary>
        /// Errors collected from the current routes by LoadCurrentRoutes. The list is rebuilt only
        /// when at least one loaded route has errors.
        /// </summary>
        private List<IError> _errors;
        #endregion
        /// <summary>
        /// Raised around each route upload with the route view model as sender. It passes true with
        /// a progress message while work runs, and false with null when a dialog is shown or the
        /// route is done.
        /// </summary>
        public event IsBusyHandler IsBusy;

        #region Public Properties

        public IEnumerable<IError> Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// Switching add mode re-evaluates the commands that depend on it, including Accept, before
        /// the binding is notified.
        /// </summary>
        public bool IsModeAdd
        {
            get { return _isModeAdd; }
            set
            {
                _isModeAdd = value;
                OnIsModeAddChanged();
                RaisePropertyChanged("IsModeAdd");
            }
        }
        /// <summary>
        /// Setting this selects or deselects every current route, so CurrentRoutes must already be
        /// loaded.
        /// </summary>
        public bool IsCheckedAllMobileRoutes
        {
            get { return _isCheckedAllMobileRoutes; }
            set
            {
                 _isCheckedAllMobileRoutes = value;
                 OnIsCheckedAllMobileRoutesChanged();
                 RaisePropertyChanged("IsCheckedAllMobileRoutes");
            }
        }
        /// <summary>
        /// A change is raised only when the value actually differs.
        /// </summary>
        public bool HaveCurrentRoutesErrors
        {
            get { return _IsCurrentRoutesHaveErrors; }
            set
            {
                if (value == _IsCurrentRoutesHaveErrors) return;
                _IsCurrentRoutesHaveErrors = value;
                RaisePropertyChanged("HaveCurrentRoutesErrors");
            }
        }
        /// <summary>
        /// Replacing the list refreshes command availability, because the Add command depends on
        /// which candidates are selected.
        /// </summary>
        public List<RouteViewModel> RoutesToAdd
        {

            get
            {

                return _routesToAdd; 
            }
            set
            {
                _routesToAdd = value; 
                OnCurrentRoutesChanged();
                RaisePropertyChanged("RoutesToAdd");
            }
        }
        /// <summary>
        /// The filter is lazy, so every enumeration reads the Selected flags as they are at that
        /// moment. A new empty list is returned when RoutesToAdd is null.
        /// </summary>
        public IEnumerable<RouteViewModel> SelectedRoutesToAdd
        {
            get
            {
                
                return RoutesToAdd == null? new List<RouteViewModel>(): RoutesToAdd.Where(r => r.Selected);
            }
        }
        /// <summary>
        /// Toggled by ShowRoutErrorsCommand. Assigning the same value raises no notification.
        /// </summary>
        public bool Animate
        {
            get { return _animate; }
            set
            {
                if (_animate == value) return;
                _animate = value;
                RaisePropertyChanged("Animate");
            }
        }
        /// <summary>
        /// Setting this refreshes command availability, since most commands read the selected
        /// current routes.
        /// </summary>
        public List<RouteViewModel> CurrentRoutes
        {
            get { return _currentRoutes; }
            set 
            { 
                _currentRoutes = value;
                OnCurrentRoutesChanged();
                RaisePropertyChanged("CurrentRoutes");
            }
        }
        /// <summary>
        /// Same lazy filter as SelectedRoutesToAdd, applied to the routes loaded from the terminal.
        /// </summary>
        public IEnumerable<RouteViewModel> SelectedRoutes
        {
            get
            {
                return CurrentRoutes == null? new List<RouteViewModel>(): CurrentRoutes.Where(r => r.Selected);
            }
        }

       
        #endregion

        #region Public Commands
        /// <summary>
        /// Each command is created on first access and cached in its field. Dispose clears some of
        /// these fields, so a later access builds a new instance.
        /// </summary>
        public RelayCommand SaveErrorsCommand
        {
            get
            {
                return _saveErrorsCommand ?? (_saveErrorsCommand = new RelayCommand(SaveErrors));
            }
        }
        public RelayCommand SaveUnreadCommand
        {
            get
            {
                return _saveUnreadCommand ?? (_saveUnreadCommand = new RelayCommand(SaveUnread));
            }
        }
        /// <summary>
        /// Enabled only when no current route is selected and add mode is off.
        /// </summary>
        public RelayCommand ShowRoutErrorsCommand
        {
            get
            {
                return _showRoutErrorsCommand ?? (_showRoutErrorsCommand = new RelayCommand(ShowRoutErrors, ShowRoutErrorsCommandCanExecute));
            }
        }

        private void ShowRoutErrors()
        {
            // Each execution flips Animate between true and false.
            Animate = !Animate;
        }

        public RelayCommand AcceptCommand
        {
            get
            {
                // Accept is disabled while add mode is on.
                return _acceptCommand ?? (_acceptCommand = new RelayCommand(OnAcceptCommandExecuted, () => !IsModeAdd));
            }
        }
        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(OnCancelCommandExecuted));
            }
        }
        public RelayCommand AddRoutesCommand
        {
            get
            {
                return _addRouteCommand ?? (_addRouteCommand = new RelayCommand(OnAddRoutesCommandExecuted, OnAddRoutesCommandCanExecute));
            }
        }
        public RelayCommand RemoveRoutesCommand
        {
            get
            {
                return _removeRouteCommand ?? (_removeRouteCommand = new RelayCommand(OnRemoveRouteCommandExecuted, OnRemoveRouteCommandCanExecute));
            }
        }
       
        
        public RelayCommand IsModeAddCommand
        {
            get
            {
                // Enters add mode and is disabled once add mode is on. IsModeAddEndCommand leaves
                // add mode and is always enabled.
                return _isModeAddCommand ?? (_isModeAddCommand = new RelayCommand(() => IsModeAdd = true, () => !IsModeAdd));
            }
        }
        public RelayCommand IsModeAddEndCommand
        {
            get
            {
                return _isModeAddEndCommand ?? (_isModeAddEndCommand = new RelayCommand(() => IsModeAdd = false));
            }
        }
        public RelayCommand ClearDataCommand
        {
            get
            {
                return _clearDataCommand ?? (_clearDataCommand = new RelayCommand(OnClearDataCommandExecuted, OnClearDataCommandCanExecute));
            }
        }
        public RelayCommand LoadDataCommand
        {
            get
            {
                return _loadDataCommand ?? (_loadDataCommand = new RelayCommand(OnLoadDataCommandExecuted, OnLoadDataCommandCanExecute));
            }
        }


        #endregion

        #region Public Events

        #region Delegates

        /// <summary>
        /// Signature of IsBusy: the sender, a busy flag and a progress message.
        /// </summary>
        public delegate void IsBusyHandler(object sender, bool isBusy, string message);
        public delegate void LoadDataArgs(IEnumerable<RouteViewModel> routes);
        public delegate void StatusArgs(bool isLoading);
        public delegate void LoadingStatusArgs(bool isLoading, string progressMessage);

        #endregion

        /// <summary>
        /// Raised from TerminalDisconnected with _dialogResult.
        /// </summary>
        public event StatusArgs OnSaveCompleted;
        /// <summary>
        /// Reports the start of loading (true with a message) or its end (false with an empty
        /// string).
        /// </summary>
        public event LoadingStatusArgs OnLoadingStatusChanged;
        /// <summary>
        /// Raised with the selected current routes after their keys have been cleared.
        /// </summary>
        public event LoadDataArgs OnDataLoadExecuted;
        /// <summary>
        /// Shares the loading signature. The callers here always pass true together with a
        /// localized message.
        /// </summary>
        public event LoadingStatusArgs OnShowErrorMessage;

        #endregion

        /// <summary>
        /// Device types that need a key before upload; a null key on any of these triggers the
        /// warning in AddRoute. None of the declared device types is listed.
        /// </summary>
        private readonly AT.Models.Devices.Types[] _deviceTypeRequiredAes = new AT.Models.Devices.Types[0];
        

        /// <summary>
        /// The terminal must be non-null because its connection and availability events are
        /// subscribed at once; Dispose removes these subscriptions. The terminal is not connected
        /// here; InitialLoadData does that.
        /// </summary>
        public TerminalManagementViewModel(IEnumerable<IPinDeviceType> pinDeviceTypes, TerminalBase terminal, IEnumerable<IRoute> routesToAdd,  Window owner)
        {
            _owner = owner;
            _pinDeviceTypes = pinDeviceTypes;
            _terminal = terminal;

            _terminal.Connected += TerminalConnected;
            _terminal.Disconnected += TerminalDisconnected;
            _terminal.IsAvaibleChanged += _terminal_IsAvaibleChanged;
            CreateRoutesToAddCollection(routesToAdd);
        }

        void _terminal_IsAvaibleChanged(TerminalBase terminal)
        {
            // Losing availability runs Cancel, which rejects changes only if the terminal is still
            // connected. The parameterless RelayCommand ignores the false argument.
            if (!terminal.IsAvaible)
            {
                CancelCommand.Execute(false);
            }
        }

        private void TerminalDisconnected(TerminalBase terminal)
        {
            // The loading indicator is cleared and the outcome reported before any error is shown,
            // so listeners receive OnSaveCompleted even when a failure caused the disconnect.
            if (OnLoadingStatusChanged != null)
                OnLoadingStatusChanged(false, "");

            if (OnSaveCompleted != null)
                OnSaveCompleted(_dialogResult);

            if (terminal != null && terminal.HasError)
            {
                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), terminal.Error);

                // CommunicationException and TerminalException each carry a key that is looked up
                // in the language resources. Any other error shows a generic message with the
                // error icon.
                if (terminal.Error is CommunicationException)
                {
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString(((CommunicationException)terminal.Error).CommunicationError, false), LanguageManager.String("TerminalError"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else if (terminal.Error is TerminalException)
                {
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString(((TerminalException)terminal.Error).TerminalErrorType, false), LanguageManager.String("TerminalError"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else
                {
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.String("TerminalError"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        private void TerminalConnected(TerminalBase terminal, DatabaseBase connectedDatabase)
        {
            // Routes are loaded before the loading indicator is cleared, so the indicator stays up
            // until both lists are filled.
            LoadCurrentRoutes();

            if (OnLoadingStatusChanged != null)
                OnLoadingStatusChanged(false, "");
        }
        /// <summary>
        /// Called from worker threads. Dispatcher.Invoke blocks the caller until the user answers
        /// on the owner's thread, and the answer is returned through the ref parameter. Cancel is
        /// both the default button and the initial result.
        /// </summary>
        public void WarningMessage(string title, string message, ref MessageBoxResult result)
        {
            MessageBoxResult messageBoxresult = MessageBoxResult.Cancel;
            _owner.Dispatcher.Invoke(new Action(() => messageBoxresult =  MessageBox.Show(message, title,MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel)), DispatcherPriority.Send); ;
            result = messageBoxresult;
        }
        /// <summary>
        /// Same blocking pattern as WarningMessage, but with Yes/No buttons and the owner window as
        /// parent. The result stays Cancel until the dialog returns.
        /// </summary>
        public void QuestionMessage(string title, string message, ref MessageBoxResult result)
        {
            MessageBoxResult messageBoxresult = MessageBoxResult.Cancel;
            _owner.Dispatcher.Invoke(new Action(() => messageBoxresult = MessageBox.Show(_owner, message, title, MessageBoxButton.YesNo)), DispatcherPriority.Send); ;
            result = messageBoxresult;
        }
        /// <summary>
        /// Loading data needs at least one selected current route and add mode off. Clear and
        /// Remove use the same rule.
        /// </summary>
        private bool OnLoadDataCommandCanExecute()
        {
            return SelectedRoutes.Any() && !IsModeAdd;
        }
        private bool CanTerminalServDeviceType(IRoute route, out List<AT.Models.Devices.Types> unservedDeviceTypes)
        {
            // Compares the distinct measurement point types of every address node in the route
            // with the types the terminal serves. Example: points of types A, A and B with served
            // types {A} give unserved [B] and return false. A route without points gives an empty
            // list and returns true.
            var avillableDeviceTypes = _terminal.ServedDeviceTypes;

            var allMeasurementPoints = route.GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).ToList();

            var allMeasuermentTypes = allMeasurementPoints.GroupBy(e => e.Type).Select(e => e.Key).ToArray();
                
            unservedDeviceTypes = allMeasuermentTypes.Where(e => !avillableDeviceTypes.Contains(e)).ToList();
            return !unservedDeviceTypes.Any();
        }
        private bool HasNullAes(IRoute route)
        {
            // Key-less points are grouped by type, and each type is checked against
            // _deviceTypeRequiredAes.
            var allMeasurementPoints = route.GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).ToArray();
            
            var deviceTypesGroup=  allMeasurementPoints.Where(e => e.AesKey == null).GroupBy(e=>e.Type).Select(e=>e.Key);
            return deviceTypesGroup.Any(a => _deviceTypeRequiredAes.Contains(a));
        }
        private void OnLoadDataCommandExecuted()
        {
            // Nothing happens without a subscriber. Otherwise the keys of every measurement point
            // in the selected routes are set to null on the route objects themselves before the
            // routes are handed over.
            if (OnDataLoadExecuted != null)
            {
                if (SelectedRoutes.Any())
                {
                    foreach (var selectedRoute in SelectedRoutes)
                    {
                        selectedRoute.Route.GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).ToList().ForEach(e => e.AesKey = null);
                    }
                    OnDataLoadExecuted(SelectedRoutes);
                }
            }

        }
        private void OnClearDataCommandExecuted()
        {
            if (SelectedRoutes.Any())
            {
                if (OnLoadingStatusChanged != null)
                    OnLoadingStatusChanged(true, LanguageManager.String("Deleting"));

                // The selection is copied to an array before the worker starts. The worker
                // therefore clears the routes selected at click time, even if the selection
                // changes meanwhile.
                _worker = new BackgroundWorker();
                _worker.DoWork += _worker_ClearReads;
                _worker.RunWorkerCompleted += _worker_ClearReadsCompleted;
                _worker.RunWorkerAsync(SelectedRoutes.ToArray());
            }
        }
        private void _worker_ClearReads(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. Null view models and null routes are skipped, and reads
            // are cleared one route at a time in the terminal database.
            if (_terminal == null) return;
            if (e.Argument is IEnumerable<RouteViewModel>)
            {
                var routiViewModels = (e.Argument as IEnumerable<RouteViewModel>).ToArray();
                foreach (var routeViewModel in routiViewModels)
                {
                    if (routeViewModel != null)
                    {
                        if (routeViewModel.Route != null)
                        {
                            _terminal.Database.ClearReads((routeViewModel).Route);
                        }
                    }
                }
            }
        }
        private void _worker_ClearReadsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (OnLoadingStatusChanged != null)
                OnLoadingStatusChanged(false, "");

            // Back on the UI thread, the current routes are reloaded from the terminal, which also
            // rebuilds the candidate list.
            RaisePropertyChanged("RoutesToAdd");
            LoadCurrentRoutes();

        }
        private bool OnClearDataCommandCanExecute()
        {
            return SelectedRoutes.Any() && !IsModeAdd;
        }
        private bool ShowRoutErrorsCommandCanExecute()
        {
            // The reverse of the other commands: enabled only when no current route is selected.
            return !SelectedRoutes.Any() && !IsModeAdd;
        }
        private bool OnRemoveRouteCommandCanExecute()
        {
            return SelectedRoutes.Any() && !IsModeAdd;
        }
        private void OnRemoveRouteCommandExecuted()
        {
            // Uses the same array snapshot as read clearing. The worker deletes each route and
            // appends its view model to the candidate list.
            if (!SelectedRoutes.Any()) return;

            if (OnLoadingStatusChanged != null)
                OnLoadingStatusChanged(true, LanguageManager.String("DeleteHeaderQuestion"));

            _worker = new BackgroundWorker();
            _worker.DoWork += _worker_AllRemovesRoute;
            _worker.RunWorkerCompleted += _worker_AllRemovesRouteCompleted;
            _worker.RunWorkerAsync(SelectedRoutes.ToArray());
          
        }
        private void _worker_AllRemovesRoute(object sender, DoWorkEventArgs e)
        {
            IEnumerable<RouteViewModel> selectedRouts = e.Argument as IEnumerable<RouteViewModel>;

            if (selectedRouts == null) return;

            foreach (var selectedRoute in selectedRouts)
            {
                // Runs on the worker thread and appends to _routesToAdd without raising a change;
                // the completion handler raises it.
                _terminal.Database.DeleteRoute(selectedRoute.Route);
                _routesToAdd.Add(selectedRoute);
            }
        }
        private void _worker_AllRemovesRouteCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (OnLoadingStatusChanged != null)
                OnLoadingStatusChanged(false, "");

            // LoadCurrentRoutes ends in RefreshRoutesToAdd, which rebuilds RoutesToAdd from
            // _allRoutesToAdd minus the names still on the terminal.
            RaisePropertyChanged("RoutesToAdd");
            LoadCurrentRoutes();

        }
        private bool OnAddRoutesCommandCanExecute()
        {
            // Add needs at least one selected candidate. Unlike the other commands, add mode does
            // not block it.
            return SelectedRoutesToAdd.Any();
        }
        private void OnAddRoutesCommandExecuted()
        {
            // Per-run state is reset before the worker starts, so the completion reports only this
            // run's routes without buildings and this run's exception.
            _routesToAddWithoutBuildings = new List<RouteViewModel>();
            _addRouteException = null;
            if (SelectedRoutesToAdd.Any())
            {
                _worker = new BackgroundWorker();
                _worker.DoWork += _worker_DoWork;
                _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
                _worker.RunWorkerAsync();
              
            }
        }
        

        /// <summary>
        /// Runs on the worker thread for one route; routeNumber and routesCount only feed the
        /// progress text. User questions are marshalled to the UI thread, and each one blocks this
        /// route's processing until it is answered.
        /// </summary>
        private void AddRoute(RouteViewModel routeViewModel, int routeNumber, int routesCount)
        {
            
            // A route without buildings is skipped at once, with no dialog. It is collected for a
            // single message when the run completes.
            if (routeViewModel.Route.Buildings == null || routeViewModel.Route.Buildings.Count == 0)
            {
                _routesToAddWithoutBuildings.Add(routeViewModel);
                return;
            }

            
            // Example: the third of five routes, named R, gives the localized AddingRoute text
            // followed by ": R [3 z 5]".
            var busyMessage = $"{LanguageManager.Current.GetString("AddingRoute", false)}: {routeViewModel.Name} [{routeNumber} z {routesCount}]";
           
            if (IsBusy != null)
            {
                IsBusy(routeViewModel, true, busyMessage);
            }
            // Reset so that types from an earlier route cannot carry over. The out argument inside
            // the action replaces this list.
            _unservedDeviceTypes = new List<AT.Models.Devices.Types>();

            bool hasNullAes = HasNullAes(routeViewModel.Route);
            // Holds the upload decision. It runs only after the missing-key warning has been
            // accepted or was not needed.
            Action addRouteAction = () =>
            {
                if (IsBusy != null)
                {
                    IsBusy(routeViewModel, true, busyMessage);
                }
                // If some types cannot be served, each localized type name is listed on its own
                // line after "-", and the user is asked whether to upload anyway. Yes uploads a
                // copy without those points; No drops the route through SetNewSelectedToAdd.
                if (!CanTerminalServDeviceType(routeViewModel.Route, out _unservedDeviceTypes))
                {
                    var errorResult = LanguageManager.String("TerminalCannotServeDeviceTypesInRoute");
                    _unservedDeviceTypes.ForEach(elem => errorResult = errorResult + Environment.NewLine + "-" + LanguageManager.Current.GetString(elem.ToString(), false));
                    errorResult = errorResult + Environment.NewLine + LanguageManager.Current.GetString("AddRouteWithIgnoringOfMeasurementPoints", false);
                    if (IsBusy != null)
                    {
                        IsBusy(routeViewModel, false, null);
                    }
                    MessageBoxResult result = MessageBoxResult.Cancel;
                    QuestionMessage(LanguageManager.String("Warning") + " - " + routeViewModel.Name, errorResult, ref result);
                    if (result == MessageBoxResult.Yes)
                    {
                        if (IsBusy != null)
                        {
                            IsBusy(routeViewModel, true, busyMessage);
                        }
                        UploadRoute(routeViewModel);
                    }
                    else
                    {

                        SetNewSelectedToAdd();
                    }
                    if (IsBusy != null)
                    {
                        IsBusy(routeViewModel, false, null);
                    }
                }
                else
                {
                    // A route whose name already exists on the terminal is never uploaded. The
                    // message is shown and the route deselected only when OnShowErrorMessage has a
                    // subscriber.
                    if (CurrentRoutes.Any(e => e.Name == routeViewModel.Name))
                    {
                        if (OnShowErrorMessage != null)
                        {
                            if (IsBusy != null)
                            {
                                IsBusy(routeViewModel, false, null);
                            }
                            OnShowErrorMessage(true, LanguageManager.String("RouteAlreadeExistsInTerminal"));
                            routeViewModel.Selected = false;
                        }
                    }
                    else
                    {
                        UploadRoute(routeViewModel);
                    }
                }
                // This final busy-off clears the indicator on every path through the action.
                if (IsBusy != null)
                {
                    IsBusy(routeViewModel, false, null);
                }
            };

            // The warning comes before any serve check or upload. Cancel drops the route from the
            // selection, and OK continues to the action.
            if (hasNullAes)
            {
                if (IsBusy != null)
                {
                    IsBusy(routeViewModel, false, null);
                }
                MessageBoxResult result = MessageBoxResult.Cancel;
                WarningMessage(LanguageManager.String("Warning") + " - " + routeViewModel.Name, LanguageManager.String("RouteWarningExportToTerminalNullAes"), ref result);
                if (result == MessageBoxResult.Cancel)
                {
                    SetNewSelectedToAdd();
                    return;
                }
            }
            addRouteAction();

        }
        private void UploadRoute(RouteViewModel routeViewModel)
        {

            // The terminal receives a copy built by GetRouteWithAesKeys2, not the route itself.
            // The copy has unserved types removed and keys possibly extended with the PIN.
            var routeWithAes = GetRouteWithAesKeys2(routeViewModel.Route);
            var routeAddressNodes = routeWithAes.Buildings.ToArray();

            // The copy is added only if some measurement point remains on a building or on any of
            // its child nodes. Otherwise nothing is sent, for example when every point had an
            // unserved type.
            if (!routeAddressNodes.SelectMany(s => s.AddressNode.MeasurementPoints).Any())
            {
                if (!routeAddressNodes.SelectMany(s => s.AddressNode.GetAllChildNodes().SelectMany(ss => ss.MeasurementPoints)).Any())
                {
                    return;
                }
            }

            _terminal.Database.AddRoute(routeWithAes);
        }
        private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled is true when the worker set e.Cancel after catching an exception from
            // AddRoute. The selection is cleared only when a message subscriber exists.
            if (e.Cancelled)
            {
             if(OnShowErrorMessage != null)
             {
                    OnShowErrorMessage(true, LanguageManager.String("NoMeasurementPointsRouteWarning"));
                    ClearSelectedRoutes();
             }
            }
            else
            {
                // On normal completion with a non-empty _allRouteToAdd, the add command is re-run
                // for the routes still selected. Otherwise the selection is cleared, the lists are
                // reloaded and the loading indicator is turned off.
                if (_allRouteToAdd != null && _allRouteToAdd.Any())
                {
                    _allRouteToAdd = _allRouteToAdd.Where(ee => !ee.Selected).ToArray();
                    OnSelectedRoutesToAddChanged();
                }
                else
                {
                    ClearSelectedRoutes();
                    LoadCurrentRoutes();
                    if (OnLoadingStatusChanged != null)
                        OnLoadingStatusChanged(false, "");
                }
            }


            // Returning here when nobody subscribes to OnShowErrorMessage also skips the rethrow
            // below.
            if (_routesToAddWithoutBuildings.Any())
            {
                if (OnShowErrorMessage == null)
                    return;
                OnShowErrorMessage(true, LanguageManager.String("NoBuildingsInRoute") + ": " + string.Join(", ", _routesToAddWithoutBuildings.Select(r => r.Name)));
            }

            // Rethrowing here surfaces the worker's exception on the UI thread. The field is
            // cleared first, so the next run starts without it.
            if (_addRouteException != null)
            {
                var addRouteException = _addRouteException;
                _addRouteException = null;
                throw addRouteException;
            }
        }
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
           
            // Snapshot of the selected candidates, processed in order. An exception from one route
            // is stored and the loop continues with the next, so only the last exception is kept.
            var routes = SelectedRoutesToAdd.ToArray();

            for (int i = 0; i < routes.Length; i++)
            {
                try
                {
                    AddRoute(routes[i], i + 1, routes.Count());
                }
                catch (Exception ex)
                {
                    _addRouteException = ex;
                    e.Cancel = true;
                }
            }
            
        }
        private void ClearSelectedRoutes()
        {
           // RoutesToAdd must be non-null.
           foreach (var e in RoutesToAdd)
            {
                e.Selected = false;
            }
        }
        /// <summary>
        /// Called when the user declines a route. It either narrows _allRouteToAdd and re-runs the
        /// add, or clears all candidate selections.
        /// </summary>
        private void SetNewSelectedToAdd()
        {
            
                if (_allRouteToAdd != null && _allRouteToAdd.Any())
                {
                    _allRouteToAdd = _allRouteToAdd.Where(ee => !ee.Selected).ToArray();
                    OnSelectedRoutesToAddChanged();
                }
                else
                {
                    ClearSelectedRoutes();
                }
           
        }
        private void OnCancelCommandExecuted()
        {
            // Changes are rejected only when the terminal is connected. The completion handler
            // removes itself and disconnects, which leads to TerminalDisconnected.
            if (_terminal.IsConnected)
            {
                _terminal.Database.RejectChangesCompleted += Database_RejectChangesCompleted;
                _terminal.Database.RejectChanges();
            }
        }
        private void OnAcceptCommandExecuted()
        {
            if (_terminal.IsConnected)
            {
                if (OnLoadingStatusChanged != null)
                    OnLoadingStatusChanged(true, string.Format("{0}...", LanguageManager.String("SavingChanges")));

                // The completion handler is attached before SaveChanges is called, so it is in
                // place however soon the save finishes.
                _terminal.Database.SaveChangesCompleted += Database_SaveChangesCompleted;
                _terminal.Database.SaveChanges();

            }
            else
            {
                // Accept on a disconnected terminal is logged and then thrown to the caller.
                InvalidOperationException exception = new InvalidOperationException("Terminal is not connected");
                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exception);
                throw exception;
            }
        }
        private void Database_SaveChangesCompleted(DatabaseBase database)
        {
            // The handler removes itself so a later save does not run it again. _dialogResult is
            // set before Disconnect so that TerminalDisconnected reports true.
            _terminal.Database.SaveChangesCompleted -= Database_SaveChangesCompleted;

            _dialogResult = true;

            _terminal.Disconnect();
        }
        private void Database_RejectChangesCompleted(DatabaseBase database)
        {
            // Removes itself like the save handler. Here the flag is set after Disconnect is
            // called.
            _terminal.Database.RejectChangesCompleted -= Database_RejectChangesCompleted;
            _terminal.Disconnect();
            _dialogResult = false;
        }
        /// <summary>
        /// Entry point after construction: shows the loading indicator and connects. The routes are
        /// loaded in TerminalConnected.
        /// </summary>
        public void InitialLoadData()
        {
            if (OnLoadingStatusChanged != null)
                OnLoadingStatusChanged(true, string.Format("{0}...", LanguageManager.Current.GetString("LoadingInProgress", false)));
            _terminal.Connect();
        }
        public void LoadCurrentRoutes()
        {
            // The flag is cleared first and set again only if a loaded route reports errors.
            HaveCurrentRoutesErrors = false;
            if (_terminal != null)
            {
                IEnumerable<IRoute> terminalRoutes = _terminal.Database.GetRoutes();
                var routeList = new List<RouteViewModel>();
                if (terminalRoutes != null)
                {
                    // Routes are sorted by name and wrapped in view models subscribed to
                    // SelectedChanged, so selecting one refreshes command state.
                    terminalRoutes.OrderBy(e => e.Name).ToList().ForEach(elem =>
                    {
                        var routeViewModel = new RouteViewModel(elem);
                        routeViewModel.SelectedChanged += OnCurrentRoutesChanged;
                        routeList.Add(routeViewModel);
                    });
                }
                
                if (routeList.Any(s => s.HasErrors))
                {
                    HaveCurrentRoutesErrors = true;
                    _errors = new List<IError>();
                    foreach (var error in routeList.Where(s => s.HasErrors).Select(s => s.Errors))
                    {
                        _errors.AddRange(error);
                    }
                }

                // If any route has device inconsistencies, the user is asked once for all of them,
                // before the list is published.
                if (routeList.Any(s => s.HasDeviceInconsistences))
                {
                    ReplaceDeviceTypeQuestion(routeList.Where(s => s.HasDeviceInconsistences));
                }
                 // The CurrentRoutes setter refreshes command state. Errors is notified separately
                 // because it has no setter.
                 CurrentRoutes = routeList;
                    RaisePropertyChanged("Errors");
                
            }
            // Runs even without a terminal, so the candidate list is always rebuilt against the
            // current routes.
            RefreshRoutesToAdd();
        }

        

        /// <summary>
        /// View models in both lists are detached and disposed only when disposing is true. The
        /// lists, the terminal event handlers and four cached commands are released in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_routesToAdd != null)
                {
                    _routesToAdd.ForEach(r =>
                    {
                        r.SelectedChanged -= OnCurrentRoutesChanged;
                        r.Dispose();
                    });
                }
                if (_currentRoutes != null)
                {
                    _currentRoutes.ForEach(r =>
                    {
                        r.SelectedChanged -= OnCurrentRoutesChanged;
                        r.Dispose();
                    });
                }
            }
            _routesToAdd = null;
            _currentRoutes = null;

            if (_terminal != null)
            {
                _terminal.Connected -= TerminalConnected;
                _terminal.Disconnected -= TerminalDisconnected;
                _terminal.IsAvaibleChanged -= _terminal_IsAvaibleChanged;
            }
            _terminal = null;
            _addRouteCommand = null;
            _removeRouteCommand = null;
            _clearDataCommand = null;
            _loadDataCommand = null;

            base.Dispose(disposing);
        }
        #region Private Methods
        private void ReplaceDeviceTypeQuestion(IEnumerable<RouteViewModel> viewModels)
        {
            // One Yes/No question covers all inconsistent routes. Yes marks each with
            // UpdateInconcitences; No leaves them unchanged.
            MessageBoxResult _result = MessageBoxResult.Cancel;
            QuestionMessage(LanguageManager.String("Warning"), LanguageManager.Current.GetString("DeviceTypeError", false), ref _result);
            if (_result == MessageBoxResult.Yes)
            {
                foreach (var vm in viewModels)
                {
                    vm.UpdateInconcitences = true;
                }
            }


        }
        private void OnIsModeAddChanged()
        {
            LoadDataCommand.RaiseCanExecuteChanged();
            ClearDataCommand.RaiseCanExecuteChanged();
            RemoveRoutesCommand.RaiseCanExecuteChanged();
            IsModeAddCommand.RaiseCanExecuteChanged();
            AcceptCommand.RaiseCanExecuteChanged();
            ShowRoutErrorsCommand.RaiseCanExecuteChanged();
        }
        private void OnIsCheckedAllMobileRoutesChanged()
        {
            // Assigns the same Selected value to every current route, and each change fires that
            // route's SelectedChanged.
            CurrentRoutes.ForEach(e => e.Selected = IsCheckedAllMobileRoutes);
        }
        private void OnSelectedRoutesToAddChanged()
        {
            // Re-running the add through the command applies its CanExecute, so a new worker
            // starts only while some candidate is still selected.
            if (AddRoutesCommand != null)
                if (AddRoutesCommand.CanExecute(null))
                    AddRoutesCommand.Execute(null);
        }
        private void CreateRoutesToAddCollection(IEnumerable<IRoute> routesToAdd)
        {
            // Candidates are sorted by name and wired to refresh on selection. The same list
            // becomes _allRoutesToAdd, then is filtered against CurrentRoutes, which is still null
            // during construction, so nothing is dropped.
            var routeList = new List<RouteViewModel>();
            if (routesToAdd != null)
            {
                routesToAdd.OrderBy(e => e.Name).ToList().ForEach(elem =>
                {
                    var routeViewModel = new RouteViewModel(elem);
                    routeViewModel.SelectedChanged += OnCurrentRoutesChanged;
                    routeList.Add(routeViewModel);
                });
            }
            _allRoutesToAdd = routeList;
            RoutesToAdd = routeList;
            RefreshRoutesToAdd();
        }
        private void RefreshRoutesToAdd()
        {
            // Nothing can be refreshed before the candidate list exists.
            if (_allRoutesToAdd == null) return;

            List<RouteViewModel> newRouteToAdd = new List<RouteViewModel>();
            var updatedRouteList = _allRoutesToAdd;
            if (CurrentRoutes != null)
            {
                // Names are compared exactly. Example: all [A, B, C] with current [B] gives
                // RoutesToAdd [A, C]. A new list is always assigned, so the setter refreshes the
                // commands.
                updatedRouteList = _allRoutesToAdd.Where(e => CurrentRoutes.All(a => a.Name != e.Name)).ToList();
            }

            updatedRouteList.ForEach(newRouteToAdd.Add);

            RoutesToAdd = newRouteToAdd;
        }
        private void SaveErrors()
        {
            // Nothing is written when there are no errors or the dialog is cancelled. A write
            // failure is logged and shown to the user.
            if (Errors == null || !Errors.Any()) return;

            var dialog = new SaveFileDialog
            {
                Filter = "Text File | *.txt"
            };
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    var result = GetStringErros(Errors);
                    File.WriteAllText(dialog.FileName, result);
                }
                catch (Exception ex)
                {
                    Log.Current.Write(string.Format("{0}; {1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError", false), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        private void SaveUnread()
        {
            var dialog = new SaveFileDialog
            {
                Filter = "CSV File | *.csv"
            };
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // The report is built from the current routes and written with the
                    // Windows-1250 code page.
                    var result = new DeviceMeterNumberUnreadReport().Create(CurrentRoutes);
                    File.WriteAllText(dialog.FileName, result, Encoding.GetEncoding("Windows-1250"));
                }
                catch (Exception ex)
                {
                    Log.Current.Write(string.Format("{0}; {1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("FileError", false), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        private string GetStringErros(IEnumerable<IError> errors)
        {
            StringBuilder sb = new StringBuilder();
            // Each error becomes one line ending in "\n", with localized labels for name and
            // information. Example: Id 7, table T and message M give "Id: 7, <Name>: T,
            // <Information>: M".
            errors.ToList().ForEach(er => sb.Append(string.Format("Id: {0}, {1}: {2}, {3}: {4}\n", er.Id, LanguageManager.Current.GetString("Name", false), er.TableName, LanguageManager.Current.GetString("Information", false), er.Message)));

            return sb.ToString();
        }
        /// <summary>
        /// occurs when selected item from collection changed
        /// </summary>
        private void OnCurrentRoutesChanged()
        {
            // Raised when either list's selection changes or either list is replaced. It refreshes
            // every command whose CanExecute reads a selection.
            RaisePropertyChanged("SelectedRoutes");
            RemoveRoutesCommand.RaiseCanExecuteChanged();
            AddRoutesCommand.RaiseCanExecuteChanged();
            ClearDataCommand.RaiseCanExecuteChanged();
            LoadDataCommand.RaiseCanExecuteChanged();
            ShowRoutErrorsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// occurs when selected item in menu changed
        /// </summary>
        private void OnSelectedRouteChanged()
        {
            RemoveRoutesCommand.RaiseCanExecuteChanged();
            ClearDataCommand.RaiseCanExecuteChanged();
            LoadDataCommand.RaiseCanExecuteChanged();
        }

        private IRoute GetRouteWithAesKeys2(IRoute route)
        {
            // The copy keeps only the name and buildings. Each building gets a new link with the
            // same order number pointing back to the copy, and its address node is deep-copied
            // with that link attached. The top node keeps the source node's parent.
            Route routeReturn = new Route() { Name = route.Name, Buildings = new Collection<IRouteAddressNode>()};
            foreach (var routeAdressNode in route.Buildings)
            {
                var rout = new RouteAddressNode() { OrderNumer = routeAdressNode.OrderNumer, Route = routeReturn };
                rout.AddressNode = GetAddressNodeWithAesKeys2(routeAdressNode.AddressNode,routeAdressNode.AddressNode.Parent, rout);
                routeReturn.Buildings.Add(rout);
            }
            return routeReturn;
        }

        private IAddressNode GetAddressNodeWithAesKeys(IAddressNode addressNode, IAddressNode parentAddressNode, IRouteAddressNode routeAddressNode = null)
        {
            var newAddressNode = new AddressNode()
            {
                Childrens = new Collection<IAddressNode>(),
                Comment = addressNode.Comment,
                MeasurementPoints = new Collection<IMeasurementPoint>(),
                Name = addressNode.Name,
                Owner = addressNode.Owner,
                Parent = parentAddressNode,
                RouteAddressNode = new Collection<IRouteAddressNode>(),
                Type = addressNode.Type
            };
            addressNode.Childrens.ToList().ForEach(a => newAddressNode.Childrens.Add(GetAddressNodeWithAesKeys(a, newAddressNode)));
            addressNode.MeasurementPoints.ToList().ForEach(mp =>
                                                               {
                                                                   if (!_unservedDeviceTypes.Contains(mp.Type))
                                                                   {
                                                                       newAddressNode.MeasurementPoints.Add(GetMeasurementPointWithAesKeys(mp));
                                                                   }
                                                               });

            if (routeAddressNode != null)
                newAddressNode.RouteAddressNode.Add(routeAddressNode);

            return newAddressNode;
        }
         private IAddressNode GetAddressNodeWithAesKeys2(IAddressNode addressNode, IAddressNode parentAddressNode, IRouteAddressNode routeAddressNode = null)
        {
            var newAddressNode = new AddressNode()
            {
                Childrens = new Collection<IAddressNode>(),
                Comment = addressNode.Comment,
                MeasurementPoints = new Collection<IMeasurementPoint>(),
                Name = addressNode.Name,
                Owner = addressNode.Owner,
                Parent = parentAddressNode,
                RouteAddressNode = new Collection<IRouteAddressNode>(),
                Type = addressNode.Type
            };
            foreach (var a in addressNode.Childrens)
            {
                // Children are copied recursively, with the new node as parent and no route link.
                newAddressNode.Childrens.Add(GetAddressNodeWithAesKeys2(a, newAddressNode));
            }

            // Measurement points whose type is in _unservedDeviceTypes are left out of the copy.
            foreach (var mp in addressNode.MeasurementPoints.Where(mp=>!_unservedDeviceTypes.Contains(mp.Type)))
                {                                                                   
                    newAddressNode.MeasurementPoints.Add(GetMeasurementPointWithAesKeys(mp));
                }

            if (routeAddressNode != null)
                newAddressNode.RouteAddressNode.Add(routeAddressNode);

            return newAddressNode;
        }

        private IMeasurementPoint GetMeasurementPointWithAesKeys(IMeasurementPoint measurementPoint)
        {
            var mp = new MeasurementPoint()
            {
                Type = measurementPoint.Type,
                Model = measurementPoint.Model,
                RadioNumber = measurementPoint.RadioNumber,
                AesKey = measurementPoint.AesKey,
                Name = measurementPoint.Name,
                MeasuredValue = measurementPoint.MeasuredValue,
                MeterNumber = measurementPoint.MeterNumber,
                AddressNode = measurementPoint.AddressNode,
                Location = measurementPoint.Location,
                MainMeter = measurementPoint.MainMeter,
                Comments = measurementPoint.Comments,
                Reads = measurementPoint.Reads,
            };

            // Uses the first PIN entry whose type matches the point's type.
            var device = _pinDeviceTypes.FirstOrDefault(e => e.Type == measurementPoint.Type);


            // The key changes only when the device has a two-byte PIN and the point has a key
            // shorter than 16 bytes; full-length or missing keys stay as they are. Example: a
            // 14-byte key keeps bytes 0–13, and bytes 14 and 15 get Pin[0] and Pin[1]. A 10-byte
            // key leaves bytes 10–13 at zero.
            if (device != null && device.Pin != null && device.Pin.Length == 2)
            {
                if (measurementPoint.AesKey != null && measurementPoint.AesKey.Length < 16)
                {
                    mp.AesKey = new byte[16];

                    for (int i = 0; i < 16; i++)
                    {
                        if (i < measurementPoint.AesKey.Length)
                        {
                            mp.AesKey[i] = measurementPoint.AesKey[i];
                        }

                    }

                    mp.AesKey[14] = device.Pin[0];
                    mp.AesKey[15] = device.Pin[1];
                }
            }
            return mp;
        }
        #endregion
    }
}
