/*
 * Dialog for the standing-water-meters alarm settings. It builds an AlarmsSettingsWindowViewModel
 * from the settings loaded through SettingsManager and stores it as the DataContext of LayoutGrid.
 * OK calls Save and closes with true only when the view model reports no errors; cancel closes
 * with false.
 */
namespace Torroza.Controls.SettingsPanel.Views
{
    using Assets.Languages;
    using Assets.Settings;
    using Torroza.Controls.SettingsPanel.ViewModels;
    using Torroza.Controls.WindowBase;
    using System.Windows;

    /// <summary>
    /// Interaction logic for AlarmsSettingsWindow.xaml
    /// </summary>
    public partial class AlarmsSettingsWindow : WindowBase
    {
        public AlarmsSettingsWindowViewModel ViewModel
        {
            get { return (AlarmsSettingsWindowViewModel)this.LayoutGrid.DataContext; }
            set { this.LayoutGrid.DataContext = value; }
        }

        public AlarmsSettingsWindow()
        {
            this.InitializeComponent();
            this.Title = LanguageManager.Current.GetString("AlarmStandingWaterMeters");
            var settings = SettingsManager.GetAlarmsStandingWaterMetersSettings();
            this.ViewModel = new AlarmsSettingsWindowViewModel(settings);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Save();
            // When Save leaves validation errors, the window stays open so the user can correct
            // the input.
            if (!this.ViewModel.HasErrors)
            {
                this.DialogResult = true;
            }
        }
    }
}
