/*
 * Licence dialog whose view model is the window's DataContext. The view model decides when the
 * dialog succeeds by raising OnCloseWindowRequest, which the window turns into a true result,
 * while the cancel button gives false.
 */
using System;
using System.Windows;
using Torroza.Controls.WindowBase;
using Torroza.Controls.SettingsPanel.ViewModels;

namespace Torroza.Controls.SettingsPanel.Views
{
    public partial class InkasentMobile2LicenceWindow : WindowBase.WindowBase
    {
        public InkasentMobile2LicenceViewModel ViewModel
        {
            get { return (InkasentMobile2LicenceViewModel)DataContext; }
            set { DataContext = value; }
        }

        public InkasentMobile2LicenceWindow()
        {
            InitializeComponent();

            // Owning the dialog by the main window keeps it above that window and minimizes it
            // along with it.
            Owner = System.Windows.Application.Current.MainWindow;

            ViewModel = new InkasentMobile2LicenceViewModel();
            ViewModel.OnCloseWindowRequest += OnCloseWindowRequest;
        }

        /// <summary>
        /// Metoda służy do reagowania na zamykanie okna z poziomu ViewModelu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseWindowRequest(object sender, EventArgs e)
        {
            // Every close request from the view model produces a positive result.
            DialogResult = true;
        }

        private void OnBtnCancelClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
