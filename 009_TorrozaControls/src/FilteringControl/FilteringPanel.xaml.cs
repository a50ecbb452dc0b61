/*
 * Combines a filter button, a filtering popup and a DataPager for one grid. Assigning DataGrid
 * passes the same grid to the pager, and the pager's OnPagingChanged updates the button text to
 * "Found n/total". Clicking the button first raises OnFilterButtonClick, then opens the popup at
 * the button, closing and reopening it if it is already open. PanelType and SetDataFilter pass
 * through to the popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.FilteringControl
{
    /// <summary>
    /// Interaction logic for FilteringPanel.xaml
    /// </summary>
    public partial class FilteringPanel : UserControl
    {
        #region Fields

        public delegate void OnFilterButtonClickArgs();

        /// <summary>
        /// Raised on every filter button click, before the popup is opened or reopened.
        /// </summary>
        public event OnFilterButtonClickArgs OnFilterButtonClick;

        public static readonly DependencyProperty DataGridProperty =
            DependencyProperty.Register("DataGrid", typeof (DataGridControl), typeof (FilteringPanel),
                                        new PropertyMetadata(OnDataGridChanged));


        public DataGridControl DataGrid
        {
            get { return (DataGridControl) GetValue(DataGridProperty); }
            set { SetValue(DataGridProperty, value); }
        }

        /// <summary>
        /// Stored on the popup rather than on this control, so reads and writes both use
        /// FilteringPopup.PanelType.
        /// </summary>
        public PanelType PanelType
        {
            get { return FilteringPopup.PanelType; }
            set { FilteringPopup.PanelType = value; }
        }

        private PanelViewModelBase Context
        {
            // Reads the view model from the grid's DataContext, so DataGrid must already be
            // assigned whenever this is read.
            get { return (PanelViewModelBase)DataGrid.DataContext; }
        }

        #endregion

        #region Constructor

        public FilteringPanel()
        {
            InitializeComponent();
            Loaded += FilteringPanel_Loaded;
            // Subscribed in the constructor so that every later label refresh in the pager updates
            // the button text.
            Pager.OnPagingChanged += Pager_OnPagingChanged;
        }

        #endregion

        #region Events handlers

        private void FilteringPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself so that the initial label is written only on the first load.
            Loaded -= FilteringPanel_Loaded;
            // Writes the starting text with zero found items before the pager reports any count.
            Pager_OnPagingChanged(0);
        }

        public void Pager_OnPagingChanged(int filteredItemsCount)
        {
            // For 12 found items and a total of 340 from the view model this gives "Found 12/340"
            // (with the localized word); without a view model the total shows as "-".
            FilterButton.SetFilteringPanelContent(string.Format("{0} {1}/{2}", LanguageManager.String("Found"), filteredItemsCount,
                Context != null ? Context.GetTotalReadsCount().ToString() : "-"));
        }

        private static void OnDataGridChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as FilteringPanel;
            if (control != null)
            {
                // The pager receives the same grid so that paging and the found count follow its
                // source.
                control.Pager.DataGrid = (DataGridControl) e.NewValue;
            }
        }

        private void FilterButtonClick(object sender, RoutedEventArgs e)
        {
            if (OnFilterButtonClick != null)
            {
                OnFilterButtonClick();
            }
            // An open popup is closed and opened again so that it is placed again against the
            // button that was clicked.
            if (FilteringPopup.IsOpen == false)
            {
                FilteringPopup.PlacementTarget = sender as UIElement;
                FilteringPopup.IsOpen = true;
            }
            else
            {
                FilteringPopup.IsOpen = false;
                FilteringPopup.PlacementTarget = sender as UIElement;
                FilteringPopup.IsOpen = true;
            }
        }

        public void SetDataFilter(SetDataFilterArgs filteringArgs)
        {
            FilteringPopup.SetDataFilter(filteringArgs);
        }
        #endregion
    }
}
