/*
 * A tool window for managing routes on a terminal. The constructor builds a
 * TerminalManagementViewModel and relays its events. Save completion sets the dialog result, busy
 * and loading changes go to BusyAgregator on the UI thread, and error messages appear as warnings.
 * The initial load starts on the first Loaded event. Load requests from the view model go out
 * through OnLoadDataExecuted along with a callback that reports the result. Two route lists,
 * device routes and routes to add, share one pattern: check, uncheck and toggle act on rows, and
 * each list's header checkbox is then resynchronised. On close, the handlers are detached and the
 * view model is disposed.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Extensions;
using Torroza.Controls.TerminalManagement.Classes;
using Torroza.Controls.TerminalManagement.ViewModels;
using Torroza.Controls.WindowBase;
using Torroza.Models.Routes;
using Torroza.Terminals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DataGrid = System.Windows.Controls.DataGrid;

namespace Torroza.Controls.TerminalManagement.Views
{
    public partial class TerminalManagementWindow : WindowBase.WindowBase, IBusyAgregatorTaskMessage
    {
        /// <summary>
        /// The view model lives in RootGrid's DataContext, so bindings under RootGrid see it. The
        /// getter returns null until the property is set.
        /// </summary>
        public TerminalManagementViewModel ViewModel
        {
            get { return (TerminalManagementViewModel)RootGrid.DataContext; }
            set { RootGrid.DataContext = value; }
        }

        /// <summary>
        /// The subscriber gets the routes and a callback, and must invoke the callback when
        /// finished. A null or empty list means success; in every case the callback clears the busy
        /// state.
        /// </summary>
        public event LoadDataExecutedEventArgs OnLoadDataExecuted;

        public TerminalManagementWindow()
        {
            InitializeComponent();
        }

        public delegate void LoadDataExecutedEventArgs(IEnumerable<RouteViewModel> routes, Action<List<Exception>> onDataLoadFinished);

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so RootGrid exists before ViewModel
        /// is assigned below.
        /// </summary>
        public TerminalManagementWindow(IEnumerable<IPinDeviceType> pinDeviceTypes, TerminalBase terminal,
            IEnumerable<IRoute> avillableRoutes) : this()
        {
            ResizeMode = ResizeMode.CanResize;
            WindowStyle = WindowStyle.ToolWindow;
            Owner = Application.Current.MainWindow;
            Title = LanguageManager.String("TerminalManagement");
            Loaded += TerminalManagementWindow_Loaded;

            // The window passes itself to the view model alongside the data. It implements
            // IBusyAgregatorTaskMessage through Message and ProgressStatus.
            ViewModel = new TerminalManagementViewModel(pinDeviceTypes, terminal, avillableRoutes, this);
            ViewModel.OnSaveCompleted += OnSaveCompleted;
            ViewModel.OnLoadingStatusChanged += OnLoadingStatusChanged;
            ViewModel.OnDataLoadExecuted += ViewModel_OnDataLoadExecuted;
            ViewModel.OnShowErrorMessage += ViewModel_OnShowErrorMessage;
            ViewModel.IsBusy += OnIsBusy;
            // The interface members are initialised here because they have private setters and
            // nothing else in this class assigns them.
            ProgressStatus = new Dictionary<Enum, decimal>();
            Message = "";
        }

        private void OnIsBusy(object sender, bool isBusy, string message = null)
        {
            // Dispatcher.Invoke runs the update synchronously on the UI thread, so view model
            // events raised from other threads can still change the busy state.
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => BusyAgregator.IsBusyChanged(sender, isBusy, message)));
        }

        /// <summary>
        /// Only the message text is shown; the isLoading flag is ignored.
        /// </summary>
        private void ViewModel_OnShowErrorMessage(bool isLoading, string progressMessage)
        {
            MessageBox.Show(this, progressMessage, LanguageManager.String("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void ViewModel_OnDataLoadExecuted(IEnumerable<RouteViewModel> routes)
        {
            // The busy state is raised before the handler runs. It is cleared only when the
            // handler calls LoadCompleted.
            OnIsBusy(this, true);
            OnLoadDataExecuted?.Invoke(routes, LoadCompleted);
        }

        private void LoadCompleted(List<Exception> exceptions)
        {
            OnIsBusy(this, false);
            // For two exceptions with messages "A" and "B", the box reads the localised "Errors"
            // followed by ":", then a line "-A" and a line "-B".
            if (exceptions != null && exceptions.Count > 0)
            {
                var errorMessages = LanguageManager.String("Errors")+":";
                exceptions.ForEach(ex => errorMessages += Environment.NewLine + "-" + ex.Message);
                MessageBox.Show(this, errorMessages, LanguageManager.String("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                MessageBox.Show(this, LanguageManager.String("LoadingFinished"), LanguageManager.String("Information"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void TerminalManagementWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once in WPF, so the handler detaches itself to make the
            // initial load happen only once.
            Loaded -= TerminalManagementWindow_Loaded;
            ViewModel.InitialLoadData();
        }

        private void OnSaveCompleted(bool dialogResult)
        {
            // A save result closes the dialog with that value as its DialogResult.
            DialogResult = dialogResult;
        }

        /// <summary>
        /// Mirrors the constructor's subscriptions one for one, so the view model keeps no
        /// references to this window's handlers.
        /// </summary>
        private void UnhookViewModel()
        {
            ViewModel.OnSaveCompleted -= OnSaveCompleted;
            ViewModel.OnLoadingStatusChanged -= OnLoadingStatusChanged;
            ViewModel.OnDataLoadExecuted -= ViewModel_OnDataLoadExecuted;
            ViewModel.OnShowErrorMessage -= ViewModel_OnShowErrorMessage;
            ViewModel.IsBusy -= OnIsBusy;
        }
        
        private void OnLoadingStatusChanged(bool isLoading, string message)
        {
            // The message is passed only while loading; when loading ends it is cleared to an
            // empty string.
            OnIsBusy(this, isLoading, isLoading ? message : string.Empty);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Handlers are detached before Dispose, so nothing the view model raises while
            // disposing reaches the closing window.
            UnhookViewModel();
            ViewModel.Dispose();

            base.OnClosed(e);
        }

        public string Message { get; private set; }
        public Dictionary<Enum, decimal> ProgressStatus { get; private set; }

        #region ListOnDeviceView

        private void ListOnDeviceView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetCurrentRoutesCheckedBySelect();
        }

        /// <summary>
        /// Each row's Selected flag is its checkbox state, separate from the list's row selection.
        /// </summary>
        private void ListOnDeviceView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The row just added to the selection is the one the user clicked.
            var added = e.AddedItems.OfType<RouteViewModel>().LastOrDefault();
            // A click that adds a row to the selection flips that row's checkbox. If the change
            // only removed rows, the fallback flips whatever SelectedItem remains, or does nothing
            // if SelectedItem is null.
            if (added != null)
            {
                added.Selected = !added.Selected;
                RefreshHederCurrentRoutesChecked();
                return;
            }

            SetCurrentRoutesCheckedBySelect();
        }

        private void SetCurrentRoutesCheckedBySelect()
        {
            if (ListOnDeviceView.SelectedItem is RouteViewModel)
                (ListOnDeviceView.SelectedItem as RouteViewModel).Selected = !(ListOnDeviceView.SelectedItem as RouteViewModel).Selected;

            RefreshHederCurrentRoutesChecked();
        }

        private void ToggleSelectedCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            // The scope is the selected rows if there are any, otherwise every row. With 3 of 10
            // rows selected, only those 3 are affected; with none selected, all 10 are.
            var selectedItems = ListOnDeviceView.SelectedItems.Count > 0
                ? ListOnDeviceView.SelectedItems.Cast<RouteViewModel>()
                : ListOnDeviceView.Items.Cast<RouteViewModel>();

            foreach (var item in selectedItems)
            {
                item.Selected = !item.Selected;
            }

            RefreshHederCurrentRoutesChecked();
        }

        private void CheckSelectedCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedItems = ListOnDeviceView.SelectedItems.Count > 0
                ? ListOnDeviceView.SelectedItems.Cast<RouteViewModel>()
                : ListOnDeviceView.Items.Cast<RouteViewModel>();

            foreach (var item in selectedItems)
            {
                item.Selected = true;
            }

            RefreshHederCurrentRoutesChecked();
        }

        private void UnCheckSelectedCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedItems = ListOnDeviceView.SelectedItems.Count > 0
                ? ListOnDeviceView.SelectedItems.Cast<RouteViewModel>()
                : ListOnDeviceView.Items.Cast<RouteViewModel>();

            foreach (var item in selectedItems)
            {
                item.Selected = false;
            }

            RefreshHederCurrentRoutesChecked();
        }

        /// <summary>
        /// Each row is flipped on its own rather than all being set to one state. With 2 of 5 rows
        /// checked, 3 are checked afterwards.
        /// </summary>
        private void ToggleAllCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in ListOnDeviceView.Items.Cast<RouteViewModel>())
            {
                item.Selected = !item.Selected;
            }

            RefreshHederCurrentRoutesChecked();
        }

        /// <summary>
        /// This also runs as the header checkbox's Checked handler, so checking the header checks
        /// every row.
        /// </summary>
        private void CheckAllCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in ListOnDeviceView.Items.Cast<RouteViewModel>())
            {
                item.Selected = true;
            }

            RefreshHederCurrentRoutesChecked();
        }

        private void UnCheckAllCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in ListOnDeviceView.Items.Cast<RouteViewModel>())
            {
                item.Selected = false;
            }

            RefreshHederCurrentRoutesChecked();
        }

        /// <summary>
        /// Keeps the header checkbox in step with the rows, without setting any row state itself.
        /// </summary>
        private void RefreshHederCurrentRoutesChecked()
        {
            // The header's handlers are detached while IsChecked is set in code. Otherwise a row
            // unchecked by the user would uncheck the header and run UnCheckAll, clearing every
            // row.
            CheckAllCurrentRoutes.Checked -= CheckAllCurrentRoutes_OnClick;
            CheckAllCurrentRoutes.Unchecked -= UnCheckAllCurrentRoutes_OnClick;
            // All returns true for an empty list, so the header shows checked when there are no
            // rows.
            CheckAllCurrentRoutes.IsChecked = ListOnDeviceView.Items.Cast<RouteViewModel>().All(a => a.Selected);
            CheckAllCurrentRoutes.Checked += CheckAllCurrentRoutes_OnClick;
            CheckAllCurrentRoutes.Unchecked += UnCheckAllCurrentRoutes_OnClick;
        }

        #endregion

        #region Routes

        /// <summary>
        /// The routes-to-add list repeats the device list's behaviour, using RoutesListView and its
        /// CheckAllRoutes header.
        /// </summary>
        private void RoutesListView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetAllRoutesCheckedBySelect();
        }

        private void RoutesListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // As on the device list, the row just added to the selection is the one clicked.
            var added = e.AddedItems.OfType<RouteViewModel>().LastOrDefault();
            // As on the device list, a row newly added to the selection has its checkbox flipped,
            // and only a removal falls back to SelectedItem.
            if (added != null)
            {
                added.Selected = !added.Selected;
                RefreshHederAllRoutesChecked();
                return;
            }

            SetAllRoutesCheckedBySelect();
        }

        private void SetAllRoutesCheckedBySelect()
        {
            if (RoutesListView.SelectedItem is RouteViewModel)
                (RoutesListView.SelectedItem as RouteViewModel).Selected = !(RoutesListView.SelectedItem as RouteViewModel).Selected;

            RefreshHederAllRoutesChecked();
        }

        private void ToggleSelectedRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            // The scope is the selected rows if there are any, otherwise every row of
            // RoutesListView.
            var selectedItems = RoutesListView.SelectedItems.Count > 0
                ? RoutesListView.SelectedItems.Cast<RouteViewModel>()
                : RoutesListView.Items.Cast<RouteViewModel>();

            foreach (var item in selectedItems)
            {
                item.Selected = !item.Selected;
            }

            RefreshHederAllRoutesChecked();
        }

        private void CheckSelectedRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedItems = RoutesListView.SelectedItems.Count > 0
                ? RoutesListView.SelectedItems.Cast<RouteViewModel>()
                : RoutesListView.Items.Cast<RouteViewModel>();

            foreach (var item in selectedItems)
            {
                item.Selected = true;
            }

            RefreshHederAllRoutesChecked();
        }

        private void UnCheckSelectedRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedItems = RoutesListView.SelectedItems.Count > 0
                ? RoutesListView.SelectedItems.Cast<RouteViewModel>()
                : RoutesListView.Items.Cast<RouteViewModel>();

            foreach (var item in selectedItems)
            {
                item.Selected = false;
            }

            RefreshHederAllRoutesChecked();
        }

        /// <summary>
        /// Every row is flipped on its own, so mixed states stay mixed but are inverted.
        /// </summary>
        private void ToggleAllRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in RoutesListView.Items.Cast<RouteViewModel>())
            {
                item.Selected = !item.Selected;
            }

            RefreshHederAllRoutesChecked();
        }

        /// <summary>
        /// This is also the Checked handler of the CheckAllRoutes header.
        /// </summary>
        private void CheckAllRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in RoutesListView.Items.Cast<RouteViewModel>())
            {
                item.Selected = true;
            }

            RefreshHederAllRoutesChecked();
        }

        private void UnCheckAllRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in RoutesListView.Items.Cast<RouteViewModel>())
            {
                item.Selected = false;
            }

            RefreshHederAllRoutesChecked();
        }

        /// <summary>
        /// Detaching the header handlers during the update keeps a programmatic IsChecked change
        /// from checking or unchecking every route. An empty list leaves the header checked.
        /// </summary>
        private void RefreshHederAllRoutesChecked()
        {
            CheckAllRoutes.Checked -= CheckAllRoutesToAdd_OnClick;
            CheckAllRoutes.Unchecked -= UnCheckAllRoutesToAdd_OnClick;
            CheckAllRoutes.IsChecked = RoutesListView.Items.Cast<RouteViewModel>().All(a => a.Selected);
            CheckAllRoutes.Checked += CheckAllRoutesToAdd_OnClick;
            CheckAllRoutes.Unchecked += UnCheckAllRoutesToAdd_OnClick;
        }

        #endregion
    }
}
