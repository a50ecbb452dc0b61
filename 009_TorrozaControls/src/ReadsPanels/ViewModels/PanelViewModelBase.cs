/*
 * Base view model for panels that show meter reads from a local database model in a paged grid.
 * Subclasses supply the query, the total read count, the panel type and the column header manager.
 * The show-reads command stores the filter descriptors and two option flags and calls
 * BuildCollection. BuildCollection then calls GetCollection, which loads the filtered rows,
 * applies the in-memory filters, fills their display fields and wraps them in a new
 * PagedCollectionView. Setting a database, any change to its collections, and deleting reads all
 * clear or rebuild the view. The column header commands edit titles through the header manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AT.Models.Devices;
using AT.Models.Events;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.Mvvm;
using Torroza.Controls.Mvvm.Classes;
using Torroza.Controls.PagedCollectionView;
using Torroza.Controls.ReadDetailsWindow.Views;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.Converters;
using Torroza.Database.Helpers;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Models.Reads;
using GalaSoft.MvvmLight.Command;
using Torroza.Models.Routes;
using Torroza.Files.Export.Classes;
using Xceed.Wpf.DataGrid;
using Application = System.Windows.Application;

namespace Torroza.Controls.ReadsPanels.ViewModels
{
    /// <summary>
    /// Базовый класс для вкладок вывода показаний и подобных панелей. При взаимодействии происходит минимум взаимодействия с базой. В результате базовый класс это абстрактный показ данных, 
    /// с возможностью настройки шаблонов вывода (отображаемые поля), генераций запросов к БД под конкретные нуждны. Для удобства не используется паттерн IoC.
    /// </summary>
    /// 
    /// <remarks>
    /// Используется в PanelViewModelReads (Вкладка поверки), PanelViewModelPc2, PanelViewModelPcii
    /// </remarks>
    public abstract class PanelViewModelBase : ValidateViewModelBase, IBusyAgregatorTaskMessage
    {
        /// <summary>
        /// Максимально число выводимых элементов без подтверждения пользователя
        /// </summary>
        private const int _warningMaxItemCount = 20000;
        #region Fields

        /// <summary>
        /// Not created by this class: SetShowReadsCommand injects it. The alarm and diagnostic
        /// commands send their requests through it, and while it is null both report that they
        /// cannot execute.
        /// </summary>
        private RelayCommand<ShowReadsRequest> _showReadsCommand;
        private RelayCommand _showAlarmReadsCommand;
        private RelayCommand _showDiagnosticReadsCommand;
        /// <summary>
        /// Backs ShowReads, the panel's own command. It stores the options and rebuilds the
        /// collection.
        /// </summary>
        private RelayCommand<ShowReadsOptions> _showReads;
        private RelayCommand _clearReadsCommand;
        private RelayCommand _deleteReadCommand;
        private RelayCommand _readDetailsCommand;
        private RelayCommand<object> _changeColumnHeaderCommand;
        private RelayCommand<object> _resetColumnHeaderCommand;
        private RelayCommand<object> _acceptColumnHeaderCommand;
        private RelayCommand _resetAllToDefaultCommand;
        private RelayCommand _resetAllToAliasedCommand;
        /// <summary>
        /// Set by the delete command so that the rebuild after a deletion skips the large-result
        /// confirmation once. CheckItemsCountExceedMaximal clears it on its next call.
        /// </summary>
        private bool _ignoreNextItemsCountExcededEvent;
        #endregion
        #region Events

        /// <summary>
        /// Receives the view model as sender.
        /// </summary>
        public delegate void CollectionReloadedHandler(object sender);
        /// <summary>
        /// Raised from the thread-pool task in BuildCollection after the view is replaced, so
        /// handlers run off the UI thread. Cleanup drops all subscribers.
        /// </summary>
        public event CollectionReloadedHandler CollectionReloaded;
        #endregion

        #region Properties

        /// <summary>
        /// Indexed by a header key string. Every column-header command and both CanReset properties
        /// go through it.
        /// </summary>
        public abstract IColumnHeaderManager ColumnHeaderManager { get; }
        /// <summary>
        /// Forwards to the header manager, so it is only as current as the manager's own flag.
        /// </summary>
        public virtual bool CanResetToAlias => ColumnHeaderManager.ColumnsHaveAliases;

        public virtual bool CanResetToDefault => ColumnHeaderManager.ColumnsChanged;

        /// <summary>
        /// Set on every show-reads call, even when the call is then refused. The delete command
        /// replays it to refresh the view.
        /// </summary>
        private ShowReadsOptions _lastUsedShowOptions;

        /// <summary>
        /// Copied from the show options. When true, GetCollection sorts by device and keeps one
        /// read per device type and radio number.
        /// </summary>
        private bool _showOnlyLastReadPerMeasurementPoint;
        /// <summary>
        /// Copied from the show options. When true, standing-meter alarms count as an active alarm
        /// filter in GetCollection.
        /// </summary>
        private bool _showAlarmStandingWaterMeters;
        /// <summary>
        /// Checked when the panel becomes visible. If set, the collection is cleared and the flag
        /// is reset.
        /// </summary>
        private bool _needRefreshAfterVisible;

        /// <summary>
        /// База данных
        /// </summary>
        private Torroza.Database.Local.Model _database;
        /// <summary>
        /// Text for the busy indicator while this panel is loading.
        /// </summary>
        public string Message => LanguageManager.Current.GetString("PleaseWait");

        public Dictionary<Enum, decimal> ProgressStatus => new Dictionary<Enum, decimal>();
        public RelayCommand ExtendedExportCommand
        {
            get
            {
                // Created on first access; the same instance is returned afterwards. The other
                // command properties below follow the same pattern.
                return _extendedExportCommand ?? (_extendedExportCommand = new RelayCommand(OnExtendedExportCommandExecuted));
            }
        }
        private RelayCommand _extendedExportCommand;
        /// <summary>
        /// Описания фильтов которые необходимо применить на текущей панели.
        /// </summary>
        private List<FilterDescriptor> _filterDescriptors;

        /// <summary>
        /// Какие-либо данные были загружены из базы данных
        /// </summary>
        private bool _wasEverDataLoaded;

        /// <summary>
        /// Set through SetExportCommand. Extended export calls it with every row, and
        /// BuildCollection refreshes its can-execute state after each build.
        /// </summary>
        public IExportCommand ExportCommand { get; private set; }

        public IExportCommand ExportPc2Command { get; private set; }

        public RelayCommand ShowAlarmReadsCommand
        {
            get
            {
                // Can execute only when a read is selected and a show-reads command has been
                // injected.
                return _showAlarmReadsCommand ?? (_showAlarmReadsCommand = new RelayCommand(OnShowAlarmReadsCommandExecute, CanRaiseShowAlarmReadsCommand));
            }
        }

        public RelayCommand ShowDiagnosticReadsCommand
        {
            get
            {
                return _showDiagnosticReadsCommand ?? (_showDiagnosticReadsCommand = new RelayCommand(OnShowDiagnosticReadsCommandExecute, CanRaiseShowDiagnosticReadsCommand));
            }
        }

        /// <summary>
        /// Модель для отображения в гриде
        /// </summary>
        private Torroza.Database.Local.Views.IViewRead _selected;

        private IEnumerable<Torroza.Database.Local.Views.IViewRead> _selectedItems;
        public RelayCommand<ShowReadsOptions> ShowReads
        {
            get
            {
                // Refused while no database is set; see CanRaiseShowReadsCommand.
                return _showReads ?? (_showReads = new RelayCommand<ShowReadsOptions>(OnShowReadsCommandExecuted, CanRaiseShowReadsCommand));
            }
        }

        public RelayCommand ClearReadsCommand
        {
            get
            {
                return _clearReadsCommand ?? (_clearReadsCommand = new RelayCommand(OnClearReadsCommandExecuted));
            }
        }

        public RelayCommand DeleteReadCommand
        {
            get
            {
                return _deleteReadCommand ?? (_deleteReadCommand = new RelayCommand(OnDeleteReadCommandExecuted, CanRaiseDeleteReadCommand));
            }
        }

        public RelayCommand ReadDetailsCommand
        {
            get
            {
                return _readDetailsCommand ?? (_readDetailsCommand = new RelayCommand(OnReadDetailsCommandExecuted, CanRaiseReadDetailsCommand));
            }
        }

        public RelayCommand<object> ChangeColumnHeaderCommand
        {
            get
            {
                // Always executable. The parameter is the header key string that the handler
                // casts.
                return _changeColumnHeaderCommand ?? (_changeColumnHeaderCommand = new RelayCommand<object>(ChangeColumnHeaderCommandExecuting, o => true));
            }
        }

        public RelayCommand<object> ResetColumnHeaderCommand
        {
            get
            {
                return _resetColumnHeaderCommand ?? (_resetColumnHeaderCommand = new RelayCommand<object>(ResetColumnHeaderCommandExecuting, o => true));
            }
        }

        public RelayCommand<object> AcceptColumnHeaderCommand
        {
            get
            {
                return _acceptColumnHeaderCommand ?? (_acceptColumnHeaderCommand = new RelayCommand<object>(AcceptColumnHeaderCommandExecuting, o => true));
            }
        }

        public RelayCommand ResetAllToDefaultCommand
        {
            get
            {
                return _resetAllToDefaultCommand ?? (_resetAllToDefaultCommand = new RelayCommand(ResetAllToDefaultCommandExecuting));
            }
        }

        public RelayCommand ResetAllToAliasedCommand
        {
            get
            {
                return _resetAllToAliasedCommand ?? (_resetAllToAliasedCommand = new RelayCommand(ResetAllToAliasedCommandExecuting));
            }
        }

        /// <summary>
        /// BuildCollection sets it to true at the start of every build; it goes back to false when
        /// the database raises Disposing.
        /// </summary>
        public bool WasEverDataLoaded
        {
            get
            {
                return _wasEverDataLoaded;
            }
            set
            {
                _wasEverDataLoaded = value;
                RaisePropertyChanged(nameof(WasEverDataLoaded));
            }
        }
        #endregion

        /// <summary>
        /// Starts as an empty list-backed view, so the first BuildCollection can enumerate and
        /// clear its source without a null check.
        /// </summary>
        private PagedCollectionView.PagedCollectionView _collection = new PagedCollectionView.PagedCollectionView(new List<IViewRead>());
        /// <summary>
        /// Коллекция для показа данных пользователю
        /// </summary>
        public PagedCollectionView.PagedCollectionView Collection
        {
            get
            {
                return _collection;
            }
            set
            {
                // The field is assigned first. BuildCollection then clears and replaces it with
                // its own result, so the assigned view lasts only until the rebuild starts.
                _collection = value;

                if (value != null)
                {
                    BuildCollection();
                    ExportCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Модель для отображения в гриде
        /// </summary>
        public Torroza.Database.Local.Views.IViewRead Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // OnSelectedChanged runs before the notification, so command states are refreshed
                // by the time bindings react.
                _selected = value;
                OnSelectedChanged();
                RaisePropertyChanged(nameof(Selected));
            }
        }

        public IEnumerable<Torroza.Database.Local.Views.IViewRead> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                // Read by the delete command, which deletes every read in it. OnSelectedChanged
                // refreshes command states here too.
                _selectedItems = value;
                OnSelectedChanged();
                RaisePropertyChanged(nameof(SelectedItems));
            }
        }

        /// <summary>
        /// Read by GetCollection. 0 becomes the default of 50, and -1 becomes the row count of that
        /// build. Both are written back, so later builds keep the replaced value, not 0 or -1.
        /// </summary>
        public int PageSizeToSet { get; set; }

        /// <summary>
        /// Сигнализирует о том что построение коллекции на вкладке было завершено
        /// </summary>
        public ManualResetEvent CollectionBuilt = new ManualResetEvent(false);

        /// <summary>
        /// Абстрактный запрос к бд для получения данных
        /// </summary>
        protected IQueryable<Torroza.Database.Local.Views.IViewRead> Query => OnQuery;

        /// <summary>
        /// База данных. Модель локальной базы, на основе которой строится отображение
        /// </summary>
        protected Torroza.Database.Local.Model Database
        {
            get
            {
                return _database;
            }
            // Order matters: the handler is detached from the old model before the swap and
            // attached to the new one afterwards. The view is then cleared, because its rows came
            // from the previous model.
            set
            {
                EventsUnmount();

                _database = value;

                EventsMount();

                OnDatabaseChanged();
            }
        }

        /// <summary>
        /// Описания фильтов которые необходимо применить на текущей панели.
        /// </summary>
        protected List<FilterDescriptor> FilterDescriptors
        {
            get
            {
                // Created empty on first read, so callers never get null. The show command
                // replaces it with the options' list.
                return _filterDescriptors ?? (_filterDescriptors = new List<FilterDescriptor>());
            }
            set
            {
                _filterDescriptors = value;
            }
        }

        /// <summary>
        /// Used to find the grid by name for export, as the dispatcher for clearing, and as the
        /// source of visibility changes.
        /// </summary>
        protected FrameworkElement FrameworkElement;

        /// <summary>
        /// A null element is allowed. Visibility refresh and dispatcher-based clearing then do
        /// nothing.
        /// </summary>
        protected PanelViewModelBase(FrameworkElement frameworkElement)
        {
            FrameworkElement = frameworkElement;
            if (FrameworkElement != null)
                FrameworkElement.IsVisibleChanged += FrameworkElementIsVisibleChanged;
        }

        /// <summary>
        /// Получение типа панели из настроек, к которой она имеет непосредственное отношение
        /// </summary>
        public abstract PanelType PanelType { get; }

        /// <summary>
        /// В дочерних классах, каждый должен переопределить данный метод
        /// запрос должен включать в себя все необходимое для работы панели (drag-n-drop, поиск, закладки, сортировка, удаление) 
        /// </summary>
        public abstract IQueryable<IViewRead> OnQuery { get; }

        /// <summary>
        /// BuildCollection loads nothing unless this returns more than 0. After a deletion, 0 makes
        /// the panel clear the view before showing again.
        /// </summary>
        public abstract int GetTotalReadsCount();

        /// <summary>
        /// Exports every row of the grid view, not just the current page. Nothing happens if no
        /// element named "DataGrid" holding a PagedCollectionView is found.
        /// </summary>
        private void OnExtendedExportCommandExecuted()
        {
            var dgc = FrameworkElement.FindName("DataGrid") as DataGridControl;
            var colV = dgc?.ItemsSource as PagedCollectionView.PagedCollectionView;
            if (colV != null)
            {
                var currentPageSize = colV.PageSize;
                var currentPageIndex = colV.PageIndex;
                // The page size is changed while the rows are enumerated. Afterwards the old size
                // and page index are restored, so the user stays on the same page.
                colV.PageSize = 0;
                ExportCommand.Execute(new ExportEventArgs(PanelType, colV.OfType<IViewRead>().ToArray()));
                colV.PageSize = currentPageSize;
                colV.MoveToPage(currentPageIndex);
            }
        }

        #region Methods
        /// <summary>
        /// Marks that no data is loaded, so the displayed rows no longer count as coming from a
        /// live database.
        /// </summary>
        private void DatabaseOnDisposing(Torroza.Database.Local.Model sender)
        {
            WasEverDataLoaded = false;
        }


        /// <summary>
        /// Maps each alarm event type's integer value to its localized name, but only for types
        /// listed in AvailableAlarms. With two types enabled, the map has two entries.
        /// GetCollection catches failed lookups for other types.
        /// </summary>
        private Dictionary<int, string> GetAlarmTypes()
        {
            var alarms = new Dictionary<int, string>();
            Enum.GetValues(typeof(AT.Models.Events.Types)).Cast<AT.Models.Events.Types>().Distinct()
                .ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()))
                .ToList()
                .ForEach(elem =>
                         {
                             if (SettingsManager.Current.AvailableAlarms.Select(s => (int)s).ToList().Contains((int)elem.Key))
                                 alarms.Add((int)elem.Key, elem.Value);
                         });
            return alarms;
        }

        /// <summary>
        /// Any collection change in the model clears the displayed view rather than rebuilding it.
        /// </summary>
        private void DatabaseCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnDatabaseChanged();
        }

        /// <summary>
        /// Removing before adding keeps a single subscription even if mount is called twice in a
        /// row.
        /// </summary>
        private void EventsMount()
        {
            if (Database != null)
            {
                Database.CollectionChanged -= DatabaseCollectionChanged;
                Database.CollectionChanged += DatabaseCollectionChanged;
            }
        }

        /// <summary>
        /// Safe to call when no database is set.
        /// </summary>
        private void EventsUnmount()
        {
            if (Database != null)
                Database.CollectionChanged -= DatabaseCollectionChanged;
        }

        /// <summary>
        /// Only a change to visible with the pending flag set triggers a clear. Hiding the panel
        /// does nothing.
        /// </summary>
        private void FrameworkElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var isVisible = e.NewValue as bool?;
            if (isVisible == true && _needRefreshAfterVisible)
            {
                OnDatabaseChanged();
                _needRefreshAfterVisible = false;
            }
        }

        /// <summary>
        /// Asks for alarm reads at the selected read's measurement point for the whole calendar day
        /// of its MeasuredDate. For a read at 14:30, the range runs from 00:00:00.000 to
        /// 23:59:59.999 on the same day.
        /// </summary>
        private void OnShowAlarmReadsCommandExecute()
        {
            if (CanRaiseShowAlarmReadsCommand() && Selected != null)
            {
                var options = new ShowReadsRequest
                {
                    DateFrom = Selected.MeasuredDate.Date,
                    DateTo = Selected.MeasuredDate.Date.AddDays(1).AddMilliseconds(-1),
                    MeasurementPoint = Selected.MeasurementPoint,
                    ReadKind = ReadKind.Alarms,
                };

                // The injected command may still refuse the request; if it does, nothing happens.
                if (_showReadsCommand.CanExecute(options))
                    _showReadsCommand.Execute(options);
            }
        }

        private bool CanRaiseShowAlarmReadsCommand()
        {
            return Selected != null && _showReadsCommand != null;
        }

        /// <summary>
        /// Same as the alarm request but with the diagnostics kind. It uses the alarm check, which
        /// tests the same two conditions as CanRaiseShowDiagnosticReadsCommand.
        /// </summary>
        private void OnShowDiagnosticReadsCommandExecute()
        {
            if (CanRaiseShowAlarmReadsCommand() && Selected != null)
            {
                var options = new ShowReadsRequest
                {
                    DateFrom = Selected.MeasuredDate.Date,
                    DateTo = Selected.MeasuredDate.Date.AddDays(1).AddMilliseconds(-1),
                    MeasurementPoint = Selected.MeasurementPoint,
                    ReadKind = ReadKind.Diagnostics,
                };

                if (_showReadsCommand.CanExecute(options))
                    _showReadsCommand.Execute(options);
            }
        }

        private bool CanRaiseShowDiagnosticReadsCommand()
        {
            return Selected != null && _showReadsCommand != null;
        }

        private bool CanRaiseReadDetailsCommand()
        {
            return Selected != null;
        }

        /// <summary>
        /// Opens a modal details window for the selected read. ArgumentNullException is logged and
        /// shown to the user; any other exception propagates.
        /// </summary>
        private void OnReadDetailsCommandExecuted()
        {
            try
            {
                var detailsWindow = new DetailsWindow(Selected, Database);
                detailsWindow.ShowDialog();
            }
            catch (ArgumentNullException exception)
            {
                Log.Current.Write(GetType().Name + "; " + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String(@"ApplicationErrorOccured"), LanguageManager.Current.GetString("WindowOpeningError"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Strips every listed delimiter from a header title, so the title contains none of them.
        /// For example, "Date,\tTime" becomes "DateTime". AcceptColumnHeaderCommandExecuting calls
        /// it.
        /// </summary>
        private string Replace(string input)
        {
            var delimeters = new[] { ",", ",", "\t" }; // англ. и русск. запятые
            var str = input;
            foreach (var item in delimeters)
            {
                str = str.Replace(item, string.Empty);
            }
            return str;
        }

        /// <summary>
        /// Устанавливает базу данных для вкладки
        /// </summary>
        /// <param name="database"></param>
        public void SetDatabase(Torroza.Database.Local.Model database)
        {
            // The Disposing handler is moved from the old model to the new one. The Database
            // setter moves the CollectionChanged handler and clears the view.
            if (Database != null)
                Database.Disposing -= DatabaseOnDisposing;

            Database = database;

            if (Database != null)
                Database.Disposing += DatabaseOnDisposing;
        }

        /// <summary>
        /// Обработка изменения сортировки
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="sortPath"></param>
        /// <param name="direction"></param>
        public void SortingStateChanged(string fieldName, string sortPath, SortDirection direction)
        {
            // A null sort path means there is nothing to sort by, so the current sorting is kept.
            if (sortPath == null)
                return;

            // The changes are batched, so the view refreshes once when the block ends instead of
            // after each remove and add.
            using (Collection.DeferRefresh())
            {
                // Old descriptions for both the field and its sort path are removed first, so a
                // column never appears twice and a None direction simply clears it.
                var existingSortDescriptor = Collection.SortDescriptions.FirstOrDefault(e => e.PropertyName == fieldName);
                Collection.SortDescriptions.Remove(existingSortDescriptor);

                existingSortDescriptor = Collection.SortDescriptions.FirstOrDefault(e => e.PropertyName == sortPath);
                Collection.SortDescriptions.Remove(existingSortDescriptor);

                if (direction != SortDirection.None)
                {
                    // The sort path is added before the field name, so it is the primary key and
                    // the field name only breaks ties among equal sort-path values.
                    var sortDescriptor = new SortDescription
                    {
                        PropertyName = sortPath,
                        Direction = direction == SortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending
                    };
                    Collection.SortDescriptions.Add(sortDescriptor);

                    sortDescriptor = new SortDescription
                    {
                        PropertyName = fieldName,
                        Direction = direction == SortDirection.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending
                    };
                    Collection.SortDescriptions.Add(sortDescriptor);
                }
            }
        }

        /// <summary>
        /// Преобразует locationNodeList в address
        /// </summary>
        public Address CreateAddress(IAddressNode addressNode)
        {
            // Walks from the given node up through Parent and puts each node into the slot for its
            // type. Nodes of other types are skipped, and a later ancestor of the same type
            // overwrites an earlier one. A chain Local, Staircase, Building, Group fills all four
            // slots. A null input returns null.
            if (addressNode == null)
                return null;

            var address = new Address();
            do
            {
                switch (addressNode.Type)
                {
                    case AddressNodeTypes.Group:
                        address.Group = addressNode;
                        break;
                    case AddressNodeTypes.Building:
                        address.Building = addressNode;
                        break;
                    case AddressNodeTypes.Staircase:
                        address.Staircase = addressNode;
                        break;
                    case AddressNodeTypes.Local:
                        address.Local = addressNode;
                        break;
                }

                addressNode = addressNode.Parent;
            } while (addressNode != null);
            return address;
        }

        /// <summary>
        /// Получает имя модели устройства
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="deviceModel"></param>
        /// <returns></returns>
        public string GetDeviceModelName(AT.Models.Devices.Types deviceType, byte deviceModel)
        {
            // Model 0 gives only the localized type name. Any other model gives "Type (Model)",
            // with both parts localized and the model resolved through Helper.GetTypeModel.
            if (deviceModel == 0)
                return LanguageManager.Current.GetString(deviceType.ToString());

            var model = Helper.GetTypeModel(deviceType, deviceModel);
            return LanguageManager.Current.GetString(deviceType.ToString()) + " (" + LanguageManager.Current.GetString(model.ToString()) + ")";
        }

        /// <summary>
        /// Устанавливает команду экспорта.
        /// </summary>
        /// <param name="command">команда экспорта</param>
        public void SetExportCommand(IExportCommand command)
        {
            // The notification lets bindings pick up the new command instance.
            ExportCommand = command;
            RaisePropertyChanged(nameof(ExportCommand));
        }

        /// <summary>
        /// Устанавливает команду экспорта pc2.
        /// </summary>
        /// <param name="command">команда экспорта</param>
        public void SetExportPc2Command(IExportCommand command)
        {
            ExportPc2Command = command;
            RaisePropertyChanged(nameof(ExportPc2Command));
        }

        /// <summary>
        /// Устанавливает команду, которая задает для данной вкладки запрос - отобразить показания по заданному фильтру
        /// </summary>
        /// <param name="command">Команда, отображающая показания</param>
        public void SetShowReadsCommand(RelayCommand<ShowReadsRequest> command)
        {
            // Only stored; no can-execute notification is raised, so the alarm and diagnostic
            // buttons refresh on the next selection change.
            _showReadsCommand = command;
        }

        #endregion

        /// <summary>
        /// Drops the view, the selection, the event subscribers and the commands, and detaches the
        /// visibility and database collection handlers before the element and database references
        /// are dropped.
        /// </summary>
        public override void Cleanup()
        {
            _collection = null;
            Selected = null;
            SelectedItems = null;

            CollectionReloaded = null;

            ExportCommand = null;
            ExportPc2Command = null;

            _showReadsCommand = null;
            _showAlarmReadsCommand = null;
            _showDiagnosticReadsCommand = null;
            _showReads = null;
            _clearReadsCommand = null;
            _deleteReadCommand = null;
            _readDetailsCommand = null;

            if (FrameworkElement != null)
                FrameworkElement.IsVisibleChanged -= FrameworkElementIsVisibleChanged;
            EventsUnmount();
            FrameworkElement = null;
            _database = null;
            ProgressStatus.Clear();

            base.Cleanup();
        }

        /// <summary>
        /// The page size GetCollection uses when PageSizeToSet is 0.
        /// </summary>
        private const int _defaultPageSize = 50;

        /// <summary>
        /// Переинициализация коллекции <see cref="Collection"/> (формирование PagedCollectionView на основе запроса <seealso cref="Query"/>)
        /// </summary>
        /// <param name="raiseCollectionReloaded">Вызвать событие перегрузки коллекции</param>
        public void BuildCollection(bool raiseCollectionReloaded = true)
        {
            // Reset first, so code waiting on CollectionBuilt blocks until this build finishes on
            // either branch.
            CollectionBuilt.Reset();
            WasEverDataLoaded = true;

            // No load happens without a query or with a total count of 0 or less. The current view
            // is kept, and the busy state and build signal are released at once.
            if (Query != null && GetTotalReadsCount() > 0)
            {
                // Items of the old source that are disposable are disposed. A list-backed source
                // is then emptied and replaced with an empty view, so the grid shows nothing while
                // loading.
                foreach (var c in _collection.SourceCollection)
                {
                    (c as IDisposable)?.Dispose();
                }
                if ((_collection.SourceCollection as List<IViewRead>) != null)
                {
                    (_collection.SourceCollection as List<IViewRead>).Clear();
                    _collection = new PagedCollectionView.PagedCollectionView(new IViewRead[] { });
                    RaisePropertyChanged(nameof(Collection));
                }
                // The load runs as a task, so this method returns before the new collection
                // exists. Callers that need the result wait on CollectionBuilt.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        BusyAgregator.IsBusyChanged(this, true);
                        // Runs on this pool thread: ExportReadsCommand waits for CollectionBuilt
                        // on the UI thread.
                        Dispatcher.CurrentDispatcher.Invoke(() =>
                        {
                            var collection = GetCollection();
                            // Null means the user declined to show a large result. The empty view
                            // set above then stays in place.
                            if (collection != null)
                            {
                                _collection = collection;
                                RaisePropertyChanged(nameof(Collection));
                            }
                        });
                    }
                    catch (Exception exception)
                    {
                        // Errors are only logged. The lines after the catch still clear the busy
                        // state and set CollectionBuilt, so waiters are released even when the
                        // build throws.
                        Log.Current.Write(GetType().Name + "; " + nameof(BuildCollection), exception);
                    }
                    BusyAgregator.IsBusyChanged(this, false);
                    ExportCommand?.RaiseCanExecuteChanged();
                    if (raiseCollectionReloaded)
                        CollectionReloaded?.Invoke(this);
                    CollectionBuilt.Set();
                });
            }
            else
            {
                BusyAgregator.IsBusyChanged(this, false);
                ExportCommand?.RaiseCanExecuteChanged();
                CollectionBuilt.Set();
            }
        }

        /// <summary>
        /// Вызывается когда база была изменена. Очищает выводимую коллекцию
        /// </summary>
        protected void OnDatabaseChanged()
        {
            // Clears the view through the command. Rows are not reloaded until the next show-reads
            // request.
            ClearReadsCommand.Execute(null);
        }

        /// <summary>
        /// Метод для переопределения в дочерних классах, вызывается когда выбранный элемент (или группа) был изменен
        /// </summary>
        protected virtual void OnSelectedChanged()
        {
            // Every command whose can-execute depends on the selection is refreshed, so the
            // buttons follow the grid selection.
            DeleteReadCommand.RaiseCanExecuteChanged();
            ReadDetailsCommand.RaiseCanExecuteChanged();
            ShowAlarmReadsCommand.RaiseCanExecuteChanged();
            ShowDiagnosticReadsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Runs the database query with only the database-side filters, then filters and enriches
        /// each row in memory. Rows that fail an in-memory filter are removed from the list.
        /// Returns null if the user declines a result over the warning limit.
        /// </summary>
        protected virtual PagedCollectionView.PagedCollectionView GetCollection()
        {
            Thread.Sleep(500);
            // These filters are kept out of the database query and applied in the loop below,
            // because they depend on values computed per row: alarm flags, the group name and the
            // building name.
            var alarmFilters = new[] { "HasAnyAlarms", "HasAlarmReverseFlow", "HasAlarmDeviceRemoved", "HasAlarmMagneticField", "HasAlarmNoFlow", "BuildingAddressNode", "Group" };
            var hasAlarmVisible = FilterDescriptors.Any(e => e.PropertyName == "HasAnyAlarms" && e.Operator == FilterOperator.IsEqualTo && e.Value as bool? == true);
            // HasAnyAlarms not equal to true means only rows without alarms are wanted.
            var hasNoAlarmVisible = FilterDescriptors.Any(e => e.PropertyName == "HasAnyAlarms" && e.Operator == FilterOperator.IsNotEqualTo && e.Value as bool? == true);
            var hasReverseFlowVisible = FilterDescriptors.Any(e => e.PropertyName == "HasAlarmReverseFlow" && e.Operator == FilterOperator.IsEqualTo && e.Value as bool? == true);
            var hasRemovedVisible = FilterDescriptors.Any(e => e.PropertyName == "HasAlarmDeviceRemoved" && e.Operator == FilterOperator.IsEqualTo && e.Value as bool? == true);
            var hasMagneticVisible = FilterDescriptors.Any(e => e.PropertyName == "HasAlarmMagneticField" && e.Operator == FilterOperator.IsEqualTo && e.Value as bool? == true);
            var hasNoFlowVisible = FilterDescriptors.Any(e => e.PropertyName == "HasAlarmNoFlow" && e.Operator == FilterOperator.IsEqualTo && e.Value as bool? == true);

            // True when any specific alarm filter or the standing-meter option is active. Only
            // rows matching one of these alarm kinds then survive.
            var hasAnyAlarmsVisible = hasRemovedVisible | hasMagneticVisible | hasNoFlowVisible | hasReverseFlowVisible | _showAlarmStandingWaterMeters;

            // StartsWith text filters on the building name and the group name, checked against the
            // address computed in the loop.
            var groupAddressNode = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "BuildingAddressNode" && e.Operator == FilterOperator.StartsWith);
            var regionGroupAddressNode = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "Group" && e.Operator == FilterOperator.StartsWith);

            // The meter number filter is left out of the database query. It is applied below
            // as a StartsWith match, and only to
            // ViewWaterMeterRead rows.
            var wmNumberFilter = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "WatermeterNumber" && e.Value != null && !string.IsNullOrEmpty(e.Value.ToString()));

            //Если необходимо убрать фильтры для случая (лог алармов/не только последние/группа по тексту),
            //то необходимо дополнительно установить флаг _needRefreshAfterVisible в true
            var query = FilterDescriptors.Where(e => !alarmFilters.Contains(e.PropertyName) && e != wmNumberFilter);

            // Only chooses which warning text is shown when the count is over the limit.
            var onlyLastVisible = _showOnlyLastReadPerMeasurementPoint || FilterDescriptors.Any(e => alarmFilters.Contains(e.PropertyName));

            // Only the filter part of this descriptor is used below. The page number and size here
            // do not limit the rows, because paging is done by the returned view.
            var pageDescriptorSecond = new PageDescriptor<Torroza.Database.Local.Views.IViewRead>(1, 50, null, new List<FilterDescriptor>(query));

            // Groups reads by device type and radio number with the newest read first. The loop
            // relies on this order to keep only the first read of each device.
            var onlyLastSorted = Query.OrderBy(e => e.DeviceTypeId).ThenBy(ob => ob.RadioNumber).ThenByDescending(e => e.MeasuredDate);

            // Counts with the same filtered query that is loaded next, so the warning shows the
            // number of rows that would be fetched before the in-memory filters run.
            if (CheckItemsCountExceedMaximal(pageDescriptorSecond.GetQueryWithFilterOnly(!_showOnlyLastReadPerMeasurementPoint ? Query : onlyLastSorted).Count(), onlyLastVisible))
                return null;

            // Loads the rows. The next statement groups every alarm view row by its read id, so
            // each read's alarms can be looked up in one step in the loop.
            var reads = pageDescriptorSecond.GetQueryWithFilterOnly(!_showOnlyLastReadPerMeasurementPoint ? Query : onlyLastSorted).ToList();
            //А так как фильтрация по одним из алармов идет с группировкой, то без группировки выводить данные нам не надо, фильтры и их значения остаются в FilterDescriptors
            var alarms = Database.GetViewAlarms().ToList().GroupBy(e => e.Read_Id).ToDictionary(e => e.Key, e => e.ToArray());

            // Unknown locations are shown as "-" instead of a localized name.
            var addressNodeTypeNames = Enum.GetValues(typeof(LocationTypes)).Cast<LocationTypes>().ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));
            addressNodeTypeNames[LocationTypes.Unknown] = "-";

            var readTypeNames = Enum.GetValues(typeof(ReadTypes)).Cast<ReadTypes>().ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));
            var heatMeterReadTypeNames = Enum.GetValues(typeof(HeatMeterReadTypes)).Cast<HeatMeterReadTypes>().ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));

            var availableAlarms = GetAlarmTypes();

            var alarmConverter = new ReadToAlarmsConverter();

            // pair holds the device type and radio number of the last row kept. lastAlarmreadId
            // holds the read id of the last alarm row kept. Both drive the one-read-per-device
            // rule.
            var pair = new KeyValuePair<int, int>(0, 0);
            var lastAlarmreadId = Guid.Empty;
            // Loops over a copy, so removing rows from reads is allowed during the loop.
            foreach (var item in reads.ToList())
            {
                // In last-read-only mode, a repeat of the previous device is dropped. The
                // exception is an alarm row for the same read as the previous alarm row, so
                // several alarms on one latest read are all kept.
                if (_showOnlyLastReadPerMeasurementPoint && item.DeviceTypeId == pair.Key && item.RadioNumber == pair.Value)
                {
                    if (!(item is ViewAlarmRead) || (item as ViewAlarmRead).Read.Id != lastAlarmreadId)
                    {
                        reads.Remove(item);
                        continue;
                    }
                }
                // Standing meters are marked with the "WS" text before any alarm text is added,
                // and count as having alarms.
                if (item.HasAlarmsStandingMeters == true)
                {
                    item.Alarms = "WS";
                    item.HasAnyAlarms = true;
                }

                item.ReadTypeName = readTypeNames[item.ReadType];

                // A row counts as alarmed if it has alarm records, or if it is a standing meter
                // while the standing-meter option or the HasAnyAlarms filter is active.
                if ((alarms.TryGetValue(item.Id, out ViewAlarm[] viewAlarms)
                    || (_showAlarmStandingWaterMeters == true || hasAlarmVisible == true) && item.HasAlarmsStandingMeters == true))
                {
                    if (hasNoAlarmVisible)
                    {
                        reads.Remove(item);
                        continue;
                    }
                    // Converted alarm text is appended after any existing text such as "WS",
                    // separated by a comma.
                    if (viewAlarms != null)
                        item.Alarms = string.IsNullOrEmpty(item.Alarms) ? alarmConverter.Convert(viewAlarms, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string : item.Alarms + ", " + (alarmConverter.Convert(viewAlarms, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string);
                    item.HasAnyAlarms = true;
                    // With specific alarm filters active, the row's per-type flags are computed
                    // and the row is kept only if one requested type matches. A filter on
                    // MagneticField alone removes a row whose only alarm is NoFlow.
                    if (item.Alarms != null && hasAnyAlarmsVisible)
                    {
                        item.HasAlarmDeviceRemoved = viewAlarms != null && viewAlarms.Any(e => e.AlarmType == AT.Models.Events.Types.DeviceRemoved);
                        item.HasAlarmMagneticField = viewAlarms != null && viewAlarms.Any(e => e.AlarmType == AT.Models.Events.Types.MagneticField);
                        item.HasAlarmNoFlow = viewAlarms != null && viewAlarms.Any(e => e.AlarmType == AT.Models.Events.Types.NoFlow);
                        item.HasAlarmReverseFlow = viewAlarms != null && viewAlarms.Any(e => e.AlarmType == AT.Models.Events.Types.ReverseFlow);

                        bool filterDone = false;
                        if (hasRemovedVisible && item.HasAlarmDeviceRemoved)
                            filterDone = true;
                        else if (hasMagneticVisible && item.HasAlarmMagneticField)
                            filterDone = true;
                        else if (hasNoFlowVisible && item.HasAlarmNoFlow)
                            filterDone = true;
                        else if (hasReverseFlowVisible && item.HasAlarmReverseFlow)
                            filterDone = true;
                        else if (_showAlarmStandingWaterMeters && item.HasAlarmsStandingMeters)
                            filterDone = true;

                        if (!filterDone)
                        {
                            reads.Remove(item);
                            continue;
                        }
                    }
                    else if (hasAnyAlarmsVisible)
                    {
                        reads.Remove(item);
                        continue;
                    }
                }
                else if (hasAlarmVisible || hasAnyAlarmsVisible)
                {
                    reads.Remove(item);
                    continue;
                }

                // The display and sort fields are filled only for rows that passed the alarm
                // filters.
                item.DeviceTypeName = GetDeviceModelName(item.DeviceType, item.DeviceModel);
                item.MeasuredValueName = LanguageManager.Current.GetString(item.MeasuredValue.ToString());
                item.Location = addressNodeTypeNames[item.LocationType];
                item.MeasurementPointNameToSort = item.MeasurementPointName.Naturalize();

                var address = CreateAddress(item.AddressNode);

                if (address.Group != null)
                    item.Group = address.Group.Name;

                item.GroupToSort = item.Group.Naturalize();

                // Group filter: rows whose group name does not start with the filter text are
                // dropped.
                if (regionGroupAddressNode != null && !item.Group.StartsWith(regionGroupAddressNode.Value.ToString()))
                {
                    reads.Remove(item);
                    continue;
                }

                item.Building = address.Building?.Name;
                item.BuildingAddressNode = address.Building;

                // Building filter: rows with no building in their address, or whose building name
                // does not start with the filter text, are dropped.
                if (groupAddressNode != null && (address.Building == null || !address.Building.Name.StartsWith(groupAddressNode.Value.ToString())))
                {
                    reads.Remove(item);
                    continue;
                }

                item.Staircase = address.Staircase?.Name;
                item.Local = address.Local?.Name;
                item.AddressToSort = $"{item.Building} {item.Staircase} {item.Local}".Naturalize();

                // Alarm types missing from the available-alarms map throw on lookup. The exception
                // is caught and the row keeps its AlarmTypeName unset.
                if (item is ViewAlarmRead)
                {
                    var alarm = item as ViewAlarmRead;
                    try
                    {
                        alarm.AlarmTypeName = availableAlarms[(int)alarm.AlarmType];
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }

                // The meter number filter applies only to water meter rows: a row without a
                // number, or whose number does not start with the filter text, is dropped. Other
                // row kinds are not tested.
                if (item is ViewWaterMeterRead)
                {
                    var wmRead = item as ViewWaterMeterRead;
                    if (wmNumberFilter != null)
                    {
                        if (string.IsNullOrEmpty(wmRead.WatermeterNumber))
                        {
                            reads.Remove(item);
                            continue;
                        }
                        if (!wmRead.WatermeterNumber.StartsWith(wmNumberFilter.Value.ToString()))
                        {
                            reads.Remove(item);
                            continue;
                        }
                    }
                    wmRead.WatermeterNumberToSort = wmRead.WatermeterNumber.Naturalize();
                    if (!string.IsNullOrEmpty(wmRead.WatermeterNumber))
                    {
                        // A number that differs from the measurement point's meter number marks a
                        // mismatch alarm. A missing point number is compared as an empty string.
                        if (!string.Equals(wmRead.WatermeterNumber, wmRead.MeasurementPoint.MeterNumber ?? string.Empty))
                        {
                            wmRead.HasAnyAlarms = true;
                            wmRead.HasAlarmMeterNumberMismatch = true;
                        }
                    }
                }

                if (item is ViewHeatMeterRead)
                {
                    var heatRead = item as ViewHeatMeterRead;
                    if (heatRead.HeatMeterReadType != null)
                    {
                        heatRead.HeatMeterReadTypeName = heatMeterReadTypeNames[heatRead.HeatMeterReadType.Value];
                    }

                }

                if (item is ViewDiagnosticRead)
                {
                    var diag = item as ViewDiagnosticRead;
                    // The external temperature is taken from the read's additional data and parsed
                    // with the invariant culture, so stored values do not depend on the user's
                    // locale.
                    var extTemperature = diag.Read.ReadAdditionalData.FirstOrDefault(e => e.ParameterType_Id == (int)AT.Models.Parameters.Types.ExternalTemperature);
                    if (extTemperature != null && extTemperature.Value != null)
                        diag.ExternalTemperature = Convert.ToDecimal(extTemperature.Value, System.Globalization.CultureInfo.InvariantCulture);
                }

                // Updated only for rows that reached this point, so removed rows do not affect the
                // one-read-per-device check.
                pair = new KeyValuePair<int, int>(item.DeviceTypeId, item.RadioNumber);

                if (item is ViewAlarmRead)
                    lastAlarmreadId = (item as ViewAlarmRead).Read.Id;
            }

            // Resolves the special page sizes; see PageSizeToSet.
            if (PageSizeToSet == 0)
                PageSizeToSet = _defaultPageSize;
            if (PageSizeToSet == -1)
                PageSizeToSet = reads.Count;
            return new PagedCollectionView.PagedCollectionView(reads)
            {
                PageSize = PageSizeToSet
            };
        }


        /// <summary>
        /// Returns true when loading should be aborted. For 25000 rows against the 20000 limit: if
        /// the ignore flag is set, loading goes on and the flag is cleared; otherwise the user is
        /// asked, and Yes lets it go on. A count at or below the limit also clears the flag.
        /// </summary>
        protected bool CheckItemsCountExceedMaximal(int itemsCount, bool itemsFilteredAfterGettingDataFromDatabase)
        {
            var result = itemsCount > _warningMaxItemCount;
            if (result)
            {
                if (_ignoreNextItemsCountExcededEvent)
                {
                    result = false;
                    _ignoreNextItemsCountExcededEvent = false;
                }
                else if (MessageBox.Show(string.Format(LanguageManager.String(itemsFilteredAfterGettingDataFromDatabase ? "ColectionCountExcededWarning2" : "ColectionCountExcededWarning"), itemsCount, _warningMaxItemCount), "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    result = false;
            }
            else
                _ignoreNextItemsCountExcededEvent = false;
            return result;
        }

        /// <summary>
        /// Метод обработывает события комманды отображения показаний
        /// </summary>
        /// <param name="options"></param>
        protected virtual void OnShowReadsCommandExecuted(ShowReadsOptions options)
        {
            // A null options object is rejected with an exception rather than ignored.
            if (options == null)
                throw new NullReferenceException(LanguageManager.Current.GetString("ShowReadsOptionsIsNull"));

            _lastUsedShowOptions = options;

            // The options' list becomes the panel's filter list. A null list makes the
            // FilterDescriptors getter create an empty one on next read.
            var filterDescriptors = options.FilterDescriptors ?? options.FilterDescriptors;

            // The filters and flags change only when the command may run, so a refused call leaves
            // the previous query state as it was.
            if (CanRaiseShowReadsCommand(options))
            {
                FilterDescriptors = filterDescriptors;
                _showOnlyLastReadPerMeasurementPoint = options.ShowOnlyLastReadPerMeasurementPoint;
                _showAlarmStandingWaterMeters = options.ShowAlarmStandingWaterMeters;
                BuildCollection();
            }
        }

        /// <summary>
        /// Subclasses can add conditions; the base only requires a database.
        /// </summary>
        protected virtual bool CanRaiseShowReadsCommand(ShowReadsOptions options)
        {
            return Database != null;
        }

        protected virtual void OnClearReadsCommandExecuted()
        {
            // Runs on the element's dispatcher at Background priority and waits for it. Without an
            // element nothing is cleared.
            FrameworkElement?.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                if (Collection != null)
                {
                    Collection.SortDescriptions.Clear();
                    Collection.GroupDescriptions.Clear();
                    (Collection.SourceCollection as List<IViewRead>)?.Clear();
                }
                _collection = new PagedCollectionView.PagedCollectionView(new List<IViewRead>());
                RaisePropertyChanged(nameof(Collection));
            }));
        }

        /// <summary>
        /// Only reads attached to a measurement point are removed from the database.
        /// </summary>
        protected virtual void DeleteRead(Read read, IViewRead elem)
        {
            if (read.MeasurementPoint != null)
                Database.RemoveRead(read, true);
        }

        /// <summary>
        /// Database change events are detached for the whole deletion, so each removal does not
        /// clear the view; they are attached again at the end. After deleting, the last show
        /// options are replayed, and the large-result confirmation is skipped once.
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
                    SelectedItems.ToList().ForEach(delegate (IViewRead elem)
                    {
                        DeleteRead(elem.Read, elem);
                    });

                    SelectedItems = null;
                    Selected = null;

                    // When the show command is refused, the busy state is released here, because
                    // no rebuild will release it.
                    if (ShowReads.CanExecute(_lastUsedShowOptions))
                    {
                        // With no reads left, the view is cleared first. The rebuild that follows
                        // then leaves it empty, because BuildCollection loads nothing when the
                        // count is 0.
                        if (this.GetTotalReadsCount() == 0)
                        {
                            OnClearReadsCommandExecuted();
                        }
                        ShowReads.Execute(_lastUsedShowOptions);
                    }
                    else
                        BusyAgregator.IsBusyChanged(this, false);
                }
            }
            catch (ArgumentNullException exception)
            {
                // Only ArgumentNullException is handled: it is logged, shown to the user and the
                // busy state is released.
                Log.Current.Write(GetType().Name + "; " + System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String(@"ApplicationErrorOccured"), LanguageManager.Current.GetString("ReadDeleteError"), MessageBoxButton.OK, MessageBoxImage.Error);
                BusyAgregator.IsBusyChanged(this, false);
            }
            EventsMount();
        }

        protected virtual bool CanRaiseDeleteReadCommand()
        {
            return Database != null && Selected != null;
        }

        /// <summary>
        /// The parameter is the header key. The edited title has its delimiters stripped, an empty
        /// result falls back to the default title, and edit mode ends.
        /// </summary>
        protected virtual void AcceptColumnHeaderCommandExecuting(object parameter)
        {
            string param = (string)parameter;
            var header = ColumnHeaderManager[param];
            header.CurrentValue = Replace(header.CurrentValue);
            if (string.IsNullOrEmpty(header.CurrentValue))
                header.CurrentValue = header.DefaultValue;
            header.Changing = false;
            header.ButtonsStaysVisible = false;
        }

        /// <summary>
        /// Restores the header's default title and leaves edit mode for that header.
        /// </summary>
        protected virtual void ResetColumnHeaderCommandExecuting(object parameter)
        {
            string param = (string)parameter;
            ColumnHeaderManager[param].ResetTitleToDefault();
            ColumnHeaderManager[param].Changing = false;
            ColumnHeaderManager[param].ButtonsStaysVisible = false;
        }

        /// <summary>
        /// Any header still being edited is committed first, using its LocalizeValue as the key.
        /// Only the requested header is then left in edit mode.
        /// </summary>
        protected virtual void ChangeColumnHeaderCommandExecuting(object parameter)
        {
            string param = (string)parameter;
            foreach (var header in ColumnHeaderManager.Headers.Where(c => c.Changing))
            {
                var value = header.LocalizeValue;
                AcceptColumnHeaderCommandExecuting(value);
            }
            ColumnHeaderManager[param].Changing = true;
            ColumnHeaderManager[param].ButtonsStaysVisible = true;
        }

        protected virtual void ResetAllToDefaultCommandExecuting()
        {
            // Every title goes back to its default; the manager does the work.
            ColumnHeaderManager.ResetAllTitlesToDefault();
        }

        /// <summary>
        /// Every title is set to its alias; the manager does the work.
        /// </summary>
        protected virtual void ResetAllToAliasedCommandExecuting()
        {
            ColumnHeaderManager.ResetAllTitlesToAliased();
        }

    }
}
