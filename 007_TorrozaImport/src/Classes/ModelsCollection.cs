/*
 * Generic collection backed by a private List, used as the store for each model set. Enumeration,
 * Add, Remove and AddRange all pass straight to that list. Dispose clears the list and drops its
 * reference.
 */
using Torroza.Models;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Torroza.Import.Classes
{
    public class ModelsCollection<T> : IModelsCollection<T>
    {
        /// <summary>
        /// Starts as an empty list, so a collection built with the parameterless constructor can be
        /// added to at once.
        /// </summary>
        private List<T> _collection = new List<T>();

        public ModelsCollection()
        { }

        /// <summary>
        /// ToList copies the sequence into a new list, so later changes to the source sequence
        /// don't show here; the elements themselves are shared.
        /// </summary>
        public ModelsCollection(IEnumerable<T> list)
        {
            _collection = list.ToList<T>();
        }

        #region Implementation of IEnumerable<T>

        public IEnumerator<T> GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        #endregion Implementation of IEnumerable<T>

        #region Implementation of ICollection<T>

        public void Add(T element)
        {
            _collection.Add(element);
        }

        /// <summary>
        /// List.Remove drops only the first equal element, and does nothing when the element is
        /// absent.
        /// </summary>
        public void Remove(T element)
        {
            _collection.Remove(element);
        }

        #endregion Implementation of ICollection<T>

        #region Implementation of IObservableCollection<T>

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion Implementation of IObservableCollection<T>

        #region Implementation of IRangeObservableCollection<T>

        /// <summary>
        /// List.AddRange appends the elements in their enumeration order.
        /// </summary>
        public void AddRange(IEnumerable<T> elements)
        {
            _collection.AddRange(elements);
        }

        #endregion Implementation of IRangeObservableCollection<T>

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the list only when disposing is true, but always sets the field to null, so any
        /// Add, Remove or enumeration after disposal throws.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                _collection?.Clear();
            }

            _collection = null;
        }

        #endregion IDisposable Support
    }
}
