/*
 * Adds three in-place sorting methods to an observable collection. One sorts a copy with
 * NaturalSortComparer and writes it back slot by slot. The other two run an insertion sort
 * directly on the collection, comparing either the items' ToString() text or the items themselves.
 * Every move goes through the indexer, so observers get replace notifications rather than a single
 * reset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public SortableObservableCollection() : base()
        { }

        public SortableObservableCollection(IEnumerable<T> collection) : base(collection)
        { }

        public SortableObservableCollection(List<T> list) : base(list)
        { }

        public void Sort()
        {
            NaturalSortComparer<T> comparer = new NaturalSortComparer<T>(true);
            // The collection stays unchanged until the writeback because a copy is sorted;
            // List.Sort is not stable, so equal items may swap places.
            List<T> list = new List<T>(Items);
            list.Sort(comparer);
            for (int i = 0; i < list.Count; i++)
            {
                this[i] = list[i];
            }
        }

        public void Sort(IComparer<string> comparer)
        {
            // Insertion sort in place. An item moves only when Compare returns a positive value, so equal
            // items keep their order.
            for (var i = 1; i < Count; i++)
            {
                var tmp = this[i];
                var j = i;
                while (j > 0
                       && comparer.Compare(this[j - 1].ToString(), tmp.ToString()) > 0)
                {
                    this[j] = this[j - 1];
                    j--;
                }
                this[j] = tmp;
            }
        }

        public void Sort(IComparer<T> comparer)
        {
            // Same insertion sort as the string overload, but Compare receives the items
            // themselves.
            for (var i = 1; i < Count; i++)
            {
                var tmp = this[i];
                var j = i;
                while (j > 0
                       && comparer.Compare(this[j - 1], tmp) > 0)
                {
                    this[j] = this[j - 1];
                    j--;
                }
                this[j] = tmp;
            }
        }
    }
}
