/*
 * Orders integer arrays lexicographically: the first differing element decides, and when one array
 * is a prefix of the other, the shorter array sorts first.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Database.Helpers
{
    public class IntArrayComparer : IComparer<int[]>
    {
        #region IComparer<int[]> Members

        public bool Equals(int[] x, int[] y)
        {
            return x.SequenceEqual(y);
        }

        /// <summary>
        /// Example: [1,2] sorts before [1,3], [1,2] sorts before [1,2,0], and two equal arrays give
        /// 0.
        /// </summary>
        public int Compare(int[] x, int[] y)
        {
            var min = System.Math.Min(x.Length, y.Length);

            for (var i = 0; i < min; i++)
            {
                if (x[i] != y[i])
                {
                    return x[i] < y[i] ? -1 : 1;
                }
            }

            if (x.Length == y.Length)
                return 0;

            return x.Length < y.Length ? -1 : 1;
        }

        #endregion
    }
}
