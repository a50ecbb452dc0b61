/*
 * Dialog that hosts AlarmsGenerateViewModel on LayoutGrid's DataContext for a given database
 * model. The constructor rejects a null model, sets a localized title, creates the view model and
 * binds the busy indicator to its IsBusy. The cancel button ends the dialog with a false result.
 */
using System;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Controls.SettingsPanel.ViewModels;
using Torroza.Controls.WindowBase;


namespace Torroza.Controls.SettingsPanel.Views
{
    public partial class AlarmsGenerateWindow : WindowBase.WindowBase
    {
        #region Properties

        public AlarmsGenerateViewModel ViewModel
        {
            get { return (AlarmsGenerateViewModel)LayoutGrid.DataContext; }
            set { LayoutGrid.DataContext = value; }
        }

        #endregion

        #region CTOR

        public AlarmsGenerateWindow(Model dbModel)
        {
            InitializeComponent();

            // The check comes after InitializeComponent, so the XAML is already built even when
            // this throws.
            if(dbModel == null)
                throw new ArgumentNullException("dbModel");

            Title = LanguageManager.Current.GetString("AnalysisLastReadingsDatabase");

            ViewModel = new AlarmsGenerateViewModel(dbModel);

            // The binding names the view model as its Source, so it works no matter what
            // DataContext the indicator inherits.
            BusyIndicator.SetBinding(Xceed.Wpf.Toolkit.BusyIndicator.IsBusyProperty, new System.Windows.Data.Binding("IsBusy") { Source = ViewModel });
        }

        #endregion
        #region EventsHandlers

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Assigning DialogResult closes a window that was shown with ShowDialog.
            DialogResult = false;
        }

        #endregion
    }
}
