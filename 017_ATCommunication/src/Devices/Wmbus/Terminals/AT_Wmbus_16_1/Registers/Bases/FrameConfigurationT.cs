/*
 * Generic base for writable list registers. Before encoding, each entry is checked against a
 * maximum count and, by default, against the values an IValuesProvider offers.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases
{
    using System;
    using System.Collections.Generic;

    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Communication.Registers;

    public abstract class FrameConfigurationT<T> : Register<IList<T>> where T : IComparable
    {
        /// <summary>
        /// Set once in the constructor, which rejects null, so IsItemValid can use it without a
        /// check.
        /// </summary>
        internal readonly IValuesProvider<T> AvailableValuesProvider;

        internal FrameConfigurationT(IValuesProvider<T> availableValuesProvider)
        {
            if (availableValuesProvider == null)
            {
                throw new ArgumentNullException(nameof(availableValuesProvider));
            }

            this.AvailableValuesProvider = availableValuesProvider;
        }

        public override bool IsReadOnly => false;

        protected abstract int MaximumAmountOfItems { get; }

        /// <summary>
        /// The count is checked before the items, so a list that is too long fails with
        /// ArgumentException even if every item is valid. An empty list passes, and a null list
        /// throws NullReferenceException at value.Count.
        /// </summary>
        protected override void ValidateOnEncode(IList<T> value)
        {
            if (value.Count > this.MaximumAmountOfItems)
            {
                throw new ArgumentException("value is too long");
            }

            for (int i = 0; i < value.Count; i++)
            {
                T item = value[i];
                if (!this.IsItemValid(item))
                {
                    // The first invalid item stops validation, and later items are not checked.
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Virtual so that subclasses can accept extra values, as FrameConfiguration does.
        /// </summary>
        protected virtual bool IsItemValid(T item)
        {
            return this.AvailableValuesProvider.Values.Contains(item);
        }
    }
}
