/*
 * Argument checks on IComparable values that throw ArgumentOutOfRangeException with the offending
 * value in the message. The range checks include both bounds. Equality and membership are decided
 * by CompareTo returning zero, not by Equals.
 */
using System;
using System.Collections.Generic;

namespace AT.Utils
{
    internal static class ValidationUtils
    {   
        /// <summary>
        /// Both bounds pass: with min 1 and max 10, a value of 10 passes and 11 throws.
        /// </summary>
        public static void ThrowIfIsOutOfRange<T>(T min, T max, T value)where T:IComparable
        {
            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
                throw new ArgumentOutOfRangeException("value", string.Format("value {0} is out of range <{1}, {2}>", value, min, max));
        }

        /// <summary>
        /// Throws on the first element outside the range; an empty sequence passes.
        /// </summary>
        public static void ThrowIfIsOutOfRange<T>(T min, T max, IEnumerable<T> values) where T : IComparable
        {
            foreach (var value in values)
            {
                if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
                    throw new ArgumentOutOfRangeException("values", string.Format("value {0} is out of range <{1}, {2}>", value, min, max));
            }
        }

        /// <summary>
        /// Passes only when CompareTo reports zero.
        /// </summary>
        public static void ThrowIfIsNotEqual<T>(T expected,T value) where T : IComparable
        {
            if (value.CompareTo(expected)!=0 )
                throw new ArgumentOutOfRangeException("value", string.Format("value {0} is not equal to {1}", value, expected));
        }

        /// <summary>
        /// Passes when value matches any listed value by CompareTo; an empty list always throws.
        /// </summary>
        public static void ThrowIfIsOutOfRange<T>(IEnumerable<T> availableValues, T value) where T : IComparable
        {
            foreach (var available in availableValues)
            {
                if (value.CompareTo(available) == 0)
                    return;
            }
             throw new ArgumentOutOfRangeException("value");
        }
    }
}
