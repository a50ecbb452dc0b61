/*
 * Loads reads from a database query into a paged view that a reads panel's grid binds to, and
 * offers commands to show, clear, delete, export and inspect those reads. Show-reads stores the
 * filter options and calls BuildCollection. BuildCollection empties the current view and runs
 * WorkerRun on a background worker. WorkerRun counts the matching rows and asks for confirmation
 * above 20000, then loads the rows, fills display and sort fields, and drops rows that fail the
 * alarm, group, building and meter-number filters kept in memory. The completed handler swaps in
 * the new view and raises CollectionReloaded, and any change reported by the database clears the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.Mvvm.Classes;
using Torroza.Controls.PagedCollectionView;
using Torroza.Controls.ReadDetailsWindow.Views;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.Converters;
using Torroza.Database.Helpers;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using GalaSoft.MvvmLight.Command;
using Xceed.Wpf.DataGrid;
using Model = Torroza.Database.Local.Model;

namespace Torroza.Controls.ReadsPanels.ViewModels
{
    /// <summary>
    /// Subclasses supply OnQuery, GetTotalReadsCount and PanelType. Loading, in-memory filtering
    /// and every command are implemented here.
    /// </summary>
    public abstract class PanelViewModelBase : Mvvm.ValidateViewModelBase, IBusyAgregatorTaskMessage
    {
        private IExportCommand _exportCommand;
        private IExportCommand _exportPc2Command;
        private RelayCommand<ShowReadsRequest> _showReadsCommand;
        private RelayCommand _showAlarmReadsCommand;
        private RelayCommand _showDiagnosticReadsCommand;
        private RelayCommand<ShowReadsOptions> _showReads;
        private RelayCommand _clearReadsCommand;
        private RelayCommand _deleteReadCommand;
        private RelayCommand _readDetailsCommand;
        /// <summary>
        /// Set by the delete command so the reload that follows skips the size prompt once.
        /// CheckItemsCountExceedMaximal clears it after using it, or whenever a count is under the
        /// limit.
        /// </summary>
        private bool _ignoreNextItemsCountExcededEvent;
        /// <summary>
        /// Options of the last show-reads call, even one that did not run. The delete command
        /// reuses them to reload the same view.
        /// </summary>
        private ShowReadsOptions _lastUsedShowOptions;

        /// <summary>
        /// A count above this value triggers the confirmation prompt. A count of exactly 20000
        /// loads without asking.
        /// </summary>
        private const int WaringMaxItemCount = 20000;

        public string Message
        {
            get { return LanguageManager.Current.GetString("PleaseWait"); }
        }

        /// <summary>
        /// Each read returns a new empty dictionary, so no progress values are ever reported.
        /// </summary>
        public Dictionary<Enum, decimal> ProgressStatus
        {
            get { return new Dictionary<Enum, decimal>(); }
        }

        public delegate void CollectionReloadedHandler(object sender);

        public event CollectionReloadedHandler CollectionReloaded;

        public abstract PanelType PanelType { get; }

        /// <summary>
        /// Copied from the show options. When true, the query is ordered by device type, radio
        /// number and newest date, and WorkerRun keeps only the first surviving row of each device
        /// type and radio number pair.
        /// </summary>
        private bool _showOnlyLastReadPerMeasurementPoint;

        /// <summary>
        /// The setter moves the CollectionChanged subscription from the old model to the new one,
        /// then clears the view. SetDatabase wraps this and also handles the Disposing event.
        /// </summary>
        protected Database.Local.Model Database
        {
            get { return _database; }
            set
            {
                EventsUnmount();
                _database = value;
                EventsMount();

                OnDatabaseChanged();
            }
        }

        /// <summary>
        /// Copied from the show options. When true, alarm-only filtering is switched on, and rows
        /// flagged for standing meters count as matching.
        /// </summary>
        private bool _showAlarmStandingWaterMeters;
        /// <summary>
        /// Returns the subclass query, which may be null. In that case BuildCollection loads
        /// nothing.
        /// </summary>
        protected System.Linq.IQueryable<IViewRead> Query
        {
            get { return OnQuery; }
        }

        protected abstract System.Linq.IQueryable<IViewRead> OnQuery { get; }

        /// <summary>
        /// Created lazily, so WorkerRun's filter checks never see null, even after show-reads
        /// assigns a null list.
        /// </summary>
        protected List<FilterDescriptor> FilterDescriptors
        {
            get { return _filterDescriptors ?? (_filterDescriptors = new List<FilterDescriptor>()); }
            set { _filterDescriptors = value; }
        }

        /// <summary>
        /// Becomes true at the start of each BuildCollection call, even one that loads nothing, and
        /// false again when the database starts disposing.
        /// </summary>
        public bool WasEverDataLoaded
        {
            get { return _wasEverDataLoaded; }
            set
            {
                _wasEverDataLoaded = value;
                RaisePropertyChanged(() => WasEverDataLoaded);
            }
        }

        #region Bindings

        /// <summary>
        /// Starts as an empty view over a List, because the clear and build paths only empty the
        /// source when it is a List&lt;IViewRead&gt;.
        /// </summary>
        private PagedCollectionView.PagedCollectionView _collection =
            new PagedCollectionView.PagedCollectionView(new List<IViewRead>());

        /// <summary>
        /// Hosting view. It is used to find the grid named "DataGrid", as the dispatcher for
        /// clearing, and for visibility changes. When it is null, the clear command does nothing.
        /// </summary>
        protected FrameworkElement FrameworkElement;
        /// <summary>
        /// When true, the next change to visible clears the view once and resets this flag.
        /// </summary>
        private bool _needRefreshAfterVisible;
        private Database.Local.Model _database;
        private List<FilterDescriptor> _filterDescriptors;
        private bool _wasEverDataLoaded;
        private IViewRead _selected;
        private IEnumerable<IViewRead> _selectedItems;

        /// <summary>
        /// Subscribes to visibility changes. Cleanup removes the subscription.
        /// </summary>
        protected PanelViewModelBase(FrameworkElement frameworkElement)
        {
            FrameworkElement = frameworkElement;
            if (FrameworkElement != null)
            {
                FrameworkElement.IsVisibleChanged += FrameworkElementIsVisibleChanged;
            }
        }

        /// <summary>
        /// Assigning a non-null view does not display it as data. BuildCollection disposes and
        /// clears its items, replaces it with an empty view and starts a reload. If there is no
        /// query or no reads, the assigned view stays as it is.
        /// </summary>
        public PagedCollectionView.PagedCollectionView Collection
        {
            get { return _collection; }
            set
            {
                _collection = value;
                if (value != null)
                {
                    BuildCollection();
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The command CanExecute states depend on the selection, so they are re-queried before the
        /// change is announced.
        /// </summary>
        public IViewRead Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                OnSelectedChanged();
                RaisePropertyChanged(() => Selected);
            }
        }

        /// <summary>
        /// The delete command iterates this sequence. Setting it to null after a delete also
        /// refreshes the command states.
        /// </summary>
        public IEnumerable<IViewRead> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                _selectedItems = value;
                OnSelectedChanged();
                RaisePropertyChanged(() => SelectedItems);
            }
        }

        #endregion

        #region ExtendedExportCommand

        private RelayCommand _extendedExportCommand;

        public RelayCommand ExtendedExportCommand
        {
            get { return _extendedExportCommand ?? (_extendedExportCommand = new RelayCommand(OnExtendedExportCommandExecuted)); }
        }

        /// <summary>
        /// Finds the grid named "DataGrid" and asks whether to export all reads. On Yes, the page
        /// size is set to 0 while the export takes a snapshot of the items the view enumerates, and
        /// the previous page size and page index are restored afterwards. On No, the snapshot is
        /// taken with the current paging.
        /// </summary>
        private void OnExtendedExportCommandExecuted()
        {
            // FindName returns null when no element has that name, and then nothing is exported.
            var dataGridObj = FrameworkElement.FindName("DataGrid");

            if (dataGridObj != null)
            {
                var dataGrid = dataGridObj as DataGridControl;

                var collection = dataGrid.ItemsSource as PagedCollectionView.PagedCollectionView;
                if (collection != null)
                {
                    var currentPageSize = collection.PageSize;
                    var currentPageIndex = collection.PageIndex;

                    var showAllResult = MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString("ExportAllReads"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (showAllResult == MessageBoxResult.Yes)
                    {
                        collection.PageSize = 0;
                    }

                    ExportCommand.Execute(
                                          new ExportEventArgs(PanelType, collection.OfType<IViewRead>().ToArray())
                                         );

                    if (showAllResult == MessageBoxResult.Yes)
                    {
                        collection.PageSize = currentPageSize;
                        collection.MoveToPage(currentPageIndex);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Detaches Disposing from the old model before the Database setter runs. That setter moves
        /// the CollectionChanged handler and clears the view. Disposing is then attached to the new
        /// model, so exactly one model is watched at a time.
        /// </summary>
        public void SetDatabase(Model database)
        {
            if (Database != null)
            {
                Database.Disposing -= DatabaseOnDisposing;
            }

            Database = database;

            if (Database != null)
            {
                Database.Disposing += DatabaseOnDisposing;
            }
        }

        /// <summary>
        /// Marks the panel as never loaded once its database goes away.
        /// </summary>
        private void DatabaseOnDisposing(Model sender)
        {
            WasEverDataLoaded = false;
        }

        /// <summary>
        /// Any database change, swap or visibility refresh ends in an empty view rather than a
        /// reload.
        /// </summary>
        protected void OnDatabaseChanged()
        {
            ClearReadsCommand.Execute(null);
        }

        /// <summary>
        /// 0 means the default of 50 rows per page, and -1 means one page holding every loaded row.
        /// WorkerRun writes the resolved value back, so after a -1 load this holds that load's row
        /// count.
        /// </summary>
        public int PageSizeToSet { get; set; }

        /// <summary>
        /// Replaces the sorting for one column. It removes any existing description for both the
        /// column field and its sort path. Unless the direction is None, it appends the sort path
        /// first and then the field, in the same direction. Example: field Building, path
        /// AddressToSort, ascending gives the descriptions [..., AddressToSort asc, Building asc].
        /// </summary>
        public void SortingStateChanged(string fieldName, string sortPath, SortDirection direction)
        {
            if (sortPath == null) return;
            // DeferRefresh batches the removals and additions into one refresh. The early return
            // for None still disposes it, so the removals take effect.
            using (Collection.DeferRefresh())
            {
                // When nothing matches, FirstOrDefault gives a default SortDescription, and
                // removing it leaves the collection unchanged.
                var existingPropertyForSorting = Collection.SortDescriptions.FirstOrDefault(e => e.PropertyName == fieldName);
                Collection.SortDescriptions.Remove(existingPropertyForSorting);

                existingPropertyForSorting = Collection.SortDescriptions.FirstOrDefault(e => e.PropertyName == sortPath);
                Collection.SortDescriptions.Remove(existingPropertyForSorting);

                if (direction == SortDirection.None) return;
                var sortDescription = new SortDescription
                                          {
                                              PropertyName = sortPath,
                                              Direction = direction == SortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending
                                          };
                Collection.SortDescriptions.Add(sortDescription);

                sortDescription = new SortDescription
                                      {
                                          PropertyName = fieldName,
                                          Direction = direction == SortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending
                                      };
                Collection.SortDescriptions.Add(sortDescription);
            }
        }

        /// <summary>
        /// Re-evaluates every selection-dependent command. Overrides should call this base to keep
        /// the buttons in step.
        /// </summary>
        protected virtual void OnSelectedChanged()
        {
            DeleteReadCommand.RaiseCanExecuteChanged();
            ReadDetailsCommand.RaiseCanExecuteChanged();
            ShowAlarmReadsCommand.RaiseCanExecuteChanged();
            ShowDiagnosticReadsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// BuildCollection loads only when this is above zero. The delete command uses it to decide
        /// whether to clear the view before reloading.
        /// </summary>
        public abstract int GetTotalReadsCount();

        private void BuildCollection()
        {
            WasEverDataLoaded = true;

            // With no query or no reads, the existing view is left as it is and only the busy
            // state is cleared.
            if (Query != null && GetTotalReadsCount() > 0)
            {
                // Items of the outgoing view are disposed before their list is cleared.
                foreach (var viewRead in _collection.SourceCollection)
                {
                    if (viewRead is IDisposable) (viewRead as IDisposable).Dispose();
                }
                if (_collection.SourceCollection is List<IViewRead>)
                {
                    (_collection.SourceCollection as List<IViewRead>).Clear();
                    // Puts an empty view in place and announces it, so the grid shows nothing
                    // while the worker loads.
                    _collection = new PagedCollectionView.PagedCollectionView(new IViewRead[0]);
                    RaisePropertyChanged(() => Collection);
                }

                // Cancellation is disabled, so once started, a load always runs to completion or
                // to an exception.
                var worker = new BackgroundWorker { WorkerReportsProgress = true };

                // BackgroundWorker raises this on the thread that called RunWorkerAsync, so the
                // collection swap and the events happen on the UI thread. A failed load or a null
                // result (the user declined the size warning) leaves the empty view.
                worker.RunWorkerCompleted += (s, e) =>
                {
                    if (e.Error == null && e.Result != null)
                    {
                        _collection = e.Result as PagedCollectionView.PagedCollectionView;
                        RaisePropertyChanged(() => Collection);
                    }
                    worker.Dispose();
                    BusyAgregator.IsBusyChanged(this, false);

                    if (ExportCommand != null) ExportCommand.RaiseCanExecuteChanged();

                    if (CollectionReloaded != null) CollectionReloaded(this);
                };

                // Busy is turned on here and turned off in the completed handler, whatever the
                // outcome.
                BusyAgregator.IsBusyChanged(this, true);
                worker.WorkerSupportsCancellation = false;
                // WorkerRun runs on a thread-pool thread and hands its view back through Result.
                worker.DoWork += WorkerRun;

                worker.RunWorkerAsync();
            }
            else
            {
                BusyAgregator.IsBusyChanged(this, false);
                if (ExportCommand != null) ExportCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Maps each event type allowed by AvailableAlarms to its localized name, keyed by the
        /// integer value. Distinct drops the repeated values that enum aliases produce in
        /// GetValues, which would otherwise make ToDictionary throw on a duplicate key.
        /// </summary>
        private Dictionary<int, string> GetAlarmTypes()
        {
            var result = new Dictionary<int, string>();
            System.Enum.GetValues(typeof(AT.Models.Events.Types))
                .Cast<AT.Models.Events.Types>()
                .Distinct()
                .ToDictionary(e => e, e => LanguageManager.Current.GetString(e))
                .ToList()
                .ForEach(elem =>
                             {
                                 if (SettingsManager.Current.AvailableAlarms.Select(s => (int)s).ToList().Contains((int)elem.Key))
                                 {
                                     result.Add((int)elem.Key, elem.Value);
                                 }
                             });
            return result;
        }

        /// <summary>
        /// Runs on the worker thread. It counts, loads, enriches and filters the rows, then sets
        /// Result to a new paged view, or to null when the user declines a large load.
        /// </summary>
        protected virtual void WorkerRun(object sender, DoWorkEventArgs workArgs)
        {
            System.Threading.Thread.Sleep(500);

            // These property names never reach the database filter. They are evaluated in memory
            // after loading, because they depend on alarm lookups and the address tree.
            var alarmFilters = new[]
                                               {
                                                   "HasAnyAlarms",
                                                   "HasAlarmReverseFlow",
                                                   "HasAlarmDeviceRemoved",
                                                   "HasAlarmMagneticField",
                                                   "HasAlarmNoFlow",
                                                   "BuildingAddressNode",
                                                   "Group",
                                               };

            // HasAnyAlarms equal to true keeps only rows with alarms. HasAnyAlarms not equal to
            // true drops every row with alarms. Each specific flag keeps rows that have that
            // alarm.
            var hasAnyAlarmsBool = FilterDescriptors.Any(e => e.PropertyName == "HasAnyAlarms" &&
                              e.Operator == FilterOperator.IsEqualTo &&
                              e.Value as bool? == true);
            var hasNotAnyAlarmsBool = FilterDescriptors.Any(e => e.PropertyName == "HasAnyAlarms" &&
                              e.Operator == FilterOperator.IsNotEqualTo &&
                              e.Value as bool? == true);
            var hasAlarmHasAlarmReverseFlow = FilterDescriptors.Any(e => e.PropertyName == "HasAlarmReverseFlow" &&
                              e.Operator == FilterOperator.IsEqualTo &&
                              e.Value as bool? == true);
            var hasAlarmDeviceRemoved = FilterDescriptors.Any(e => e.PropertyName == "HasAlarmDeviceRemoved" &&
                              e.Operator == FilterOperator.IsEqualTo &&
                              e.Value as bool? == true);
            var hasAlarmMagneticField = FilterDescriptors.Any(e => e.PropertyName == "HasAlarmMagneticField" &&
                              e.Operator == FilterOperator.IsEqualTo &&
                              e.Value as bool? == true);
            var hasAlarmHasAlarmNoFlow = FilterDescriptors.Any(e => e.PropertyName == "HasAlarmNoFlow" &&
                              e.Operator == FilterOperator.IsEqualTo &&
                              e.Value as bool? == true);
            // True when any specific alarm or standing meters were requested. Rows then survive
            // only if they match at least one requested alarm.
            var checkAnyAlarms = hasAlarmDeviceRemoved || hasAlarmMagneticField || hasAlarmHasAlarmNoFlow || hasAlarmHasAlarmReverseFlow || _showAlarmStandingWaterMeters;

            // Building and group are matched as name prefixes against the address tree resolved
            // for each row.
            var buildingAddressNode = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "BuildingAddressNode" &&
                                            e.Operator == FilterOperator.StartsWith);
            var groupFilter = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "Group" &&
                e.Operator == FilterOperator.StartsWith);

            // The meter number filter is left out of the database filter, so it is applied in
            // memory only to water meter reads.
            var watermeterNumber = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "WatermeterNumber" && 
                e.Value != null && !string.IsNullOrEmpty(e.Value.ToString()));
            // Every remaining descriptor is applied to the database query.
            var colFilter = FilterDescriptors.Where(e => !alarmFilters.Contains(e.PropertyName) && e != watermeterNumber);

            // True when rows may still be removed after loading. The prompt then uses the second
            // message text, since the count it shows is taken before that removal.
            var noFilterer = _showOnlyLastReadPerMeasurementPoint ||
                             FilterDescriptors.Any(e => alarmFilters.Contains(e.PropertyName));

            // Only the filter part of this descriptor is used below. The grid's page size comes
            // from PageSizeToSet.
            var pageDescriptor = new PageDescriptor<IViewRead>(1, 50, null, new List<FilterDescriptor>(colFilter));
            // Puts rows of one device type and radio number next to each other, newest first. The
            // last-read-per-point check in the loop depends on this order.
            var lastReadPerMeasurementPointQuery =
                Query
                    .OrderBy(e => e.DeviceTypeId)
                    .ThenBy(ob => ob.RadioNumber)
                    .ThenByDescending(e => e.MeasuredDate);

            #region Counting Items

            // The same filtered query is counted here and loaded below, so the prompt reports the
            // number of rows about to be fetched before in-memory filtering.
            if (CheckItemsCountExceedMaximal(pageDescriptor.GetQueryWithFilterOnly(_showOnlyLastReadPerMeasurementPoint
                ? lastReadPerMeasurementPointQuery
                : Query).Count(), noFilterer))
            {
                // A null result makes the completed handler keep the empty view that
                // BuildCollection installed.
                workArgs.Result = null;
                return;
            }

            #endregion

            #region Loading Items

            var rawResult = pageDescriptor.GetQueryWithFilterOnly(_showOnlyLastReadPerMeasurementPoint
                ? lastReadPerMeasurementPointQuery
                : Query).ToList();
            
            // All alarms are read once and grouped by read id, so each row's alarms are found with
            // one dictionary lookup.
            var dictionaryForAlarms = Database.GetViewAlarms().ToList().GroupBy(e => e.Read_Id).ToDictionary(e => e.Key, e => e.ToArray());
            var locationTypesToString = System.Enum
                                     .GetValues(typeof(LocationTypes))
                                     .Cast<LocationTypes>()
                                     .ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));

            // Rows with an undefined location show "-" instead of a localized word.
            locationTypesToString[LocationTypes.Undefined] = "-";
            var readTypesToString = System.Enum
                                          .GetValues(typeof(ReadTypes))
                                          .Cast<ReadTypes>()
                                          .ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));
            var dictionaryForHeatReadTypeNames = System.Enum
                                                       .GetValues(typeof(HeatMeterReadTypes))
                                                       .Cast<HeatMeterReadTypes>()
                                                       .ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));

            var dictionaryForAlarmTypes = GetAlarmTypes();
            var alarmConverter = new ReadToAlarmsConverter();

            // Key and read id of the last row that passed every filter. They are updated only at
            // the end of the loop body, so a row removed by another filter does not count, and the
            // next older row of the same meter can take its place.
            var deviceidWithRadioNumber = new KeyValuePair<int, int>();
            var lastId = Guid.Empty;

            // The loop runs over a copy, because rows are removed from rawResult inside it, and
            // changing the list being enumerated would throw.
            foreach (var item in rawResult.ToList())
            {
                // Example: rows (type 3, radio 7, newest) and (type 3, radio 7, older). The older
                // row is dropped. Alarm rows that share the previous row's Read.Id are all kept,
                // so one read can show several alarm lines.
                if (_showOnlyLastReadPerMeasurementPoint &&
                    item.DeviceTypeId == deviceidWithRadioNumber.Key &&
                    item.RadioNumber == deviceidWithRadioNumber.Value)
                {
                    if (!(item is ViewAlarmRead) || (item as ViewAlarmRead).Read.Id != lastId)
                    {
                        rawResult.Remove(item);
                        continue;
                    }
                }

                // Standing-meter rows start with the marker "WS". Any converted alarm names are
                // appended after it as "WS, ...".
                if (item.HasAlarmsStandingMeters)
                {
                    item.Alarms = "WS";
                    item.HasAnyAlarms = true;
                }

                item.ReadTypeName = readTypesToString[item.ReadType];

                ViewAlarm[] itemAlarms;
                // The && binds tighter than ||. A row enters this branch when it has stored
                // alarms, or when it is flagged for standing meters and standing meters or
                // any-alarms were requested.
                if (dictionaryForAlarms.TryGetValue(item.Id, out itemAlarms) ||
                    (_showAlarmStandingWaterMeters || hasAnyAlarmsBool) &&
                    item.HasAlarmsStandingMeters)
                {
                    // Any row with alarms is dropped when the filter asks for rows without alarms.
                    if (hasNotAnyAlarmsBool)
                    {
                        rawResult.Remove(item);
                        continue;
                    }
                    // itemAlarms is null when the row entered only through the standing-meter
                    // condition, so nothing is converted then.
                    if (itemAlarms != null)
                        item.Alarms = string.IsNullOrEmpty(item.Alarms) ? alarmConverter.Convert(itemAlarms, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string : 
                                           string.Format("{0}, {1}", item.Alarms, alarmConverter.Convert(itemAlarms, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string);
                    item.HasAnyAlarms = true;
                    // Sets the four alarm flags from the stored alarms, then keeps the row only if
                    // one of them matches a requested alarm. Example: the filter asks for
                    // MagneticField and the row has only NoFlow, so the row is removed.
                    if (item.Alarms != null & checkAnyAlarms)
                    {
                        item.HasAlarmDeviceRemoved = itemAlarms != null && itemAlarms.Any(e => e.AlarmType == AT.Models.Events.Types.DeviceRemoved);
                        item.HasAlarmMagneticField = itemAlarms != null && itemAlarms.Any(e => e.AlarmType == AT.Models.Events.Types.MagneticField);
                        item.HasAlarmNoFlow = itemAlarms != null && itemAlarms.Any(e => e.AlarmType == AT.Models.Events.Types.NoFlow);
                        item.HasAlarmReverseFlow = itemAlarms != null && itemAlarms.Any(e => e.AlarmType == AT.Models.Events.Types.ReverseFlow);
                        // In this block, true marks a row to keep, and a row still false
                        // afterwards is removed.
                        var removeItem = false;
                        if (hasAlarmDeviceRemoved && item.HasAlarmDeviceRemoved)
                        {
                            removeItem = true;
                        }
                        else if (hasAlarmMagneticField && item.HasAlarmMagneticField)
                        {
                            removeItem = true;
                        }
                        else if (hasAlarmHasAlarmNoFlow && item.HasAlarmNoFlow)
                        {
                            removeItem = true;
                        }
                        else if (hasAlarmHasAlarmReverseFlow && item.HasAlarmReverseFlow)
                        {
                            removeItem = true;
                        }
                        else if (_showAlarmStandingWaterMeters && item.HasAlarmsStandingMeters)
                        {
                            removeItem = true;
                        }
                        if (!removeItem)
                        {
                            rawResult.Remove(item);
                            continue;
                        }
                    }
                    else if (checkAnyAlarms)
                    {
                        rawResult.Remove(item);
                        continue;
                    }
                }
                else if (hasAnyAlarmsBool || checkAnyAlarms)
                {
                    rawResult.Remove(item);
                    continue;
                }

                item.DeviceTypeName = GetDeviceModelName(item.DeviceType, item.DeviceModel);
                item.MeasuredValueName = LanguageManager.Current.GetString(item.MeasuredValue.ToString());
                item.Location = locationTypesToString[item.LocationType];
                // Naturalize produces the sort keys stored in the ...ToSort fields, next to their
                // display values.
                item.MeasurementPointNameToSort = StringNaturalizer.Naturalize(item.MeasurementPointName);

                // Walks the row's address node up to the root to find its group, building,
                // staircase and local.
                var address = CreateAddress(item.AddressNode);

                if (address.Group != null) item.Group = address.Group.Name;

                item.GroupToSort = StringNaturalizer.Naturalize(item.Group);
                // Prefix match on the group name. When a group filter is set, rows without a group
                // are dropped.
                if (groupFilter != null && (item.Group == null || !item.Group.StartsWith(groupFilter.Value.ToString())))
                {
                    rawResult.Remove(item);
                    continue;
                }
                item.Building = address.Building != null ? address.Building.Name : null;
                item.BuildingAddressNode = address.Building;


                // Prefix match on the building name. When a building filter is set, rows without a
                // building are dropped.
                if (buildingAddressNode != null && (address.Building == null || !address.Building.Name.StartsWith(buildingAddressNode.Value.ToString())))
                {
                    rawResult.Remove(item);
                    continue;
                }

                item.Staircase = address.Staircase != null ? address.Staircase.Name : null;
                item.Local = address.Local != null ? address.Local.Name : null;
                item.AddressToSort = StringNaturalizer.Naturalize(string.Format("{0} {1} {2}", item.Building, item.Staircase, item.Local));
                // An alarm type missing from the allowed list throws KeyNotFoundException. It is
                // written to the console, the name stays unset, and the row is kept.
                if (item is ViewAlarmRead)
                {
                    var read = item as ViewAlarmRead;
                    try
                    {
                        read.AlarmTypeName = dictionaryForAlarmTypes[(int)read.AlarmType];
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
                if (item is ViewWaterMeterRead)
                {
                    var waterMeterRead = item as ViewWaterMeterRead;
                    // The meter-number prefix applies only to water meter rows. Other read kinds
                    // pass through it unchanged. Water meter rows with no number are dropped while
                    // the filter is set.
                    if (watermeterNumber != null)
                    {

                        if (string.IsNullOrEmpty(waterMeterRead.WatermeterNumber))
                        {
                            rawResult.Remove(item);
                            continue;
                        }
                        if (!waterMeterRead.WatermeterNumber.StartsWith(watermeterNumber.Value.ToString()))
                        {
                            rawResult.Remove(item);
                            continue;
                        }
                    }
                    waterMeterRead.WatermeterNumberToSort = StringNaturalizer.Naturalize(waterMeterRead.WatermeterNumber);
                    
                }
                if (item is ViewHeatMeterRead)
                {
                    var heatMeterRead = item as ViewHeatMeterRead;
                    // HeatMeterReadType is nullable, and a name is set only when it has a value.
                    if (heatMeterRead.HeatMeterReadType != null)
                        heatMeterRead.HeatMeterReadTypeName =
                            dictionaryForHeatReadTypeNames[heatMeterRead.HeatMeterReadType.Value];
                }
                if (item is ViewDiagnosticRead)
                {
                    var diagnosticRead = item as ViewDiagnosticRead;
                    // Takes the additional-data entry with parameter type id 22 and parses its
                    // value using the invariant culture. A value that does not parse throws, which
                    // fails the whole load, and the completed handler then keeps the empty view.
                    var tempAddress = diagnosticRead.Read.ReadAdditionalData.FirstOrDefault(e => e.ParameterType_Id == 22);
                    if (tempAddress != null && tempAddress.Value != null)
                        diagnosticRead.ExternalTemperature = Convert.ToDecimal(tempAddress.Value, System.Globalization.CultureInfo.InvariantCulture);
                }

                // Records the key of this kept row for the last-read-per-point check on the next
                // row.
                deviceidWithRadioNumber = new KeyValuePair<int, int>(item.DeviceTypeId, item.RadioNumber);
                if (item is ViewAlarmRead)
                {
                    lastId = (item as ViewAlarmRead).Read.Id;
                }
            }

            #endregion

            // Example: with -1 and 1234 surviving rows, the view gets one page of 1234, and
            // PageSizeToSet stays 1234 for the next load.
            if (PageSizeToSet == 0) PageSizeToSet = 50;
            if (PageSizeToSet == -1) PageSizeToSet = rawResult.Count;

            workArgs.Result = new PagedCollectionView.PagedCollectionView(rawResult)
            {
                PageSize = PageSizeToSet,
            };
        }

        /// <summary>
        /// Returns true when the load should be abandoned. Over the limit, a pending ignore flag
        /// lets the load through once and clears the flag. Otherwise the user is asked, and Yes
        /// continues. At or under the limit, the flag is cleared and the load continues. Example:
        /// 25000 rows right after a delete load with no prompt.
        /// </summary>
        protected bool CheckItemsCountExceedMaximal(int itemsCount, bool itemsFilteredAfterGettingDataFromDatabase)
        {

            var result = itemsCount > WaringMaxItemCount;
            if (result)
            {
                if (_ignoreNextItemsCountExcededEvent)
                {
                    result = false;
                    _ignoreNextItemsCountExcededEvent = false;
                }
                else
                {
                    // The message is formatted with the actual count and the limit. The message
                    // key depends on whether more rows will be removed after loading.
                    if (MessageBox.Show(string.Format(LanguageManager.String(itemsFilteredAfterGettingDataFromDatabase ? "ColectionCountExcededWarning2" : "ColectionCountExcededWarning"), itemsCount, WaringMaxItemCount), "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        result = false;
                    }
                }
            }
            else
            {
                _ignoreNextItemsCountExcededEvent = false;
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null node. Otherwise it fills one slot per node type while walking up
        /// the Parent chain. If two nodes share a type, the one nearer the root wins, because it is
        /// assigned last. Other node types are ignored.
        /// </summary>
        public Address CreateAddress(IAddressNode addressNode)
        {
            if (addressNode == null) return null;
            var returner = new Address();
            do
            {
                switch (addressNode.Type)
                {
                    case AddressNodeTypes.Group:
                        returner.Group = addressNode;
                        break;
                    case AddressNodeTypes.Building:
                        returner.Building = addressNode;
                        break;
                    case AddressNodeTypes.Staircase:
                        returner.Staircase = addressNode;
                        break;
                    case AddressNodeTypes.Local:
                        returner.Local = addressNode;
                        break;
                }

                addressNode = addressNode.Parent;
            } while (addressNode != null);
            return returner;
        }

        /// <summary>
        /// A model of 0 gives only the localized type name. Any other model gives the localized
        /// type followed by the localized model in parentheses, for example "Type (Model)".
        /// </summary>
        public string GetDeviceModelName(AT.Models.Devices.Types deviceType, byte deviceModel)
        {
            if (deviceModel == 0) return LanguageManager.Current.GetString(deviceType.ToString());

            var deviceTypeModel = Helper.GetTypeModel(deviceType, deviceModel);

            return
                $"{LanguageManager.Current.GetString(deviceType.ToString())} ({LanguageManager.Current.GetString(deviceTypeModel.ToString())})";
        }

        /// <summary>
        /// Any change reported by the database clears the view instead of reloading it.
        /// </summary>
        private void DatabaseCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnDatabaseChanged();
        }

        private void EventsMount()
        {
            if (Database != null)
            {
                // Removing before adding keeps a single subscription, even if mounting happens
                // twice.
                Database.CollectionChanged -= DatabaseCollectionChanged;
                Database.CollectionChanged += DatabaseCollectionChanged;
            }
        }

        private void EventsUnmount()
        {
            if (Database != null)
            {
                Database.CollectionChanged -= DatabaseCollectionChanged;
            }
        }

        /// <summary>
        /// The clear runs only on a change to visible while the pending flag is set. Hiding the
        /// panel does nothing.
        /// </summary>
        private void FrameworkElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newValue = e.NewValue as bool?;
            if (newValue.HasValue)
            {
                if (newValue == true && _needRefreshAfterVisible)
                {
                    OnDatabaseChanged();
                    _needRefreshAfterVisible = false;
                }
            }
        }

        /// <summary>
        /// The export commands come from outside. PropertyChanged lets bindings pick up the new
        /// command.
        /// </summary>
        public void SetExportCommand(IExportCommand command)
        {
            _exportCommand = command;
            RaisePropertyChanged(() => ExportCommand);
        }

        public void SetExportPc2Command(IExportCommand command)
        {
            _exportPc2Command = command;
            RaisePropertyChanged(() => ExportPc2Command);
        }

        /// <summary>
        /// Stored without notification. Only the show-alarm and show-diagnostic commands use it,
        /// and their CanExecute depends on it being non-null.
        /// </summary>
        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> command)
        {
            _showReadsCommand = command;
        }

        /// <summary>
        /// Drops the references and detaches both the visibility and database handlers. The command
        /// getters would create fresh commands if used afterwards.
        /// </summary>
        public override void Cleanup()
        {
            _collection = null;
            Selected = null;
            SelectedItems = null;
            CollectionReloaded = null;
            _exportCommand = null;
             _exportPc2Command = null;
             _showReadsCommand = null;
             _showAlarmReadsCommand = null;
             _showDiagnosticReadsCommand = null;
             _showReads = null;
             _clearReadsCommand = null;
             _deleteReadCommand = null;
             _readDetailsCommand = null;
             if (FrameworkElement != null) FrameworkElement.IsVisibleChanged -= FrameworkElementIsVisibleChanged;
            EventsUnmount();
            FrameworkElement = null;
            _database = null;
            ProgressStatus.Clear();

            base.Cleanup();
        }


        #region ExportCommand

        public IExportCommand ExportCommand
        {
            get { return _exportCommand; }
        }

        #endregion

        #region ExportPc2Command

        public IExportCommand ExportPc2Command
        {
            get { return _exportPc2Command; }
        }

        #endregion

        #region ShowAlarmReadsCommand

        public RelayCommand ShowAlarmReadsCommand
        {
            get
            {
                // Enabled only when a read is selected and a show-reads command has been supplied.
                return _showAlarmReadsCommand ?? (_showAlarmReadsCommand =
                                                  new RelayCommand(OnShowAlarmReadsCommandExecute, CanRaiseShowAlarmReadsCommand));
            }
        }

        private void OnShowAlarmReadsCommandExecute()
        {
            if (CanRaiseShowAlarmReadsCommand())
            {
                if (Selected != null)
                {
                    // Covers the whole calendar day of the selected read, from midnight to one
                    // millisecond before the next midnight, for that read's measurement point.
                    var showReadsOptions = new ShowReadsRequest
                    {
                        DateFrom = Selected.MeasuredDate.Date,
                        DateTo = Selected.MeasuredDate.Date.AddDays(1).AddMilliseconds(-1),
                        MeasurementPoint = Selected.MeasurementPoint,
                        ReadKind = ReadKind.Alarms,
                    };
                    if (_showReadsCommand.CanExecute(showReadsOptions)) _showReadsCommand.Execute(showReadsOptions);
                }
            }
        }

        private bool CanRaiseShowAlarmReadsCommand()
        {
            return Selected != null && _showReadsCommand != null;
        }

        #endregion

        #region ShowDiagnosticReadsCommand

        public RelayCommand ShowDiagnosticReadsCommand
        {
            get
            {
                return _showDiagnosticReadsCommand ?? (_showDiagnosticReadsCommand =
                                                  new RelayCommand(OnShowDiagnosticReadsCommandExecute, CanRaiseShowDiagnosticReadsCommand));
            }
        }

        private void OnShowDiagnosticReadsCommandExecute()
        {
            // Guarded by the same conditions as the alarm command: a selection and a supplied
            // show-reads command.
            if (CanRaiseShowAlarmReadsCommand())
            {
                if (Selected != null)
                {
                    var showReadsOptions = new ShowReadsRequest
                    {
                        DateFrom = Selected.MeasuredDate.Date,
                        DateTo = Selected.MeasuredDate.Date.AddDays(1).AddMilliseconds(-1),
                        MeasurementPoint = Selected.MeasurementPoint,
                        ReadKind = ReadKind.Diagnostics,
                    };
                    if (_showReadsCommand.CanExecute(showReadsOptions)) _showReadsCommand.Execute(showReadsOptions);
                }
            }
        }

        private bool CanRaiseShowDiagnosticReadsCommand()
        {
            return Selected != null && _showReadsCommand != null;
        }

        #endregion

        #region ShowReads

        public RelayCommand<ShowReadsOptions> ShowReads
        {
            get
            {
                return _showReads ?? (_showReads =
                                      new RelayCommand<ShowReadsOptions>(OnShowReadsCommandExecuted, CanRaiseShowReadsCommand));
            }
        }


        /// <summary>
        /// Null options throw with a localized message. Otherwise the options are remembered even
        /// if no database is set, and the filters and flags are copied before BuildCollection
        /// starts the load.
        /// </summary>
        protected virtual void OnShowReadsCommandExecuted(ShowReadsOptions options)
        {
            if (options == null) throw new NullReferenceException(LanguageManager.Current.GetString("ShowReadsOptionsIsNull"));

            _lastUsedShowOptions = options;

            var filterDescriptors = options.FilterDescriptors ?? options.FilterDescriptors;
            if (CanRaiseShowReadsCommand(options))
            {
                // Replaces the whole filter list. If this is null, the getter later creates an
                // empty one, so all rows are loaded.
                FilterDescriptors = filterDescriptors;
                _showOnlyLastReadPerMeasurementPoint = options.ShowOnlyLastReadPerMeasurementPoint;
                _showAlarmStandingWaterMeters = options.ShowAlarmStandingWaterMeters;
                BuildCollection();
            }
        }

        /// <summary>
        /// Loading needs a database. Overrides can add further conditions.
        /// </summary>
        protected virtual bool CanRaiseShowReadsCommand(ShowReadsOptions options)
        {
            return Database != null;
        }

        #endregion

        #region ClearReadsCommand

        public RelayCommand ClearReadsCommand
        {
            get { return _clearReadsCommand ?? (_clearReadsCommand = new RelayCommand(OnClearReadsCommandExecuted)); }
        }

        /// <summary>
        /// Runs synchronously on the view's dispatcher at Background priority. It clears sorting,
        /// grouping and the source list, then installs a new empty view. Without a hosting view
        /// nothing is cleared.
        /// </summary>
        protected virtual void OnClearReadsCommandExecuted()
        {
            if (FrameworkElement != null)
            {
                FrameworkElement.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (Collection != null)
                    {
                        Collection.SortDescriptions.Clear();
                        Collection.GroupDescriptions.Clear();
                        if (Collection.SourceCollection is List<IViewRead>)
                        {
                            (Collection.SourceCollection as List<IViewRead>).Clear();
                        }
                    }
                    _collection = new PagedCollectionView.PagedCollectionView(new List<IViewRead>());
                    RaisePropertyChanged(() => Collection);
                }));
            }
        }

        #endregion

        #region DeleteReadCommand

        public RelayCommand DeleteReadCommand
        {
            get
            {
                return _deleteReadCommand ?? (_deleteReadCommand =
                                              new RelayCommand(OnDeleteReadCommandExecuted, CanRaiseDeleteReadCommand));
            }
        }

        /// <summary>
        /// Only reads linked to a measurement point are removed. elem is passed for overrides and
        /// is not used here.
        /// </summary>
        protected virtual void DeleteRead(Read read, IViewRead elem)
        {
            if (read.MeasurementPoint != null)
            {
                this.Database.RemoveRead(read, true);
            }
        }

        /// <summary>
        /// Detaches the database change handler first, so each removal does not clear the view. It
        /// sets the ignore flag so the reload skips the size prompt, deletes each selected read,
        /// clears the selection and reloads with the last options. If no reads remain, the view is
        /// cleared first, because BuildCollection would leave the old rows in place. Only
        /// ArgumentNullException is caught, and then busy is turned off and an error is shown.
        /// </summary>
        protected virtual void OnDeleteReadCommandExecuted()
        {
            EventsUnmount();
            try
            {
                if (CanRaiseDeleteReadCommand())
                {
                    BusyAgregator.IsBusyChanged(this, true);
                    _ignoreNextItemsCountExcededEvent = true;
                    SelectedItems.ToList().ForEach((Action<IViewRead>)(elem =>
                        {
                            DeleteRead(elem.Read,elem);
                        }));
                    SelectedItems = null;
                    Selected = null;

                    if (ShowReads.CanExecute(_lastUsedShowOptions))
                    {
                        if (GetTotalReadsCount() == 0)
                        {
                            OnClearReadsCommandExecuted();
                        }

                        ShowReads.Execute(_lastUsedShowOptions);
                    }
                    else
                    {
                        // Without a reload no completed handler will run, so busy is turned off
                        // here.
                        BusyAgregator.IsBusyChanged(this, false);
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("ReadDeleteError"),
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                BusyAgregator.IsBusyChanged(this, false);
            }
            // The change handler is attached again only after the deletes and the reload have been
            // started.
            EventsMount();
        }

        protected virtual bool CanRaiseDeleteReadCommand()
        {
            // Requires a database and a single selection. The deleted rows are taken from
            // SelectedItems.
            return Database != null && Selected != null;
        }

        #endregion

        #region ReadDetailsCommand

        public RelayCommand ReadDetailsCommand
        {
            get { return _readDetailsCommand ?? (_readDetailsCommand = new RelayCommand(OnReadDetailsCommandExecuted, CanRaiseReadDetailsCommand)); }
        }

        private bool CanRaiseReadDetailsCommand()
        {
            return Selected != null;
        }

        /// <summary>
        /// Opens a modal details window for the selected read and the current database. Only
        /// ArgumentNullException is caught, logged and reported to the user.
        /// </summary>
        private void OnReadDetailsCommandExecuted()
        {
            try
            {
                var window = new DetailsWindow(Selected, this.Database);
                window.ShowDialog();
            }
            catch (ArgumentNullException ex)
            {
                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("WindowOpeningError"),
                                MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #endregion
    }
}
