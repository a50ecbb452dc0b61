/*
 * Generic base for registers whose value is a list of items chosen from a set supplied by an
 * IValuesProvider. Before encoding, the list must contain no more than Length items and each item
 * must pass IsValid. IsValid is virtual, so subclasses can accept extra values such as an
 * empty-slot marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Common
{
    public abstract class FrameConfigurationT<T> : Register<IList<T>> where T : IComparable
    {
        /// <summary>
        /// Required in the constructor and read on every access to AvailableRegistersNumbers, so
        /// each access reflects the provider's current values.
        /// </summary>
        private readonly IValuesProvider<T> _availableValuesProvider;

        internal FrameConfigurationT(IValuesProvider<T> availableValuesProvider)
        {
            if (availableValuesProvider == null)
            {
                throw new ArgumentNullException("availableValuesProvider");
            }

            _availableValuesProvider = availableValuesProvider;
        }

        public ICollection<T> AvailableRegistersNumbers
        {
            get { return _availableValuesProvider.Values; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override void ValidateOnEncode(IList<T> value)
        {
            // The count is compared with the register's byte Length, so the item limit depends on
            // the register.
            if (value.Count > Length)
            {
                throw new ArgumentException("value is too long");
            }

            foreach (T registerNumber in value)
            {
                if (!IsValid(registerNumber))
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        protected virtual bool IsValid(T item)
        {
            return AvailableRegistersNumbers.Contains(item);
        }
    }
}
