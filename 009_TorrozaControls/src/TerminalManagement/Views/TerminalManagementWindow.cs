/*
 * A WPF window for managing a terminal. It builds a TerminalManagementViewModel as the RootGrid
 * data context, turns its events into message boxes, dialog results and busy-state updates, and
 * asks it for initial data on the first Loaded event. When the view model requests a data load,
 * the window marks itself busy and passes the routes to any OnLoadDataExecuted subscriber, along
 * with LoadCompleted as the callback that clears busy and reports the outcome. Two route lists
 * have parallel handler sets that check, uncheck or toggle each row's Selected flag, then bring a
 * header check box in line with the rows. On close, the handlers are removed and the view model is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.TerminalManagement.ViewModels;
using Torroza.Controls.WindowBase;
using Torroza.Models.Routes;
using Torroza.Terminals;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.TerminalManagement.Views
{
    /// <summary>
    /// Interaction logic for TerminalManagementWindow.xaml
    /// </summary>
    public partial class TerminalManagementWindow : WindowBase.WindowBase, IBusyAgregatorTaskMessage
    {
        public TerminalManagementViewModel ViewModel
        {
            // Casts whatever RootGrid holds as its data context, so it returns null before the
            // constructor assigns it and throws if some other object has been placed there.
            get { return (TerminalManagementViewModel)this.RootGrid.DataContext; }
            set { this.RootGrid.DataContext = value; }
        }

        #region LoadData event
        /// <summary>
        /// The callback takes the exceptions gathered by the loader; LoadCompleted treats null or
        /// an empty list as success.
        /// </summary>
        public delegate void LoadDataExecutedEventArgs(IEnumerable<RouteViewModel> routes, Action<List<Exception>> onDataLoadFinished);
        public event LoadDataExecutedEventArgs OnLoadDataExecuted;
        #endregion

        #region Constructors
        public TerminalManagementWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor, so InitializeComponent has created RootGrid
        /// before the view model is assigned to it.
        /// </summary>
        public TerminalManagementWindow(IEnumerable<IPinDeviceType> pinDeviceTypes,
            TerminalBase terminal, IEnumerable<IRoute> avillableRoutes)
            : this()
        {
            ResizeMode = ResizeMode.CanResize;
            WindowStyle = WindowStyle.ToolWindow;
            Owner = Application.Current.MainWindow;
            Title = LanguageManager.String("TerminalManagement");
            // Subscribed here but removed on first run, so the initial load happens once.
            Loaded += TerminalManagementWindow_Loaded;
            ViewModel = new TerminalManagementViewModel(pinDeviceTypes, terminal, avillableRoutes, this);
            ViewModel.OnSaveCompleted += OnSaveCompleted;
            ViewModel.OnLoadingStatusChanged += OnLoadingStatusChanged;
            ViewModel.OnDataLoadExecuted += ViewModel_OnDataLoadExecuted;
            ViewModel.OnShowErrorMessage += ViewModel_OnShowErrorMessage;
            ViewModel.IsBusy += OnIsBusy;

            // Set only here; Message and ProgressStatus have private setters and nothing else in
            // the class changes them.
            ProgressStatus = new Dictionary<Enum, decimal>();
            Message = "";
        }
        #endregion

        #region IBusyAgregatorTaskMessage
        /// <summary>
        /// Dispatcher.Invoke runs the busy update on the window's UI thread and blocks the caller
        /// until it finishes, so the view model may raise IsBusy from a worker thread.
        /// </summary>
        private void OnIsBusy(object sender, bool isBusy, string message = null)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                () => BusyAgregator.IsBusyChanged(sender, isBusy, message)));
        }
        #endregion

        /// <summary>
        /// Only the message text is used; the box is owned by this window so it appears over it.
        /// </summary>
        private void ViewModel_OnShowErrorMessage(bool isLoading, string progressMessage)
        {
            MessageBox.Show(this, progressMessage, LanguageManager.String("Warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        /// <summary>
        /// Busy is set before the hand-off; it is cleared only when the subscriber calls
        /// LoadCompleted.
        /// </summary>
        private void ViewModel_OnDataLoadExecuted(IEnumerable<RouteViewModel> routes)
        {
            OnIsBusy(this, true);
            if (OnLoadDataExecuted != null)
                OnLoadDataExecuted.Invoke(routes, LoadCompleted);
        }
        /// <summary>
        /// With two exceptions whose messages are "A" and "B", the text built is the localized
        /// "Errors" label followed by ":", then a new line and "-A", then a new line and "-B".
        /// </summary>
        private void LoadCompleted(List<Exception> exceptions)
        {
            OnIsBusy(this, false);
            if (exceptions != null && exceptions.Count > 0)
            {
                var errorMessages = string.Format("{0}:", LanguageManager.String("Errors"));
                exceptions.ForEach(
                    ex => errorMessages = string.Format("{0}{1}-{2}", errorMessages, Environment.NewLine, ex.Message));
                MessageBox.Show(this, errorMessages, LanguageManager.String("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
                MessageBox.Show(this, LanguageManager.String("LoadingFinished"), LanguageManager.String("Information"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void TerminalManagementWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again if the window re-enters the visual tree, so the handler
            // removes itself to keep InitialLoadData to a single call.
            Loaded -= TerminalManagementWindow_Loaded;
            ViewModel.InitialLoadData();
        }

        private void OnSaveCompleted(bool dialogResult)
        {
            // In WPF, setting DialogResult closes a window shown with ShowDialog and throws if the
            // window was opened with Show.
            DialogResult = dialogResult;
        }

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
            // The message is passed only while loading; when loading ends an empty string goes
            // with the cleared busy state.
            OnIsBusy(this, isLoading, isLoading ? message : string.Empty);
        }

        /// <summary>
        /// Handlers come off before Dispose, so any event raised during disposal does not reach a
        /// window that is closing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            UnhookViewModel();
            ViewModel.Dispose();
            base.OnClosed(e);
        }

        #region IBusyAgregatorTaskMessage interface

        #region Message property
        public string Message { get; private set; }
        #endregion
        #region ProgressStatus property

        public Dictionary<System.Enum, decimal> ProgressStatus { get; private set; }

        #endregion
        #endregion

        #region AvailableRoutes mouse events

        private void ListOnDeviceView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetCurrentRoutesCheckedBySelect();
        }

        /// <summary>
        /// When a row enters the selection, its Selected flag is toggled. When rows only leave the
        /// selection, the current SelectedItem, if any, is toggled instead. A double-click toggles
        /// SelectedItem again through SetCurrentRoutesCheckedBySelect.
        /// </summary>
        private void ListOnDeviceView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The row just added to the selection is the one the user clicked.
            var added = e.AddedItems.OfType<RouteViewModel>().LastOrDefault();
            if (added != null)
            {
                added.Selected = !added.Selected;
                RefreshHederCurrentRoutesChecked();
                return;
            }

            SetCurrentRoutesCheckedBySelect();
        }

        /// <summary>
        /// Toggles the single SelectedItem if it is a RouteViewModel, then refreshes the header
        /// whether or not anything changed.
        /// </summary>
        private void SetCurrentRoutesCheckedBySelect()
        {
            if (this.ListOnDeviceView.SelectedItem is RouteViewModel)
            {
                (ListOnDeviceView.SelectedItem as RouteViewModel).Selected = !(ListOnDeviceView.SelectedItem as RouteViewModel).Selected;
            }
            RefreshHederCurrentRoutesChecked();
        }

        private void ToggleSelectedCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            // Acts on the selected rows if there are any, otherwise on every row. With five rows
            // and two selected, only those two flip; with none selected, all five flip.
            var routList = ListOnDeviceView.SelectedItems.Count > 0 ? ListOnDeviceView.SelectedItems.Cast<RouteViewModel>() : ListOnDeviceView.Items.Cast<RouteViewModel>();
            foreach (var route in routList)
                route.Selected = !route.Selected;
            RefreshHederCurrentRoutesChecked();

        }

        /// <summary>
        /// Same rule as the toggle: the selected rows, or every row when nothing is selected, are
        /// set to Selected.
        /// </summary>
        private void CheckSelectedCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            var routList = ListOnDeviceView.SelectedItems.Count > 0 ? ListOnDeviceView.SelectedItems.Cast<RouteViewModel>() : ListOnDeviceView.Items.Cast<RouteViewModel>();
            foreach (var route in routList)
                route.Selected = true;
            RefreshHederCurrentRoutesChecked();
        }

        private void UnCheckSelectedCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            var routList = ListOnDeviceView.SelectedItems.Count > 0 ? ListOnDeviceView.SelectedItems.Cast<RouteViewModel>() : ListOnDeviceView.Items.Cast<RouteViewModel>();
            foreach (var route in routList)
                route.Selected = false;
            RefreshHederCurrentRoutesChecked();
        }

        /// <summary>
        /// The "All" variants ignore the selection and always work on every row in the list.
        /// </summary>
        private void ToggleAllCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var route in ListOnDeviceView.Items.Cast<RouteViewModel>())
                route.Selected = !route.Selected;
            RefreshHederCurrentRoutesChecked();
        }

        private void CheckAllCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var route in ListOnDeviceView.Items.Cast<RouteViewModel>())
                route.Selected = true;
            RefreshHederCurrentRoutesChecked();
        }

        private void UnCheckAllCurrentRoutes_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var route in ListOnDeviceView.Items.Cast<RouteViewModel>())
                route.Selected = false;
            RefreshHederCurrentRoutesChecked();
        }

        /// <summary>
        /// The header's Checked and Unchecked handlers are detached while IsChecked is set and
        /// reattached afterwards. Without this, unchecking one row would set the header to false,
        /// fire UnCheckAllCurrentRoutes_OnClick and clear every row.
        /// </summary>
        private void RefreshHederCurrentRoutesChecked()
        {
            CheckAllCurrentRoutes.Checked -= CheckAllCurrentRoutes_OnClick;
            CheckAllCurrentRoutes.Unchecked -= UnCheckAllCurrentRoutes_OnClick;
            // All returns true for an empty sequence, so an empty list shows the header as
            // checked.
            CheckAllCurrentRoutes.IsChecked = ListOnDeviceView.Items.Cast<RouteViewModel>().All(a => a.Selected);
            CheckAllCurrentRoutes.Checked += CheckAllCurrentRoutes_OnClick;
            CheckAllCurrentRoutes.Unchecked += UnCheckAllCurrentRoutes_OnClick;
        }
        #endregion

        #region AllRoutes mouse events

        private void RoutesListView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetAllRoutesCheckedBySelect();
        }

        /// <summary>
        /// Mirrors the device-list handler: a row added to the selection is toggled, otherwise the
        /// current SelectedItem is toggled through SetAllRoutesCheckedBySelect.
        /// </summary>
        private void RoutesListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // As on the device list, the row just added to the selection is the one clicked.
            var added = e.AddedItems.OfType<RouteViewModel>().LastOrDefault();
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
            if (this.RoutesListView.SelectedItem is RouteViewModel)
            {
                (RoutesListView.SelectedItem as RouteViewModel).Selected = !(RoutesListView.SelectedItem as RouteViewModel).Selected;
            }
            RefreshHederAllRoutesChecked();
        }

        private void ToggleSelectedRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            // Uses the selected rows when any exist and every row otherwise, as the device list
            // does.
            var routList = RoutesListView.SelectedItems.Count > 0 ? RoutesListView.SelectedItems.Cast<RouteViewModel>() : RoutesListView.Items.Cast<RouteViewModel>();
            foreach (var route in routList)
                route.Selected = !route.Selected;
            RefreshHederAllRoutesChecked();

        }

        private void CheckSelectedRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var routList = RoutesListView.SelectedItems.Count > 0 ? RoutesListView.SelectedItems.Cast<RouteViewModel>() : RoutesListView.Items.Cast<RouteViewModel>();
            foreach (var route in routList)
                route.Selected = true;
            RefreshHederAllRoutesChecked();
        }

        private void UnCheckSelectedRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var routList = RoutesListView.SelectedItems.Count > 0 ? RoutesListView.SelectedItems.Cast<RouteViewModel>() : RoutesListView.Items.Cast<RouteViewModel>();
            foreach (var route in routList)
                route.Selected = false;
            RefreshHederAllRoutesChecked();
        }

        /// <summary>
        /// Flips every row's flag one by one; rows that were checked become unchecked, so the
        /// result is not uniform unless the rows were.
        /// </summary>
        private void ToggleAllRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var route in RoutesListView.Items.Cast<RouteViewModel>())
                route.Selected = !route.Selected;
            RefreshHederAllRoutesChecked();
        }

        private void CheckAllRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var route in RoutesListView.Items.Cast<RouteViewModel>())
                route.Selected = true;
            RefreshHederAllRoutesChecked();
        }

        private void UnCheckAllRoutesToAdd_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var route in RoutesListView.Items.Cast<RouteViewModel>())
                route.Selected = false;
            RefreshHederAllRoutesChecked();
        }

        /// <summary>
        /// Same detach, set and reattach order as the device-list header, so setting CheckAllRoutes
        /// does not call the check-all or uncheck-all handlers and overwrite the rows.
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
