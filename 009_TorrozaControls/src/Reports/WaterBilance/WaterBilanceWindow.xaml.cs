/*
 * Hosts the water balance settings as a dialog owned by the application's main window. The
 * constructor builds the view model from the caller's point and database and subscribes to its
 * Close event, which sets DialogResult and so ends the dialog; when the window closes, the view
 * model is cleaned up.
 */
namespace Torroza.Controls.Reports.WaterBilance
{
    using Torroza.Assets.Languages;
    using Torroza.Database.Local;
    using Torroza.Models.Routes;
    using System;
    using System.Windows;


    /// <summary>
    /// Interaction logic for WaterBilanceWindow.xaml
    /// </summary>
    public partial class WaterBilanceWindow : Window
    {

        #region properties

        /// <summary>
        /// View model.
        /// </summary>
        internal WaterBilanceViewModel ViewModel
        {
            get
            {
                return DataContext as WaterBilanceViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region constructors

        public WaterBilanceWindow(IMeasurementPoint mainMeasurementPoint, Model database)
        {
            this.InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            this.ViewModel = new WaterBilanceViewModel(mainMeasurementPoint, database);
            this.Title = $"{LanguageManager.String("MeasurementPointBalance")} - {LanguageManager.String("Settings")}";
            this.ViewModel.Close += ViewModel_Close;
        }

        #endregion

        /// <summary>
        /// When the window is shown with ShowDialog, setting DialogResult closes it and returns
        /// this value to the caller.
        /// </summary>
        private void ViewModel_Close(Boolean dialogResult)
        {
            this.DialogResult = dialogResult;
        }

        protected override void OnClosed(EventArgs e)
        {
            this.ViewModel?.Cleanup();
        }

    }
}
