/*
 * Dialog for AlarmsSelectedViewModel, which is held on LayoutGrid's DataContext. OK saves and
 * returns true, and cancel returns false. The view model is disposed whenever the window closes,
 * whichever way it closes.
 */
using System;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Controls.WindowBase;
using Torroza.Controls.SettingsPanel.ViewModels;


namespace Torroza.Controls.SettingsPanel.Views
{
    public partial class AlarmsSelectedWindow : WindowBase.WindowBase
    {
        #region Properties

        public AlarmsSelectedViewModel ViewModel
        {
            get { return (AlarmsSelectedViewModel)LayoutGrid.DataContext; }
            set { LayoutGrid.DataContext = value; }
        }

        #endregion

        #region CTOR

        public AlarmsSelectedWindow()
        {
            InitializeComponent();

            Title = LanguageManager.Current.GetString("DisplaysAlarms");
            ViewModel = new AlarmsSelectedViewModel();
        }

        #endregion
        #region EventsHandlers

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Save must come before DialogResult, because assigning DialogResult closes the window
            // and OnClosed then disposes the view model.
            ViewModel.Save();
            DialogResult = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            // The null-conditional call covers a DataContext that is empty, in which case the cast
            // yields null.
            ViewModel?.Dispose();

            base.OnClosed(e);
        }

        #endregion
    }
}
