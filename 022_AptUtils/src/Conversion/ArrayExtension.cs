/*
 * Provides extension helpers for arrays and lists: moving, slicing, resizing, concatenating,
 * comparing, hashing and searching elements, plus joining lists into strings. Most byte-array
 * operations return a new array and leave the input unchanged; MoveElements and Fill write in
 * place, and Resize can return the input itself. The byte-to-text path funnels every convenience
 * overload into one formatter. That formatter fills a pre-sized char buffer element by element, in
 * hexadecimal or decimal, with optional prefix, zero padding and space padding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace Apt.Utils.Conversion
{
    public static class ArrayExtension
    {

        /// <summary>
        /// One shared zero-length instance; because it has no elements, nothing can be written into
        /// it.
        /// </summary>
        public static readonly byte[] Empty = new byte[0];

        /// <summary>
        /// Moves elements inside <paramref name="array"/>.
        /// </summary>
        /// <typeparam name="T">array element type</typeparam>
        /// <param name="array">array to be modified</param>
        /// <param name="index">zero-based index of first element to be moved</param>
        /// <param name="length">number of elements to be moved</param>
        /// <param name="offset">number of places to move entries. If offset is a positive number, elements will be moved to right,
        /// if it is a negative number, elements will be moved to left. If offset is 0, exception will be thrown.</param>
        public static void MoveElements<T>(this T[] array, int index, int length, int offset)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (index < 0)
                throw new ArgumentOutOfRangeException("index");
            if (index + length > array.Length)
                throw new ArgumentException("array is not long enough", "array");

            // Moving right, the loop runs from the last element down so that no source slot is
            // overwritten before it is read. Example: [1,2,3,0,0] with index 0, length 2 and
            // offset 2 becomes [0,0,1,2,0]. The value that sat at the target position is lost.
            if (offset > 0)
            {
                if (index + length + offset > array.Length)
                    throw new ArgumentException("array is not long enough", "array");

                for (int i = index + length - 1; i >= index; i--)
                {
                    array[i + offset] = array[i];
                    array[i] = default(T);
                }
                
                // Clear moved elements
                Array.Clear(array, index, Math.Min(offset, length));
            }
            else if (offset < 0)
            {
                // Moving left, the loop runs upward for the same reason. Example: [0,1,2,3] with
                // index 2, length 2 and offset -1 becomes [0,2,3,0].
                if (index + offset < 0)
                    throw new ArgumentOutOfRangeException("offset");

                for (int i = index; i < index + length; i++)
                {
                    array[i + offset] = array[i];
                    array[i] = default(T);
                }

                // Clear moved elements
                Array.Clear(array, Math.Max(index, index + length + offset), Math.Min(-offset, length));
            }
            else
                throw new ArgumentOutOfRangeException("offset", "offset cannot be 0");
        }

        /// <summary>
        /// Converts the <paramref name="list"/> of elements to string.
        /// </summary>
        /// <typeparam name="T">type of element in list</typeparam>
        /// <param name="sb">StringBuilder to use.</param>
        /// <param name="list">List to convert</param>
        /// <param name="elementToString">function which converts each element to string</param>
        /// <param name="separator">string used as separator in resulting string</param>
        public static String ToString<T>(this StringBuilder sb, IList<T> list, Func<T, String> elementToString, String separator)
        {
            if (sb == null)
                throw new ArgumentNullException("sb");
            if (list == null)
                throw new ArgumentNullException("list");
            if (elementToString == null)
                throw new ArgumentNullException("elementToString");
            if (separator == null)
                throw new ArgumentNullException("separator");

            // Every element except the last is followed by the separator; an empty list adds
            // nothing. The returned string includes whatever the builder already held before the
            // call.
            for (var i = 0; i < list.Count - 1; i++)
            {
                sb.Append(String.Format("{0}{1}", elementToString(list[i]), separator));
            }

            if (list.Count > 0)
                sb.Append(elementToString(list[list.Count - 1]));

            return sb.ToString();
        }

        /// <summary>
        /// Converts the <paramref name="list"/> of elements to string.
        /// </summary>
        /// <typeparam name="T">type of element in list</typeparam>
        /// <param name="list">List to convert</param>
        /// <param name="elementToString">function which converts each element to string</param>
        /// <param name="separator">string used as separator in resulting string</param>
        public static String ToString<T>(this IList<T> list, Func<T, String> elementToString, String separator)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            if (elementToString == null)
                throw new ArgumentNullException("elementToString");
            if (separator == null)
                throw new ArgumentNullException("separator");

            var sb = new StringBuilder();

            // Uses the same joining rule as the builder overload, but on a fresh builder. For
            // example, [1,2,3] with ", " gives "1, 2, 3".
            for (var i = 0; i < list.Count - 1; i++)
            {
                sb.Append(String.Format("{0}{1}", elementToString(list[i]), separator));
            }

            if (list.Count > 0)
                sb.Append(elementToString(list[list.Count - 1]));

            return sb.ToString();
        }

        /// <summary>
        /// Converts the <paramref name="list"/> to string.
        /// </summary>
        /// <typeparam name="T">type of element in list</typeparam>
        /// <param name="list">list to convert</param>
        /// <param name="elementToString">function which converts each element to string</param>
        public static String ToString<T>(this IList<T> list, Func<T, String> elementToString)
        {
            return ToString(list, elementToString, ", ");
        }

        public static IList<TSource> GetAndRemoveWhere<TSource>(this IList<TSource> source, Func<TSource, Boolean> predicate)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (predicate == null)
                throw new ArgumentNullException("predicate");

            var returned = new List<TSource>();
            var index = 0;

            // The index advances only when an element is kept, because RemoveAt shifts the next
            // element into the current slot. Example: [1,2,3,4] with an even-number predicate
            // returns [2,4] and leaves [1,3].
            while (index < source.Count)
            {
                var element = source[index];
                if (predicate(element))
                {
                    returned.Add(element);
                    source.RemoveAt(index);
                }
                else
                    index++;
            }

            return returned;
        }

        /// <summary>
        /// Plain holder filled by FindMinAndMax.
        /// </summary>
        public class MinMax<T>
        {
            public T Min;
            public T Max;
        }

        /// <summary>
        /// Finds minimum and maximum values inside of enumurable
        /// </summary>
        /// <returns>null if enumerable does not have any elements, otherwise an instance for which Min
        /// and Max fields are set.</returns>
        public static MinMax<T> FindMinAndMax<T>(this IEnumerable<T> enumerable) where T : IComparable<T>
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");
            // The sequence is enumerated up to three times (Any, FirstOrDefault, foreach), so a
            // lazily produced sequence runs again each time.
            if (!enumerable.Any())
                return null;

            var firstElement = enumerable.FirstOrDefault();

            var curr = new MinMax<T>()
                       {
                           Min = firstElement,
                           Max = firstElement
                       };

            foreach (var s in enumerable)
            {
                // Since Max never falls below Min, an element that lowers Min cannot also raise
                // Max, so else-if is enough. Ties keep the earlier element.
                if (s.CompareTo(curr.Min) < 0)
                    curr.Min = s;
                else if (s.CompareTo(curr.Max) > 0)
                    curr.Max = s;
            }

            return curr;
        }

        public static Int32 GetArrayHashCode(this byte[] array)
        {
            // Null gives 0. Seeding with Length + 1 makes an empty array hash to 1.
            if (array == null)
                return 0;

            var hash = array.Length + 1;
            unchecked
            {
                foreach (var val in array)
                {
                    // Each step computes hash * 33 XOR the byte value; unchecked lets it wrap.
                    // Example: [1] gives 2, then 66 ^ 1 = 67.
                    hash = ((hash << 5) + hash) ^ val.GetHashCode();
                }
            }
            return hash;
        }

        /// <summary>
        /// Selects hexadecimal digits with or without a leading "0x", or decimal digits, for the
        /// byte formatter.
        /// </summary>
        public enum ElementFormat
        {
            Hex,
            HexWith0XPrefix,
            Dec
        }

        public static String ToStringDec(this byte[] array)
        {
            // Space-separated decimal with no padding, for example [7, 200] gives "7 200".
            return ToString(array, 0, array.Length, ElementFormat.Dec, " ", 0, 0);
        }

        /// <summary>
        /// Two-digit hexadecimal, space-separated, for example [0x0A, 0xFF] gives "0A FF". Written
        /// as array.ToString(), the call binds to object.ToString, so this overload is reached
        /// through static call syntax.
        /// </summary>
        public static String ToString(this byte[] array)
        {
            return ToString(array, 0, array.Length, ElementFormat.Hex, " ", 2, 0);
        }

        public static String ToString(this byte[] array, int index, int length, String separator)
        {
            return ToString(array, index, length, ElementFormat.Hex, separator, 2, 0);
        }

        public static String ToString(this byte[] array, String separator)
        {
            return ToString(array, 0, array.Length, ElementFormat.Hex, separator, 2, 0);
        }

        /// <summary>
        /// Digit table indexed by digit value; the decimal path uses only the first ten entries.
        /// </summary>
        static readonly Char[] Characters = "0123456789ABCDEF".ToCharArray();
        static readonly Char[] Prefix0X = "0x".ToCharArray();
        static readonly Char[] PrefixEmpty = new char[0];

        public static String ToString(this byte[] array, int index, int length, ElementFormat elementFormat, String separator, int zeroLeftPadding, int spaceLeftPadding = 0)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (separator == null)
                throw new ArgumentNullException("separator");
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "length can't be less than zero");
            if (index > array.Length - length || index < 0)
                throw new ArgumentException("array was not long enough", "array");
            // Returning here also avoids reading array[index] below when index equals the array
            // length.
            if (length == 0)
                return String.Empty;

            if (zeroLeftPadding < 0)
                zeroLeftPadding = 0;

            if (spaceLeftPadding < 0)
                spaceLeftPadding = 0;

            // The buffer is sized for the widest element this padding allows, and the result is
            // cut to the chars actually written (curr).
            var leftPadding = zeroLeftPadding > spaceLeftPadding ? zeroLeftPadding : spaceLeftPadding;
            if (elementFormat == ElementFormat.Hex || elementFormat == ElementFormat.HexWith0XPrefix)
            {
                // Hex
                var prefix = elementFormat == ElementFormat.HexWith0XPrefix ? Prefix0X : PrefixEmpty;
                var sb = new Char[length * ((leftPadding > 2 ? leftPadding : 2) + prefix.Length + separator.Length) - separator.Length];
                var curr = 0;
                var i = index;

                var max = i + length;
                // The first element is written before the loop, so the loop can emit each
                // separator before its element and none trails.
                var b = array[i];
                var upper = (Byte)(b / 16);

                // Adding space if required. Checking if there's anything to add.                    
                var leftPaddingWithPrefix = (zeroLeftPadding >= 2 ? zeroLeftPadding : (upper > 0 ? 2 : 1)) + prefix.Length;
                if (spaceLeftPadding > leftPaddingWithPrefix)
                {
                    var max2 = curr + (spaceLeftPadding - leftPaddingWithPrefix);
                    for (; curr < max2; curr++)
                        sb[curr] = ' ';
                }

                // Adding prefix, e.g. "0x"
                for (int j = 0; j < prefix.Length; j++)
                {
                    sb[curr] = prefix[j];
                    curr++;
                }

                // Adding padded zeroes if required
                if (zeroLeftPadding > 2)
                {
                    var max3 = curr + (zeroLeftPadding - 2);
                    for (; curr < max3; curr++)
                        sb[curr] = '0';
                }

                // The high digit is written when non-zero, or as '0' when at least two digits are
                // requested; the low digit always follows.
                if (upper > 0)
                    sb[curr++] = Characters[upper];
                else if (zeroLeftPadding >= 2)
                    sb[curr++] = '0';

                sb[curr++] = Characters[b % 16];

                i++;

                // Repeats the first element's steps for each remaining byte, after its separator.
                for (; i < max; i++)
                {
                    for (int j = 0; j < separator.Length; j++, curr++)
                        sb[curr] = separator[j];

                    b = array[i];
                    upper = (Byte)(b / 16);

                    leftPaddingWithPrefix = (zeroLeftPadding >= 2 ? zeroLeftPadding : (upper > 0 ? 2 : 1)) + prefix.Length;
                    if (spaceLeftPadding > leftPaddingWithPrefix)
                    {
                        var max2 = curr + (spaceLeftPadding - leftPaddingWithPrefix);
                        for (; curr < max2; curr++)
                            sb[curr] = ' ';
                    }

                    for (var j = 0; j < prefix.Length; j++)
                    {
                        sb[curr] = prefix[j];
                        curr++;
                    }

                    // Apply or skip padding
                    if (zeroLeftPadding > 2)
                    {
                        var max3 = curr + (zeroLeftPadding - 2);
                        for (; curr < max3; curr++)
                            sb[curr] = '0';
                    }

                    if (upper > 0)
                        sb[curr++] = Characters[upper];
                    else if (zeroLeftPadding >= 2)
                        sb[curr++] = '0';

                    sb[curr++] = Characters[b % 16];
                }

                return new String(sb, 0, curr);
            }
            else
            {
                // Default (Decimal)
                var sb = new Char[length * ((leftPadding > 3 ? leftPadding : 3) + separator.Length) - separator.Length];
                var curr = 0;
                var i = index;

                var max = i + length;
                var b = array[i];
                // Splits the byte into hundreds (b1) and tens (b2); the units come from b % 10.
                // Example: 205 gives b1 = 2, b2 = 0, units 5.
                var b1 = (Byte)(b / 100);
                var b2 = (Byte)((b - (b1 * 100)) / 10);

                // Adding space if required. Checking if there's anything to add.
                var leftPaddingWithPrefix = zeroLeftPadding + (zeroLeftPadding < 3 && b1 == 0 ? 0 : 1) + (zeroLeftPadding < 2 && b1 == 0 && b2 == 0 ? 0 : 1);
                if (spaceLeftPadding > leftPaddingWithPrefix)
                {
                    var max2 = curr + (spaceLeftPadding - leftPaddingWithPrefix);
                    for (; curr < max2; curr++)
                        sb[curr] = ' ';
                }

                // Apply or skip padding
                if (zeroLeftPadding > 3)
                {
                    var max3 = curr + (zeroLeftPadding - 3);
                    for (; curr < max3; curr++)
                        sb[curr] = '0';
                }

                // With hundreds present, both the hundreds and tens digits are written. Otherwise
                // the tens digit is written when padding to three or when it is non-zero, and a
                // '0' when padding to two. Examples: zero 3 with 7 gives "007"; zero 0 with 42
                // gives "42".
                if (b1 > 0)
                {
                    sb[curr++] = Characters[b1];
                    sb[curr++] = Characters[b2];
                }
                else if (zeroLeftPadding >= 3)
                {
                    sb[curr++] = '0';
                    sb[curr++] = Characters[b2];
                }
                else if (b2 > 0)
                    sb[curr++] = Characters[b2];
                else if (zeroLeftPadding >= 2)
                    sb[curr++] = '0';

                sb[curr++] = Characters[b % 10];
                i++;

                // Repeats the first element's steps for each remaining byte, after its separator.
                for (; i < max; i++)
                {
                    for (int j = 0; j < separator.Length; j++, curr++)
                        sb[curr] = separator[j];

                    b = array[i];
                    b1 = (Byte)(b / 100);
                    b2 = (Byte)((b - b1 * 100) / 10);

                    leftPaddingWithPrefix = zeroLeftPadding + (zeroLeftPadding < 3 && b1 == 0 ? 0 : 1) + (zeroLeftPadding < 2 && b1 == 0 && b2 == 0 ? 0 : 1);

                    if (spaceLeftPadding > leftPaddingWithPrefix)
                    {
                        var max2 = curr + (spaceLeftPadding - leftPaddingWithPrefix);
                        for (; curr < max2; curr++)
                            sb[curr] = ' ';
                    }

                    //Apply or skip padding
                    if (zeroLeftPadding > 3)
                    {
                        var max3 = curr + (zeroLeftPadding - 3);
                        for (; curr < max3; curr++)
                            sb[curr] = '0';
                    }

                    if (b1 > 0)
                    {
                        sb[curr++] = Characters[b1];
                        sb[curr++] = Characters[b2];
                    }
                    else if (zeroLeftPadding >= 3)
                    {
                        sb[curr++] = '0';
                        sb[curr++] = Characters[b2];
                    }
                    else if (b2 > 0)
                        sb[curr++] = Characters[b2];
                    else if (zeroLeftPadding >= 2)
                        sb[curr++] = '0';

                    sb[curr++] = Characters[b % 10];
                }

                return new String(sb, 0, curr);
            }
        }

        public static Boolean AreEqual<T>(this IList<T> array1, IList<T> array2)
        {
            // Two nulls count as equal, but null versus non-null does not. Elements are compared
            // with object.Equals, which also handles null elements.
            if (array1 == null)
                return array2 == null;

            if (array2 == null)
                return false;

            if (array1.Count != array2.Count)
                return false;

            for (var i = 0; i < array1.Count; i++)
            {
                if (!Equals(array1[i], array2[i]))
                    return false;
            }

            return true;
        }

        public static Boolean AreEqual(this byte[] array1, byte[] array2)
        {
            // Same null and length rules as the list overload, but compares bytes directly without
            // boxing.
            if (array1 == null)
                return array2 == null;
            
            if (array2 == null)
                return false;

            if (array1.Length != array2.Length)
                return false;

            for (var i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                    return false;
            }

            return true;
        }

        public static void Fill(this byte[] array, int index, int length, byte value)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", "index can't be less than zero");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "length can't be less than zero");
            // Range checks match those of the byte formatter, so index + length may reach but not
            // pass the array end.
            if (index > array.Length - length || index < 0)
                throw new ArgumentException("array was not long enough", "array");            
            // A zero fill goes through Array.Clear instead of the loop.
            if (value == 0)
            {
                Array.Clear(array, index, length);
                return;
            }

            var max = index + length;
            for (var i = index; i < max; i++)
                array[i] = value;
        }

        /// <summary>
        /// Drops the first pointer bytes into a new array; pointer equal to Length gives an empty
        /// array.
        /// </summary>
        public static byte[] TrimLeft(this byte[] array, int pointer)
        {
            if (array == null)
                throw new NullReferenceException();
            if (pointer > array.Length)
                throw new Exception("Invalid newSize value");

            var returned = new byte[array.Length - pointer];
            Array.Copy(array, pointer, returned, 0, returned.Length);
            return returned;
        }

        public static byte[] Resize(this byte[] array, int size)
        {
            // Pads the added tail with zeros.
            return Resize(array, size, 0);
        }

        public static byte[] Create(int size, byte initValue)
        {
            var returned = new byte[size];
            // A new byte array is already all zeros, so Fill runs only for a non-zero value.
            if (initValue != 0)
                Fill(returned, 0, returned.Length, initValue);
            return returned;
        }

        public static byte[] Resize(this byte[] array, int size, byte initializeValue)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            // Equal size returns the same instance, not a copy, so later writes to the result also
            // change the input. Shrinking throws.
            if (array.Length == size)
                return array;
            if (size < array.Length)
                throw new Exception("Invalid size");

            var returned = new byte[size];
            Array.Copy(array, 0, returned, 0, array.Length);

            // Only the added tail gets initializeValue; the copied bytes keep their values.
            if (initializeValue != 0)
                for (var i = array.Length; i < returned.Length; i++)
                    returned[i] = initializeValue;
            return returned;
        }

        /// <summary>
        /// The debugger steps over this method rather than into it.
        /// </summary>
        [DebuggerStepThrough]
        public static byte[] GetSubArray(this byte[] array, int index, int size)
        {
            if (array == null)
                throw new NullReferenceException();
            // Checks that index + size fits before copying size bytes starting at index.
            if (array.Length < size + index)
                throw new ArgumentOutOfRangeException();

            var returned = new byte[size];
            Array.Copy(array, index, returned, 0, returned.Length);

            return returned;
        }

        public static T[] Push<T>(this T[] array1, T[] array2)
        {
            // Push and Merge with two arrays both return a new concatenated array and leave both
            // inputs untouched.
            var returned = new T[array1.Length + array2.Length];
            array1.CopyTo(returned, 0);
            array2.CopyTo(returned, array1.Length);
            return returned;
        }

        public static T[] Push<T>(this T[] array1, T value)
        {
            // Every append allocates and copies the whole array, so building an array this way
            // costs time proportional to the square of its length.
            var returned = new T[array1.Length + 1];
            array1.CopyTo(returned, 0);
            returned[array1.Length] = value;
            return returned;
        }

        public static T[] Merge<T>(this T[] array1, T[] array2)
        {
            var returned = new T[array1.Length + array2.Length];
            array1.CopyTo(returned, 0);
            array2.CopyTo(returned, array1.Length);
            return returned;
        }

        /// <summary>
        /// The sequence is enumerated twice, first to total the lengths and then to copy, so it
        /// must yield the same arrays both times. Example: [[1,2],[3]] gives [1,2,3].
        /// </summary>
        public static T[] Merge<T>(this IEnumerable<T[]> arrays)
        {
            var countTotal = 0;
            foreach (var t in arrays)
            {
                countTotal += t.Length;
            }

            var returned = new T[countTotal];
            var curr = 0;
            foreach (var array in arrays)
            {
                array.CopyTo(returned, curr);
                curr += array.Length;
            }
            return returned;
        }

        /// <summary>
        /// Written as array.Clone(), the call binds to Array.Clone, which returns object, so this
        /// typed copy is reached through static call syntax.
        /// </summary>
        public static byte[] Clone(this byte[] array)
        {
            var returned = new byte[array.Length];
            Array.Copy(array, returned, array.Length);
            return returned;
        }

        /// <summary>
        /// Compares a list element (t1) with a search key of a possibly different type (t2): a
        /// negative result means the element sorts before the key, and a positive result means it
        /// sorts after.
        /// </summary>
        public delegate Int32 BinarySearchComparer<T1, T2>(T1 t1, T2 t2);

        /// <summary>
        /// The list must be sorted in the order compare implies. A miss returns -1, not a
        /// complement of the insertion point. Example: [1,3,5,7] searching for 5 probes index 1,
        /// then index 2, and returns 2.
        /// </summary>
        public static Int32 BinarySearch<T1, T2>(this IList<T1> list, T2 value, BinarySearchComparer<T1, T2> compare)
        {
            int first = 0;
            int last = list.Count - 1;
            while (first <= last)
            {
                int middle = (first + last) >> 1;
                int comparison = compare(list[middle], value);
                if (comparison == 0)
                    return middle;
                else if (comparison > 0)
                    last = middle - 1;
                else
                    first = middle + 1;
            }
            return -1;
        }

        public static byte[] Copy(this byte[] array, int offset, int count)
        {
            // Copies count bytes starting at offset; out-of-range arguments are reported by
            // Array.Copy.
            var ret = new byte[count];
            Array.Copy(array, offset, ret, 0, count);
            return ret;
        }
    }
}
