using System;
using System.Collections.Generic;

namespace Apt.Utils {
    public static class ValidationUtils {
        /// <summary>
        /// Wyrzuca argumenot wyjątek, jeżeli wartość nie będzie w przedziale <paramref name="min"/>, <paramref name="max"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="min">wartość MIN</param>
        /// <param name="max">Wartość MAX</param>
        /// <param name="value">wartość do sprawdzenia</param>
        public static void ThrowIfIsOutOfRange<T>(T min, T max, T value) where T : System.IComparable {
            // Both bounds are inclusive. If min is above max, every value throws. value must not
            // be null, since CompareTo is called on it.
            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0) {
                throw new ArgumentOutOfRangeException("value", String.Format("value {0} is out of range <{1}, {2}>", value, min, max));
            }
        }

        /// <summary>
        /// Wyrzuca argumenot wyjątek, jeżeli wartość nie będzie w przedziale <paramref name="min"/>, <paramref name="max"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="min">wartość MIN</param>
        /// <param name="max">Wartość MAX</param>
        /// <param name="values">wartość do sprawdzenia</param>
        public static void ThrowIfIsOutOfRange<T>(T min, T max, IEnumerable<T> values) where T : System.IComparable {
            // Stops at the first value out of range. An empty sequence passes, and a null sequence
            // throws.
            foreach (T value in values) {
                if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0) {
                    throw new ArgumentOutOfRangeException("values", String.Format("value {0} is out of range <{1}, {2}>", value, min, max));
                }
            }
        }

        public static void ThrowIfIsNotEqual<T>(T expected, T value) where T : System.IComparable {
            // Equality here means CompareTo returns 0. Equals is not used.
            if (value.CompareTo(expected) != 0) {
                throw new ArgumentOutOfRangeException("value", String.Format("value {0} is not equal to {1}", value, expected));
            }
        }

        /// <summary>
        /// Scans the values in order. An empty availableValues always throws.
        /// </summary>
        public static void ThrowIfIsOutOfRange<T>(IEnumerable<T> availableValues, T value) where T : System.IComparable {
            foreach (var availableValue in availableValues) {
                if (value.CompareTo(availableValue) == 0) {
                    return;
                }
            }
            throw new ArgumentOutOfRangeException("value");
        }
    }
}
