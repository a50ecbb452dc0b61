/*
 * Orders int arrays element by element, as dictionary order does for words, so an array that is a
 * prefix of a longer one sorts first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Database.Helpers
{
    public class IntArrayComparer : IComparer<int[]>
    {
        public bool Equals(int[] x, int[] y)
        {
            return x.SequenceEqual(y);
        }

        /// <summary>
        /// For example, [1, 5] against [1, 5, 2] matches on both shared places and returns -1
        /// because x is shorter.
        /// </summary>
        public int Compare(int[] x, int[] y)
        {
            Int32 number = Math.Min(x.Length, y.Length);
            for (int i = 0; i < number; i++)
            {
                if (x[i] < y[i])
                    return -1;
                else if (x[i] > y[i])
                    return 1;
            }
            if (x.Length == y.Length)
                return 0;
            else if (x.Length < y.Length)
                return -1;
            else
                return 1;
        }
    }
}
