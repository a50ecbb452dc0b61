/*
 * Backs the main window by holding the current data set (a Model kept in the system temp folder),
 * a terminal object picked from settings, and a set of lazily built commands that receive the
 * owner window and this view model. Changes to the data set's collection update the window title
 * through OnUpdateWindowTitle, and every swap of the data set schedules a delayed forced garbage
 * collection. Show-reads requests are routed by read kind and measured value to panel-specific
 * commands that are assigned from outside. Terminal creation runs from the constructor and again
 * whenever terminal settings ask for it. When creation fails, the settings dialog opens at once if
 * the window has loaded, or a flag is set so it can open later. Several steps are marshalled
 * synchronously onto the owner window's dispatcher through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using AT.Models.Alarms;
using AT.Models.Devices;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Assets.Settings;
using Torroza.Controls;
using Torroza.Controls.AboutWindow.ViewModels.Commands;
using Torroza.Controls.Classes;
using Torroza.Controls.Mvvm;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.Classes.VM;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Models.Routes;
using Torroza.Terminals;
using Torroza.Terminals.Android;
using Torroza.Terminals.WindowsMobile;
using Torroza.ViewModels.Commands;
using Microsoft.Win32;
using Terminal = Torroza.Terminals.WindowsMobile.Terminal;

namespace Torroza.ViewModels
{
    public class MainWindowViewModel : ViewModelBase, IBusyAgregatorTaskMessage
    {
        /// <summary>
        /// Public field rather than a property, so writing it raises no PropertyChanged
        /// notification.
        /// </summary>
        public bool IsApplicationClosing;

        /// <summary>
        /// Parent window for commands and message boxes, and the source of the Dispatcher that
        /// Invoke and the delayed collection use; Dispose sets it to null, so no dispatcher-based
        /// step may run after disposal.
        /// </summary>
        private Window _owner;
        /// <summary>
        /// Set only in CreateTerminal's catch block when creation fails before MainWindowLoaded is
        /// true; nothing shown here resets it.
        /// </summary>
        private bool _openTerminalSettingsOnLoad;
        private bool _mainWindowLoaded;
        /// <summary>
        /// Replaced by CreateTerminal, which disposes the previous instance first; it stays null if
        /// the first creation fails.
        /// </summary>
        private TerminalBase _terminal;
        private IReadPanel _currentReadsPanel;
        private List<IReadPanel> _readPanels;
        private Model _currentModelsSet;
        /// <summary>
        /// Null means no panel is selected; OnShowReadsCommandExecute sets it before running the
        /// panel command.
        /// </summary>
        private PanelType? _selectedPanel = null;
        private IMeasurementPoint _measurementPointToSelect;

        /// <summary>
        /// True when terminal creation failed while the window was not yet loaded, so the settings
        /// dialog could not be shown at that moment.
        /// </summary>
        public bool OpenTerminalSettingsOnLoad
        {
            get { return _openTerminalSettingsOnLoad; }
        }

        public bool MainWindowLoaded
        {
            get { return _mainWindowLoaded; }
            set
            {
                _mainWindowLoaded = value;
                RaisePropertyChanged("MainWindowLoaded");
            }
        }

        public IReadPanel CurrentReadsPanel
        {
            get { return _currentReadsPanel; }
            set
            {
                _currentReadsPanel = value;
                RaisePropertyChanged("CurrentReadsPanel");
            }
        }

        public List<IReadPanel> ReadPanels
        {
            get { return _readPanels; }
            set
            {
                _readPanels = value;
                RaisePropertyChanged("ReadPanels");
            }
        }

        /// <summary>
        /// The getter creates a Model in the temp path on first access and subscribes to it, but
        /// raises no notification and schedules no collection. The setter moves the
        /// CollectionChanged subscription from the old instance to the new one, then notifies and
        /// schedules the delayed collection.
        /// </summary>
        public Model CurrentModelsSet
        {
            get
            {
                if (_currentModelsSet == null)
                {
                    _currentModelsSet = new Model(Path.GetTempPath());
                    _currentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
                }

                return _currentModelsSet;
            }
            set
            {
                // Unsubscribes the old instance so its later collection changes no longer update
                // this view model's window title.
                if (_currentModelsSet != null)
                {
                    _currentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;
                }

                _currentModelsSet = value;

                if (_currentModelsSet != null)
                {
                    _currentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
                }

                RaisePropertyChanged("CurrentModelsSet");

                // Every assignment, including an assignment of null, schedules another delayed
                // collection.
                OnCurrentModelsSetChange();
            }
        }

        public PanelType? SelectedPanel
        {
            get { return _selectedPanel; }
            set
            {
                _selectedPanel = value;
                RaisePropertyChanged("SelectedPanel");
            }
        }

        public IMeasurementPoint MeasurementPointToSelect
        {
            get { return _measurementPointToSelect; }
            set
            {
                _measurementPointToSelect = value;
                RaisePropertyChanged("MeasurementPointToSelect");
            }
        }

        /// <summary>
        /// Saves the current model, disposes it, and builds a new Model over the same temp file,
        /// original file and change flag. The new model is assigned through the property so that
        /// handlers are rewired and listeners notified. The model must already exist, because its
        /// state is read before the null check.
        /// </summary>
        public void RefreshDatabase()
        {
            // These values are captured before disposal so that the replacement can continue on
            // the same files and keep the unsaved-changes state.
            bool hasChanges = _currentModelsSet.HasChanges;
            string tempFileName = _currentModelsSet.TempFileName;
            string originalFileName = _currentModelsSet.OriginalFileName;

            if (_currentModelsSet != null)
            {
                // Detaches before saving and disposing so that any collection change raised by
                // those calls does not reach UpdateWindowTitle.
                _currentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;

                _currentModelsSet.SaveUpdatedData();
                _currentModelsSet.Dispose(true, false);
                _currentModelsSet = null;
            }

            Model newModel = new Model(
                Path.GetTempPath(),
                tempFileName,
                originalFileName,
                hasChanges,
                true
                );

            // Uses the property instead of the field so that the subscription, the PropertyChanged
            // notification and the delayed collection all happen.
            CurrentModelsSet = newModel;
        }

        /// <summary>
        /// Writes the field directly, so no PropertyChanged is raised and bindings keep the old
        /// value until the next notification.
        /// </summary>
        public void ClearSelectedPanel()
        {
            _selectedPanel = null;
        }

        #region Events

        public delegate void Args(bool reloadPanels = true);

        /// <summary>
        /// Raised by MigrationCompleted on the owner's dispatcher, after the completion message box
        /// has closed.
        /// </summary>
        public event Args OnMigrationCompleted;


        public delegate void ShowBottomBarMessageArgs(string message, Uri icon);

        public event ShowBottomBarMessageArgs OnBottomBarMessageShow;

        /// <summary>
        /// Handlers always receive the model's OriginalFileName, because UpdateWindowTitle does not
        /// pass on its own fileName argument.
        /// </summary>
        public delegate void WindowTitleEventArgs(string fileName, bool? hasChanges);

        public event WindowTitleEventArgs OnUpdateWindowTitle;

        public delegate void ChangeActiveTabEventArgs(PanelType panelToActivate);

        /// <summary>
        /// Raised by OnMeasurementPointSearchCompleted, always with PanelType.AdvanceHeatDivisor.
        /// </summary>
        public event ChangeActiveTabEventArgs OnChangeActiveTab;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// MainWindowLoaded is still false at this point, so a terminal failure here only sets
        /// _openTerminalSettingsOnLoad.
        /// </summary>
        public MainWindowViewModel(Window ownerWindow)
        {
            _owner = ownerWindow;
            CreateTerminal();
        }

        ~MainWindowViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// Clears the window reference before base disposal; Invoke, MigrationCompleted and any
        /// pending delayed collection all depend on it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _owner = null;
            base.Dispose(disposing);
        }

        #endregion

        #region infrastructure

        /// <summary>
        /// Disposes any current terminal, reads the terminal type and the SIM flag from settings,
        /// and builds the matching terminal. Windows Mobile also requires the registry check in
        /// IsActiveSyncInstalled; an unknown type throws. After success, the terminal-bound
        /// commands are reset and availability changes are wired up. TerminalSettingsCommand calls
        /// this method again through OnTerminalRecreate.
        /// </summary>
        private void CreateTerminal()
        {
            try
            {
                if (_terminal != null)
                    _terminal.Dispose();

                // The settings values are unboxed directly, so a missing or mistyped value throws,
                // and the catch below turns that into opening terminal settings.
                Terminals.Types terminalType = (Terminals.Types) SettingsManager.Current.GetSetting(Torroza.Assets.Settings.Types.Terminal);
                bool checkSimNumber = (bool) SettingsManager.Current.GetSetting(Torroza.Assets.Settings.Types.MobilePhoneSimCardExists);

                switch (terminalType)
                {
                    case Terminals.Types.WindowsMobile:
                        if (IsActiveSyncInstalled())
                        {
                            // Terminal is the alias for Torroza.Terminals.WindowsMobile.Terminal
                            // set in the using directives.
                            _terminal = new Terminal(checkSimNumber);
                        }
                        else
                            throw new Exception("Active sync is not installed");
                        break;
                    case Terminals.Types.Android:
                        _terminal = new Torroza.Terminals.Android.Terminal(checkSimNumber);
                        break;
                    case Terminals.Types.Empty:
                        _terminal = new EmptyTerminal();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Must run after _terminal is assigned, because TerminalManagementCommand takes
                // the terminal only when it is next created.
                RebindCommands();

                // TerminalManagementCommand is read when the event fires, not when the handler is
                // attached, so the notification reaches whichever command exists then and creates
                // one if it was reset.
                _terminal.IsAvaibleChanged += terminal => Invoke(TerminalManagementCommand.RaiseCanExecuteChanged);
            }
            catch (Exception)
            {
                // Any exception is swallowed here. If the window is already loaded, the settings
                // dialog opens now, and its OnTerminalRecreate can call CreateTerminal again;
                // otherwise the flag is set for later.
                if (MainWindowLoaded)
                    TerminalSettingsCommand.Execute(null);
                else
                    _openTerminalSettingsOnLoad = true;
            }
        }

        /// <summary>
        /// Setting null through the private setters disposes the current instances and raises
        /// PropertyChanged; when bindings re-read the properties, the getters build fresh commands
        /// against the current _terminal.
        /// </summary>
        public void RebindCommands()
        {
            SearchCommand = null;
            TerminalManagementCommand = null;
        }

        /// <summary>
        /// Each step runs synchronously on the owner's dispatcher, in this order: the title is
        /// marked changed, the bottom-bar message is shown, a modal box is shown, and the event is
        /// raised. Because the box is modal, the caller waits until the user closes it, and
        /// OnMigrationCompleted fires only after that.
        /// </summary>
        public void MigrationCompleted(bool reloadPanels = true)
        {
            Invoke(() => { UpdateWindowTitle("", true); });
            Invoke(() => { ShowBottomBarMessage(LanguageManager.String("DataImportCompleted"), null); });
            _owner.Dispatcher.Invoke(DispatcherPriority.Normal,
                                     new Action(
                                         () =>
                                             {
                                                 MessageBox.Show(_owner,
                                                                 LanguageManager.Current.GetString("ImportCompleted"),
                                                                 LanguageManager.Current.GetString("Information"),
                                                                 MessageBoxButton.OK, MessageBoxImage.Information);
                                             }));

            // The null check runs on the calling thread, before the handler call is marshalled.
            if (OnMigrationCompleted != null)
                Invoke(() => OnMigrationCompleted(reloadPanels));
        }

        /// <summary>
        /// Starts a pool task that sleeps five seconds and then queues a Background-priority
        /// callback on the owner's dispatcher. The callback forces a collection and calls
        /// GetTotalMemory(true), which may collect again, and discards the result. Each swap starts
        /// its own task; the tasks are not merged.
        /// </summary>
        private void OnCurrentModelsSetChange()
        {
            Task task = new Task(
                () =>
                    {
                        System.Threading.Thread.Sleep(5000);
                        // _owner is read only after the sleep, so the owner must still exist five
                        // seconds after the swap.
                        _owner.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(()=>
                        {
                                                                                                     GC.Collect();
                                                                                                     GC.GetTotalMemory(true);
                        }));
                    }
                );

            task.Start();
        }

        /// <summary>
        /// Any add, remove or reset in the model marks the title as having changes; the event
        /// arguments are not examined.
        /// </summary>
        private void CurrentModelsSet_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateWindowTitle("", true);
        }

        #endregion

        #region BusyControl

        private BusyAgregator _busyAgregator;

        public BusyAgregator BusyAgregator
        {
            // Created on first read and reused afterwards.
            get { return _busyAgregator ?? (_busyAgregator = new BusyAgregator()); }
        }

        private string _message;

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged("Message");
            }
        }

        private Dictionary<Enum, decimal> _progressStatus;

        public Dictionary<Enum, decimal> ProgressStatus
        {
            get { return _progressStatus; }
            set
            {
                _progressStatus = value;
                RaisePropertyChanged("ProgressStatus");
            }
        }

        /// <summary>
        /// Copies the message and the progress map on every update. A null IsBusy leaves the busy
        /// state untouched; true or false is passed on to the aggregator with this view model as
        /// the source.
        /// </summary>
        private void BusyIndicatorStateChanged(object sender, ProgressUpdateEventArgs args)
        {
            Message = args.Message;
            ProgressStatus = args.ProgressStatus;
            if (args.IsBusy != null)
                BusyAgregator.IsBusyChanged(this, (bool) args.IsBusy);
        }

        #endregion

        #region Commands

        private ImportCommand _importCommand;

        public ImportCommand ImportCommand
        {
            get
            {
                // The command receives the window and this view model; its ProgressUpdated events
                // feed the busy indicator through BusyIndicatorStateChanged.
                ImportCommand result = _importCommand ??
                                       (_importCommand = new ImportCommand(_owner, this));
                result.ProgressUpdated += BusyIndicatorStateChanged;
                return result;
            }
        }

        private ExportCommand _exportCommand;

        public ExportCommand ExportCommand
        {
            get { return _exportCommand ?? (_exportCommand = new ExportCommand(_owner, this)); }
        }

        private ExportPc2Command _exportPc2Command;

        public ExportPc2Command ExportPc2Command
        {
            get { return _exportPc2Command ?? (_exportPc2Command = new ExportPc2Command(_owner, this)); }
        }

        private ExportAddressStructureCommand _exportAddressStructureCommand;

        public ExportAddressStructureCommand ExportAddressStructureCommand
        {
            get
            {
                return _exportAddressStructureCommand ??
                       (_exportAddressStructureCommand = new ExportAddressStructureCommand(_owner, this));
            }
        }

        private HelpCommand _helpCommand;

        public HelpCommand HelpCommand
        {
            get { return _helpCommand ?? (_helpCommand = new HelpCommand(_owner)); }
        }

        private AesKeysImportCommand _aesKeysImportCommand;

        public AesKeysImportCommand AesKeysImportCommand
        {
            get { return _aesKeysImportCommand ?? (_aesKeysImportCommand = new AesKeysImportCommand(_owner, this)); }
        }

        private PinEditionCommand _pinEditionCommand;

        public PinEditionCommand PinEditionCommand
        {
            get { return _pinEditionCommand ?? (_pinEditionCommand = new PinEditionCommand(_owner, this)); }
        }

        private AboutCommand _aboutCommand;

        public AboutCommand AboutCommand
        {
            get { return _aboutCommand ?? (_aboutCommand = new AboutCommand(_owner)); }
        }

        private GetInkasentMobileCommand _getInkasentMobileCommand;

        public GetInkasentMobileCommand GetInkasentMobileCommand
        {
            // Built with a null argument instead of the owner window, unlike most commands here.
            get { return _getInkasentMobileCommand ?? (_getInkasentMobileCommand = new GetInkasentMobileCommand(null)); }
        }

        private GetInkasoidCommand _getInkasoidCommand;

        public GetInkasoidCommand GetInkasoidCommand
        {
            get { return _getInkasoidCommand ?? (_getInkasoidCommand = new GetInkasoidCommand(null)); }
        }

        private ShowLogFileCommand _showLogFileCommand;

        public ShowLogFileCommand ShowLogFileCommand
        {
            get { return _showLogFileCommand ?? (_showLogFileCommand = new ShowLogFileCommand(_owner)); }
        }

        private ShowChangeHistoryCommand _showChangeHistoryCommand;

        public ShowChangeHistoryCommand ShowChangeHistoryCommand
        {
            get { return _showChangeHistoryCommand ?? (_showChangeHistoryCommand = new ShowChangeHistoryCommand(_owner)); }
        }

        private CsvImportTemplateCommand _csvImportTemplate;

        public CsvImportTemplateCommand CsvImportTemplate
        {
            get { return _csvImportTemplate ?? (_csvImportTemplate = new CsvImportTemplateCommand(_owner)); }
        }

        private PdfImportTemplateCommand _importTemplateDocumentationLoad;

        public PdfImportTemplateCommand ImportTemplateDocumentationLoad
        {
            get
            {
                return _importTemplateDocumentationLoad ??
                       (_importTemplateDocumentationLoad = new PdfImportTemplateCommand(_owner));
            }
        }

        private OpenFileCommand _openFileCommand;

        public OpenFileCommand OpenFileCommand
        {
            get
            {
                // Progress from opening a file drives Message, ProgressStatus and the busy
                // aggregator.
                OpenFileCommand result = _openFileCommand ?? (_openFileCommand = new OpenFileCommand(_owner, this));
                result.ProgressUpdated += BusyIndicatorStateChanged;
                return result;
            }
        }

        private NewFileCommand _newFileCommand;

        public NewFileCommand NewFileCommand
        {
            get
            {
                NewFileCommand result = _newFileCommand ?? (_newFileCommand = new NewFileCommand(_owner, this));
                result.ProgressUpdated += BusyIndicatorStateChanged;
                return result;
            }
        }

        private SaveFileAsCommand _saveFileAsCommand;

        public SaveFileAsCommand SaveFileAsCommand
        {
            get
            {
                SaveFileAsCommand result = _saveFileAsCommand ??
                                           (_saveFileAsCommand = new SaveFileAsCommand(_owner, this));
                result.ProgressUpdated += BusyIndicatorStateChanged;
                return result;
            }
        }

        private SaveFileCommand _saveFileCommand;

        public SaveFileCommand SaveFileCommand
        {
            get
            {
                SaveFileCommand result = _saveFileCommand ?? (_saveFileCommand = new SaveFileCommand(_owner, this));
                result.ProgressUpdated += BusyIndicatorStateChanged;
                return result;
            }
        }

        private ExitCommand _exitCommand;

        public ExitCommand ExitCommand
        {
            get { return _exitCommand ?? (_exitCommand = new ExitCommand(_owner)); }
        }

        private LanguageSettingsCommand _languageSettingsCommand;

        public LanguageSettingsCommand LanguageSettingsCommand
        {
            get
            {
                return _languageSettingsCommand ??
                       (_languageSettingsCommand = new LanguageSettingsCommand(_owner, this));
            }
        }

        private TerminalSettingsCommand _terminalSettingsCommand;

        /// <summary>
        /// On first creation, OnTerminalRecreate is wired to CreateTerminal, so applying new
        /// terminal settings rebuilds the terminal and resets the terminal-bound commands.
        /// </summary>
        public TerminalSettingsCommand TerminalSettingsCommand
        {
            get
            {
                if (_terminalSettingsCommand == null)
                {
                    _terminalSettingsCommand = new TerminalSettingsCommand(_owner);
                    _terminalSettingsCommand.OnTerminalRecreate += CreateTerminal;
                }

                return _terminalSettingsCommand;
            }
        }

        private AlarmsSettingsCommand _alarmsSettingsCommand;

        public AlarmsSettingsCommand AlarmsSettingsCommand
        {
            get
            {
                return _alarmsSettingsCommand ??
                       (_alarmsSettingsCommand = new AlarmsSettingsCommand(_owner, this));
            }
        }

        private AlarmsSelectedCommand _alarmsSelectedCommand;
        public AlarmsSelectedCommand AlarmsSelectedCommand
        {
            get
            {
                    return _alarmsSelectedCommand ??
                           (_alarmsSelectedCommand =
                            new AlarmsSelectedCommand(_owner, this));
            }
        }

        private AlarmsGenerateCommand _alarmsGenerateCommand;
        public AlarmsGenerateCommand AlarmsGenerateCommand
        {
            get
            {
                return _alarmsGenerateCommand ??
                       (_alarmsGenerateCommand =
                        new AlarmsGenerateCommand(_owner, this));
            }
        }

        private TerminalManagementCommand _terminalManagementCommand;
        /// <summary>
        /// Receives the _terminal that is current when it is first read, or when it is first read
        /// after RebindCommands; if terminal creation failed the first time, that value is null.
        /// </summary>
        public TerminalManagementCommand TerminalManagementCommand
        {
            get
            {
                return _terminalManagementCommand ??
                       (_terminalManagementCommand =
                        new TerminalManagementCommand(_terminal, this));
            }
            // Disposes the previous command before replacing it; only RebindCommands calls this
            // setter, always with null.
            private set
            {
                if (_terminalManagementCommand != null)
                    _terminalManagementCommand.Dispose();

                _terminalManagementCommand = value;
                RaisePropertyChanged("TerminalManagementCommand");
            }
        }

        private SearchCommand _searchCommand;
        public SearchCommand SearchCommand
        {
            get
            {
                if (_searchCommand != null)
                {
                    return _searchCommand;
                }

                // Rebuilt after RebindCommands has disposed and cleared the previous instance.
                _searchCommand = new SearchCommand(_owner, this);

                return _searchCommand;
            }
            private set
            {
                if (_searchCommand != null)
                {
                    _searchCommand.Dispose();
                }

                _searchCommand = value;

                RaisePropertyChanged("SearchCommand");
            }
        }

        private ICommand _readAllCommand;

        public ICommand ReadAllCommand
        {
            get
            {
                if (_readAllCommand != null)
                {
                    return _readAllCommand;
                }

                // ToList materialises every water meter read view, each item is disposed, and
                // RefreshDatabase then saves the model and rebuilds it over the same files,
                // followed by a forced collection.
                _readAllCommand = new RelayCommand(() =>
                                                       {
                                                           List<ViewWaterMeterRead> list =
                                                               CurrentModelsSet.GetViewWaterMeterReads().ToList();
                                                           
                                                           list.ToString();

                                                           list.ForEach(e => e.Dispose());
                                                           list.Clear();
                                                           
                                                           RefreshDatabase();
                                                           GC.Collect();
                                                           GC.GetTotalMemory(true);
                                                       });

                return _readAllCommand;
            }
        }

        private RelayCommand<ShowReadsRequest> _showReadsCommand;
        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            get
            {
                // Both delegates share one routing: the request's read kind and, for measurements,
                // its measured value choose the panel command.
                return _showReadsCommand ??
                       (_showReadsCommand =
                        new RelayCommand<ShowReadsRequest>(
                            OnShowReadsCommandExecute,
                            CanRaiseShowReadsCommand));
            }
        }

        /// <summary>
        /// Ignores a request without a measurement point. It sets SelectedPanel first and then runs
        /// the panel command, which must have been assigned from outside. Example: ReadKind.Measure
        /// with MeasuredValue.WaterColdM sets PanelType.WaterMeter and runs
        /// ShowWaterMeterReadsCommand; WaterHotN takes the same path. Any other measured value or
        /// read kind throws InvalidDataException.
        /// </summary>
        private void OnShowReadsCommandExecute(ShowReadsRequest request)
        {
            if (request == null || request.MeasurementPoint == null)
                return;

            switch (request.ReadKind)
            {
                case ReadKind.Alarm:
                    SelectedPanel = PanelType.Alarm;
                    ShowAlarmReadsCommand.Execute(request);
                    break;

                case ReadKind.Diagnostic:
                    SelectedPanel = PanelType.Diagnostic;
                    ShowDiagnosticReadsCommand.Execute(request);
                    break;

                case ReadKind.Measure:
                    switch (request.MeasurementPoint.MeasuredValue)
                    {
                        case MeasuredValue.WaterHotN:
                        case MeasuredValue.WaterColdM:
                            SelectedPanel = PanelType.WaterMeter;
                            ShowWaterMeterReadsCommand.Execute(request);
                            break;

                        case MeasuredValue.GasM3:
                            SelectedPanel = PanelType.GasMeter;
                            ShowGasMeterReadsCommand.Execute(request);
                            break;

                        case MeasuredValue.HeatGCal:
                            SelectedPanel = PanelType.HeatMeter;
                            ShowHeatMeterReadsCommand.Execute(request);
                            break;

                        case MeasuredValue.HeatDivisor:
                            SelectedPanel = PanelType.HeatDivisor;
                            ShowHeatDivisorReadsCommand.Execute(request);
                            break;

                        default:
                            throw new InvalidDataException("Bad request");
                    }
                    break;

                default:
                    throw new InvalidDataException("Bad request");
            }
        }

        /// <summary>
        /// Mirrors the routing in OnShowReadsCommandExecute, but returns false when the target
        /// command is unassigned or its CanExecute is false. Example: a GasM3 measurement request
        /// with ShowGasMeterReadsCommand still null returns false. An unknown measured value is
        /// logged and thrown, while an unknown read kind falls through to false.
        /// </summary>
        private bool CanRaiseShowReadsCommand(ShowReadsRequest request)
        {
            if (request == null || request.MeasurementPoint == null)
                return false;

            switch (request.ReadKind)
            {
                case ReadKind.Alarm:
                    return (ShowAlarmReadsCommand != null
                            && ShowAlarmReadsCommand.CanExecute(request));

                case ReadKind.Diagnostic:
                    return (ShowDiagnosticReadsCommand != null
                            && ShowDiagnosticReadsCommand.CanExecute(request));

                case ReadKind.Measure:
                    switch (request.MeasurementPoint.MeasuredValue)
                    {
                        case MeasuredValue.WaterHotN:
                        case MeasuredValue.WaterColdM:
                            return (ShowWaterMeterReadsCommand != null
                                    && ShowWaterMeterReadsCommand.CanExecute(request));

                        case MeasuredValue.GasM3:
                            return (ShowGasMeterReadsCommand != null
                                    && ShowGasMeterReadsCommand.CanExecute(request));

                        case MeasuredValue.HeatGCal:
                            return (ShowHeatMeterReadsCommand != null
                                    && ShowHeatMeterReadsCommand.CanExecute(request));

                        case MeasuredValue.HeatDivisor:
                            return (ShowHeatDivisorReadsCommand != null
                                    && ShowHeatDivisorReadsCommand.CanExecute(request));

                        default:
                            // Logged with the type and method name before it is thrown, so the
                            // failure is recorded even if the caller swallows it.
                            var invalidDataException = new InvalidDataException("Bad request");
                            Log.Current.Write(
                                $"{GetType().Name}; {MethodBase.GetCurrentMethod().Name}",
                                invalidDataException
                                );
                            throw invalidDataException;
                    }

            }

            // Reached only for ReadKind values outside Alarm, Diagnostic and Measure.
            return false;
        }

        /// <summary>
        /// Assigned from outside; these stay null until then, and the routing above checks for that
        /// only in CanRaiseShowReadsCommand. The monthly report command is not part of the routing.
        /// </summary>
        public RelayCommand<ShowReadsRequest> ShowWaterMeterReadsCommand { get; set; }
        public RelayCommand<ShowReadsRequest> ShowWaterMeterMonthlyReportCommand { get; set; }
        public RelayCommand<ShowReadsRequest> ShowGasMeterReadsCommand { get; set; }
        public RelayCommand<ShowReadsRequest> ShowHeatMeterReadsCommand { get; set; }
        public RelayCommand<ShowReadsRequest> ShowHeatDivisorReadsCommand { get; set; }
        public RelayCommand<ShowReadsRequest> ShowAlarmReadsCommand { get; set; }
        public RelayCommand<ShowReadsRequest> ShowDiagnosticReadsCommand { get; set; }
        #endregion

        #region Active sync

        /// <summary>
        /// Проверяет установлен ли активе синхронизация
        /// </summary>
        /// <returns></returns>
        private bool IsActiveSyncInstalled()
        {
            // Returns true only when this key exists under HKEY_LOCAL_MACHINE and contains a value
            // named MajorVersion; a missing key gives false. The key is opened read-only and
            // released by the using block.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows CE Services"))
            {
                if (key != null)
                {
                    string[] valueNames = key.GetValueNames();
                    if (valueNames.Contains("MajorVersion"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region ActiveViewModel

        /// <summary>
        /// Reading CurrentModelsSet here can create an empty model if none exists yet; the fileName
        /// parameter is not used.
        /// </summary>
        public void UpdateWindowTitle(string fileName, bool? hasChanges)
        {
            if (OnUpdateWindowTitle != null)
                OnUpdateWindowTitle(CurrentModelsSet.OriginalFileName, hasChanges);
        }

        /// <summary>
        /// Raised on the calling thread; unlike MigrationCompleted, this method does not marshal.
        /// </summary>
        public void ShowBottomBarMessage(string message, Uri icon)
        {
            if (OnBottomBarMessageShow != null)
                OnBottomBarMessageShow(message, icon);
        }

        /// <summary>
        /// A null search result keeps the previous MeasurementPointToSelect, but the tab change is
        /// still requested.
        /// </summary>
        public void OnMeasurementPointSearchCompleted(IMeasurementPoint measurementPonit, Window searchWindow)
        {
            if (measurementPonit != null)
                MeasurementPointToSelect = measurementPonit;

            if (OnChangeActiveTab != null)
                OnChangeActiveTab(PanelType.AdvanceHeatDivisor);
        }

        /// <summary>
        /// Runs its steps on the caller's thread, so it must be called from the UI thread if the
        /// handlers touch the window.
        /// </summary>
        public void OnTerminalLoadDataCompleted()
        {
            UpdateWindowTitle("", true);
            ShowBottomBarMessage(LanguageManager.String("DataImportCompleted"), null);
        }

        #endregion

        /// <summary>
        /// Dispatcher.Invoke is synchronous: on the UI thread it runs the action directly, and from
        /// another thread it blocks until the dispatcher has run it.
        /// </summary>
        private void Invoke(Action action)
        {
            _owner.Dispatcher.Invoke(action);
        }
    }
}
