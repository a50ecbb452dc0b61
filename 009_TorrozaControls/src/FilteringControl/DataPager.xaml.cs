/*
 * Drives paging for a grid whose ItemsSource is a PagedCollectionView, and keeps a "page X of N"
 * display in step with it. Assigning DataGrid subscribes to the grid's ItemsSourceChangeCompleted
 * so the labels redraw when the source changes. Assigning FilteringPopupType subscribes to the
 * popup's filter-applied notification, which re-runs the view model's ShowReads command with
 * either the popup's options or default options. The page-size combo, the four navigation buttons
 * and the page text box each change the paged view and then call RefreshLabels, which rewrites the
 * display and raises OnPagingChanged with the total item count. The _disableTextChangeEvent flag
 * is shared state that stops the text box handler from reacting while button handlers rewrite its
 * text.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Controls.PagedCollectionView;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Controls.ReadsPanels.ViewModels;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.FilteringControl
{
    /// <summary>
    /// Interaction logic for DataPager.xaml
    /// </summary>
    public partial class DataPager : UserControl
    {
        #region Fields and properties

        /// <summary>
        /// Set to true around button navigation so that the page number RefreshLabels writes into
        /// CurrentPageTextBox is not parsed again by OnPageTextChanged as a typed page request.
        /// </summary>
        private bool _disableTextChangeEvent;

        /// <summary>
        ///     Идентификатор свойства FilteringPopup.
        /// </summary>
        public static readonly DependencyProperty FilteringPopupTypeProperty =
            DependencyProperty.Register("FilteringPopupType", typeof (FilteringPopup), typeof (DataPager),
                                        new PropertyMetadata(OnFilteringPopupChanged));


        /// <summary>
        /// Popup whose filter-applied notification this pager listens to; assigning it runs
        /// OnPopupChanged through the property metadata callback.
        /// </summary>
        public FilteringPopup FilteringPopupType
        {
            get { return (FilteringPopup) GetValue(FilteringPopupTypeProperty); }
            set { SetValue(FilteringPopupTypeProperty, value); }
        }


        /// <summary>
        ///     The DataGrid Property
        /// </summary>
        public static readonly DependencyProperty DataGridProperty =
            DependencyProperty.Register("DataGrid", typeof (DataGridControl), typeof (DataPager),
                                        new PropertyMetadata(OnDataGridChanged));

        /// <summary>
        /// Grid whose ItemsSource is read as a PagedCollectionView; the ItemsSource property casts
        /// it directly, so any other collection type throws InvalidCastException.
        /// </summary>
        public DataGridControl DataGrid
        {
            get { return (DataGridControl) GetValue(DataGridProperty); }
            set { SetValue(DataGridProperty, value); }
        }

        /// <summary>
        /// Ивент, возникающий во время изменения свойств пейджинга
        /// </summary>
        public event PagingChangedEventArgsint OnPagingChanged;
        /// <summary>
        /// Receives the paged view's TotalItemCount, or 0 when the grid has no paged source.
        /// </summary>
        public delegate void PagingChangedEventArgsint(int filteredItemsCount);

        #endregion

        #region Constructor

        /// <summary>
        ///     Default constructor for the DataPager class.
        /// </summary>
        public DataPager()
        {
            InitializeComponent();
            // Starts with the first page-size entry selected; if no grid is set yet, RefreshLabels
            // finds no source and shows page 0 of 0.
            CbPageSize.SelectedIndex = 0;
            RefreshLabels();
        }

        #endregion

        #region Dependency Property

        private static void OnFilteringPopupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // d is the DataPager whose FilteringPopupType changed, so the work moves to that
            // instance.
            var control = d as DataPager;
            if (control != null)
            {
                control.OnPopupChanged();
            }
        }

        private void OnPopupChanged()
        {
            if (FilteringPopupType != null)
            {
                // Hooks the popup so that applying or clearing a filter reloads the reads through
                // the view model.
                FilteringPopupType.OnFilterApplied += FilteringPopupType_OnFilterApplied;
            }
        }

        private void FilteringPopupType_OnFilterApplied(bool isFilterChecked)
        {
            // Pushes the "show all" page size (-1) to the view model before the reads are
            // reloaded, so the reload keeps that choice.
            RefreshPageSize();
            if (isFilterChecked)
            {
                if (ViewModel == null)
                {
                    return;
                }
                // With a filter checked, the reads are reloaded using the popup's options; the
                // options are fetched once for CanExecute and again for Execute.
                if (ViewModel.ShowReads.CanExecute(FilteringPopupType.GetShowReadsCommandParameters()))
                {
                    ViewModel.ShowReads.Execute(FilteringPopupType.GetShowReadsCommandParameters());
                    return;
                }
            }
            else
            {
                if (ViewModel == null)
                {
                    return;
                }
                // With the filter cleared, a new default ShowReadsOptions reloads the reads
                // without filtering.
                if (ViewModel.ShowReads.CanExecute(new ShowReadsOptions()))
                {
                    ViewModel.ShowReads.Execute(new ShowReadsOptions());
                }
            }
        }

        private void RefreshPageSize()
        {
            // Compares the combo's displayed text with the localized "ShowAll" string; -1 is the
            // same value ComboBoxSelectionChanged sends for the non-numeric entry.
            if (ItemsSource != null && CbPageSize.Text == LanguageManager.String("ShowAll"))
            {
                ViewModel.PageSizeToSet = -1;
            }
        }


        private static void OnDataGridChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DataPager;
            if (control != null)
            {
                control.OnSourcePropertyChanged();
            }
        }

        private void OnSourcePropertyChanged()
        {
            if (DataGrid != null)
            {
                // Lets the labels follow a new or replaced items source, since the page index and
                // page count change with it.
                DataGrid.ItemsSourceChangeCompleted += DataGrid_ItemsSourceChangeCompleted;
            }
        }

        private void DataGrid_ItemsSourceChangeCompleted(object sender, EventArgs e)
        {
            RefreshLabels(); 
        }


        #endregion

        #region Methods

        /// <summary>
        /// Public entry for owners that changed the data themselves, so the labels redraw and
        /// OnPagingChanged is raised again.
        /// </summary>
        public void Refresh()
        {
            RefreshLabels();
        }

        private void RefreshLabels()
        {
            // With no paged source the box shows "0" and the label reads "of 0".
            if (ItemsSource == null)
            {
                CurrentPageTextBox.Text = "0";
                PageLabel.Content = String.Format(" {0} {1}", LanguageManager.Current.GetString("Of", false), 0);
            }
            else
            {
                // PageIndex is zero-based and is shown one-based: PageIndex 2 with PageCount 5
                // gives "3" in the box and "of 5" in the label.
                CurrentPageTextBox.Text = String.Format("{0}", ItemsSource.PageIndex + 1);
                PageLabel.Content = String.Format(" {0} {1}", LanguageManager.Current.GetString("Of", false), ItemsSource.PageCount);
            }

            if (OnPagingChanged != null)
            {
                // Listeners such as FilteringPanel get the total item count of the current source.
                OnPagingChanged(ItemsSource != null ? ItemsSource.TotalItemCount : 0);
            }
        }

        /// <summary>
        /// Casts the DataContext to PanelViewModelBase, giving null when no DataContext is set.
        /// </summary>
        private PanelViewModelBase ViewModel { get { return (PanelViewModelBase)DataContext; } }

        private PagedCollectionView.PagedCollectionView ItemsSource
        {
            get
            {
                // Null when there is no grid or the grid has no source; otherwise the grid's
                // source read as a paged view.
                return DataGrid == null || DataGrid.ItemsSource == null ? null : (PagedCollectionView.PagedCollectionView) DataGrid.ItemsSource;
            }
        }

        #endregion

        #region Event handlers

        private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IList changedItems = e.AddedItems;
            if (changedItems != null && changedItems.Count > 0)
            {
                int pageSize;
                // An entry whose content parses as an integer becomes the page size; for example
                // "50" sets PageSize to 50 and sends 50 to the view model.
                if (int.TryParse(((ComboBoxItem)changedItems[0]).Content.ToString(), out pageSize))
                {
                    if (ItemsSource != null)
                    {
                        ItemsSource.PageSize = pageSize;

                        if (ViewModel != null)
                        {
                            ViewModel.PageSizeToSet = pageSize;
                        }
                    }
                }
                else
                {
                    // A non-numeric entry (the show-all choice) sets the page size to the total
                    // item count so every item fits on one page, and sends -1 to the view model.
                    if (ItemsSource != null)
                    {
                        ItemsSource.PageSize = ItemsSource.TotalItemCount;

                        if (ViewModel != null)
                        {
                            ViewModel.PageSizeToSet = -1;
                        }
                    }
                }
            }
            // Runs even when nothing was added, so the labels still match the current page after
            // any selection change.
            RefreshLabels();
        }

        private void BtnNextClick(object sender, RoutedEventArgs e)
        {
            // Raised before the move because RefreshLabels below writes the new page number into
            // the text box.
            _disableTextChangeEvent = true;

            if (ItemsSource != null)
            {
                ItemsSource.MoveToNextPage();
            }
            RefreshLabels();

            // Cleared afterwards so that typing a page number works again.
            _disableTextChangeEvent = false;
        }

        private void BtnLastClick(object sender, RoutedEventArgs e)
        {
            _disableTextChangeEvent = true;
            if (ItemsSource != null)
            {
                ItemsSource.MoveToLastPage();
            }
            RefreshLabels();

            _disableTextChangeEvent = false;
        }

        private void BtnPreviousClick(object sender, RoutedEventArgs e)
        {
            _disableTextChangeEvent = true;

            if (ItemsSource != null)
            {
                ItemsSource.MoveToPreviousPage();
            }
            RefreshLabels();

            _disableTextChangeEvent = false;
        }

        private void BtnFirstClick(object sender, RoutedEventArgs e)
        {
            _disableTextChangeEvent = true;

            if (ItemsSource != null)
            {
                ItemsSource.MoveToFirstPage();
            }
            RefreshLabels();
            _disableTextChangeEvent = false;
        }

        /// <summary>
        /// Moves the view to the page typed in the box, clamping out-of-range numbers to the first
        /// or last page.
        /// </summary>
        private void OnPageTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_disableTextChangeEvent)
            {
                return;
            }

            if (String.IsNullOrEmpty(CurrentPageTextBox.Text))
            {
                return;
            }

            int page;
            if (!int.TryParse(CurrentPageTextBox.Text, out page))
            {
                return;
            }

            if (ItemsSource == null)
            {
                return;
            }

            // An empty view has no pages, so 0 is accepted as it stands and nothing is moved.
            if (page == 0 && ItemsSource.PageCount == 0)
            {
                return;
            }

            // With PageCount 4: "3" moves to index 2; "0" moves to the first page and rewrites the
            // box to "1"; "9" moves to the last page and rewrites it to "4". Each rewrite
            // re-enters this handler with an in-range value, which moves to that same page again.
            if (page > 0 && page <= ItemsSource.PageCount)
            {
                ItemsSource.MoveToPage(page - 1);
            }
            else if (page < 1)
            {
                ItemsSource.MoveToFirstPage();
                CurrentPageTextBox.Text = "1";
            }
            else if (page > ItemsSource.PageCount)
            {
                ItemsSource.MoveToLastPage();
                CurrentPageTextBox.Text = String.Format("{0}", ItemsSource.PageCount);
            }
        }

        private void CurrentPageTextPreview(object sender, TextCompositionEventArgs e)
        {
            // Only the last character of the composed text is checked; marking the event handled
            // keeps a non-digit out of the box.
            if (!Char.IsDigit(e.Text, (e.Text.Length - 1)))
            {
                e.Handled = true;
            }
        }
        
        #endregion
    }
}
