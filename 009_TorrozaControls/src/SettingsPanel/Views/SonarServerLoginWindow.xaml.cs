/*
 * Login dialog for the server, with its view model as the window's DataContext.
 * PasswordBox.Password is not a dependency property and cannot be bound, so the password is copied
 * by hand both ways. It is loaded into the box once at construction, then written back on every
 * change. Pressing Enter runs AcceptCommand when it can execute. The view model's close request
 * gives a true result, and cancel clears credentials and gives false.
 */
using System;
using System.Windows;
using Torroza.Controls.SettingsPanel.ViewModels;
using Torroza.Controls.WindowBase;
using Key = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Torroza.Controls.SettingsPanel.Views
{
    public partial class SonarServerLoginWindow : WindowBase.WindowBase
    {
        public SonarServerLoginViewModel ViewModel
        {
            get { return (SonarServerLoginViewModel)DataContext; }
            set { DataContext = value; }
        }

        public SonarServerLoginWindow()
        {
            InitializeComponent();

            Owner = System.Windows.Application.Current.MainWindow;

            ViewModel = new SonarServerLoginViewModel();

            // Pre-fills the box only when the view model already holds a non-empty password.
            if (!string.IsNullOrEmpty(ViewModel.Password))
            {
                PasswordBox.Password = ViewModel.Password;
            }

            ViewModel.OnCloseWindowRequest += OnCloseWindowRequest;
        }

        /// <summary>
        /// Metoda służy do reagowania na zamykanie okna z poziomu ViewModelu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseWindowRequest(object sender, EventArgs e)
        {
            DialogResult = true;
        }

        private void OnBtnCancelClicked(object sender, RoutedEventArgs e)
        {
            // Credentials are cleared only on cancel. Closing through the view model's close
            // request keeps them.
            ViewModel?.ClearCredentials();
            DialogResult = false;
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Keeps ViewModel.Password in step with the box after every edit.
            ViewModel.Password = PasswordBox.Password;
        }

        private void SonarServerLoginWindow_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // If the view model is null the check yields false. If the command cannot execute,
                // Enter does nothing.
                if (ViewModel?.AcceptCommand.CanExecute(null) ?? false)
                {
                    ViewModel.AcceptCommand.Execute(null);
                }
            }
        }
    }
}
