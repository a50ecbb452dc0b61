/*
 * Connects the main tab control to its window view model and child controls. On first load it
 * subscribes to the filter button so a click switches the bottom tab to index 1. The address tree
 * gets the view model's ShowReadsCommand once loaded, and removing address nodes refreshes routes.
 * A tab item binds IsSelected one-way to SelectedPanel only if it loads while already matching
 * SelectedPanel, and unloading removes that binding while keeping its selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Torroza.Assets.Settings;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Controls.FilteringControl;
using Torroza.Models.Routes;
using Torroza.ViewModels;


namespace Torroza.Controls
{
    /// <summary>
    /// Поведение таб-контрола.
    /// </summary>
    public partial class MainTabControl
    {
        /// <summary>
        /// Таб-контролл.
        /// </summary>
        public MainTabControl()
        {
            InitializeComponent();
            Loaded += MainTabControl_Loaded;
        }

        private void MainTabControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the filter subscription happen once even if Loaded is
            // raised again.
            Loaded -= MainTabControl_Loaded;
            HeatdivisorReadsControl.Filter.OnFilterButtonClick += Filter_OnFilterButtonClick;
        }

        private void Filter_OnFilterButtonClick()
        {
            BottomTab.SelectedIndex = 1;
        }

        private void AddressTree_AddressNodesRemove(IEnumerable<IAddressNode> addressNodes)
        {
            RouteManagerControl.RefreshRoutes();
        }

        /// <summary>
        /// Выделение дерева домов при переключении на него.
        /// </summary>
        private void AddressTree_OnLoaded(object sender, RoutedEventArgs e)
        {
            AddressTree.Loaded -= AddressTree_OnLoaded;

            // With any other DataContext type the command is not assigned.
            if (DataContext is MainWindowViewModel)
                AddressTree.ShowReadsCommand = (DataContext as MainWindowViewModel).ShowReadsCommand;

        }

        /// <summary>
        /// Выделение точки учета на структуре адресов.
        /// </summary>
        public void SelectMeasurementPoint(IMeasurementPoint measurementPonit)
        {
            // A null point is ignored; otherwise its generated node key is passed to
            // SetExpandToRoot.
            if (measurementPonit == null)
                return;
            AddressTree.ViewModel.SetExpandToRoot(MeasurementPointNodeViewModelBase.GenerateUniqueKey(measurementPonit), true);
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            var tabItem = sender as TabItem;
            if (tabItem != null)
            {
                // The binding is made only when SelectedPanel has a value equal to this tab's Tag;
                // other tabs get none. The Tag must be a PanelType or the cast throws.
                if (!(DataContext is MainWindowViewModel) || !((MainWindowViewModel)DataContext).SelectedPanel.HasValue || ((MainWindowViewModel) DataContext).SelectedPanel.Value != (PanelType) tabItem.Tag)
                    return;
                var par = tabItem.Tag;
                // The converter comes from this control's resources; the as-cast yields null if
                // that entry is not a converter.
                var conv = Resources["SelectedPanelToIsSelectedConverter"] as IValueConverter;
                tabItem.SetBinding(TabItem.IsSelectedProperty, new Binding("SelectedPanel")
                {
                    Mode = BindingMode.OneWay,
                    ConverterParameter = par,
                    Converter = conv
                });
                // Only tabs that received the binding subscribe to Unloaded.
                tabItem.Unloaded += tabItem_Unloaded;
            }
        }

        private void tabItem_Unloaded(object sender, RoutedEventArgs e)
        {
            var tabItem = sender as TabItem;
            if (tabItem != null)
            {
                tabItem.Unloaded -= tabItem_Unloaded;
                // Clearing the binding drops the bound IsSelected value, so the current state is
                // saved and reapplied as a local value.
                var save = tabItem.IsSelected;
                BindingOperations.ClearBinding(tabItem, TabItem.IsSelectedProperty);
                tabItem.IsSelected = save;
                // Clearing SelectedPanel when it matches this tab means a later load of this tab
                // gets no binding until SelectedPanel is set again.
                if (DataContext is MainWindowViewModel && (DataContext as MainWindowViewModel).SelectedPanel == (PanelType) tabItem.Tag)
                    (DataContext as MainWindowViewModel).ClearSelectedPanel();
            }
        }
        
    }
}
