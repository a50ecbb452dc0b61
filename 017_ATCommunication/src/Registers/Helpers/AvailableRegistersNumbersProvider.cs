/*
 * Gives the numbers of the registers in a RegistersCollection that pass a caller-supplied
 * predicate, building the set on the first read of Values and returning that same set afterwards.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;
using System;
using System.Collections.Generic;

namespace AT.Communication.Registers.Helpers
{
    internal class AvailableRegistersNumbersProvider : IValuesProvider<byte>
    {
        private readonly RegistersCollection _collection;
        private readonly Func<IRegister, bool> _isAvailable;
        private ICollection<byte> _registersNumbers;

        public AvailableRegistersNumbersProvider(
            RegistersCollection collection,
            Func<IRegister, bool> isAvailable)
        {
            if (collection == null)
            { throw new ArgumentNullException(nameof(collection)); }

            if (isAvailable == null)
            { throw new ArgumentNullException(nameof(isAvailable)); }

            _collection = collection;
            _isAvailable = isAvailable;
        }

        public ICollection<byte> Values
        {
            get 
            {
                // Cached result: later changes to the collection, or to what the predicate
                // returns, are not picked up.
                if (_registersNumbers != null)
                { return _registersNumbers; }

                // A HashSet keeps one copy of a number even if several listed registers share it.
                var numbers = new HashSet<byte>();

                for(int j = _collection.Registers.Count, i=0; i < j; i++)
                {
                    var reg = _collection.Registers[i];
                    if (_isAvailable(reg))
                    {
                        numbers.Add(reg.Number);
                    }
                }

                _registersNumbers = numbers;
                return _registersNumbers;
            }
        }
    }
}
