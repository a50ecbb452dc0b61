/*
 * Supplies the numbers of the collection's registers that pass the isAvailable predicate; they are
 * computed on the first read of Values and cached.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals;
using AT.Communication.Devices.Wmbus.Terminals.Models;

namespace AT.Communication.Registers.Helpers
{
    internal class AvailableRegistersNumbersProvider : IValuesProvider<byte>
    {
        private readonly RegistersCollection _collection;
        private readonly Func<IRegister, bool> _isAvailable;

        private ICollection<byte> _registersNumbers;

        public AvailableRegistersNumbersProvider(RegistersCollection collection, Func<IRegister, bool> isAvailable)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            if (isAvailable == null)
                throw new ArgumentNullException("isAvailable");

            _collection = collection;
            _isAvailable = isAvailable;
        }

        public ICollection<byte> Values
        {
            get
            {
                // The result is cached after the first call, even when empty, so registers added
                // later or changes in what the predicate returns are not seen.
                if (_registersNumbers != null)
                    return _registersNumbers;

                // The HashSet keeps each number once if several registers share it.
                var number = new HashSet<byte>();
                for (int i = 0; i < _collection.Registers.Count; i++)
                {
                    IRegister register = _collection.Registers[i];
                    if (_isAvailable(register))
                        number.Add(register.Number);
                }

                _registersNumbers = number;

                return _registersNumbers;
            }
        }
    }
}
