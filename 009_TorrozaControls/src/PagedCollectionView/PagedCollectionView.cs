/*
 * Wraps a ListCollectionView so that callers see one page of its items: Count, GetItemAt, IndexOf
 * and enumeration are shifted by the page offset, while TotalItemCount still reports the full base
 * count. Moving between pages goes through MoveToPage, which checks the range, lets a PageChanging
 * handler cancel, then stores the index and raises a Reset so bound controls reload. A page size
 * of zero or less turns paging off and shows every item as one page.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Torroza.Controls.PagedCollectionView
{
    /// <summary>A list view that shows one page of its sorted and filtered items at a time.</summary>
    public class PagedCollectionView : ListCollectionView
    {
        int _pageSize, _pageIndex;

        public PagedCollectionView(IList source) : base(source) { }

        public PagedCollectionView(IEnumerable source) : base(source as IList ?? source.Cast<object>().ToList()) { }

        public event EventHandler<PageChangingEventArgs> PageChanging;
        public event EventHandler<EventArgs> PageChanged;

        public int PageSize
        {
            get => _pageSize;
            // Changing the size goes back to the first page, since the old index may lie past the
            // new page count.
            set { _pageSize = Math.Max(0, value); _pageIndex = 0; RefreshPage(); }
        }

        public int PageIndex => _pageIndex;
        public int TotalItemCount => base.Count;
        /// <summary>
        /// Ceiling division: 25 items at size 10 give (25 + 9) / 10 = 3 pages; an empty list still
        /// counts as one page.
        /// </summary>
        public int PageCount => _pageSize <= 0 ? 1 : Math.Max(1, (TotalItemCount + _pageSize - 1) / _pageSize);
        int Offset => _pageSize <= 0 ? 0 : _pageIndex * _pageSize;

        /// <summary>
        /// The last page may be short: 25 items, size 10, page index 2 give Offset 20 and Count
        /// min(10, 5) = 5.
        /// </summary>
        public override int Count => _pageSize <= 0 ? base.Count : Math.Max(0, Math.Min(_pageSize, base.Count - Offset));
        public override object GetItemAt(int index) => base.GetItemAt(Offset + index);

        public override int IndexOf(object item)
        {
            // Items on other pages, and items not in the view (base index -1), come back as -1.
            var i = base.IndexOf(item) - Offset;
            return i >= 0 && i < Count ? i : -1;
        }

        protected override IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return GetItemAt(i);
        }

        public bool MoveToPage(int pageIndex)
        {
            // An index out of range returns false before any event is raised; a handler that sets
            // Cancel also leaves the page unchanged.
            if (pageIndex < 0 || pageIndex >= PageCount) return false;
            var args = new PageChangingEventArgs(pageIndex);
            PageChanging?.Invoke(this, args);
            if (args.Cancel) return false;
            _pageIndex = pageIndex;
            RefreshPage();
            PageChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public bool MoveToFirstPage() => MoveToPage(0);
        public bool MoveToLastPage() => MoveToPage(PageCount - 1);
        public bool MoveToNextPage() => MoveToPage(_pageIndex + 1);
        public bool MoveToPreviousPage() => MoveToPage(_pageIndex - 1);

        void RefreshPage()
        {
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(PageIndex)));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(PageCount)));
        }
    }
}
