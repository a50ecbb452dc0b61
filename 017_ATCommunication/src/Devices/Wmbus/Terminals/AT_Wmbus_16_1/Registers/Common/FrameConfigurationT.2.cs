/*
 * Generic base for writable registers whose value is a list of register numbers, each of which
 * must belong to a set supplied by an IValuesProvider given at construction. Before encoding,
 * ValidateOnEncode rejects lists longer than Length and any item that IsValid refuses. Subclasses
 * can override IsValid to admit extra values. The provider is queried on every access through
 * AvailableRegistersNumbers rather than copied at construction.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Common
{
    /// <summary>
    /// 	Base object for frame configuration registers.
    /// </summary>
    public abstract class FrameConfigurationT<T> : Register<IList<T>> where T : IComparable
    {
        #region private read-only field(s).

        /// <summary>
        /// Sole source of allowed numbers; the constructor guarantees it is not null.
        /// </summary>
        private readonly IValuesProvider<T> _availableValuesProvider;

        #endregion

        #region public property(es).

        /// <summary>
        /// 	Provides collection of available registers numbers.
        /// </summary>
        public ICollection<T> AvailableRegistersNumbers
        {
            get { return _availableValuesProvider.Values; }
        }

        #endregion

        #region Register<IList<T>> implementation

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override void ValidateOnEncode(IList<T> value)
        {
            // Length is the list capacity in items; an empty list passes both this check and the
            // loop below.
            if (value.Count > Length)
            {
                throw new ArgumentException("value is too long");
            }

            for (var i = 0; i < value.Count; i++)
            {
                var number = value[i];
                // Goes through the virtual IsValid so a subclass can accept values outside the
                // provider's set.
                if (!IsValid(number))
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

	    protected virtual bool IsValid(T item)
	    {
	        return AvailableRegistersNumbers.Contains(item);
	    }

        #endregion

        #region protected internal constructor(s)

        /// <summary>
        /// Internal, so only this assembly can create these registers; a null provider fails here
        /// rather than at the first validation.
        /// </summary>
        internal FrameConfigurationT(IValuesProvider<T> availableValuesProvider)
        {
            if (availableValuesProvider == null)
            {
                throw new ArgumentNullException("availableValuesProvider");
            }

            _availableValuesProvider = availableValuesProvider;
        }

        #endregion

    }
}
