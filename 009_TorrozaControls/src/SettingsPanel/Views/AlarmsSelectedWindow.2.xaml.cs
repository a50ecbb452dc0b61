/*
 * Dialog for choosing which alarms are displayed, backed by an AlarmsSelectedViewModel stored as
 * the DataContext of LayoutGrid. OK saves the selection and returns true. The cancel handler
 * returns false without saving. Closing the window disposes the view model.
 */
namespace Torroza.Controls.SettingsPanel.Views
{
    using System;
    using Assets.Languages;
    using Torroza.Controls.SettingsPanel.ViewModels;
    using Torroza.Controls.WindowBase;
    using System.Windows;

    /// <summary>
    /// Interaction logic for AlarmsSelectedWindow.xaml
    /// </summary>
    public partial class AlarmsSelectedWindow : WindowBase
    {
        public AlarmsSelectedViewModel ViewModel
        {
            get { return (AlarmsSelectedViewModel)this.LayoutGrid.DataContext; }
            set { this.LayoutGrid.DataContext = value; }
        }

        public AlarmsSelectedWindow()
        {
            this.InitializeComponent();
            this.Title = LanguageManager.Current.GetString("DisplaysAlarms");
            this.ViewModel = new AlarmsSelectedViewModel();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Save runs before DialogResult is set, because setting DialogResult closes the
            // dialog.
            this.ViewModel.Save();
            this.DialogResult = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            // The getter casts the grid's DataContext, which can be null, so the null check guards
            // Dispose.
            if (this.ViewModel != null)
            {
                this.ViewModel.Dispose();
            }

            base.OnClosed(e);
        }
    }
}
