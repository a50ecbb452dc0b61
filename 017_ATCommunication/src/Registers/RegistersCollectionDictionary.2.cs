/*
 * Keeps registers in a dictionary keyed by number and creates each one on first request through
 * the subclass's CreateRegister, instead of loading a fixed list. GetRegisters returns null, so
 * base methods that go through the Registers list return null. The overridden lookups and the read
 * list use the dictionary instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Registers
{
    public abstract class RegistersCollectionDictionary : RegistersCollection
    {
        private readonly RegistersDictionary _dictionary;

        protected abstract IRegister CreateRegister(byte number);

        protected RegistersCollectionDictionary()
        {
            _dictionary = new RegistersDictionary();
        }

        protected RegistersCollectionDictionary(IDictionary<byte, IRegister> dictionary)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");

            _dictionary = new RegistersDictionary(dictionary);
        }

        protected override IList<IRegister> GetRegisters()
        {
            return null;
        }

        /// <summary>
        /// A cache hit returns the stored register. A miss creates one and stores it, so later
        /// requests for the same number return the same object.
        /// </summary>
        public override IRegister GetOrCreateRegister(byte number)
        {
            IRegister register;
            if (_dictionary.TryGetValue(number, out register))
                return register;

            register = CreateRegister(number);
            _dictionary.Add(register);

            return register;
        }

        /// <summary>
        /// Returns any stored register without the base's IsRead and HasError checks; it returns
        /// null when that number was never created.
        /// </summary>
        public override IRegister GetReadRegister(byte number)
        {
            IRegister register;
            _dictionary.TryGetValue(number, out register);

            return register;
        }

        /// <summary>
        /// Ignores withErrors and IsRead: every stored register is copied into the new list.
        /// </summary>
        public override List<IRegister> GetReadRegisters(bool withErrors)
        {
            return _dictionary.ToList();
        }
    }
}
