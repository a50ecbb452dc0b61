/*
 * Acts as the view model behind the main window. It hands out lazily built commands for files,
 * export, settings and help, holds the loaded data model (`Model`), and builds the terminal object
 * from the saved settings. Commands that report progress feed `BusyIndicatorStateChanged`, which
 * drives `Message`, `ProgressStatus` and the shared `BusyAgregator`. Licence changes from the
 * server service re-raise the access flags and map layout widths, so the UI can redraw. Replacing
 * the model or the terminal goes through the `CurrentModelsSet` setter or `CreateTerminal`, which
 * keep event subscriptions and dependent commands in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Autofac;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Assets.Settings;
using Torroza.Controls;
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Models;
using Torroza.Models.Models.SonarServer;
using Torroza.Models.Routes;
using Torroza.Terminals;
using Torroza.ViewModels.Commands;
using GalaSoft.MvvmLight.Command;
using AT.Models.Devices;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;
using Types = Torroza.Assets.Settings.Types;
using TerminalType = Torroza.Terminals.Types;

namespace Torroza.ViewModels
{
    public class MainWindowViewModel: ViewModelBase, Torroza.Controls.IBusyAgregatorTaskMessage
    {
        #region Fields

        /// <summary>
        /// Window that owns the dialogs and whose `Dispatcher` marshals work to the UI thread.
        /// `Dispose` sets it to null.
        /// </summary>
        private Window _owner;
        /// <summary>
        /// Current terminal, built by `CreateTerminal`. `TerminalManagementCommand` is bound to
        /// whatever instance this holds when that command is created.
        /// </summary>
        private TerminalBase _terminal;
        /// <summary>
        /// Backing field for `CurrentModelsSet`. `RefreshDatabase` works on it directly so it can
        /// dispose the old model before a new one is assigned.
        /// </summary>
        private Model _currentModelsSet;
        private PanelType? _selectedPanel;
        private BusyAgregator _busyAgregator;

        private ImportCommand _importCommand;
        private ExportCommand _exportCommand;
        private ExportPc2Command _exportPc2Command;
        private ExportAddressStructureCommand _exportAddressStructureCommand;
        /// <summary>
        /// Each `ExportReadsCommand` field below gets a fixed `PanelType` when it is created, so
        /// one command type serves every reads panel.
        /// </summary>
        private ExportReadsCommand _exportWatermeterReadsCommand;
        private ExportReadsCommand _exportWatermeterReportCommand;
        private ExportReadsCommand _exportGasmeterReadsCommand;
        private ExportReadsCommand _exportHeatmeterReadsCommand;
        private ExportReadsCommand _exportHeatdivisorReadsCommand;
        private ExportReadsCommand _exportDiagnosticReadsCommand;
        private ExportReadsCommand _exportDiagnosticAlarmsCommand;
        private HelpCommand _helpCommand;
        private AesKeysImportCommand _aesKeysImportCommand;
        private PinEditionCommand _pinEditionCommand;
        private AboutCommand _aboutCommand;
        private GetInkasentMobileCommand _getInkasentMobileCommand;
        private ShowLogFileCommand _showLogFileCommand;
        private ShowChangeHistoryCommand _showChangeHistoryCommand;
        private CsvImportTemplateCommand _csvImportTemplate;
        private PdfImportTemplateCommand _importTemplateDocumentationLoad;
        private OpenFileCommand _openFileCommand;
        private NewFileCommand _newFileCommand;
        private SaveFileAsCommand _saveFileAsCommand;
        private SaveFileCommand _saveFileCommand;
        private ExitCommand _exitCommand;
        private LanguageSettingsCommand _languageSettingsCommand;
        private TerminalSettingsCommand _terminalSettingsCommand;
        private DataFormatSettingsCommand _dataFormatSettingsCommand;
        private AlarmsSettingsCommand _alarmsSettingsCommand;
        private AlarmsSelectedCommand _alarmsSelectedCommand;
        private AlarmsGenerateCommand _alarmsGenerateCommand;
        private InkasentMobile2LicenceSettingsCommand _inkasentMobile2LicenceSettingsCommand;
        private SonarServerLoginCommand _sonarServerLoginCommand;
        private ICommand _readAllCommand;
        private RelayCommand<ShowReadsRequest> _showReadsCommand;

        public bool IsApplicationClosing;

        #endregion

        #region Delegates

        /// <summary>
        /// Raised with the model's original file name and a changes flag. A null flag is allowed.
        /// </summary>
        public delegate void WindowTitleEventArgs(string fileName, bool? hasChanges);
        public event WindowTitleEventArgs OnUpdateWindowTitle;

        /// <summary>
        /// The `reloadPanels` flag is passed through from `MigrationCompleted`.
        /// </summary>
        public delegate void Args(bool reloadPanels = true);
        public event Args OnMigrationCompleted;

        public delegate void ShowBottomBarMessageArgs(string message, Uri icon);
        public event ShowBottomBarMessageArgs OnBottomBarMessageShow;

        public delegate void ChangeActiveTabEventArgs(PanelType panelToActivate);
        public event ChangeActiveTabEventArgs OnChangeActiveTab;

        #endregion


        #region Properties
        

        #region Commands
        

        #region Workspace

    /// <summary>
    /// Each read opens a new Autofac lifetime scope and asks the server service again, so the value
    /// follows licence changes and is never cached here.
    /// </summary>
    public bool RemoteTerminalAccessGranted
    {
        get
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                return scope.Resolve<ISonarServerService>().RemoteTerminalAccessGranted;
            }
        }
    }

    public bool MapAccessGranted
    {
        get
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                return scope.Resolve<ISonarServerService>().MapAccessGranted;
            }
        }
    }

    public string UserEmail
    {
        get
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                return scope.Resolve<ISonarServerService>().Email;
            }
        }
    }
    
    /// <summary>
    /// Created on first access, and the same instance is then reused for every busy report.
    /// </summary>
    public BusyAgregator BusyAgregator => _busyAgregator ?? (_busyAgregator = new BusyAgregator());

    public ImportCommand ImportCommand
    {
        get
        {
            // The command is created once. The `ProgressUpdated` subscription on the next line
            // runs on every read of this property.
            var command = _importCommand ?? (_importCommand = new ImportCommand(_owner, this));
            command.ProgressUpdated += BusyIndicatorStateChanged;

            return command;
        }
    }

    public ExportCommand ExportCommand => _exportCommand ?? (_exportCommand = new ExportCommand(_owner, this));

    public ExportPc2Command ExportPc2Command =>
        _exportPc2Command ?? (_exportPc2Command = new ExportPc2Command(_owner, this));

    public ExportAddressStructureCommand ExportAddressStructureCommand => _exportAddressStructureCommand
            ?? (_exportAddressStructureCommand = new ExportAddressStructureCommand(_owner, this));

        public ExportReadsCommand ExportWatermeterReadsCommand => _exportWatermeterReadsCommand
            ?? (_exportWatermeterReadsCommand = new ExportReadsCommand(_owner, this, PanelType.WatermeterPanel));

        public ExportReadsCommand ExportWatermeterReportCommand => _exportWatermeterReportCommand
            ?? (_exportWatermeterReportCommand =
                new ExportReadsCommand(_owner, this, PanelType.WatermeterMonthlyReport));

        public ExportReadsCommand ExportGasmeterReadsCommand => _exportGasmeterReadsCommand
            ?? (_exportGasmeterReadsCommand = new ExportReadsCommand(_owner, this, PanelType.GasmeterPanel));

        public ExportReadsCommand ExportHeatmeterReadsCommand => _exportHeatmeterReadsCommand
            ?? (_exportHeatmeterReadsCommand = new ExportReadsCommand(_owner, this, PanelType.HeatmeterPanel));

        public ExportReadsCommand ExportHeatdivisorReadsCommand => _exportHeatdivisorReadsCommand
            ?? (_exportHeatdivisorReadsCommand = new ExportReadsCommand(_owner, this, PanelType.HeatdivisorsPanel));

        public ExportReadsCommand ExportDiagnosticReadsCommand => _exportDiagnosticReadsCommand
            ?? (_exportDiagnosticReadsCommand = new ExportReadsCommand(_owner, this, PanelType.DiagnosticsPanel));

        public ExportReadsCommand ExportDiagnosticAlarmsCommand => _exportDiagnosticAlarmsCommand
            ?? (_exportDiagnosticAlarmsCommand = new ExportReadsCommand(_owner, this, PanelType.AlarmsPanel));

        public HelpCommand HelpCommand => _helpCommand ?? (_helpCommand = new HelpCommand(_owner));

        public AesKeysImportCommand AesKeysImportCommand => _aesKeysImportCommand ?? (_aesKeysImportCommand = new AesKeysImportCommand(_owner, this));

        public PinEditionCommand PinEditionCommand => _pinEditionCommand ?? (_pinEditionCommand = new PinEditionCommand(_owner, this));

        public AboutCommand AboutCommand => _aboutCommand ?? (_aboutCommand = new AboutCommand(_owner));

        public GetInkasentMobileCommand GetInkasentMobileCommand => _getInkasentMobileCommand ?? (_getInkasentMobileCommand = new GetInkasentMobileCommand());

        public ShowLogFileCommand ShowLogFileCommand => _showLogFileCommand ?? (_showLogFileCommand = new ShowLogFileCommand());

        public ShowChangeHistoryCommand ShowChangeHistoryCommand => _showChangeHistoryCommand ?? (_showChangeHistoryCommand = new ShowChangeHistoryCommand(_owner));

        public CsvImportTemplateCommand CsvImportTemplate => _csvImportTemplate ?? (_csvImportTemplate = new CsvImportTemplateCommand());

        public PdfImportTemplateCommand ImportTemplateDocumentationLoad => _importTemplateDocumentationLoad
            ?? (_importTemplateDocumentationLoad = new PdfImportTemplateCommand());

        public OpenFileCommand OpenFileCommand
        {
            get
            {
                // The file commands below all route their progress reports through
                // `BusyIndicatorStateChanged`, the same way `ImportCommand` does.
                var command = _openFileCommand ?? (_openFileCommand = new OpenFileCommand(_owner, this));
                command.ProgressUpdated += BusyIndicatorStateChanged;

                return command;
            }
        }

        public NewFileCommand NewFileCommand
        {
            get
            {
                var command = _newFileCommand ?? (_newFileCommand = new NewFileCommand(_owner, this));
                command.ProgressUpdated += BusyIndicatorStateChanged;

                return command;
            }
        }


        public SaveFileAsCommand SaveFileAsCommand
        {
            get
            {
                var command = _saveFileAsCommand ?? (_saveFileAsCommand = new SaveFileAsCommand(_owner, this));
                command.ProgressUpdated += BusyIndicatorStateChanged;

                return command;
            }
        }

        public SaveFileCommand SaveFileCommand
        {
            get
            {
                var command = _saveFileCommand ?? (_saveFileCommand = new SaveFileCommand(_owner, this));
                command.ProgressUpdated += BusyIndicatorStateChanged;

                return command;
            }
        }

        public ExitCommand ExitCommand => _exitCommand ?? (_exitCommand = new ExitCommand(_owner));

        public LanguageSettingsCommand LanguageSettingsCommand => _languageSettingsCommand ?? (_languageSettingsCommand = new LanguageSettingsCommand(_owner, this));

        public TerminalSettingsCommand TerminalSettingsCommand
        {
            get
            {
                // `OnTerminalRecreate` is wired only when the command is first built, so changing
                // terminal settings leads to `CreateTerminal` and a new terminal.
                if (_terminalSettingsCommand == null)
                {
                    _terminalSettingsCommand = new TerminalSettingsCommand(_owner);
                    _terminalSettingsCommand.OnTerminalRecreate += CreateTerminal;
                }

                return _terminalSettingsCommand;
            }
        }

        public DataFormatSettingsCommand DataFormatSettingsCommand => _dataFormatSettingsCommand ?? (_dataFormatSettingsCommand = new DataFormatSettingsCommand(_owner, this));

        public AlarmsSettingsCommand AlarmsSettingsCommand => _alarmsSettingsCommand ?? (_alarmsSettingsCommand = new AlarmsSettingsCommand(_owner, this));

        public AlarmsSelectedCommand AlarmsSelectedCommand => _alarmsSelectedCommand ?? (_alarmsSelectedCommand = new AlarmsSelectedCommand(_owner, this));

        public AlarmsGenerateCommand AlarmsGenerateCommand => _alarmsGenerateCommand ?? (_alarmsGenerateCommand = new AlarmsGenerateCommand(_owner, this));

        public ICommand ReadAllCommand
        {
            get
            {
                if (_readAllCommand != null)
                {
                    return _readAllCommand;
                }

                // Disposes every water-meter read view taken from the current model, then rebuilds
                // the model with `RefreshDatabase`. It then forces a full garbage collection so
                // the released read data can be reclaimed straight away.
                _readAllCommand = new RelayCommand(() =>
                {
                    var tempOwnedReads = CurrentModelsSet.GetViewWaterMeterReads().ToList();
                    tempOwnedReads.ForEach(e => e.Dispose());
                    tempOwnedReads.Clear();

                    RefreshDatabase();
                    GC.Collect();
                    GC.GetTotalMemory(true);
                });

                return _readAllCommand;
            }
        }

        public RelayCommand<ShowReadsRequest> ShowReadsCommand
        {
            // `CanRaiseShowReadsCommand` decides availability by asking the specific show command
            // that this request would be routed to.
            get { return _showReadsCommand ?? (_showReadsCommand =
                    new RelayCommand<ShowReadsRequest>(OnShowReadsCommandExecute, CanRaiseShowReadsCommand)); }
        }

        public InkasentMobile2LicenceSettingsCommand InkasentMobile2LicenceSettingsCommand =>
            _inkasentMobile2LicenceSettingsCommand ??
            (_inkasentMobile2LicenceSettingsCommand = new InkasentMobile2LicenceSettingsCommand(_owner));

        public SonarServerLoginCommand SonarServerLoginCommand => _sonarServerLoginCommand ??
                                                                 (_sonarServerLoginCommand = new SonarServerLoginCommand(_owner));





        #endregion
        #endregion

        /// <summary>
        /// Set when `CreateTerminal` fails before the window has loaded, so the settings dialog can
        /// be shown once loading finishes.
        /// </summary>
        public bool OpenTerminalSettingsOnLoad { get; private set; }

        private bool _mainWindowLoaded;
        /// <summary>
        /// `CreateTerminal` reads this flag to choose between opening terminal settings now or
        /// setting `OpenTerminalSettingsOnLoad`.
        /// </summary>
        public bool MainWindowLoaded 
        {
            get
            {
                return _mainWindowLoaded;
            }
            set
            {
                _mainWindowLoaded = value;
                RaisePropertyChanged();
            }
        }

        private IReadPanel _currentReadsPanel;
        public IReadPanel CurrentReadsPanel
        {
            get { return _currentReadsPanel;}
            set
            {
                _currentReadsPanel = value;
                RaisePropertyChanged();
            }
        }


        private List<IReadPanel> _readPanels;
        public List<IReadPanel> ReadPanels
        {
            get { return _readPanels; }
            set
            {
                _readPanels = value;
                RaisePropertyChanged();
            }
        }

        public Model CurrentModelsSet
        {
            // Before any file is loaded, the getter creates an empty model in the system temp
            // path. It subscribes to that model's `CollectionChanged` so edits mark the title as
            // changed.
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
                // The old model is unsubscribed first, so that its later changes no longer update
                // the title.
                if (_currentModelsSet != null)
                {
                    _currentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;
                }

                _currentModelsSet = value;

                if (_currentModelsSet != null)
                {
                    _currentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
                }

                RaisePropertyChanged();
                // Schedules the delayed garbage collection that follows every replacement of the
                // model.
                OnCurrentModelsSetChange();
            }
        }

        public PanelType? SelectedPanel
        {
            get { return _selectedPanel; }
            set
            {
                _selectedPanel = value;
                RaisePropertyChanged();
            }
        }

        private IMeasurementPoint _measurementPointToSelect;
        public IMeasurementPoint MeasurementPointToSelect
        {
            get { return _measurementPointToSelect; }
            set
            {
                _measurementPointToSelect = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Stored directly in the settings rather than in a field, so the expanded state persists
        /// between runs.
        /// </summary>
        public bool IsRouteManagerExpanded
        {
            get { return (bool)SettingsManager.Current.GetSetting(Types.IsRouteManagerExpanded); }
            set { SettingsManager.Current.SetSetting(Types.IsRouteManagerExpanded, value); }
        }

        public GridLength AddressStructureWidth
        {
            get
            {
                // With no map access, the address structure takes all the space (star sizing).
                // With access, it uses the saved pixel width, for example 300 from the settings
                // giving `GridLength(300)`.
                if (!MapAccessGranted)
                {
                    return new GridLength(1, GridUnitType.Star);
                }

                return new GridLength((double)SettingsManager.Current.GetSetting(Types.AddressStructureWidth));
            }
            set
            {
                // The width is saved only while the map is shown. This keeps the full-width layout
                // used without map access from overwriting the stored width.
                if (MapAccessGranted)
                {
                    SettingsManager.Current.SetSetting(Types.AddressStructureWidth, value.Value);
                }
            }
        }

        public GridLength MapSplitterWith
        {
            get
            {
                // Without map access the splitter collapses to width 0. With access it is 5 pixels
                // wide.
                if (!MapAccessGranted)
                {
                    return new GridLength(0);
                }

                return new GridLength(5);
            }
        }

        public GridLength MapPanelWith
        {
            get
            {
                // Without map access the map column collapses to 0. With access it takes the
                // remaining star space.
                if (!MapAccessGranted)
                {
                    return new GridLength(0);
                }

                return new GridLength(1, GridUnitType.Star);
            }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Per-key progress values copied from each `ProgressUpdateEventArgs` in
        /// `BusyIndicatorStateChanged`.
        /// </summary>
        private Dictionary<Enum, decimal> _progressStatus;
        public Dictionary<Enum, decimal> ProgressStatus
        {
            get { return _progressStatus; }
            set
            {
                _progressStatus = value;
                RaisePropertyChanged();
            }
        }


        private TerminalManagementCommand _terminalManagementCommand;
        public TerminalManagementCommand TerminalManagementCommand
        {
            // Built lazily against the current `_terminal`. `RebindCommands` sets this to null, so
            // the next read creates a command for the new terminal.
            get { return _terminalManagementCommand ?? (_terminalManagementCommand = new TerminalManagementCommand(_terminal, this)); }
            private set
            {
                // The replaced command is disposed before the new value is stored. Raising the
                // change makes bindings re-read the getter, which builds a fresh command.
                _terminalManagementCommand?.Dispose();
                _terminalManagementCommand = value;
                RaisePropertyChanged();
            }
        }

        private SearchCommand _searchCommand;
        public SearchCommand SearchCommand
        {
            get
            {
                // Same lazy build and dispose-on-replace pattern as `TerminalManagementCommand`.
                // `RebindCommands` resets it too.
                return _searchCommand ?? (_searchCommand = new SearchCommand(_owner, this));
            }
            private set
            {
                _searchCommand?.Dispose();
                _searchCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// These show commands are assigned from outside and may be null.
        /// `OnShowReadsCommandExecute` forwards requests to them, and `CanRaiseShowReadsCommand`
        /// treats a null one as unavailable.
        /// </summary>
        public RelayCommand<ShowReadsRequest> ShowWaterMeterReadsCommand { get; set; }

        public RelayCommand<ShowReadsRequest> ShowWaterMeterMonthlyReportCommand { get; set; }

        public RelayCommand<ShowReadsRequest> ShowGasMeterReadsCommand { get; set; }

        public RelayCommand<ShowReadsRequest> ShowHeatMeterReadsCommand { get; set; }

        public RelayCommand<ShowReadsRequest> ShowHeatDivisorReadsCommand { get; set; }

        public RelayCommand<ShowReadsRequest> ShowAlarmReadsCommand { get; set; }

        public RelayCommand<ShowReadsRequest> ShowDiagnosticReadsCommand { get; set; }
        #endregion

        #region Constructors

        public MainWindowViewModel(Window ownerWindow)
        {
            _owner = ownerWindow;
            // The terminal is built before the server service starts, so a failure only sets
            // `OpenTerminalSettingsOnLoad`, because the window is not loaded yet.
            CreateTerminal();
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var sonarServerService = scope.Resolve<ISonarServerService>();
                // A licence change can switch map and remote access. This handler re-raises every
                // property derived from them and refreshes the title with the e-mail-independent
                // overload.
                sonarServerService.LicenseChanged += (s, e) =>
                {
                    RaisePropertyChanged(nameof(RemoteTerminalAccessGranted));
                    RaisePropertyChanged(nameof(MapAccessGranted));
                    RaisePropertyChanged(nameof(AddressStructureWidth));
                    RaisePropertyChanged(nameof(MapPanelWith));
                    RaisePropertyChanged(nameof(MapSplitterWith));
                    RaisePropertyChanged(nameof(UserEmail));
                    UpdateWindowTitle();
                };

                //NOTE: we want go even if error will be thrown (i.e. authorization error, server closed)
                try
                {
                    sonarServerService.Initialize();
                }
                catch (Exception)
                {
                }
            }
           
        }

        #endregion

        
        #region Methods

        private void OnCurrentModelsSetChange()
        {
            // A thread-pool task sleeps 5 seconds and then queues a full collection on the UI
            // dispatcher at Background priority. By then the old model's bindings and views have
            // been released, and the collection runs after pending UI work without blocking the
            // caller.
            var delayedCollectionTask = new Task(() =>
            {
                Thread.Sleep(5000);
                _owner.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    GC.Collect();
                    GC.GetTotalMemory(true);
                }));
            });

            delayedCollectionTask.Start();
        }

        private void CurrentModelsSet_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change in the model's collections marks the window title as having unsaved
            // changes.
            UpdateWindowTitle("", true);
        }

        private void BusyIndicatorStateChanged(object sender, ProgressUpdateEventArgs args)
        {
            // The message and progress are always copied. `IsBusy` being null means a
            // progress-only update that leaves the busy state unchanged.
            Message = args.Message;
            ProgressStatus = args.ProgressStatus;

            if (args.IsBusy == null)
            {
                return;
            }

            // The aggregator gets this view model as the source of the busy state, so it can
            // combine it with other sources.
            BusyAgregator.IsBusyChanged(this, args.IsBusy.Value);
        }

        private void CreateTerminal()
        {
            try
            {
                // The previous terminal is disposed before a new one is built, so only one
                // terminal holds the device connection.
                if (_terminal != null)
                {
                    _terminal.Dispose();
                }

                // Both settings are unboxed with direct casts. A missing or wrong-typed value
                // throws here and is handled by the catch below.
                var terminalType = (TerminalType)SettingsManager.Current.GetSetting(Types.Terminal);
                bool selectMode = (bool)SettingsManager.Current.GetSetting(Types.InstallationOnSd);

                switch (terminalType)
                {
                    case TerminalType.WindowsMobile6:
                        // The Windows Mobile terminal is built only when the ActiveSync registry
                        // entry is present. Otherwise the exception sends the user to terminal
                        // settings.
                        if (IsActiveSyncInstalled())
                        {
                            _terminal = new Terminals.WindowsMobile.Terminal(selectMode);
                        }
                        else
                        {
                            throw new ApplicationException("Active sync is not installed");
                        }
                        break;
                    case TerminalType.Android:
                        _terminal = new Terminals.Android.Terminal(selectMode);
                        break;
                    case TerminalType.SonarMobile1:
                        // The callback runs on the terminal's thread. It blocks on
                        // `Dispatcher.Invoke` to show a Yes/No message box on the UI thread, and
                        // returns true only when the user answers Yes.
                        _terminal = new Terminals.SonarMobile1.Terminal(() =>
                        {
                            bool result = false;
                            _owner.Dispatcher.Invoke(() =>
                            {
                                result = MessageBox.Show(_owner, "Aby kontynuować zapis, odłącz i ponownie podłącz kabel USB telefonu. Pamiętaj, aby odblokować ekran telefonu po podłączeniu. " +
                                                            Environment.NewLine + "Czy telefon został ponownie podłączony?", "Zapis do telefonu...",
                                              MessageBoxButton.YesNo) == MessageBoxResult.Yes;
                            });
                            return result;
                        }, selectMode);
                        break;
                    case TerminalType.Remote:
                        _terminal = new Terminals.Remote.Terminal();
                        break;
                    case TerminalType.NoTerminal:
                        _terminal = new EmptyTerminal();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Has to follow the assignment of `_terminal`, so that the recreated
                // `TerminalManagementCommand` wraps the new terminal rather than the disposed one.
                RebindCommands();

                // Availability changes may come from a non-UI thread, so `RaiseCanExecuteChanged`
                // is marshalled to the dispatcher. The command is read lazily, so the current
                // instance is used.
                _terminal.IsAvaibleChanged += (terminal) =>
                {
                    Invoke(TerminalManagementCommand.RaiseCanExecuteChanged);
                };
            }
            catch (Exception)
            {
                // Every failure above ends here. If the window is already loaded, the terminal
                // settings dialog opens at once; otherwise the dialog is deferred until load.
                if (MainWindowLoaded)
                {
                    TerminalSettingsCommand.Execute(null);
                }
                else
                {
                    OpenTerminalSettingsOnLoad = true;
                }
            }
        }

        private void Invoke(Action action)
        {
            // Runs the action synchronously on the owner window's UI thread and blocks the caller
            // until it finishes.
            _owner.Dispatcher.Invoke(action);
        }

        private  void OnShowReadsCommandExecute(ShowReadsRequest request)
        {
            // A null request or a request with no measurement point does nothing.
            if (request != null && request.MeasurementPoint != null)
            {
                // Routes first by `ReadKind`, then by the point's `MeasuredValue`. For example, a
                // Measurements request for `HotWaterVolume` selects `WatermeterPanel` and forwards
                // to `ShowWaterMeterReadsCommand`.
                switch (request.ReadKind)
                {
                    case ReadKind.Alarms:
                        // The panel is selected before the forward in each case, so the target tab
                        // is active when its show command runs.
                        SelectedPanel = PanelType.AlarmsPanel;
                        ShowAlarmReadsCommand.Execute(request);
                        break;
                    case ReadKind.Diagnostics:
                        SelectedPanel = PanelType.DiagnosticsPanel;
                        ShowDiagnosticReadsCommand.Execute(request);
                        break;
                    case ReadKind.Measurements:
                        switch (request.MeasurementPoint.MeasuredValue)
                        {
                            case MeasuredValue.ColdWaterVolume:
                            case MeasuredValue.HotWaterVolume:
                                SelectedPanel = PanelType.WatermeterPanel;
                                ShowWaterMeterReadsCommand.Execute(request);
                                break;
                            case MeasuredValue.GasVolume:
                                SelectedPanel = PanelType.GasmeterPanel;
                                ShowGasMeterReadsCommand.Execute(request);
                                break;
                            case MeasuredValue.HeatEnergyConsumption:
                                SelectedPanel = PanelType.HeatmeterPanel;
                                ShowHeatMeterReadsCommand.Execute(request);
                                break;
                            case MeasuredValue.HeatEnergyCosts:
                                SelectedPanel = PanelType.HeatdivisorsPanel;
                                ShowHeatDivisorReadsCommand.Execute(request);
                                break;
                            default:
                                // A measured value with no reads panel throws
                                // `InvalidDataException`, just like an unknown read kind.
                                throw new InvalidDataException("Bad request");
                        }

                        break;
                    default:
                        throw new InvalidDataException("Bad request");
                }

            }


        }

        private  Boolean CanRaiseShowReadsCommand(ShowReadsRequest request)
        {
            // Mirrors the routing in `OnShowReadsCommandExecute`. A request is available only if
            // its target command exists and reports `CanExecute`.
            if (request != null && request.MeasurementPoint != null)
            {
                switch (request.ReadKind)
                {
                    case ReadKind.Alarms:
                        return ShowAlarmReadsCommand != null && ShowAlarmReadsCommand.CanExecute(request);
                    case ReadKind.Diagnostics:
                        return ShowDiagnosticReadsCommand != null && ShowDiagnosticReadsCommand.CanExecute(request);
                    case ReadKind.Measurements:
                        switch (request.MeasurementPoint.MeasuredValue)
                        {
                            case MeasuredValue.ColdWaterVolume:
                            case MeasuredValue.HotWaterVolume:
                                return ShowWaterMeterReadsCommand != null && ShowWaterMeterReadsCommand.CanExecute(request);
                            case MeasuredValue.GasVolume:
                                return ShowGasMeterReadsCommand != null && ShowGasMeterReadsCommand.CanExecute(request);
                            case MeasuredValue.HeatEnergyConsumption:
                                return ShowHeatMeterReadsCommand != null && ShowHeatMeterReadsCommand.CanExecute(request);
                            case MeasuredValue.HeatEnergyCosts:
                                return ShowHeatDivisorReadsCommand != null && ShowHeatDivisorReadsCommand.CanExecute(request);
                            default:
                                // An unmapped measured value is logged with the class and method
                                // name before the same exception is thrown.
                                Log.Current.Write(GetType().Name + "; " + MethodBase.GetCurrentMethod().Name, new InvalidDataException("Bad request"));
                                throw new InvalidDataException("Bad request");
                        }
                }

            }

            // Reached for a null request, a missing measurement point, or a `ReadKind` outside the
            // three handled kinds.
            return false;
        }


        private bool IsActiveSyncInstalled()
        {
            // See http://support.microsoft.com/kb/327917 for info on IsActiveSyncInstalled info
            using (RegistryKey activeSyncRegistryKey = 
                Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows CE Services"))
            {
                // The key must exist and contain a value named `MajorVersion`. A key that exists
                // without that value still counts as not installed.
                if (activeSyncRegistryKey != null && activeSyncRegistryKey.GetValueNames().Contains("MajorVersion"))
                {
                    return true;
                }
            }
            return false;
        }

        public void RefreshDatabase()
        {
            // The file state is captured first, because the current model is disposed below and
            // the new model must continue with the same temp file, original name and modified
            // flag.
            var currentFileWasModified = _currentModelsSet.HasChanges;
            var tempFileNameLocal = _currentModelsSet.TempFileName;
            var fileNameLocal = _currentModelsSet.OriginalFileName;

            if (_currentModelsSet != null)
            {
                // Unsubscribing before disposal keeps teardown events from marking the title as
                // changed.
                _currentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;
                // Pending edits are written out before disposal, so the new model opened over the
                // same temp file sees them.
                _currentModelsSet.SaveUpdatedData();
                _currentModelsSet.Dispose(true, false);
                // Clearing the field stops the `CurrentModelsSet` setter from unsubscribing the
                // disposed model a second time.
                _currentModelsSet = null;
            }

            var currentModel = new Model(Path.GetTempPath(), tempFileNameLocal, fileNameLocal, currentFileWasModified, true);
            // Assigned through the property so the new model is subscribed, bindings are notified,
            // and the delayed collection is scheduled.
            CurrentModelsSet = currentModel;
        }

        public void ClearSelectedPanel()
        {
            // Writes the field directly and raises no change notification, so bound views keep
            // showing their current panel.
            _selectedPanel = null;
        }

        /// <summary>
        /// Setting both to null disposes the old commands and notifies bindings. The getters then
        /// lazily build new ones against the current terminal and owner.
        /// </summary>
        public void RebindCommands()
        {
            SearchCommand = null;
            TerminalManagementCommand = null;
        }

        public void MigrationCompleted(bool reloadPanels = true)
        {
            // May be called from a worker thread, so each UI step is marshalled. The order is:
            // mark the title changed, show the bottom-bar message, show a blocking confirmation,
            // then raise `OnMigrationCompleted`.
            Invoke(() => { UpdateWindowTitle("", true); });

            Invoke(() => { ShowBottomBarMessage(LanguageManager.String("DataImportCompleted"), null); });

            // `Dispatcher.Invoke` waits until the user closes the message box, so
            // `OnMigrationCompleted` fires only after the import is confirmed.
            _owner.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                MessageBox.Show(_owner, LanguageManager.Current.GetString("ImportCompleted"), LanguageManager.Current.GetString("Information"), MessageBoxButton.OK, MessageBoxImage.Information);
            }));

            if (OnMigrationCompleted != null)
            {
                Invoke(() =>
                {
                    OnMigrationCompleted(reloadPanels);
                });
            }
        }

        public void ShowBottomBarMessage(string message, Uri icon)
        {
            // A no-op when nothing is subscribed.
            if (OnBottomBarMessageShow != null)
            {
                OnBottomBarMessageShow(message, icon);
            }
        }

        public void UpdateWindowTitle(string fileName, bool? hasChanges)
        {
            if (OnUpdateWindowTitle != null)
            {
                // Always sends the current model's original file name, taken through
                // `CurrentModelsSet` so an empty model is created if none exists.
                OnUpdateWindowTitle(CurrentModelsSet.OriginalFileName, hasChanges);
            }
        }

        public void UpdateWindowTitle()
        {
            if (OnUpdateWindowTitle != null)
            {
                // Reports no unsaved changes. The licence-change handler uses this overload.
                OnUpdateWindowTitle(CurrentModelsSet.OriginalFileName, false);
            }
        }

        public void OnMeasurementPointSearchCompleted(IMeasurementPoint measurementPonit, Window searchWindow)
        {
            // A null result keeps the previous selection, but the address structure tab is still
            // activated.
            if (measurementPonit != null)
            {
                MeasurementPointToSelect = measurementPonit;
            }

            if (OnChangeActiveTab != null)
            {
                OnChangeActiveTab(PanelType.AddressStructurePanel);
            }
        }

        public void OnTerminalLoadDataCompleted()
        {
            // Same title and bottom-bar steps as `MigrationCompleted`, but run on the caller's
            // thread with no confirmation dialog or panel reload.
            UpdateWindowTitle("", true);
            ShowBottomBarMessage(LanguageManager.String("DataImportCompleted"), null);
        }

        #endregion


        #region Finalizing

        ~MainWindowViewModel()
        {
           // The finalizer runs the same release path with `disposing` false.
           Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Dropping the window reference before base disposal stops this view model from
            // keeping the window reachable.
            _owner = null;
            base.Dispose(disposing);
        }

        #endregion

    }
}
