/*
 * Dialog that hosts AlarmsGenerateViewModel for a database model, which must not be null. The view
 * model is stored as the DataContext of LayoutGrid. The busy indicator is bound in code to the
 * view model's IsBusy, so it shows while a background job runs.
 */
namespace Torroza.Controls.SettingsPanel.Views
{
    using System;
    using System.Windows;
    using Assets.Languages;
    using Torroza.Controls.SettingsPanel.ViewModels;
    using Torroza.Controls.WindowBase;
    using Torroza.Database.Local;

    /// <summary>
    /// Interaction logic for AlarmsGenerateWindow.xaml
    /// </summary>
    public partial class AlarmsGenerateWindow : WindowBase
    {
        public AlarmsGenerateViewModel ViewModel
        {
            get { return (AlarmsGenerateViewModel)this.LayoutGrid.DataContext; }
            set { this.LayoutGrid.DataContext = value; }
        }

        public AlarmsGenerateWindow(Torroza.Database.Local.Model dbModel)
        {
            this.InitializeComponent();
            // The check runs after InitializeComponent, so the XAML is already loaded when the
            // exception is thrown.
            if (dbModel == null)
            {
                throw new ArgumentNullException("dbModel");
            }

            this.Title = LanguageManager.Current.GetString("AnalysisLastReadingsDatabase");
            this.ViewModel = new AlarmsGenerateViewModel(dbModel);
            // The binding's Source is set explicitly, so it does not depend on the indicator's own
            // DataContext.
            this.BusyIndicator.SetBinding(Xceed.Wpf.Toolkit.BusyIndicator.IsBusyProperty, new System.Windows.Data.Binding("IsBusy") { Source = this.ViewModel });
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it; false reports
            // cancellation.
            this.DialogResult = false;
        }
    }
}
