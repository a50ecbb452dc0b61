using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Registers
{
    /// <summary>
    /// Implements container for AT registers.
    /// </summary>
    public abstract class RegistersCollectionDictionary : RegistersCollection
    {
        /// <summary>
        /// Registers are held here, keyed by number; the base Registers list stays null for this
        /// collection.
        /// </summary>
        private readonly RegistersDictionary _dictionary;

        /// <summary>
        /// Initializes a new instance of class <see cref="RegistersCollectionDictionary"/>
        /// with internal dictionary object.
        /// </summary>
        protected RegistersCollectionDictionary()
        {
            _dictionary = new RegistersDictionary();
        }

        /// <summary>
        /// Initializes a new instance of class <see cref="RegistersCollectionDictionary"/>
        /// with specified dictionary object.
        /// </summary>
        /// <param name="dictionary"></param>
        protected RegistersCollectionDictionary(IDictionary<byte, IRegister> dictionary)
        {
            if (dictionary == null)
            { throw new ArgumentNullException("dictionary"); }

            // The given dictionary is wrapped, not copied, so registers created here also appear
            // in the caller's dictionary.
            _dictionary = new RegistersDictionary(dictionary);
        }

        /// <summary>
        /// Creates instance of register.
        /// </summary>
        /// <param name="number">The register number.</param>
        /// <returns></returns>
        protected abstract IRegister CreateRegister(byte number);

        /// <summary>
        /// Gets collection of instances of registers.
        /// Collection of register does not support list, therefore this methods returns null.
        /// </summary>
        /// <returns></returns>
        protected override IList<IRegister> GetRegisters()
        {
            // Null leaves the base Registers list null, so list-based members such as
            // GetRegistersWithError return null here.
            return null;
        }

        /// <summary>
        /// Gets instance of register with specified number
        /// If register with specified number does not exists
        /// method creates instance of register
        /// and attaches it to collection.
        /// </summary>
        /// <param name="number">The register number.</param>
        /// <returns></returns>
        public override IRegister GetOrCreateRegister(byte number)
        {
            IRegister reg;
            if (_dictionary.TryGetValue(number, out reg))
            { return reg; }

            // CreateRegister must not return null, because Add reads its Number. The register's
            // Number must equal number; otherwise it is stored under another key, and later
            // lookups by number miss and create a new register each time.
            reg = CreateRegister(number);
            _dictionary.Add(reg);
            return reg;
        }

        /// <summary>
        /// Gets instance of register with specified number.
        /// </summary>
        /// <param name="number">The register number.</param>
        /// <returns></returns>
        public override IRegister GetReadRegister(byte number)
        {
            // Unlike the base, the register is returned whether or not it is read or has an error;
            // null only when it is absent.
            IRegister reg;
            _dictionary.TryGetValue(number, out reg);
            return reg;
        }

        /// <summary>
        /// Gets read registers.
        /// </summary>
        /// <param name="withErrors">
        /// Determines whether returning registers have to contanes registers with errors.
        /// </param>
        /// <returns></returns>
        public override List<IRegister> GetReadRegisters(bool withErrors)
        {
            // withErrors has no effect here: every stored register is returned, read or not, in
            // dictionary order.
            return _dictionary.ToList();
        }
    }
}
