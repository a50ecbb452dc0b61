using System;
using System.Collections.Generic;
using System.Numerics;
using System.Reflection;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort
{
    /// <summary>
    /// Sortowanie wartości w list obiektów
    /// http://stackoverflow.com/questions/5322462/how-to-sort-mixed-alphanumeric-strings-with-natural-sort-algorithm
    /// </summary>
    public class NaturalSortComparer<T> : IComparer<T>, IDisposable
    {
        private readonly bool _isAscending;

        private readonly Func<T, string> _getPropertyFunction;
        private readonly Func<T, object, string> _getPropertyFunctionWithParameter;

        private readonly object _functionObject;
        private readonly PropertyInfo _propertyInfo;
        private readonly PropertyPathSetter _propertyPath;

        private Dictionary<string, string[]> _table = new Dictionary<string, string[]>();

        /// <summary>
        /// Konstruktor kiedy obiekt jest string'iem.
        /// </summary>
        public NaturalSortComparer(bool inAscendingOrder = true)
        {
            _isAscending = inAscendingOrder;
        }

        /// <summary>
        /// Konstruktor kiedy serializujemy po określonej właściwości.
        /// </summary>
        public NaturalSortComparer(Func<T, string> getPropertyFunction, bool inAscendingOrder = true)
        {
            _isAscending = inAscendingOrder;
            _getPropertyFunction = getPropertyFunction;
        }

        public NaturalSortComparer(Func<T, object, string> getPropertyFunction, object functionObject, bool inAscendingOrder = true)
        {
            _isAscending = inAscendingOrder;
            _getPropertyFunctionWithParameter = getPropertyFunction;
            _functionObject = functionObject;
        }

        public NaturalSortComparer(PropertyInfo propertyInfo, bool inAscendingOrder = true)
        {
            _isAscending = inAscendingOrder;
            _propertyInfo = propertyInfo;
            _getPropertyFunction = GetProperty;
        }

        public NaturalSortComparer(PropertyPathSetter propertyPath, bool inAscendingOrder = true)
        {
            _propertyPath = propertyPath;
            _isAscending = inAscendingOrder;
        }

        public void Dispose()
        {
            _table.Clear();
            _table = null;
        }

        /// <summary>
        /// Implementacja IComperer.
        /// </summary>
        public int Compare(T x, T y)
        {
            string fullStringX, fullStringY;

            // Picks the text to compare in this order: property path, then function, then function
            // with parameter, then ToString. The PropertyInfo constructor goes through the plain
            // function.
            if (_propertyPath != null)
            {
                fullStringX = Convert.ToString(_propertyPath.GetValue(x));
                fullStringY = Convert.ToString(_propertyPath.GetValue(y));
            }
            else
            {
                if (_getPropertyFunction != null)
                {
                    fullStringX = _getPropertyFunction(x);
                    fullStringY = _getPropertyFunction(y);
                }
                else if (_getPropertyFunctionWithParameter != null)
                {
                    fullStringX = _getPropertyFunctionWithParameter(x, _functionObject);
                    fullStringY = _getPropertyFunctionWithParameter(y, _functionObject);
                }
                else
                {
                    fullStringX = x.ToString();
                    fullStringY = y.ToString();
                }
            }

            return Compare(fullStringX, fullStringY);
        }

        private string GetProperty(T item)
        {
            var value = _propertyInfo.GetValue(item, null);

            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// BigInteger lets digit runs of any length compare by value without overflow. For example,
        /// "00012" equals "12" here. Text that does not parse falls back to case-insensitive
        /// ordinal order.
        /// </summary>
        private static int PartCompare(string left, string right)
        {
            BigInteger xint;

            if (!BigInteger.TryParse(left, out xint))
            {
                return string.Compare(left, right, StringComparison.OrdinalIgnoreCase);
            }

            BigInteger yint;
            return !BigInteger.TryParse(right, out yint) ? string.Compare(left, right, StringComparison.OrdinalIgnoreCase) : xint.CompareTo(yint);
        }

        /// <summary>
        /// Returns the longest run of all digits or all non-digits starting at startIndex, and
        /// moves startIndex just past it. For example, "ab12c" from index 0 gives "ab" and index 2,
        /// then "12" and index 4. startIndex must be less than the string length.
        /// </summary>
        private static string GetChunk(ref int startIndex, string str)
        {
            var max = str.Length;

            var currentChar = str[startIndex];

            var chunkLength = 0;

            var chunk = new char[max];

            // Extracting characters
            do
            {
                chunk[chunkLength++] = currentChar;

                startIndex++;

                if (startIndex >= max)
                {
                    break;
                }

                currentChar = str[startIndex];
            } while (char.IsDigit(currentChar) == char.IsDigit(chunk[0]));

            return new string(chunk, 0, chunkLength);
        }

        /// <summary>
        /// Null is treated as an empty string. The strings are compared chunk by chunk. For
        /// example, "A2" against "A10" gives "A" = "A", then 2 &lt; 10, so "A2" comes first.
        /// </summary>
        private int Compare(string s1, string s2)
        {
            s1 = s1 ?? string.Empty;
            s2 = s2 ?? string.Empty;

            var length1 = s1.Length;

            var length2 = s2.Length;

            var i1 = 0;

            var i2 = 0;

            while (i1 < length1 && i2 < length2)
            {
                // Compare one character at a time...
                var c1 = GetChunk(ref i1, s1);
                var c2 = GetChunk(ref i2, s2);

                int result;

                // Compare sub-chunk...If it is int value, compare them numerically
                if (char.IsDigit(c1[0]) && char.IsDigit(c2[0]))
                {
                    result = PartCompare(c1, c2);
                }
                else
                {
                    // Two text chunks, or a text chunk against a digit chunk, are compared
                    // case-insensitively by ordinal.
                    result = string.Compare(c1, c2, StringComparison.OrdinalIgnoreCase);
                }

                if (result != 0)
                {
                    return _isAscending ? result : -result;
                }
            }

            // When every compared chunk is equal, the shorter string comes first. For example,
            // "A1" sorts before "A01". Descending order negates this result as well.
            return _isAscending ? length1 - length2 : -(length1 - length2);
        }
    }
}
