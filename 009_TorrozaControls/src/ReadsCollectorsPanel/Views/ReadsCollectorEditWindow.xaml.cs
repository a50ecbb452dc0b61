/*
 * Edit dialog for one reads collector: the view model gets the dispatcher and the collector, the
 * window hides or closes on the view model's requests, and the view model is cleaned up after the
 * window closes; Cancel just closes.
 */
using System;
using System.Windows;
using Torroza.Controls.ReadsCollectorsPanel.ViewModels;
using Torroza.Models.Models.ReadsCollectors;

namespace Torroza.Controls.ReadsCollectorsPanel.Views
{
    public partial class ReadsCollectorEditWindow : Window
    {
        public ReadsCollectorEditWindow(IReadsCollector readsCollector)
        {
            InitializeComponent();
            var viewModel = new ReadsCollectorEditViewModel(Dispatcher, readsCollector);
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
