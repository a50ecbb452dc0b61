/*
 * Wraps a dictionary whose values are collections and offers two ways to walk it: as
 * key/collection pairs, or flattened into the elements of all collections. The flattened view is
 * created on first request and cached. It enumerates through a NestedEnumerator over the
 * dictionary's Values, which steps through each collection in turn and skips null or empty ones.
 * NestedDictionaryValueEnumerator does the same for a sequence of dictionaries, yielding the
 * values of each. Mutating members are protected, so subclasses decide how the wrapped dictionary
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Apt.Utils.Collections.Dictionaries
{
    /// <summary>
    /// Klasa wyliczeniowa mogąca działać w trybie pary kluczy (KeyValuePair) oraz w trybie (by-value), gdzie zwracana jest wartość typu IEnumerable<T> (z wartości typu TEnumerableValue)
    /// </summary>
    public class DictionaryOfIEnumerable<TKey, TEnumerableValue, TValue> : IDisposable, IEnumerable<KeyValuePair<TKey, TEnumerableValue>> where TEnumerableValue : IEnumerable<TValue>
    {
        #region Fields

        /// <summary>
        /// Cached flattened view, created by ToIEnumerableByValue; it shares the wrapped dictionary
        /// rather than copying it.
        /// </summary>
        private EnumerableByValueDictionaryOfIEnumerable<TKey, TEnumerableValue, TValue> _dictionaryEnumerableByValue;
        private IDictionary<TKey, TEnumerableValue> _dictionary;

        #endregion Fields

        #region Properties

        protected ICollection<TKey> Keys
        {
            get { return _dictionary.Keys; }
        }

        protected ICollection<TEnumerableValue> Values
        {
            get { return _dictionary.Values; }
        }

        #endregion Properties

        #region Constructors

        public DictionaryOfIEnumerable(IDictionary<TKey, TEnumerableValue> dictionary)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }

            _dictionary = dictionary;
        }

        #endregion Constructors

        #region Methods

        public IEnumerator<KeyValuePair<TKey, TEnumerableValue>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Only clears the two references; the wrapped dictionary keeps its contents, and a view
        /// already handed out keeps its own reference to it. Later calls on this wrapper that reach
        /// the dictionary throw.
        /// </summary>
        public void Dispose()
        {
            _dictionaryEnumerableByValue = null;
            _dictionary = null;
        }

        /// <summary>
        /// The view reads Values each time it is enumerated, so keys added or removed later are
        /// reflected. For values [1, 2], null, [] and [3] it yields 1, 2, 3.
        /// </summary>
        public IEnumerable<TValue> ToIEnumerableByValue()
        {
            return _dictionaryEnumerableByValue ??
                (_dictionaryEnumerableByValue = new EnumerableByValueDictionaryOfIEnumerable<TKey, TEnumerableValue, TValue>(_dictionary));
        }

        protected bool TryGetValue(TKey key, out TEnumerableValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        protected void Add(TKey key, TEnumerableValue value)
        {
            _dictionary.Add(key, value);
        }

        protected bool Remove(TKey key)
        {
            return _dictionary.Remove(key);
        }

        protected bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        #endregion Methods
    }

    /// <summary>
    /// Enumerable form of the flattened view; each GetEnumerator starts a fresh NestedEnumerator
    /// over the current Values.
    /// </summary>
    internal class EnumerableByValueDictionaryOfIEnumerable<TKey, TEnumerableValue, TValue> : IDisposable, IEnumerable<TValue> where TEnumerableValue : IEnumerable<TValue>
    {
        #region Fields

        private IDictionary<TKey, TEnumerableValue> _dictionary;

        #endregion Fields

        #region Constructors

        public EnumerableByValueDictionaryOfIEnumerable(IDictionary<TKey, TEnumerableValue> dictionary)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }

            _dictionary = dictionary;
        }

        #endregion Constructors

        #region Methods

        public IEnumerator<TValue> GetEnumerator()
        {
            return new NestedEnumerator<TEnumerableValue, TValue>(_dictionary.Values);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Drops the dictionary reference; enumerating afterwards throws, because Values is then
        /// read from null.
        /// </summary>
        public void Dispose()
        {
            _dictionary = null;
        }

        #endregion Methods
    }

    /// <summary>
    /// Flattens a sequence of dictionaries into their values, discarding the keys. Values come in
    /// the order given by the outer sequence and each Values collection.
    /// </summary>
    public class NestedDictionaryValueEnumerator<TKey, T, TDictionary> : IEnumerator<T> where TDictionary : class, IDictionary<TKey, T>
    {
        #region Fields

        private IEnumerator<TDictionary> _enumerator;
        private IEnumerator<T> _innerEnumerator;
        /// <summary>
        /// Set once an inner enumerator has been created, so MoveNext and Dispose know
        /// _innerEnumerator is not null.
        /// </summary>
        private bool _isEnumerator2Available;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Reading Current before the first successful MoveNext throws, since no inner enumerator
        /// exists yet.
        /// </summary>
        object IEnumerator.Current
        {
            get { return _innerEnumerator.Current; }
        }

        T IEnumerator<T>.Current
        {
            get { return _innerEnumerator.Current; }
        }

        #endregion Properties

        public NestedDictionaryValueEnumerator(IEnumerable<TDictionary> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            _enumerator = list.GetEnumerator();
        }

        #region Methods

        /// <summary>
        /// Advances the current inner enumerator first. When it is exhausted, the outer one moves
        /// on, skipping null dictionaries and dictionaries with no values, until an element is
        /// found or the outer sequence ends.
        /// </summary>
        public bool MoveNext()
        {
            if (_isEnumerator2Available && _innerEnumerator.MoveNext())
            {
                return true;
            }

            while (_enumerator.MoveNext())
            {
                if (_enumerator.Current != null)
                {
                    _innerEnumerator = _enumerator.Current.Values.GetEnumerator();
                    _isEnumerator2Available = true;
                    if (_innerEnumerator.MoveNext())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Resets only the outer enumerator; whether that is allowed depends on the source
        /// sequence.
        /// </summary>
        void IEnumerator.Reset()
        {
            _enumerator.Reset();
            _isEnumerator2Available = false;
            _innerEnumerator = null;
        }

        /// <summary>
        /// Disposes the inner enumerator in use, then the outer one; afterwards the object cannot
        /// be used again.
        /// </summary>
        public void Dispose()
        {
            if (_isEnumerator2Available)
            {
                _innerEnumerator.Dispose();
                _innerEnumerator = null;
            }

            _enumerator.Dispose();
            _enumerator = null;
        }

        #endregion Methods
    }

    /// <summary>
    /// Same stepping as NestedDictionaryValueEnumerator, but over a sequence of collections,
    /// yielding their elements directly.
    /// </summary>
    public class NestedEnumerator<TEnumerable, T> : IEnumerator<T> where TEnumerable : IEnumerable<T>
    {
        #region Fields

        private IEnumerator<TEnumerable> _enumerator;
        private IEnumerator<T> _innerEnumerator;
        private bool _isEnumerator2Available;

        #endregion Fields

        #region Properties

        object IEnumerator.Current
        {
            get { return _innerEnumerator.Current; }
        }

        T IEnumerator<T>.Current
        {
            get { return _innerEnumerator.Current; }
        }

        #endregion Properties
        #region Constructors

        public NestedEnumerator(IEnumerable<TEnumerable> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            _enumerator = list.GetEnumerator();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// For [[1], [], null, [2, 3]], successive calls yield 1, 2, 3 and then false. After the
        /// end, further calls keep returning false.
        /// </summary>
        public bool MoveNext()
        {
            if (_isEnumerator2Available && _innerEnumerator.MoveNext())
            {
                return true;
            }

            while (_enumerator.MoveNext())
            {
                if (_enumerator.Current != null)
                {
                    _innerEnumerator = _enumerator.Current.GetEnumerator();
                    _isEnumerator2Available = true;
                    if (_innerEnumerator.MoveNext())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        void IEnumerator.Reset()
        {
            _enumerator.Reset();
            _isEnumerator2Available = false;
            _innerEnumerator = null;
        }

        public void Dispose()
        {
            if (_isEnumerator2Available)
            {
                _innerEnumerator.Dispose();
                _innerEnumerator = null;
            }

            _enumerator.Dispose();
            _enumerator = null;
        }

        #endregion Methods
    }
}
