using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort
{
    public class NaturalStringComparer
    {
        public static int Compare(string x, string y)
        {
            if (x == null) x = "";
            if (y == null) y = "";

            // The cache is created on each call, so it holds only the two strings of the current
            // comparison.
            var table = new Dictionary<string, string[]>();

            //bez sensu porównywać stringi identyczne...
            if (x == y) return 0;

            string[] x1;
            if (!table.TryGetValue(x, out x1))
            {
                // Spaces are removed first. The capture group keeps digit runs as separate parts,
                // so "A10b" splits into "A", "10" and "b".
                x1 = Regex.Split(x.Replace(" ", ""), "([0-9]+)");
                table.Add(x, x1);
            }

            string[] y1;
            if (!table.TryGetValue(y, out y1))
            {
                y1 = Regex.Split(y.Replace(" ", ""), "([0-9]+)");
                table.Add(y, y1);
            }

            for (var i = 0; i < x1.Length && i < y1.Length; i++)
            {
                if (x1[i] != y1[i]) return PartCompare(x1[i], y1[i]);
            }

            // When one list of parts matches the start of the other, the list with more parts
            // sorts first.
            if (y1.Length > x1.Length) return 1;
            if (x1.Length > y1.Length) return -1;

            return 0;
        }

        /// <summary>
        /// Digit runs outside the int range do not parse and are compared as ordinal text.
        /// </summary>
        private static int PartCompare(string left, string right)
        {
            int x;
            if (!int.TryParse(left, out x))
                return string.Compare(left, right, StringComparison.Ordinal);

            int y;
            if (!int.TryParse(right, out y))
                return string.Compare(left, right, StringComparison.Ordinal);

            return x.CompareTo(y);
        }
    }
}
