/*
 * Presents a dictionary keyed by register number as an ICollection<IRegister>, so membership,
 * removal and lookup go by Number rather than by instance. RegistersCollectionDictionary fills it
 * through GetOrCreateRegister and lists it for GetReadRegisters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AT.Communication.Registers
{
    internal class RegistersDictionary : ICollection<IRegister>
    {
        private readonly IDictionary<byte, IRegister> _dictionary;

        public bool TryGetValue(byte key, out IRegister value)
        {
            return _dictionary.TryGetValue(key, out value);
        }

        public RegistersDictionary()
        {
            _dictionary = new Dictionary<byte, IRegister>();
        }

        public RegistersDictionary(IDictionary<byte, IRegister> dictionary)
        {
            if (dictionary == null)
            { throw new ArgumentNullException(nameof(dictionary)); }

            // The given dictionary is kept by reference, not copied, so changes made through
            // either one show in both.
            _dictionary = dictionary;
        }

        public void Add(IRegister item)
        {
            // With the default Dictionary, a second register with the same Number throws
            // ArgumentException.
            _dictionary.Add(item.Number, item);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public bool Contains(IRegister item)
        {
            // Compares by Number only, so a different instance with the same number counts as
            // present; Remove works the same way.
            return _dictionary.ContainsKey(item.Number);
        }

        public void CopyTo(IRegister[] array, int arrayIndex)
        {
            _dictionary.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return _dictionary.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _dictionary.IsReadOnly;
            }
        }

        public bool Remove(IRegister item)
        {
            return _dictionary.Remove(item.Number);
        }

        /// <summary>
        /// Yields only the registers; the numbers are available through each register's Number.
        /// </summary>
        public IEnumerator<IRegister> GetEnumerator()
        {
            return _dictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
