/*
 * A list-backed model collection that enumerates, adds and removes through one inner List<T>.
 * Dispose clears the list and then sets it to null, so the collection must not be used after
 * disposal.
 */
using Torroza.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Torroza.Import.Classes
{
    public class ModelsCollection<T>: IModelsCollection<T>
    {
        #region Private fields

        private List<T> _collection = new List<T>();

        #endregion

        #region Constructors 

        public ModelsCollection()
        { }

        public ModelsCollection(IEnumerable<T> list)
        {
            // ToList takes a snapshot, so later changes to the source sequence are not seen here.
            _collection = list.ToList();
        }

        #endregion

        public IEnumerator<T> GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        public void Add(T element)
        {
            _collection.Add(element);
        }

        public void Remove(T element)
        {
            // List.Remove drops only the first equal element and does nothing if none matches.
            _collection.Remove(element);
        }

        public void AddRange(IEnumerable<T> elements)
        {
            _collection.AddRange(elements);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The null check lets a second call pass without error, because the first call leaves the
        /// list null.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_collection != null)
                {
                    _collection.Clear();
                }
            }
            _collection = null;
        }
    }
}
