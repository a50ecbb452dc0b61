/*
 * Presents an existing dictionary through IDictionary while refusing every change. Reads and
 * lookups go straight to the wrapped dictionary, and each mutating member throws
 * NotSupportedException. The wrapper holds a reference, not a copy, so changes made through the
 * original dictionary show up here.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Apt.Utils.Collections.Dictionaries
{
    /// <summary>
    /// Kolekcja key-value tylko do odczytu opakowująca predefiniowany słownik (Dictionary<TKey, TValue>)
    /// </summary>
    public class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region Fields

        private readonly IDictionary<TKey, TValue> _wrappedDicitionary;

        #endregion Fields

        #region Constructors

        public ReadOnlyDictionary(IDictionary<TKey, TValue> wrappedDicitionary)
        {
            if (wrappedDicitionary == null)
            {
                throw new ArgumentNullException("wrappedDicitionary");
            }

            _wrappedDicitionary = wrappedDicitionary;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Add, Clear and both Remove overloads throw instead of returning a result, so a false
        /// from Remove never signals read-only state; IsReadOnly reports it.
        /// </summary>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException("Collection is readonly");
        }

        public void Add(TKey key, TValue value)
        {
            throw new NotSupportedException("Collection is readonly");
        }

        public void Clear()
        {
            throw new NotSupportedException("Collection is readonly");
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return _wrappedDicitionary.Contains(item);
        }

        public bool ContainsKey(TKey key)
        {
            return _wrappedDicitionary.ContainsKey(key);
        }

        /// <summary>
        /// Writes the wrapped pairs into the caller's array; the wrapped dictionary itself is only
        /// read.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _wrappedDicitionary.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _wrappedDicitionary.GetEnumerator();
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException("Collection is readonly");
        }

        public bool Remove(TKey key)
        {
            throw new NotSupportedException("Collection is readonly");
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _wrappedDicitionary.TryGetValue(key, out value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _wrappedDicitionary.GetEnumerator();
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Count follows the wrapped dictionary at the moment of each call.
        /// </summary>
        public int Count
        {
            get { return _wrappedDicitionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Keys and Values return the wrapped dictionary's own collections without a read-only
        /// wrapper. Whether they accept changes depends on that dictionary's type.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get { return _wrappedDicitionary.Keys; }
        }

        public TValue this[TKey key]
        {
            get { return _wrappedDicitionary[key]; }
            // The getter reads through; the setter throws for new and existing keys alike.
            set { throw new NotSupportedException("Collection is readonly."); }
        }

        public ICollection<TValue> Values
        {
            get { return _wrappedDicitionary.Values; }
        }
        #endregion Properties
    }
}
