/*
 * Shows the standing-water-meter alarm settings in a dialog window. The constructor loads the
 * stored settings, wraps them in a view model and makes that the data context of the layout grid.
 * Pressing OK asks the view model to save and closes the dialog with a true result only when the
 * view model then reports no errors. The other button closes it with a false result.
 */
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Assets.Settings.Models;
using Torroza.Controls.SettingsPanel.ViewModels;
using Torroza.Controls.WindowBase;

namespace Torroza.Controls.SettingsPanel.Views
{
    /// <summary>
    /// Interaction logic for AlarmsSettingsWindow.xaml
    /// </summary>
    public partial class AlarmsSettingsWindow : WindowBase.WindowBase
    {
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        public AlarmsSettingsWindowViewModel ViewModel
        {
            // The view model lives in the grid's DataContext, not the window's. The getter casts,
            // so any other object placed there makes this property throw an InvalidCastException.
            get => (AlarmsSettingsWindowViewModel)this.LayoutGrid.DataContext;
            set => this.LayoutGrid.DataContext = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmsSettingsWindow"/> class.
        /// </summary>
        public AlarmsSettingsWindow()
        {
            this.InitializeComponent();
            this.Title = LanguageManager.Current.GetString("AlarmStandingWaterMeters");
            AlarmsStandingWaterMetersSettings initialSettingsState = SettingsManager.GetAlarmsStandingWaterMetersSettings();
            // The title and settings must be set after InitializeComponent, because LayoutGrid
            // only exists once the XAML has loaded.
            this.ViewModel = new AlarmsSettingsWindowViewModel(initialSettingsState);
        }
        
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return false.
            this.DialogResult = false;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Save();

            // When validation fails, DialogResult is left unset, so the window stays open and
            // shows the errors.
            if (!this.ViewModel.HasErrors)
            {
                this.DialogResult = true;
            }
        }
    }
}
