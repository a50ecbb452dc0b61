using System;
using System.Collections;
using System.Collections.Generic;

namespace AT.Collections.Dictionaries
{
    /// <summary>
    /// Represents Dictionary whose values are IEnumerable{T}.
    /// </summary>
    /// <typeparam name="TKey">The type of keys.</typeparam>
    /// <typeparam name="TEnumerableValue">The type of values in dictionary.</typeparam>
    /// <typeparam name="TValue">The type of values in enumerable values.</typeparam>
    public class DictionaryOfIEnumerable<TKey, TEnumerableValue, TValue> : IDisposable, IEnumerable<KeyValuePair<TKey, TEnumerableValue>>
        where TEnumerableValue : IEnumerable<TValue>
    {
        /// <summary>
        /// Cached by ToIEnumerableByValue, so it is built once and reused.
        /// </summary>
        EnumerableByValueDictionaryOfIEnumerable<TKey, TEnumerableValue, TValue> _dictionaryEnumerableByValue;
        IDictionary<TKey, TEnumerableValue> _dictionary;

        /// <summary>
        /// Initializes a new instance of <see cref="DictionaryOfIEnumerable&lt;TKey, TEnumerableValue, TValue&gt;"/> class.
        /// </summary>
        /// <param name="dictionary"></param>
        public DictionaryOfIEnumerable(IDictionary<TKey, TEnumerableValue> dictionary)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");
            // The given dictionary is kept by reference, not copied, so outside changes show
            // through this wrapper.
            _dictionary = dictionary;
        }

        #region IEnumerable<KeyValuePair<TKey,TEnumerableValue>> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="IEnumerator&lt;KeyValuePair&lt;TKey,TEnumerableValue&gt;&gt;"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<KeyValuePair<TKey, TEnumerableValue>> GetEnumerator()
        {
            // Enumerates the underlying key/value pairs unchanged.
            return _dictionary.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only drops references; the wrapped dictionary and its values are not disposed, and
            // any later use throws a null reference.
            _dictionaryEnumerableByValue = null;
            _dictionary = null;
        }

        #endregion

        /// <summary>
        /// Gets an <see cref="IEnumerable&lt;TValue&gt;"/> that iterates through the dictionary's data and nested enumerable and returns next T.
        /// </summary>
        /// <returns>An <see cref="IEnumerable&lt;TValue&gt;"/> that iterates through the dictionary's data and nested enumerable and returns next T.</returns>
        public IEnumerable<TValue> ToIEnumerableByValue()
        {
            // The flattened view is built lazily and wraps the live dictionary, so values added or
            // removed later appear when it is next enumerated.
            return _dictionaryEnumerableByValue ??
                   (_dictionaryEnumerableByValue = new EnumerableByValueDictionaryOfIEnumerable<TKey, TEnumerableValue, TValue>(_dictionary));
        }

        /// <summary>
        /// Gets the <see cref="IDictionary&lt;TKey, TValue&gt;.Values"/> ICollection of the 'base' IDictionary.
        /// </summary>
        protected ICollection<TEnumerableValue> Values { get { return _dictionary.Values; } }

        /// <summary>
        /// Gets the <see cref="IDictionary&lt;TKey, TValue&gt;.Keys"/> ICollection of the 'base' IDictionary.
        /// </summary>
        protected ICollection<TKey> Keys { get { return _dictionary.Keys; } }

        /// <summary>
        /// Determines whether the 'base' IDictionary contains an element with the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>true if the dictionary contains an element with the specified key; otherwise, false.</returns>
        protected bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Removes the item with the value with the specified key from the 'base' IDictionary.
        /// </summary>
        /// <param name="key">Key of the item to remove.</param>
        /// <returns>true if the item with the specified key is successfully removed; otherwise, false.</returns>
        protected bool Remove(TKey key)
        {
            return _dictionary.Remove(key);
        }

        /// <summary>
        /// Adds an item with the provided key and value to the 'base' IDictionary.
        /// </summary>
        /// <param name="key">The key of the item.</param>
        /// <param name="value">The value of the item.</param>
        protected void Add(TKey key, TEnumerableValue value)
        {
            _dictionary.Add(key, value);
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, the value associated with the specified key, if the key is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
        /// <returns>true if the object that implements IDictionary contains an element with the specified key; otherwise, false.</returns>
        protected bool TryGetValue(TKey key, out TEnumerableValue value)
        {
            return _dictionary.TryGetValue(key, out value);
        }
    }

    /// <summary>
    /// Represents an IDictionary{TKey, IEnumerable{TValue}} IEnumerable that ennumerates the objects by returning the next TValue in line.
    /// </summary>
    /// <typeparam name="TKey">The type of keys.</typeparam>
    /// <typeparam name="TEnumerableValue">The type of values in dictionary.</typeparam>
    /// <typeparam name="TValue">The type of values in enumerable values.</typeparam>
    internal class EnumerableByValueDictionaryOfIEnumerable<TKey, TEnumerableValue, TValue> : IDisposable, IEnumerable<TValue>
        where TEnumerableValue : IEnumerable<TValue>
    {
        IDictionary<TKey, TEnumerableValue> _dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="AT.Collections.Dictionaries.EnumerableByValueDictionaryOfIEnumerable&lt;TKey,TEnumerableValue,TValue&gt;"/> class.
        /// </summary>
        /// <param name="dictionary">The IDictionary.</param>
        public EnumerableByValueDictionaryOfIEnumerable(IDictionary<TKey, TEnumerableValue> dictionary)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");
            // Holds a reference to the dictionary, so each GetEnumerator call reflects its current
            // contents.
            _dictionary = dictionary;
        }

        #region IEnumerable<TValue> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator&lt;TValue&gt;"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<TValue> GetEnumerator()
        {
            // Each call creates a new enumerator, so several enumerations can run at the same time
            // on their own.
            return new NestedEnumerator<TEnumerableValue, TValue>(_dictionary.Values);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _dictionary = null;
        }
        #endregion
    }
}
