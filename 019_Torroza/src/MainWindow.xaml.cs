/*
 * Hosts the main window and wires its view model to the visible controls. The constructor stores a
 * new view model in the layout grid's data context and subscribes to its events, so the view model
 * can drive the bottom-bar messages, the window title, tab changes and panel refreshes. Once the
 * window has loaded, it collects the read panels from the logical tree and records whichever
 * becomes visible as the current panel. Closing goes through two passes: the first is cancelled
 * while the user is asked about saving and the data set is disposed on a worker thread, then a
 * flagged second close completes. `GetColumnsFromPanelType` reads a panel grid's visible columns
 * and header texts from the running main window.
 */
using Torroza.Assets;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Assets.Updater;
using Torroza.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using Torroza.Controls.ApplicationState;
using Torroza.Controls.AutoParameters;
using Torroza.Database.Local;
using Torroza.Models;
using Torroza.Controls.ReadsPanels.Classes;
using System.Windows.Controls;
using System.Threading;
using Xceed.Wpf.DataGrid;
using Torroza.Controls.AddressStructure.AddressStructureBase;
using Torroza.Controls.TestVersionInfo;

namespace Torroza
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Set only by the close continuation in `OnClosing`. When true, the next `Close` skips the
        /// save prompt and the disposal and closes the window.
        /// </summary>
        private Boolean _isHandledClosing = false;
        /// <summary>
        /// Main window view model
        /// </summary>
        public MainWindowViewModel ViewModel
        {
            // The view model lives on `LayoutGrid` rather than on the window, so bindings outside
            // that grid do not see it. A null data context yields null here, which is why later
            // handlers check `ViewModel` for null.
            get { return (MainWindowViewModel)LayoutGrid.DataContext; }
            set { LayoutGrid.DataContext = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MainWindow()
        {
            // `InitializeComponent` must run first, because the `ViewModel` setter writes to
            // `LayoutGrid`, which exists only after the markup is loaded.
            InitializeComponent();
            ViewModel = new MainWindowViewModel(this);
            ViewModel.OnMigrationCompleted += ViewModel_OnMigrationCompleted;
            ViewModel.OnBottomBarMessageShow += ShowBottomBarMessage;
            ViewModel.OnUpdateWindowTitle += UpdateWindowTitle;
            ViewModel.OnChangeActiveTab += ChangeActiveTab;
            ShowBottomBarMessage(LanguageManager.String("NewFileCreated"), new Uri("/Torroza.Assets;component/Graphics/Toolbar/New.png", UriKind.Relative));
            Loaded += MainWindow_Loaded;
            // An empty file name with no `hasChanges` value gives the base title, which is the
            // version plus a test label when needed.
            UpdateWindowTitle("");
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            // This subscribes to the collection held at construction time;
            // `ViewModel_PropertyChanged` subscribes again whenever the property is replaced.
            ViewModel.CurrentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Removing the handler before adding it keeps at most one subscription on the new
            // collection, even if that collection was already subscribed.
            if (sender is MainWindowViewModel && e.PropertyName=="CurrentModelsSet")
            {
                ViewModel.CurrentModelsSet.CollectionChanged -= CurrentModelsSet_CollectionChanged;
                ViewModel.CurrentModelsSet.CollectionChanged += CurrentModelsSet_CollectionChanged;
            }
            if (e.PropertyName == "MeasurementPointToSelect")
            {
                // Lets the view model request a measurement-point selection by setting a property
                // rather than calling the tab control directly.
                MainTabControl.SelectMeasurementPoint(ViewModel.MeasurementPointToSelect);
            }
        }

        private void CurrentModelsSet_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                GetReadsPanels()?.ForEach(pan => pan.RefreshPanelOnNextLoad());
            };
            // Collection changes may be raised off the UI thread, so the panel lookup runs through
            // the dispatcher. The panels are only flagged to refresh on their next load; nothing
            // is reloaded here.
            this.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Returns a map from field name to displayed header text for the visible columns of one
        /// panel's grid. Panel types without a grid throw. If no main window is found, the columns
        /// are null and the map comes back empty.
        /// </summary>
        public static Dictionary<string, string> GetColumnsFromPanelType(PanelType panelType)
        {
            DataGridControl dataGrid = null;
            switch (panelType)
            {
                case PanelType.AlarmsPanel:
                    dataGrid = ((MainWindow) Application.Current.MainWindow)?.MainTabControl.AlarmReadsControl.DataGridControl;
                    break;
                case PanelType.DiagnosticsPanel:
                    dataGrid = ((MainWindow)Application.Current.MainWindow)?.MainTabControl.DiagnosticReadsControl.DataGridControl;
                    break;
                case PanelType.GasmeterPanel:
                    dataGrid = ((MainWindow)Application.Current.MainWindow)?.MainTabControl.GasmeterReadsControl.DataGridControl;
                    break;
                case PanelType.HeatmeterPanel:
                    dataGrid = ((MainWindow)Application.Current.MainWindow)?.MainTabControl.HeatmeterReadsControl.DataGridControl;
                    break;
                case PanelType.HeatdivisorsPanel:
                    dataGrid = ((MainWindow)Application.Current.MainWindow)?.MainTabControl.HeatdivisorReadsControl.DataGridControl;
                    break;
                case PanelType.WatermeterPanel:
                    dataGrid = ((MainWindow)Application.Current.MainWindow)?.MainTabControl.WatermeterReadsControl.DataGridControl;
                    break;
                case PanelType.WatermeterMonthlyReport:
                    dataGrid = ((MainWindow)Application.Current.MainWindow)?.MainTabControl.WatermeterMonthsReportControl.DataGridControl;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(panelType));
            }
            var dictionary = new Dictionary<string, string>();
            // Columns are taken in on-screen order, so the dictionary's insertion order follows
            // the user's current column layout.
            var columns = dataGrid?.Columns.Where(e => e.Visible).OrderBy(e => e.VisiblePosition).ToList();

            // Header cells that have been rendered hold the localized caption in `TextBlock`s
            // named `Title_Value`; their `DataContext` is the column's `ColumnHeader`.
            var loadedTextBlocks = VisualTreeHelpers.FindVisualChildren<TextBlock>(dataGrid).Where(e => e.Name == "Title_Value");

            if (columns == null)
            {
                return dictionary;
            }
            foreach (ColumnBase columnBase in columns)
            {
                // A header matches a column either directly by field name or through the reverse
                // field-name mapping for this panel type.
                var loadedTextBlock = loadedTextBlocks.FirstOrDefault(tb => ((ColumnHeader)tb.DataContext).LocalizeValue == columnBase.FieldName || FieldNameAdapter.MapReverse(columnBase.FieldName, panelType) == ((ColumnHeader)tb.DataContext).LocalizeValue);
                // Prefers the text actually rendered in the header. If that header was never
                // realized, it falls back to the `ColumnHeader`'s current value, which may itself
                // be null.
                dictionary.Add( columnBase.FieldName, loadedTextBlock?.Text ?? (columnBase.Title as ColumnHeader)?.CurrentValue);
            }

            return dictionary;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The panels are looked up at load time because the logical tree under
            // `MainTabControl` is complete by then.
            var readPanels = GetReadsPanels();
            ViewModel.ReadPanels = readPanels;
            readPanels.ForEach(p =>
            {
                // Tracks the active panel: whichever panel becomes visible is set as
                // `CurrentReadsPanel`. Events where a panel becomes hidden are ignored.
                p.IsVisibleChanged += (ss, ee) =>
                {
                    if (ViewModel == null) return;
                    if (ss is IReadPanel && (ss as IReadPanel).IsVisible)
                    {
                        ViewModel.CurrentReadsPanel = p;
                    }
                };
            });
            if (ViewModel != null)
            {
                // Marks the window as loaded before the terminal settings command is run.
                ViewModel.MainWindowLoaded = true;
                if (ViewModel.OpenTerminalSettingsOnLoad)
                {
                    ViewModel.TerminalSettingsCommand.Execute(null);
                }
            }

            HandleTestVersionInfoWindow();

            // Marks the application as running only after the loaded-time work above has finished.
            ApplicationStateManager.Current.SetState(ApplicationStates.Running);
        }

        private void HandleTestVersionInfoWindow()
        {
            // Once a build has been recorded as stable, no updater check is started.
            if (SettingsManager.Current.IsStable)
            {
                return;
            }

            var updater = new Updater();

            // The rest of the check continues in `Updater_Loaded` when the updater raises
            // `Loaded`.
            updater.Loaded += Updater_Loaded;
        }

        /// <summary>
        /// `hasChanges` null shows no file name. False appends " - name", and true appends " -
        /// name*", so "a.db" with unsaved changes becomes "&lt;base&gt; - a.db*". A user email, if
        /// set, is then appended in parentheses. Runs through the dispatcher so the view model can
        /// call it from any thread.
        /// </summary>
        private void UpdateWindowTitle(string fileName, Boolean? hasChanges = null)
        {
            var action = new Action(() =>
            {
                var fullVersion = Models.Program.Current.FullSemVer;

                var title = "Inkasent PC - " + fullVersion;

                if (!SettingsManager.Current.IsStable)
                {
                    title += " (" + LanguageManager.Current.GetString("TestVersion") + ")";
                }

                if (hasChanges != null)
                {
                    if (hasChanges.GetValueOrDefault())
                    {
                        Title = string.IsNullOrEmpty(fileName) ? title : title + " - " + fileName + "*";
                    }
                    else
                    {
                        Title = string.IsNullOrEmpty(fileName) ? title : title + " - " + fileName;
                    }
                }
                else
                {
                    Title = title;
                }

                if (!string.IsNullOrEmpty(ViewModel.UserEmail))
                    Title += " (" + ViewModel.UserEmail + ")";
            });
            this.Dispatcher.Invoke(action);
        }

        private void ViewModel_OnMigrationCompleted(bool reloadPanels)
        {
            // After a migration, the routes, address tree and map are refreshed and the commands
            // rebound. The read panels only get a refresh flag, with `reloadPanels` passed
            // through.
            MainTabControl.RouteManagerControl.RefreshRoutes();
            MainTabControl.AddressTree.Refresh();
            MainTabControl.MapControl.Refresh();
            ViewModel.RebindCommands();

            GetReadsPanels()?.ForEach(pan => pan.RefreshPanelOnNextLoad(reloadPanels));
        }

        public List<IReadPanel> GetReadsPanels()
        {
            var dependencyObjects = new List<DependencyObject>();
            // Searches five levels below the tab control. Panels nested deeper are not found.
            GetLogicalChildCollection(MainTabControl, dependencyObjects, 5);
            return dependencyObjects.OfType<IReadPanel>().ToList();
        }

        public void ShowBottomBarMessage(string stringMessage, Uri iconUri)
        {
            // `TimeSpan(0,0,0,5)` is days, hours, minutes, seconds, so each message is shown for
            // five seconds.
            BottomBar.ShowMessage(stringMessage, iconUri, new TimeSpan(0, 0, 0, 5));
        }

        private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection, int maxTreeLevels) where T : DependencyObject
        {
            // The level count is decremented before the children are read. Starting at 5, the
            // children at depth 1 are seen with 4 left, and those at depth 5 with 0 left, so they
            // are collected but not descended into.
            maxTreeLevels--;
            var children = LogicalTreeHelper.GetChildren(parent);

            foreach (var child in children)
            {
                if (child is DependencyObject)
                {
                    var depChild = child as DependencyObject;
                    // Matching objects are added and also searched further, so a match nested
                    // inside another match is collected too, parent first.
                    if (child is T)
                    {
                        logicalCollection.Add(child as T);
                    }

                    if (maxTreeLevels > 0)
                    {
                        GetLogicalChildCollection(depChild, logicalCollection, maxTreeLevels);
                    }
                }
            }
        }

        private void ChangeActiveTab(PanelType panelToActivate)
        {
            // Only the address-structure panel can be activated this way; any other value throws.
            switch (panelToActivate)
            {
                case PanelType.AddressStructurePanel:
                    MainTabControl.MeasurementStructureTab.IsSelected = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(panelToActivate));
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (_isHandledClosing)
            {
                base.OnClosing(e);
                return;
            }

            // The first close is always cancelled. The window closes only when the callback sets
            // `_isHandledClosing` and calls `Close` again; if the user cancels the prompt, the
            // callback never runs and the window stays open.
            e.Cancel = true;
            HandleCloseAplication(() =>
            {
                _isHandledClosing = true;
                Close();
            });
        }

        private void HandleCloseAplication(Action finish)
        {
            if (!SaveAplicationByUser()) return;

            DisposeDataBase(finish);
        }

        private bool SaveAplicationByUser()
        {
            // With no view model or data set, there is nothing to save, and closing proceeds.
            if (ViewModel != null && ViewModel.CurrentModelsSet != null)
            {
                // While a closing save is already running, further close requests are refused.
                if (ViewModel.IsApplicationClosing)
                {
                    return false;
                }
                // Yes saves and continues, No continues without saving, and Cancel aborts the
                // close.
                if (ViewModel.CurrentModelsSet.HasChanges)
                {
                    var result = MessageBox.Show(this, LanguageManager.Current.GetString("DoYouWantSaveChanges"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        BusyIndicator.IsBusy = true;
                        // `IsApplicationClosing` is raised only for the duration of the save, and
                        // the `true` argument is passed to the save command. The busy indicator is
                        // left on.
                        ViewModel.IsApplicationClosing = true;
                        if (ViewModel.SaveFileCommand.CanExecute(null))
                        {
                            ViewModel.SaveFileCommand.Execute(true);
                        }

                        ViewModel.IsApplicationClosing = false;
                    }
                    else if (result == MessageBoxResult.Cancel)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void DisposeDataBase(Action finish)
        {
            // Shows the closing notice and disables the window before disposal, so no further
            // input reaches the view model.
            infoClosing.IsOpen = true;

            this.IsEnabled = false;

            if (ViewModel == null || ViewModel.CurrentModelsSet == null)
            {
                finish?.Invoke();
                return;
            }

            // Captures the data set in a local so the worker thread disposes this instance even if
            // the view model's property changes meanwhile.
            var model = ViewModel.CurrentModelsSet;

            ThreadPool.QueueUserWorkItem(
                arg =>
                {
                    model.Dispose();
                    // The finish callback calls `Close`, so it is marshalled back to the UI thread
                    // after disposal completes.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new Action(() =>
                        {
                            finish?.Invoke();
                        }));
                });
        }
        private void Updater_Loaded(AT.Updater.Updater updater)
        {
            if (updater.IsStable)
            {
                // Persisting `IsStable` makes later starts return early from
                // `HandleTestVersionInfoWindow`, and it removes the test label from the title.
                SettingsManager.Current.IsStable = true;
                SettingsManager.Current.Save();
            }
            else
            {
                if (!SettingsManager.Current.DoNotShowTestVersionInfoAgain )
                {
                    var testVersionInfo = new TestVersionInfo();

                    testVersionInfo.Owner = this;
                    // A dialog result of false shuts the application down. True or null lets it
                    // continue.
                    var result = testVersionInfo.ShowDialog();
                    if (result == false)
                    {
                        Application.Current.Shutdown();
                    }
                }
            }

            // Rebuilds the title so it reflects any change to `IsStable` made above.
            UpdateWindowTitle("");
        }
    }
    /// <summary>
    /// Holds fixed version strings as public static fields. `MainWindow` does not reference this
    /// class; the title reads `FullSemVer` through `Models.Program.Current`.
    /// </summary>
    internal static class GitVersionInformation {

        public static string Major = "4";
        public static string Minor = "4";
        public static string Patch = "0";
        public static string PreReleaseTag = "";
        public static string PreReleaseTagWithDash = "";
        public static string PreReleaseLabel = "";
        public static string PreReleaseNumber = "";
        public static string BuildMetaData = "";
        public static string BuildMetaDataPadded = "";
        public static string FullBuildMetaData = "Branch.master.Sha.332d308acc334cd76d55f99ae5215f876b550243";
        public static string MajorMinorPatch = "4.4.0";
        public static string SemVer = "4.4.0";
        public static string LegacySemVer = "4.4.0";
        public static string LegacySemVerPadded = "4.4.0";
        public static string AssemblySemVer = "4.4.0.0";
        public static string FullSemVer = "4.4.0";
        public static string InformationalVersion = "4.4.0+Branch.master.Sha.332d308acc334cd76d55f99ae5215f876b550243";
        public static string BranchName = "master";
        public static string Sha = "332d308acc334cd76d55f99ae5215f876b550243";
        public static string NuGetVersionV2 = "4.4.0";
        public static string NuGetVersion = "4.4.0";
        public static string CommitsSinceVersionSource = "0";
        /// <summary>
        /// The padded form is `CommitsSinceVersionSource` left-padded with zeros to four digits, so
        /// "0" becomes "0000".
        /// </summary>
        public static string CommitsSinceVersionSourcePadded = "0000";
        public static string CommitDate = "2025-03-03";
    }
}
