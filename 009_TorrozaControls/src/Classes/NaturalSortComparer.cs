/*
 * Compares items by a text key in natural order: runs of digits compare as numbers, and other runs
 * compare as ordinal text. Each constructor chooses how the key is read, either from a property
 * path, a delegate, a delegate given an extra object, or a reflected property. When none is given,
 * the key comes from ToString. Split keys are cached per string until Dispose empties the cache.
 */
using System.Numerics;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort;

namespace Torroza.Controls.Classes
{

    public class NaturalSortComparer<T> : IComparer<T>, IDisposable
    {

        /// <summary>
        /// Maps each key string to its split parts. The cache only grows while the comparer is in
        /// use.
        /// </summary>
        private Dictionary<string, string[]> _table = new Dictionary<string, string[]>();
        private readonly bool _isAscending;

        private readonly Func<T, string> _getPropertyFunction;

        /// <summary>
        /// This delegate receives _functionObject as its second argument on every call.
        /// </summary>
        private readonly Func<T, object, string> _getPropertyFunctionWithParameter;

        private readonly object _functionObject;

        private readonly PropertyInfo _propertyInfo;

        private readonly PropertyPathSetter _propertyPath;

        public NaturalSortComparer(bool inAscendingOrder = true)
        {
            _isAscending = inAscendingOrder;
        }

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
            // The reflected property is read through GetProperty, so this constructor uses the
            // same branch of Compare as a plain delegate.
            _getPropertyFunction = GetProperty;
        }

        public NaturalSortComparer(PropertyPathSetter propertyPath, bool inAscendingOrder = true)
        {
            _propertyPath = propertyPath;
            _isAscending = inAscendingOrder;
        }

        private string GetProperty(T item)
        {
            var val = _propertyInfo.GetValue(item, null);
            // A null property value becomes a null key, which the string comparison treats as
            // empty text.
            return val == null ? null : val.ToString();
        }

        public int Compare(T x, T y)
        {
            string xx;
            string yy;

            // Checks run in a fixed order, with the property path first. If no key source is set,
            // the key comes from ToString, and a null item throws there.
            if (_propertyPath != null)
            {
                // Convert.ToString turns a null value into an empty string.
                xx = Convert.ToString(_propertyPath.GetValue(x));
                yy = Convert.ToString(_propertyPath.GetValue(y));
            }
            else if (_getPropertyFunction != null)
            {
                xx = _getPropertyFunction.Invoke(x);
                yy = _getPropertyFunction.Invoke(y);
            }
            else if (_getPropertyFunctionWithParameter != null)
            {
                xx = _getPropertyFunctionWithParameter.Invoke(x, _functionObject);
                yy = _getPropertyFunctionWithParameter.Invoke(y, _functionObject);
            }
            else
            {
                xx = x.ToString();
                yy = y.ToString();
            }

            return Compare(xx, yy);

        }

        private int Compare(string x, string y)
        {
            // Equal strings, including two nulls, return 0 at once. A null compared with empty
            // text also ends at 0 further on.
            if (x == y)
            {
                return 0;
            }

            if (x == null)
            {
                x = string.Empty;
            }

            if (y == null)
            {
                y = string.Empty;
            }

            string[] x1;
            string[] y1;
            // The cache is keyed by the text before spaces are removed, so 'a 1' and 'a1' get
            // separate entries with identical parts.
            if (!_table.TryGetValue(x, out x1))
            {
                // Spaces are removed, and the capture group keeps the digit runs in the result.
                // For example, 'file12b' splits into 'file', '12', 'b', while 'file12' splits into
                // 'file', '12' and a trailing empty part.
                x1 = Regex.Split(x.Replace(" ", ""), "([0-9]+)");
                _table.Add(x, x1);
            }
            if (!_table.TryGetValue(y, out y1))
            {
                y1 = Regex.Split(y.Replace(" ", ""), "([0-9]+)");
                _table.Add(y, y1);
            }

            int returnVal;

            // The first differing part decides the order. For example, 'file2' and 'file10' first
            // differ at '2' and '10', which compare as numbers, so 'file2' comes first in
            // ascending order.
            for (int i = 0; i < x1.Length && i < y1.Length; i++)
            {
                if (x1[i] != y1[i])
                {
                    returnVal = PartCompare(x1[i], y1[i]);
                    return _isAscending ? returnVal : -returnVal;
                }
            }
            // This is reached only when one part list is a prefix of the other. The string with
            // more parts sorts first in ascending order, so 'a' (one part) comes after 'a1' (three
            // parts).
            if (y1.Length > x1.Length)
            {
                returnVal = 1;
            }
            else if (x1.Length > y1.Length)
            {
                returnVal = -1;
            }
            else
            {
                returnVal = 0;
            }
            // Descending order flips the sign of every result.
            return _isAscending ? returnVal : -returnVal;
        }

        private static int PartCompare(string left, string right)
        {
            BigInteger x, y;
            // BigInteger keeps long digit runs exact, even beyond the range of long. Text runs,
            // and a number compared with text, fall back to ordinal comparison, in which digits
            // sort before letters.
            if (!BigInteger.TryParse(left, out x))
                return string.Compare(left, right, StringComparison.Ordinal);

            return !BigInteger.TryParse(right, out y) ? string.Compare(left, right, StringComparison.Ordinal) : x.CompareTo(y);
        }

        public void Dispose()
        {
            _table.Clear();
            _table = null;
        }

    }

}
