/*
 * Hosts the water balance settings dialog. The window is owned by the main window, builds a
 * WaterBilanceViewModel as its DataContext, and sets its DialogResult when the view model raises
 * Close.
 */
using System;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Models.Routes;

namespace Torroza.Controls.Reports.WaterBilance
{
    public partial class WaterBilanceWindow : Window
    {
        /// <summary>
        /// Returns null if the DataContext has been replaced by an object of another type.
        /// </summary>
        internal WaterBilanceViewModel ViewModel
        {
            get { return DataContext as WaterBilanceViewModel; }
            set { DataContext = value; }
        }

        public WaterBilanceWindow(IMeasurementPoint mainMeasurementPoint, Model database)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;

            ViewModel = new WaterBilanceViewModel(mainMeasurementPoint, database);
            Title = string.Format("{0} - {1}", LanguageManager.String("MeasurementPointBalance"), LanguageManager.String("Settings"));
            ViewModel.Close += ViewModel_Close;
        }

        private void ViewModel_Close(bool dialogResult)
        {
            DialogResult = dialogResult;
        }

        /// <summary>
        /// Runs the view model's Cleanup after the window has closed; this is skipped when the
        /// DataContext holds no WaterBilanceViewModel.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (ViewModel != null)
                ViewModel.Cleanup();
        }
    }
}
