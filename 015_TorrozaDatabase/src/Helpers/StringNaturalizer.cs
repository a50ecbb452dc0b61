/*
 * Turns a string into a key whose ordinal order follows the numbers inside it: each digit run is
 * padded with zeros to 25 characters, on the left normally and on the right after a '.', so "A
 * 7.5" becomes "A ", 24 zeros and 7, ".", then 5 and 24 zeros.
 */
using System;
using System.Text;

namespace Torroza.Database.Helpers
{
    public static class StringNaturalizer
    {
        public static string Naturalize(this string val)
        {
            if (String.IsNullOrEmpty(val))
                return val;

            // One Replace pass turns four spaces into two, so it repeats until no double space is
            // left.
            while (val.Contains("  "))
                val = val.Replace("  ", " ");

            bool isDigit = false;
            bool isDecimal = false;
            int start = 0;
            int count = 0;
            // Only the first 1000 characters are read, and the result is cut to 1000 again because
            // padding lengthens it.
            int last = (val.Length < 1000) ? val.Length : 1000;
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < last; i++)
            {
                int c = val[i];
                if (c >= '0' && c <= '9')
                {
                    if (!isDigit)
                    {
                        start = i;
                        count = 1;
                        isDigit = true;
                    }
                    else
                        count++;
                }
                else
                {
                    if (isDigit)
                    {
                        builder.Append(PadNumber(val.Substring(start, count), isDecimal, 25));
                        isDigit = false;
                    }
                    // A digit run counts as decimal only when the character right before it is a
                    // dot.
                    isDecimal = c == '.';
                    builder.Append(val[i]);
                }
            }
            if (isDigit)
                builder.Append(PadNumber(val.Substring(start, count), isDecimal, 25));

            string ret = builder.ToString();
            if (ret.Length > 1000)
                return ret.Substring(0, 1000);
            else
                return ret;
        }

        private static string PadNumber(string num, bool isDecimal, int padLength)
        {
            if (!isDecimal)
                return num.PadLeft(padLength, '0');
            else
                return num.PadRight(padLength, '0');
        }
    }
}
