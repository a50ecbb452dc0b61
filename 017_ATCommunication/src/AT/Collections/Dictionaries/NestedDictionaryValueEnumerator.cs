using System;
using System.Collections;
using System.Collections.Generic;
namespace AT.Collections.Dictionaries
{
    /// <summary>
    /// Represents the enumerator
    /// </summary>
    /// <typeparam name="TKey">Type of dictionary's key.</typeparam>
    /// <typeparam name="T">Type of items in IDictionary.</typeparam>
    /// <typeparam name="TDictionary">Type of NestedEnumerator's dictionary.</typeparam>
    public class NestedDictionaryValueEnumerator<TKey, T, TDictionary> : IEnumerator<T>, IEnumerator, IDisposable
        where TDictionary: class, IDictionary<TKey, T>
    {
        IEnumerator<TDictionary> _enumerator;
        IEnumerator<T> _innerEnumerator;
        /// <summary>
        /// True once an inner enumerator exists; until then _innerEnumerator is null and must not
        /// be touched.
        /// </summary>
        bool _isEnumerator2Available;

        /// <summary>
        /// Initializes a new instance of <see cref="NestedDictionaryValueEnumerator&lt;TKey, T, TDictionary&gt;"/> class.
        /// </summary>
        /// <param name="list">The list of IDictionaries to enumerate.</param>
        public NestedDictionaryValueEnumerator(IEnumerable<TDictionary> list)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            _enumerator = list.GetEnumerator();
        }

        #region IEnumerator Members

        /// <summary>
        /// Advances the enumerator to the next element of the collection.
        /// </summary>
        /// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
        public bool MoveNext()
        {
            // Keep draining the current dictionary before moving on to the next one.
            if (_isEnumerator2Available && _innerEnumerator.MoveNext())
                return true;

            while (_enumerator.MoveNext())
            {
                // Null dictionaries in the outer sequence are skipped, not reported as errors.
                if (_enumerator.Current != null)
                {
                    _innerEnumerator = _enumerator.Current.Values.GetEnumerator();
                    _isEnumerator2Available = true;
                    // Empty dictionaries are passed over by the loop, so a sequence like {a}, {},
                    // {b} yields a then b.
                    if (_innerEnumerator.MoveNext())
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first element in the collection.
        /// </summary>
        void IEnumerator.Reset()
        {
            // Throws if the outer enumerator does not support Reset, which many iterator-generated
            // enumerators do not.
            _enumerator.Reset();
            _isEnumerator2Available = false;
            _innerEnumerator = null;
        }

        object IEnumerator.Current
        {
            // Reading Current before the first successful MoveNext throws, because the inner
            // enumerator is still null.
            get { return _innerEnumerator.Current; }
        }

        T IEnumerator<T>.Current
        {
            get { return _innerEnumerator.Current; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The inner enumerator is disposed only if one was created; the outer one is always
            // disposed, so a second call throws on the null field.
            if (_isEnumerator2Available)
            {
                _innerEnumerator.Dispose();
                _innerEnumerator = null;
            }
            _enumerator.Dispose();
            _enumerator = null;
        }
        #endregion
    }
}
