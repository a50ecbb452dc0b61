/*
 * Code-behind for the collectors panel. It creates its view model only when the control first
 * loads, passing in the control's own dispatcher.
 */
using System.Windows;
using System.Windows.Controls;
using Torroza.Controls.ReadsCollectorsPanel.ViewModels;

namespace Torroza.Controls.ReadsCollectorsPanel.Views
{
    public partial class ReadsCollectorsControl : UserControl
    {
        private ReadsCollectorsViewModel ViewModel
        {
            get => DataContext as ReadsCollectorsViewModel;
            set => DataContext = value;
        }

        public ReadsCollectorsControl()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means a control that is unloaded and loaded again keeps its
            // first view model, instead of building a new one and reloading the list.
            Loaded -= OnLoaded;
            DataContext = new ReadsCollectorsViewModel(Dispatcher);
        }
    }
}
