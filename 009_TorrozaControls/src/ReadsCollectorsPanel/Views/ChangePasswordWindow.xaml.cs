/*
 * Dialog that builds its view model from the dispatcher and topic id, hides or closes when the
 * view model asks, and cleans the view model up once closed; Cancel just closes.
 */
using System;
using System.Windows;
using Torroza.Controls.ReadsCollectorsPanel.ViewModels;

namespace Torroza.Controls.ReadsCollectorsPanel.Views
{
    public partial class ChangePasswordWindow : Window
    {
        public ChangePasswordWindow(Guid topicId)
        {
            InitializeComponent();
            var viewModel = new ChangePasswordViewModel(Dispatcher, topicId);
            viewModel.HideRequest += (s, e) => Hide();
            viewModel.CloseRequest += (s, e) => Close();
            Closed += (s, e) => viewModel.Cleanup();
            DataContext = viewModel;
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
