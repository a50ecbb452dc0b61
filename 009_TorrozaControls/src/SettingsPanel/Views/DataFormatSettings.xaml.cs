/*
 * Dialog for data format settings whose view model sits on LayoutGrid's DataContext, with the busy
 * indicator bound to its IsBusy. OK validates first, then saves and closes with a true result only
 * when validation passes; otherwise the window stays open. Cancel closes with a false result.
 */
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Controls.SettingsPanel.ViewModels;
using Torroza.Controls.WindowBase;

namespace Torroza.Controls.SettingsPanel.Views
{
    public partial class DataFormatSettingsWindow : WindowBase.WindowBase
    {
        #region Properties

        public DataFormatSettingsViewModel ViewModel
        {
            get { return (DataFormatSettingsViewModel)LayoutGrid.DataContext; }
            set { LayoutGrid.DataContext = value; }
        }

        #endregion

        #region CTOR

        public DataFormatSettingsWindow()
        {
            InitializeComponent();

            Title = LanguageManager.Current.GetString("DataFormatSettings");

            ViewModel = new DataFormatSettingsViewModel();

            // The binding names the view model as its Source, so it does not depend on the
            // indicator's inherited DataContext.
            BusyIndicator.SetBinding(Xceed.Wpf.Toolkit.BusyIndicator.IsBusyProperty, new System.Windows.Data.Binding("IsBusy") { Source = ViewModel });
        }

        #endregion
        #region EventsHandlers

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            // When validation fails nothing is saved and the dialog stays open so the user can
            // correct the input.
            if (ViewModel.Validate())
            {
                ViewModel.SaveChanges();
                DialogResult = true;
                Close();
            }
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #endregion
    }
}
