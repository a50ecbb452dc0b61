/*
 * Loads data from a terminal into the main window's current models set, exposed as a WPF command.
 * Execute opens a terminal management dialog. For a remote terminal the user first picks a topic.
 * When the dialog asks for a load, a BackgroundWorker walks each selected route's buildings and
 * address nodes and gathers routes, address nodes, route links, measurement points and reads into
 * one Objects batch. Unless the terminal disconnects meanwhile, the batch is pruned of empty
 * nodes, merged into the models set and patched with the chosen inconsistency corrections. Errors
 * are collected in a list instead of thrown and handed to the dialog's callback when the worker
 * completes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AT.Models.Devices;
using Torroza.Import;
using Torroza.Import.Classes;
using Torroza.Assets.Languages;
using Torroza.Controls;
using Torroza.Controls.RemoteTerminalsList.Views;
using Torroza.Controls.RoutesManager.ViewModels;
using Torroza.Controls.TerminalManagement.ViewModels;
using Torroza.Controls.TerminalManagement.Views;
using Torroza.Database.Local;
using Torroza.Import.Models;
using Torroza.Models.Models.Errors;
using Torroza.Terminals;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.WindowsMobile.Classes;
using Torroza.Terminals.WindowsMobile.Models;
using IAddressNode = Torroza.Models.Routes.IAddressNode;
using IMeasurementPoint = Torroza.Models.Routes.IMeasurementPoint;
using IRoute = Torroza.Models.Routes.IRoute;
using IRouteAddressNode = Torroza.Models.Routes.IRouteAddressNode;
using IDeviceInconsistency = Torroza.Models.Models.Errors.IDeviceInconsistency;
using Types = Torroza.Terminals.Types;
using AddressNode = Torroza.Import.Models.AddressNode;
using RouteAddressNode = Torroza.Controls.RoutesManager.ViewModels.RouteAddressNode;
using MeasurementPoint = Torroza.Terminals.WindowsMobile.Models.MeasurementPoint;
using RouteViewModel = Torroza.Controls.TerminalManagement.ViewModels.RouteViewModel;
using Torroza.Assets.Settings;

#endregion

namespace Torroza.ViewModels.Commands
{
    /// <summary>
    /// Command bound to one terminal for its lifetime. It keeps per-run state in fields that the UI
    /// thread and the worker thread share.
    /// </summary>
    public class TerminalManagementCommand : ICommand, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set when a worker run completes. window_Closed reads it to decide whether to tell the
        /// main view model that terminal data was loaded.
        /// </summary>
        bool _dataLoaded;

        readonly TerminalBase _terminal;
        /// <summary>
        /// Batch built by the current run. AddAddressNodeChildrens fills it and the database update
        /// step merges it.
        /// </summary>
        Objects _objectsToAdd;
        MainWindowViewModel _viewModel;
        /// <summary>
        /// Errors from single steps go here, so one bad route, node or read does not stop the rest
        /// of the load.
        /// </summary>
        List<Exception> _workExceptions;
        /// <summary>
        /// Callback that the dialog supplies with each load request. It receives the error list
        /// when the worker ends.
        /// </summary>
        Action<List<Exception>> _workFinishedAction;
        BackgroundWorker _worker;
        /// <summary>
        /// Set by the terminal's Disconnected event during a run. The worker checks it to stop
        /// walking nodes and to skip the database update.
        /// </summary>
        private bool _terminalDisconnected;

        #endregion //Fields

        #region Constructor

        /// <summary>
        /// Only the terminal is null-checked. The view model is stored as given.
        /// </summary>
        public TerminalManagementCommand(TerminalBase terminal, MainWindowViewModel viewModel)
        {
            _viewModel = viewModel;
            if (terminal == null)
            {
                throw new ArgumentNullException("terminal");
            }

            // Re-raises CanExecuteChanged whenever the terminal's availability changes, so bound
            // controls enable or disable with it.
            terminal.IsAvaibleChanged += TerminalIsAvaibleChanged;
            _terminal = terminal;
        }
        #endregion //Constructor

        #region Events

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The delegate is copied to a local first, so a handler that unsubscribes between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        private void TerminalIsAvaibleChanged(TerminalBase terminal)
        {
            var changed = CanExecuteChanged;
            if (changed != null)
            {
                changed(this, new EventArgs());
            }
        }

        #endregion

        #region ICommand Members

        public void Dispose()
        {
            if (_worker != null)
            {
                _worker.Dispose();
            }

            _workFinishedAction = null;
            _workExceptions = null;
            _viewModel = null;
        }

        /// <summary>
        /// Lets outside code make bound controls query CanExecute again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            var changed = CanExecuteChanged;
            if (changed != null)
            {
                changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// The command is enabled only while the terminal reports itself available.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _terminal != null && _terminal.IsAvaible;
        }

        public void Execute(object parameter)
        {
            // Remote terminals need a topic chosen first. The list dialog is modal, and its Closed
            // handler carries on to the management window.
            if (_terminal.Type == Types.Remote)
            {
                var remoteTerminalsListWindow = new RemoteTerminalsWindow();
                remoteTerminalsListWindow.Closed += OnRemoteTerminalsListWindowsClosed;
                remoteTerminalsListWindow.ShowDialog();
            }
            else
            {
                OpenTerminalManagementWindow();
            }
        }

        /// <summary>
        /// Continues only when the user confirmed and a topic is selected. Cancelling, or closing
        /// without a choice, ends the command with no further effect.
        /// </summary>
        private void OnRemoteTerminalsListWindowsClosed(object sender, EventArgs e)
        {
            var window = sender as RemoteTerminalsWindow;
            if (window != null)
            {
                if (window.DialogResult == true && window.SelectedTopic != null)
                {
                    // The connection parameter is set before the management window opens, because
                    // that window is given this same terminal.
                    _terminal.SetConnectionParameter(window.SelectedTopic);
                    OpenTerminalManagementWindow();
                }

            }
        }

        #region Implementation Members

        /// <summary>
        /// Builds the modal management dialog from the models set's pin device types, the terminal
        /// and the current route. It then wires the dialog's close and load events back into this
        /// command.
        /// </summary>
        private void OpenTerminalManagementWindow()
        {
            var terminalManagementDataWrapper = new TerminalManagementWindow(
                _viewModel.CurrentModelsSet.PinDeviceType.ToList(),
                _terminal,
                _viewModel?.CurrentModelsSet?.Route
            );
            terminalManagementDataWrapper.Owner = Application.Current.MainWindow;
            terminalManagementDataWrapper.Closed += window_Closed;
            terminalManagementDataWrapper.OnLoadDataExecuted += window_OnLoadDataExecuted;

            // Local terminals show a connect warning before the dialog appears. Remote ones
            // already went through topic selection.
            if (_terminal.Type != Types.Remote)
            {
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString("TerminalConnectWarning"),
                    LanguageManager.Current.GetString("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            terminalManagementDataWrapper.ShowDialog();

        }

        /// <summary>
        /// Unsubscribes from the closed dialog. The main view model is notified only once a worker
        /// run has completed.
        /// </summary>
        void window_Closed(object sender, EventArgs e)
        {
            ((TerminalManagementWindow)sender).Closed -= window_Closed;

            if (_dataLoaded)
            {
                _viewModel.OnTerminalLoadDataCompleted();
            }
        }

        /// <summary>
        /// Starts one background load per request. It stores the dialog's callback, makes a fresh
        /// error list, clears the disconnect flag and passes the selected route view models as the
        /// worker argument.
        /// </summary>
        private void window_OnLoadDataExecuted(IEnumerable<Torroza.Controls.TerminalManagement.ViewModels.RouteViewModel> routeViewModels, Action<List<Exception>> onDataLoadFinished)
        {
            _terminalDisconnected = false;

            _workFinishedAction = onDataLoadFinished;
            _workExceptions = new List<Exception>();
            _worker = new BackgroundWorker();
            _worker.DoWork += WorkerDoWork;
            _worker.RunWorkerCompleted += WorkerCompleted;
            _worker.RunWorkerAsync(routeViewModels);
            _worker.WorkerSupportsCancellation = true;

            // Removing the handler before adding it keeps exactly one Disconnected subscription,
            // even when the dialog requests several loads.
            _terminal.Disconnected -= TerminalDisconnected;
            _terminal.Disconnected += TerminalDisconnected;
        }

        private void TerminalDisconnected(TerminalBase terminal)
        {
            _terminalDisconnected = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. With no routes, or with the view model already released,
        /// it returns at once, skipping the refresh. WorkerCompleted then still runs and passes the
        /// empty error list to the callback.
        /// </summary>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var routeViewModels = (e.Argument as IEnumerable<RouteViewModel>)?.ToArray();
            if (routeViewModels == null || !routeViewModels.Any() || _viewModel == null)
            {
                return;
            }
            // The batch is reachable through both the local and the field. The local makes sure
            // the finally block disposes this run's batch.
            var objectsToAdd = _objectsToAdd = new Objects();

            try
            {
                // Only routes that have inconsistencies and are marked for update contribute
                // corrections. These are applied after the merge, so they can reach points that
                // were just added.
                var deviceInconsistences = routeViewModels.Where(m => m.HasDeviceInconsistences && m.UpdateInconcitences).SelectMany(m => m.DeviceInconsistences).ToList();
                // This is the same selection as the line above. The loop that uses it acts only on
                // items that are meter number inconsistencies.
                var meterNumberInconsistences = routeViewModels.Where(m => m.HasDeviceInconsistences && m.UpdateInconcitences).SelectMany(m => m.DeviceInconsistences).ToList();

                var i = 0;
                var totalRoutes = routeViewModels.Length;
                foreach (var routeViewModel in routeViewModels)
                {
                    var dataFromTerminal = routeViewModel.Route;
                    // The progress text counts from one. With 5 routes, the first pass shows the
                    // route header and name followed by [1 Of 5], using the localized words.
                    BusyAgregator.IsBusyChanged(routeViewModel, true, string.Format("{0} {1} [{2} {3} {4}]", LanguageManager.String("RouteHeader"), routeViewModel.Name, ++i, LanguageManager.String("Of"), totalRoutes));
                    try
                    {
                        _objectsToAdd.Routes.Add(dataFromTerminal);
                    }
                    catch (Exception ex)
                    {
                        _workExceptions.Add(ex);
                    }

                    var allMeasurementPoints = _viewModel.CurrentModelsSet.MeasurementPoint;
                    // Walks each top-level building of the route, passing that building's order
                    // number.
                    dataFromTerminal.Buildings.ToList().ForEach(building => AddAddressNodeChildrens(dataFromTerminal, building.AddressNode, building.OrderNumer, allMeasurementPoints));

                    BusyAgregator.IsBusyChanged(routeViewModel, false);
                }
                // If the terminal disconnected while data was being gathered, the batch is not
                // merged. It is still disposed, and the view is still refreshed.
                if (!_terminalDisconnected)
                {

                    try
                    {
                        BusyAgregator.IsBusyChanged(_viewModel, true, LanguageManager.String("DatabaseUpdate"));
                        // Очистим структуру, убрав лишние адресные узлы и помеченные для удаления
                        CleanEmptyAddressNodes(_objectsToAdd);
                        // Collection-changed events are switched off for the bulk merge. The
                        // finally block switches them back on even if the merge throws.
                        _viewModel.CurrentModelsSet.ActivateCollectionChangedEvents = false;
                        try
                        {
                            _viewModel.CurrentModelsSet.AddModelsSet(_objectsToAdd);
                        }
                        finally
                        {
                            _viewModel.CurrentModelsSet.ActivateCollectionChangedEvents = true;
                        }
                        UpdateWatermeterNumbers(_objectsToAdd);

                        // Обработаем отсавшиеся несоответствия
                        foreach (var inconsistency in deviceInconsistences)
                        {
                            var toApplay = inconsistency as DeviceTypeInconsistency;
                            if (toApplay != null)
                            {
                                // A type correction finds the first point whose device type id
                                // equals the Is value and whose radio number matches, then sets
                                // the id to ShouldBe. Only that first match changes.
                                var mp = _viewModel.CurrentModelsSet.MeasurementPoint.FirstOrDefault(m => m.DeviceType_Id == (int)toApplay.Is && m.RadioNumber == toApplay.RadioNumber);
                                if (mp != null)
                                {
                                    mp.DeviceType_Id = (int)toApplay.ShouldBe;
                                }
                            }
                        }

                        foreach (var inconsistency in meterNumberInconsistences)
                        {
                            var toApplay = inconsistency as DeviceMeterNumberInconsistency;
                            if (toApplay != null)
                            {
                                // Meter number corrections work the same way, matching on the Is
                                // meter number together with the radio number.
                                var mp = _viewModel.CurrentModelsSet.MeasurementPoint.FirstOrDefault(m => m.MeterNumber == toApplay.Is && m.RadioNumber == toApplay.RadioNumber);
                                if (mp != null)
                                {
                                    mp.MeterNumber = toApplay.ShouldBe;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _workExceptions.Add(ex);
                    }
                    finally
                    {
                        // The busy state is cleared whether or not the update threw. Any exception
                        // has already been added to the error list.
                        BusyAgregator.IsBusyChanged(_viewModel, false);
                    }
                }
            }
            finally
            {
                ((IDisposable)objectsToAdd).Dispose();
            }
            // The refresh is marshalled to the UI thread at Background priority, and Invoke blocks
            // the worker until it finishes. It is skipped when there is no current application or
            // dispatcher.
            Application.Current?.Dispatcher?.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
               _viewModel.RefreshDatabase();
            }));
        }

        /// <summary>
        /// Recursive walk that adds one address node, then its measurement points and their reads,
        /// then its children, to the batch. A disconnect or a null argument asks the worker to
        /// cancel and ends this branch. Exceptions from each stage are recorded and the walk goes
        /// on.
        /// </summary>
        private void AddAddressNodeChildrens(IRoute route, IAddressNode childAddressNode, int orderNumber, IEnumerable<IMeasurementPoint> measurementPoints)
        {
            if(_terminalDisconnected)
            {
                if (!_worker.CancellationPending) _worker.CancelAsync();
                return;
            }
            if(route == null || childAddressNode == null || measurementPoints == null)
            {
                if (!_worker.CancellationPending) _worker.CancelAsync();
                return;
            }

            try
            {
                // Если у адресного узла нет родителя, и это не улица (по типам это верно для коллекторов),
                // то родителем будет группирующий узел, тип - день.
                if (childAddressNode.Parent == null && childAddressNode.Type != AddressNodeTypes.Street)
                {

                    // The group name is the localized day word plus today's date in short format.
                    // All parentless non-street nodes handled on the same day in this batch
                    // therefore share one group node.
                    var groupNodeName = childAddressNode.Parent == null
                        ? string.Format("{0} {1:d}", LanguageManager.Current.GetString("TerminalBaseDay"), DateTime.Now.Date)
                        : childAddressNode.Parent.Name;
                    // An existing Street node with the same name is reused, so later parentless
                    // nodes do not create duplicate group nodes.
                    var parent = _objectsToAdd.AddressNodes.FirstOrDefault(e => e.Type == AddressNodeTypes.Street && e.Name == groupNodeName);
                    if (parent == null)
                    {
                        parent = new AddressNode
                        {
                            Name = groupNodeName,
                            Type = AddressNodeTypes.Street
                        };
                        _objectsToAdd.AddressNodes.Add(parent);
                    }
                    parent.Childrens.Add(childAddressNode);
                    childAddressNode.Parent = parent;
                }

                // A node whose parent is a street adds that street to the batch, and the Contains
                // check keeps it from being added twice.
                if (childAddressNode.Parent != null && childAddressNode.Parent.Type == AddressNodeTypes.Street && !_objectsToAdd.AddressNodes.Contains(childAddressNode.Parent))
                {
                    _objectsToAdd.AddressNodes.Add(childAddressNode.Parent);
                }
                _objectsToAdd.AddressNodes.Add(childAddressNode);
            }
            catch (Exception ex)
            {
                _workExceptions.Add(ex);
            }

            try
            {
                // Only buildings get a route link. Children walked further down receive order
                // number 0.
                if (childAddressNode.Type == AddressNodeTypes.Building)
                {
                    _objectsToAdd.RouteAddressNodes.Add(new RouteAddressNode(route, childAddressNode, orderNumber));
                }
                childAddressNode.MeasurementPoints.ToList().ForEach(mp =>
                {
                    // This return ends only the current point's lambda. The remaining points are
                    // still visited and skipped the same way.
                    if (_terminalDisconnected) return;
                    // A terminal point matches a known point when both type and radio number are
                    // equal. On a match it is removed from its terminal node's array, takes the
                    // known point's descriptive fields and address node, and that node's whole
                    // ancestor chain is added to the batch.
                    var mpExist = measurementPoints.FirstOrDefault(b => b.Type == mp.Type && b.RadioNumber == mp.RadioNumber);
                    if (mpExist != null)
                    {
                        mp.AddressNode.MeasurementPoints = mp.AddressNode.MeasurementPoints.Where(e => e != mp).ToArray();
                        mp.Name = mpExist.Name;
                        mp.Comments = mpExist.Comments;
                        mp.MeasuredValue = mpExist.MeasuredValue;
                        mp.Location = mpExist.Location;
                        mp.MainMeasurementPoint = mpExist.MainMeasurementPoint;
                        mp.AddressNode = mpExist.AddressNode;
                        mp.Latitude = mpExist.Latitude;
                        mp.Longitude = mpExist.Longitude;
                        for (var parentAddressNode = mp.AddressNode; parentAddressNode != null; parentAddressNode = parentAddressNode.Parent)
                        {
                            if (!_objectsToAdd.AddressNodes.Contains(parentAddressNode))
                            {
                                _objectsToAdd.AddressNodes.Add(parentAddressNode);
                            }
                        }
                    }

                    _objectsToAdd.MeasurementPoints.Add(mp);
                    // Each read is added separately, so one failing read does not drop the others.
                    mp?.Reads.ToList().ForEach(read =>
                    {
                        try
                        {
                            _objectsToAdd.Reads.Add(read);
                        }
                        catch (Exception ex)
                        {
                            _workExceptions.Add(ex);
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                _workExceptions.Add(ex);
            }

            // Если у нас есть дети, то добавим их тоже.
            if (childAddressNode.Childrens != null && childAddressNode.Childrens.Count > 0)
            {
                // Children are walked over a copy of the collection, each with order number 0.
                childAddressNode.Childrens.ToList().ForEach(child => AddAddressNodeChildrens(route, child, 0, measurementPoints));
            }
        }
        /// <summary>
        /// Удаление пустых адресных узлов
        /// </summary>
        /// <param name="objectsToAdd"></param>
        /// <param name="addressNodeTypes"></param>
        private void CleanEmptyAddressNodes(Objects objectsToAdd, AddressNodeTypes addressNodeTypes = AddressNodeTypes.MeasurementPoint)
        {
            //Список пустых адресных узлов
            var adressToRemoweByType = objectsToAdd.AddressNodes.Where(a => a.Type == addressNodeTypes && ((a.MeasurementPoints == null || !a.MeasurementPoints.Any()) && (a.Childrens == null || !a.Childrens.Any()))).ToArray();

            // Removes every node of the current type that has neither measurement points nor
            // children.
            for (var j = 0; j < adressToRemoweByType.Length; j++)
            {
                objectsToAdd.AddressNodes.Remove(adressToRemoweByType[j]);
                if (adressToRemoweByType[j].Parent != null && adressToRemoweByType[j].Parent.Childrens != null)
                {
                    // Taking the node out of its parent's children lets the next, lower type level
                    // see that parent as empty and remove it as well.
                    adressToRemoweByType[j].Parent.Childrens = adressToRemoweByType[j].Parent.Childrens.Where(e => e != adressToRemoweByType[j]).ToArray();
                }

                //Если текущий адресный узел был в маршруте - удаляем
                var routeAddressNodesToRemove = objectsToAdd.RouteAddressNodes.Where(a => a.AddressNode == adressToRemoweByType[j]).ToArray();
                // Route links that point to a removed node are dropped too, so no route refers to
                // a node that is missing from the batch.
                for (var k = 0; k < routeAddressNodesToRemove.Length; k++)
                {
                    objectsToAdd.RouteAddressNodes.Remove(routeAddressNodesToRemove[k]);
                }
            }

            if (AddressNodeTypes.Street == addressNodeTypes)
            {
                return;
            }
            // Each call handles one node type, then recurses with the enum value lowered by one
            // and stops after Street. The starting type must therefore be numerically above
            // Street.
            CleanEmptyAddressNodes(objectsToAdd, addressNodeTypes - 1);
        }
        /// <summary>
        /// Acts only when settings select the WindowsMobile6 terminal type. For each point in the
        /// batch's routes flagged MeasurementPointDataOtherThenInRead, it calls
        /// ModifyMeasurementPoint on the models set.
        /// </summary>
        private void UpdateWatermeterNumbers(Objects dataFromTerminal)
        {
            if (SettingsManager.Current.TerminalSetting == Types.WindowsMobile6)
            {
                dataFromTerminal.Routes.ToList().ForEach(r =>
                {
                    r.GetAllAddressNodes().ToList().ForEach(a =>
                    {
                        a.MeasurementPoints.OfType<MeasurementPoint>().Where(e => e.Errors.Any(x => x.Inconsistency == WatermeterNumberInconsistency.MeasurementPointDataOtherThenInRead))
                            .ToList().ForEach(mp =>
                            {
                                _viewModel.CurrentModelsSet.ModifyMeasurementPoint(mp, null, null, null, false);
                            });
                    });
                });
            }
        }

        #endregion //Implementation Members

        /// <summary>
        /// Runs on the thread that started the worker and drops the Disconnected subscription.
        /// e.Error is set only when DoWork itself threw, and then that single error replaces the
        /// collected list. The worker is disposed only if the terminal stayed connected.
        /// </summary>
        void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _terminal.Disconnected -= TerminalDisconnected;
            if (!_terminalDisconnected)
            {
                _worker?.Dispose();
                _dataLoaded = true;
            }
            
            if (_workFinishedAction != null)
            {
                if (e.Error != null)
                {
                    _workFinishedAction.Invoke(new List<Exception> { e.Error });
                }
                else
                {
                    _workFinishedAction.Invoke(_workExceptions ?? new List<Exception>());
                }

            }
            // Set on every completion, disconnected or not, so closing the dialog afterwards
            // always notifies the view model.
            _dataLoaded = true;
        }

        #endregion //ICommand Members
    }
}
