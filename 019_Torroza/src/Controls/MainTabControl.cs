/*
 * Manages the main tab area. A reads collectors tab is added or removed as the sonar server's
 * license changes, and the address tree gets the main view model's reads command. While loaded, a
 * tab's selection is bound one-way to the view model's SelectedPanel; on unload the binding is
 * replaced by its last value, and the view model's selection is cleared if it named that tab.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autofac;
using Torroza.Assets.Settings;
using Torroza.Controls.ReadsCollectorsPanel.Views;
using Torroza.Models;
using Torroza.Models.Models.SonarServer;
using Torroza.ViewModels;

namespace Torroza.Controls
{
	public partial class MainTabControl
	{
        private TabItem _readsCollectorsTab;

        public MainTabControl()
        {
            InitializeComponent();
            Loaded += MainTabControl_Loaded;
        }

        private void MainTabControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed so the filter hookup and license check run only on the first load, not
            // each time the control re-enters the visual tree.
            Loaded -= MainTabControl_Loaded;
            HeatdivisorReadsControl.Filter.OnFilterButtonClick += Filter_OnFilterButtonClick;
            ShowReadsCollectorsTab();
        }

        private void ShowReadsCollectorsTab()
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var server = scope.Resolve<ISonarServerService>();
                server.LicenseChanged += OnLicenseChanged;
                // Called once directly so the tab matches the current license without waiting for
                // a change event.
                OnLicenseChanged(server, EventArgs.Empty);
            }
        }

        private void OnLicenseChanged(object s, EventArgs e)
        {
            var service = s as ISonarServerService;
            if (service == null)
                return;
            if (service.RemoteTerminalAccessGranted)
            {
                var control = new ReadsCollectorsControl { Focusable = false };
                _readsCollectorsTab = new TabItem
                {
                    Content = control,
                    Header = Assets.Languages.LanguageManager.Current.GetString("ReadsCollectors", false),
                };
                Items.Add(_readsCollectorsTab);
            }
            else if (_readsCollectorsTab != null)
            {
                // Removal happens only if a tab was added earlier; the field is cleared so a later
                // grant builds a fresh tab.
                Items.Remove(_readsCollectorsTab);
                _readsCollectorsTab = null;
            }
        }

        private void Filter_OnFilterButtonClick()
        {
            // Selects the second bottom tab when the filter button is pressed.
            BottomTab.SelectedIndex = 1;
        }

        private void AddressTree_OnLoaded(object sender, RoutedEventArgs e)
        {
            AddressTree.Loaded -= AddressTree_OnLoaded;
            var dataContext = DataContext as MainWindowViewModel;
            if (dataContext == null)
                return;

            AddressTree.ShowReadsCommand = dataContext.ShowReadsCommand;
        }

        public void SelectMeasurementPoint(Models.Routes.IMeasurementPoint measurementPonit)
        {
            if (measurementPonit == null)
                return;
            AddressTree.ViewModel.SetExpandToRoot(AddressStructure.AddressStructureBase.ViewModels.MeasurementPointNodeViewModelBase.GenerateUniqueKey(measurementPonit), true);
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            var tabItem = sender as TabItem;
            if (tabItem == null) return;
            var mainVM = DataContext as MainWindowViewModel;
            // The binding is attached only when the view model's current panel equals this tab's
            // Tag; other tabs stay unbound. Tag must hold a PanelType, or the cast throws.
            if (mainVM == null ||
                !mainVM.SelectedPanel.HasValue ||
                    mainVM.SelectedPanel.Value != (PanelType)tabItem.Tag)
                return;

            var parameter = tabItem.Tag;
            var converter = Resources["SelectedPanelToIsSelectedConverter"] as IValueConverter;
            tabItem.SetBinding(TabItem.IsSelectedProperty,
                               new Binding
                               {
                                   Mode = BindingMode.OneWay,
                                   Path = new PropertyPath("SelectedPanel"),
                                   ConverterParameter = parameter,
                                   Converter = converter
                               });
            tabItem.Unloaded += tabItem_Unloaded;
        }

        private void tabItem_Unloaded(object sender, RoutedEventArgs e)
        {
            var tabItem = sender as TabItem;
            if (tabItem == null) return;

            tabItem.Unloaded -= tabItem_Unloaded;
            // The selection is read before ClearBinding, which drops the bound value, then written
            // back as a local value so the tab keeps its state.
            var isSelected = tabItem.IsSelected;
            BindingOperations.ClearBinding(tabItem, TabItem.IsSelectedProperty);
            tabItem.IsSelected = isSelected;
            var mainVM = DataContext as MainWindowViewModel;
            if (mainVM == null)
                return;
            var value = mainVM.SelectedPanel;
            var parameter = (PanelType)tabItem.Tag;
            // The view model's selection is cleared only if it still points at this tab.
            if(value.HasValue && value.Value == parameter)
                mainVM.ClearSelectedPanel();
        }
    }
}
