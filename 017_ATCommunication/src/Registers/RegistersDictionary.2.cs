/*
 * Collection of registers keyed by Number. Add, Contains and Remove look only at the number, so a
 * different register object with the same number counts as present, and removing it removes the
 * stored one. The second constructor uses the dictionary passed to it directly instead of copying
 * it, so changes show up on both sides.
 */
using System;
using System.Collections.Generic;

namespace AT.Communication.Registers
{
    class RegistersDictionary : ICollection<IRegister>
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
                throw new ArgumentNullException("dictionary");

            _dictionary = dictionary;
        }

        public void Add(IRegister item)
        {
            // With a Dictionary, a second register with the same number throws ArgumentException.
            // A null item throws when its Number is read.
            _dictionary.Add(item.Number, item);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public bool Contains(IRegister item)
        {
            return _dictionary.ContainsKey(item.Number);
        }

        public void CopyTo(IRegister[] array, int arrayIndex)
        {
            _dictionary.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return _dictionary.IsReadOnly; }
        }

        public bool Remove(IRegister item)
        {
            return _dictionary.Remove(item.Number);
        }

        /// <summary>
        /// Enumerates the registers in the order of the dictionary's Values.
        /// </summary>
        public IEnumerator<IRegister> GetEnumerator()
        {
            return _dictionary.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
