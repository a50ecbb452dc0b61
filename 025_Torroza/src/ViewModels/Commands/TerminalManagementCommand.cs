/*
 * Opens the terminal management dialog and, when the dialog asks for a load, imports the chosen
 * routes from the terminal into the current model set on a BackgroundWorker. Execute shows a
 * warning and then the modal window. The load handler starts the worker and listens for a terminal
 * disconnect. The worker walks each building's address tree into one Objects batch and, unless the
 * terminal dropped, prunes empty nodes, commits the batch and applies device type corrections.
 * Errors gathered along the way go back to the dialog's callback, and closing the window after a
 * load notifies the main view model.
 */
namespace Torroza.ViewModels.Commands {
    using Torroza.Assets.Languages;
    using Torroza.Assets.Settings;
    using Torroza.Controls;
    using Torroza.Controls.TerminalManagement.ViewModels;
    using Torroza.Controls.TerminalManagement.Views;
    using Torroza.Database.Local;
    using Torroza.Import.Classes;
    using Torroza.Models.Models.Errors;
    using Torroza.Models.Reads;
    using Torroza.Models.Routes;
    using Torroza.Terminals;
    using Torroza.Terminals.WindowsMobile.Classes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using ImportAddressNode = Torroza.Import.Models.AddressNode;
    using RouteAddressNodeViewModel = Torroza.Controls.RoutesManager.ViewModels.RouteAddressNode;
    using WindowsMobileMeasurementPoint = Torroza.Terminals.WindowsMobile.Models.MeasurementPoint;

    public class TerminalManagementCommand : ICommand, IDisposable {
        /// <summary>
        /// Set to true at the end of every WorkerCompleted run and read by window_Closed to decide
        /// whether the main view model is told that a load finished.
        /// </summary>
        private bool _dataLoaded;
        private readonly TerminalBase _terminal;
        /// <summary>
        /// The batch the worker fills; AddAddressNodeChildrens reads this field, and it is the same
        /// instance as the using variable in WorkerDoWork.
        /// </summary>
        private Objects _objectsToAdd;
        private MainWindowViewModel _viewModel;
        /// <summary>
        /// Replaced with a new list at each load start and filled from the worker thread by every
        /// catch block during collection and commit.
        /// </summary>
        private List<Exception> _workExceptions;
        private Action<List<Exception>> _workFinishedAction;
        private BackgroundWorker _worker;
        /// <summary>
        /// Reset when a load starts and set by the Disconnected handler; checked during recursion,
        /// inside the measurement point loop and before the commit.
        /// </summary>
        private bool _terminalDisconnected;

        public event EventHandler CanExecuteChanged;

        public TerminalManagementCommand(TerminalBase terminal, MainWindowViewModel viewModel) {
            _viewModel = viewModel;
            if (terminal == null) {
                throw new ArgumentNullException("terminal");
            }
            // Lets WPF re-query CanExecute whenever the terminal's availability flips.
            terminal.IsAvaibleChanged += new TerminalBase.TerminalEventHandler(TerminalIsAvaibleChanged);
            _terminal = terminal;
        }

        private void TerminalIsAvaibleChanged(TerminalBase terminal) {
            if (CanExecuteChanged != null) {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public void Dispose() {
            if (_worker != null) {
                _worker.Dispose();
            }
            _workFinishedAction = null;
            _workExceptions = null;
            _viewModel = null;
        }

        /// <summary>
        /// Lets callers force a CanExecute re-query without an availability change.
        /// </summary>
        public void RaiseCanExecuteChanged() {
            if (CanExecuteChanged != null) {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter) => _terminal != null && _terminal.IsAvaible;

        public void Execute(object parameter) {
            List<PinDeviceType> pinDeviceTypes = ((Entities)_viewModel.CurrentModelsSet).PinDeviceType.ToList();
            DbSet<Route> routes;
            if (_viewModel == null || _viewModel.CurrentModelsSet == null) {
                routes = null;
            } else {
                routes = ((Entities)_viewModel.CurrentModelsSet).Route;
            }
            TerminalManagementWindow window = new TerminalManagementWindow(pinDeviceTypes, _terminal, routes) {
                Owner = Application.Current.MainWindow
            };
            window.Closed += new EventHandler(window_Closed);
            window.OnLoadDataExecuted += new TerminalManagementWindow.LoadDataExecutedEventArgs(window_OnLoadDataExecuted);
            // The warning is modal, so the management window only appears after the user dismisses
            // it; ShowDialog then blocks until that window closes.
            MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString("TerminalConnectWarning", false), LanguageManager.Current.GetString("Warning", false), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            window.ShowDialog();
        }

        private void window_Closed(object sender, EventArgs e) {
            ((TerminalManagementWindow)sender).Closed -= new EventHandler(window_Closed);
            if (_dataLoaded) {
                _viewModel.OnTerminalLoadDataCompleted();
            }
        }

        private void window_OnLoadDataExecuted(IEnumerable<RouteViewModel> routeViewModels, Action<List<Exception>> onDataLoadFinished) {
            _terminalDisconnected = false;
            _workFinishedAction = onDataLoadFinished;
            _workExceptions = new List<Exception>();
            _worker = new BackgroundWorker();
            _worker.DoWork += new DoWorkEventHandler(WorkerDoWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerCompleted);
            _worker.WorkerSupportsCancellation = true;
            _worker.RunWorkerAsync(routeViewModels);
            // Remove-then-add keeps exactly one Disconnected subscription even when the dialog
            // triggers several loads.
            _terminal.Disconnected -= new TerminalBase.TerminalEventHandler(TerminalDisconnected);
            _terminal.Disconnected += new TerminalBase.TerminalEventHandler(TerminalDisconnected);
        }

        private void TerminalDisconnected(TerminalBase terminal) {
            _terminalDisconnected = true;
        }

        private void WorkerDoWork(object sender, DoWorkEventArgs e) {
            // A null or empty argument, or a cleared view model, returns before any batch is
            // built; WorkerCompleted still runs and the callback gets the error list, which is
            // still empty.
            IEnumerable<RouteViewModel> routeViewModelsArgument = e.Argument as IEnumerable<RouteViewModel>;
            RouteViewModel[] routeViewModels = routeViewModelsArgument == null ? null : routeViewModelsArgument.ToArray();
            if (routeViewModels == null || !routeViewModels.Any() || _viewModel == null) {
                return;
            }
            using (Objects objectsToAdd = _objectsToAdd = new Objects()) {
                int routeNumber = 0;
                int routeCount = routeViewModels.Length;
                // Inconsistencies are collected up front, only from routes flagged both as having
                // them and as wanting them updated, and applied after the batch is committed.
                List<IDeviceInconsistency> deviceInconsistencies = routeViewModels.Where(m => m.HasDeviceInconsistences && m.UpdateInconcitences).SelectMany(m => m.DeviceInconsistences).ToList();
                foreach (RouteViewModel routeViewModel in routeViewModels) {
                    IRoute route = routeViewModel.Route;
                    routeNumber++;
                    // Busy text combines the localized route header, the route name and a
                    // position; for the second of five routes the bracket reads "[2", the
                    // localized "Of", "5]".
                    BusyAgregator.IsBusyChanged(routeViewModel, true, string.Format("{0} {1} [{2} {3} {4}]", LanguageManager.String("RouteHeader"), routeViewModel.Name, routeNumber, LanguageManager.String("Of"), routeCount));
                    try {
                        _objectsToAdd.Routes.Add(route);
                    } catch (Exception exception) {
                        _workExceptions.Add(exception);
                    }
                    // Incoming measurement points are matched against these database points to
                    // decide whether a reading belongs to an existing point.
                    DbSet<MeasurementPoint> allMeasurementPoints = ((Entities)_viewModel.CurrentModelsSet).MeasurementPoint;
                    // Each building's own order number is passed for its root node; deeper nodes
                    // get 0 in the recursion.
                    route.Buildings.ToList().ForEach(building => AddAddressNodeChildrens(route, building.AddressNode, building.OrderNumer, allMeasurementPoints));
                    BusyAgregator.IsBusyChanged(routeViewModel, false);
                }
                // After a disconnect nothing is committed; the partially collected batch is
                // disposed by the using block.
                if (!_terminalDisconnected) {
                    try {
                        BusyAgregator.IsBusyChanged(_viewModel, true, LanguageManager.String("DatabaseUpdate"));
                        // Pruning starts at flats and climbs level by level, so parents emptied by
                        // removing their flats are removed as well.
                        CleanEmptyAddressNodes(_objectsToAdd, AddressNodeTypes.Flat);
                        // Collection-changed notifications are off during the bulk add and
                        // restored in finally even if AddModelsSet throws.
                        _viewModel.CurrentModelsSet.ActivateCollectionChangedEvents = false;
                        try {
                            _viewModel.CurrentModelsSet.AddModelsSet(_objectsToAdd);
                        } finally {
                            _viewModel.CurrentModelsSet.ActivateCollectionChangedEvents = true;
                        }
                        UpdateWatermeterNumbers(_objectsToAdd);
                        foreach (IDeviceInconsistency inconsistency in deviceInconsistencies) {
                            // Only the first point whose device type equals the reported wrong
                            // type and whose radio number matches is retyped to the expected type.
                            MeasurementPoint measurementPoint = ((Entities)_viewModel.CurrentModelsSet).MeasurementPoint.FirstOrDefault(m => m.DeviceType_Id == (int)inconsistency.Is && m.RadioNumber == inconsistency.RadioNumber);
                            if (measurementPoint != null) {
                                measurementPoint.DeviceType_Id = (int)inconsistency.ShouldBe;
                            }
                        }
                    } catch (Exception exception) {
                        _workExceptions.Add(exception);
                    } finally {
                        BusyAgregator.IsBusyChanged(_viewModel, false);
                    }
                }
            }
            // Invoke blocks the worker until the UI thread has refreshed; it is skipped on the
            // early return but runs after a disconnect.
            Application.Current?.Dispatcher?.Invoke(DispatcherPriority.Background, new Action(() => _viewModel.RefreshDatabase()));
        }

        /// <summary>
        /// Recursive depth-first walk that adds a node, its group parent, its route link, its
        /// measurement points and their reads to the batch, then visits each child. A disconnect or
        /// null input requests cancellation and returns, so every later call on the walk also stops
        /// here.
        /// </summary>
        private void AddAddressNodeChildrens(IRoute route, IAddressNode childAddressNode, int orderNumber, IEnumerable<IMeasurementPoint> measurementPoints) {
            if (_terminalDisconnected) {
                if (!_worker.CancellationPending) {
                    _worker.CancelAsync();
                }
                return;
            }
            if (route == null || childAddressNode == null || measurementPoints == null) {
                if (!_worker.CancellationPending) {
                    _worker.CancelAsync();
                }
                return;
            }
            try {
                // A root node that is not a Group is hung under a group named from the localized
                // "TerminalBaseDay" text and today's short date; the lookup by name makes every
                // root from the same day share one group.
                if (childAddressNode.Parent == null && childAddressNode.Type != AddressNodeTypes.Group) {
                    string groupNodeName = childAddressNode.Parent == null ? string.Format("{0} {1:d}", LanguageManager.Current.GetString("TerminalBaseDay", false), DateTime.Now.Date) : childAddressNode.Parent.Name;
                    IAddressNode groupNode = _objectsToAdd.AddressNodes.FirstOrDefault(e => e.Type == AddressNodeTypes.Group && e.Name == groupNodeName);
                    if (groupNode == null) {
                        groupNode = new ImportAddressNode() { Name = groupNodeName, Type = AddressNodeTypes.Group };
                        _objectsToAdd.AddressNodes.Add(groupNode);
                    }
                    childAddressNode.Parent = groupNode;
                }
                // The Contains check keeps a group parent from being added to the batch twice.
                if (childAddressNode.Parent != null && childAddressNode.Parent.Type == AddressNodeTypes.Group && !_objectsToAdd.AddressNodes.Contains(childAddressNode.Parent)) {
                    _objectsToAdd.AddressNodes.Add(childAddressNode.Parent);
                }
                _objectsToAdd.AddressNodes.Add(childAddressNode);
            } catch (Exception exception) {
                _workExceptions.Add(exception);
            }
            try {
                // Only building nodes get a route link, and the link carries the order number
                // passed in.
                if (childAddressNode.Type == AddressNodeTypes.Building) {
                    _objectsToAdd.RouteAddressNodes.Add(new RouteAddressNodeViewModel(route, childAddressNode, orderNumber));
                }
                // The list is a snapshot because the body may rewrite this node's
                // MeasurementPoints array.
                childAddressNode.MeasurementPoints.ToList().ForEach(mp => {
                    if (_terminalDisconnected) {
                        return;
                    }
                    // Matching is by device type plus radio number; for example two points with
                    // radio number 100 but different types stay distinct.
                    IMeasurementPoint existingMeasurementPoint = measurementPoints.FirstOrDefault(b => b.Type == mp.Type && b.RadioNumber == mp.RadioNumber);
                    if (existingMeasurementPoint != null) {
                        // A matched point leaves its terminal node and takes the existing point's
                        // name, comments, value, location, main point and node, so new reads
                        // attach to the existing place.
                        mp.AddressNode.MeasurementPoints = mp.AddressNode.MeasurementPoints.Where(e => e != mp).ToArray();
                        mp.Name = existingMeasurementPoint.Name;
                        mp.Comments = existingMeasurementPoint.Comments;
                        mp.MeasuredValue = existingMeasurementPoint.MeasuredValue;
                        mp.Location = existingMeasurementPoint.Location;
                        mp.MainMeasurementPoint = existingMeasurementPoint.MainMeasurementPoint;
                        mp.AddressNode = existingMeasurementPoint.AddressNode;
                        // Walking up to the root puts every ancestor of the existing node into the
                        // batch once, so the commit sees the whole chain.
                        for (IAddressNode addressNode = mp.AddressNode; addressNode != null; addressNode = addressNode.Parent) {
                            if (!_objectsToAdd.AddressNodes.Contains(addressNode)) {
                                _objectsToAdd.AddressNodes.Add(addressNode);
                            }
                        }
                    }
                    // Both matched and unmatched points are added; unmatched ones keep their
                    // terminal node.
                    _objectsToAdd.MeasurementPoints.Add(mp);
                    if (mp != null) {
                        // Each read is added in its own try, so one failing read does not stop the
                        // rest.
                        mp.Reads.ToList().ForEach(read => {
                            try {
                                _objectsToAdd.Reads.Add(read);
                            } catch (Exception exception) {
                                _workExceptions.Add(exception);
                            }
                        });
                    }
                });
            } catch (Exception exception) {
                _workExceptions.Add(exception);
            }
            if (childAddressNode.Childrens != null && childAddressNode.Childrens.Count > 0) {
                // Children are copied to a list before recursion and get order number 0.
                childAddressNode.Childrens.ToList().ForEach(child => AddAddressNodeChildrens(route, child, 0, measurementPoints));
            }
        }

        /// <summary>
        /// Removes nodes of the given type that have neither measurement points nor children,
        /// detaches each from its parent's Childrens array and drops its route links. It then calls
        /// itself with the enum value one lower until the value equals Group. Each higher pass
        /// therefore sees child lists already trimmed by the pass below. For example, a building
        /// whose only flat was empty loses that flat first and is then itself removed if it has no
        /// points.
        /// </summary>
        private void CleanEmptyAddressNodes(Objects objectsToAdd, AddressNodeTypes addressNodeTypes = AddressNodeTypes.Flat) {
            IAddressNode[] adressToRemoweByType = objectsToAdd.AddressNodes.Where(a => a.Type == addressNodeTypes && (a.MeasurementPoints == null || a.MeasurementPoints.Count == 0) && (a.Childrens == null || a.Childrens.Count == 0)).ToArray();
            for (int i = 0; i < adressToRemoweByType.Length; i++) {
                IAddressNode addressToRemove = adressToRemoweByType[i];
                objectsToAdd.AddressNodes.Remove(addressToRemove);
                if (addressToRemove.Parent != null && addressToRemove.Parent.Childrens != null) {
                    addressToRemove.Parent.Childrens = addressToRemove.Parent.Childrens.Where(e => e != addressToRemove).ToArray();
                }
                IRouteAddressNode[] routeAddressNodesToRemove = objectsToAdd.RouteAddressNodes.Where(a => a.AddressNode == addressToRemove).ToArray();
                for (int j = 0; j < routeAddressNodesToRemove.Length; j++) {
                    objectsToAdd.RouteAddressNodes.Remove(routeAddressNodesToRemove[j]);
                }
            }
            if (addressNodeTypes == AddressNodeTypes.Group) {
                return;
            }
            CleanEmptyAddressNodes(objectsToAdd, addressNodeTypes - 1);
        }

        private void UpdateWatermeterNumbers(Objects dataFromTerminal) {
            // Runs only when the configured terminal type is WindowsMobile.
            if (SettingsManager.Current.TerminalSetting == Types.WindowsMobile) {
                dataFromTerminal.Routes.ToList().ForEach(r => {
                    r.GetAllAddressNodes().ToList().ForEach(a => {
                        // Every Windows Mobile point in the batch with a NumberMismatch error is
                        // passed to ModifyMeasurementPoint with null values and false.
                        a.MeasurementPoints.OfType<WindowsMobileMeasurementPoint>().Where(e => e.Errors.Any(x => x.Inconsistency == WatermeterNumberInconsistency.NumberMismatch)).ToList().ForEach(mp => {
                            _viewModel.CurrentModelsSet.ModifyMeasurementPoint(mp, null, null, null, false);
                        });
                    });
                });
            }
        }

        /// <summary>
        /// Because the worker was started from the dialog's handler on the UI thread, this runs on
        /// that thread.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            _terminal.Disconnected -= new TerminalBase.TerminalEventHandler(TerminalDisconnected);
            // The worker is disposed only when the terminal stayed connected.
            if (!_terminalDisconnected) {
                if (_worker != null) {
                    _worker.Dispose();
                }
                _dataLoaded = true;
            }
            if (_workFinishedAction != null) {
                // If DoWork threw, the callback receives only that exception; otherwise it gets
                // the errors collected during collection and commit.
                if (e.Error != null) {
                    _workFinishedAction(new List<Exception>() { e.Error });
                } else {
                    _workFinishedAction(_workExceptions ?? new List<Exception>());
                }
            }
            _dataLoaded = true;
        }
    }
}
