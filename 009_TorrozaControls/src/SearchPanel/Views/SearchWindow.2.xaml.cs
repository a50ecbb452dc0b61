/*
 * A WPF search dialog, owned by the application's main window, lets the user pick a measurement
 * point from the supplied Model. Its view model is created only when the window first loads. That
 * view model's progress flag drives the busy indicator. The search button raises OnSearchCompleted
 * with the selected point and the window itself. Closing the window cleans up the view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Torroza.Database.Local;
using Torroza.Controls.SearchPanel.ViewModels;

namespace Torroza.Controls.SearchPanel.Views
{
    /// <summary>
    /// Interaction logic for SearchWindow.xaml
    /// </summary>
    public partial class SearchWindow
    {
        #region Declarations
        /// <summary>
        /// Handlers receive the chosen point together with the dialog, so a subscriber can act on
        /// the window that produced the result.
        /// </summary>
        public delegate void SearchResultEventArgs(Models.Routes.IMeasurementPoint measurementPoint, Window searchWindow);

        public event SearchResultEventArgs OnSearchCompleted;

        private readonly Model _pointsToSearch;
        #endregion


        #region Properties
        public SearchWindowViewModel ViewModel
        {
            get { return (SearchWindowViewModel)DataContext; }
            set { DataContext = value; }
        }
        #endregion


        #region Constructor
        public SearchWindow()
            : this(null)
        { }

        public SearchWindow(Model pointsToSearch)
        {
            InitializeComponent();

            // Setting Owner keeps the dialog tied to the main window.
            Owner = Application.Current.MainWindow;
            _pointsToSearch = pointsToSearch;
            Closed += SearchWindow_Closed;
            Loaded += SearchWindow_Loaded;
        }
        #endregion

        private void SearchWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when a window is re-added to the visual tree; unsubscribing
            // first keeps later firings from building a second view model and reloading data.
            Loaded -= SearchWindow_Loaded;

            ViewModel = new SearchWindowViewModel(_pointsToSearch);
            ViewModel.OnShowProgressChanged += ViewModel_OnShowProgressChanged;
            ViewModel.LoadData();
        }

        private void ViewModel_OnShowProgressChanged(bool isBusy)
        {
            BusyIndicator.IsBusy = isBusy;
        }

        private void SearchWindow_Closed(object sender, System.EventArgs e)
        {
            // ViewModel is null if the window closes before Loaded has created it.
            if(ViewModel != null)
            {
                ViewModel.Cleanup();
            }
        }


        #region Methods
        /// <summary>
        /// Reads ViewModel directly, so calling this before the window has loaded throws
        /// NullReferenceException.
        /// </summary>
        public Models.Routes.IMeasurementPoint GetSelectedMeasurementPoint()
        {
            return ViewModel.SelectedRadioNumber;
        }
        #endregion
        
        #region Events
        [SuppressMessage("Microsoft.Maintainability", "CA1502")]
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            // Nothing is raised unless the view model exists, Validate succeeds and at least one
            // handler is subscribed; a failed validation leaves the window open.
            if (ViewModel != null && ViewModel.Validate() && OnSearchCompleted != null)
            {
                OnSearchCompleted(ViewModel.SelectedRadioNumber, this);
            }
        }
        #endregion
    }
}
