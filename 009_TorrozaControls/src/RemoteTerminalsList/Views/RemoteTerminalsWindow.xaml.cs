namespace Torroza.Controls.RemoteTerminalsList.Views
{
    using Torroza.Controls.RemoteTerminalsList.ViewModels;

    using System;
    using System.Windows;

    /// <summary>
    /// Interaction logic for RemoteTerminalsWindow.xaml
    /// </summary>
    public partial class RemoteTerminalsWindow : Window
    {

        #region properties

        /// <summary>
        /// View model.
        /// </summary>
        private RemoteTerminalsViewModel _viewModel
        {
            // Setting this also replaces the DataContext, so nulling it unbinds the whole window.
            get { return DataContext as RemoteTerminalsViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Selected topic.
        /// </summary>
        public String SelectedTopic
        {
            // Only readable between Loaded and closing. Outside that span the view model is null.
            get { return _viewModel.Selected; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// The view model is built on Loaded rather than here, so the collector list is fetched
        /// only once the window is shown.
        /// </summary>
        public RemoteTerminalsWindow()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            this.Loaded += OnLoaded;
        }

        #endregion

        #region methods

        /// <summary>
        /// Occurs when window loaded.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Event args.</param>
        private void OnLoaded(Object sender, RoutedEventArgs e)
        {
            // Unsubscribed first so a second Loaded cannot create another view model.
            this.Loaded -= OnLoaded;
            _viewModel = new RemoteTerminalsViewModel();
            // Accepting a collector sets DialogResult to true, which closes the dialog.
            _viewModel.ReadsCollectorSelected += OnReadsCollectorSelected;
        }

        /// <summary>
        /// Occures when reads collector selected.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Event args.</param>
        private void OnReadsCollectorSelected(Object sender, EventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Occurs when cancel button clicked.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Event args.</param>
        private void OnCancelButtonClick(Object sender, RoutedEventArgs e)
        {
            // The button is also IsCancel, and setting DialogResult false closes the window.
            DialogResult = false;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            //
            // Cleanup view-model.
            //
            if (_viewModel != null)
            {
                // Disposing clears the view model's event subscribers, so the window needs no
                // explicit unsubscribe.
                _viewModel.Dispose();
                _viewModel = null;
            }
        }

        #endregion
    }
}
