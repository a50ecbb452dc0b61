using System.Text;
using System.Linq;

namespace Torroza.Database.Helpers
{
    public class StringNaturalizer
    {
        /// <summary>
        /// Builds a sort key in which digit runs are zero-padded to 25 characters. As a result, "kv
        /// 2" sorts before "kv 10" under ordinary string comparison.
        /// </summary>
        public static string Naturalize(string val)
        {
            if (string.IsNullOrEmpty(val)) { return val; }

            // Normalisation of spaces in text. Only leave single spaces between words
            while (val.Contains("  "))
            {
                val = val.Replace("  ", " ");
            }

            var isNumber = false;
            var isDecimal = false;
            var start = 0;
            var length = 0;
            // Only the first 1000 characters are scanned, and the result is also cut to 1000,
            // which keeps keys bounded for very long input.
            var maxLength = val.Length < 1000 ? val.Length : 1000;
            var result = new StringBuilder();

            for (var i = 0; i < maxLength; i++)
            {
                int c = val[i];

                if (c >= 48 && c <= 57) // 0..9
                {
                    if (!isNumber) // start recording number
                    {
                        start = i;
                        length = 1;
                        isNumber = true;
                    }
                    else
                    {
                        length++;
                    }
                }
                else
                {
                    if (isNumber) // end recording number
                    {
                        result.Append(PadNumber(val.Substring(start, length), isDecimal, 25));
                        isNumber = false;
                    }
                    // Digits that follow a '.' are padded on the right, so a fraction compares by
                    // its leading digits. Only the single character right before the digits
                    // counts.
                    isDecimal = c == 46; // 46 apparently the decimal point separator
                    result.Append(val[i]);
                }
            }

            // backstop
            if (isNumber)
            {
                result.Append(PadNumber(val.Substring(start, length), isDecimal, 25));
            }

            var retval = result.ToString();
            // Padding can push the result past 1000 characters, so it is truncated again here.
            return retval.Length > 1000 ? retval.Substring(0, 1000) : retval;
        }

        private static string PadNumber(string num, bool isDecimal, int padLength)
        {
            // if its a decimal number (no comma just a full stop). 
            // Pad Right so 1.1 is less than 1.12, else they are equal.
            return isDecimal ? num.PadRight(padLength, '0') : num.PadLeft(padLength, '0');
        }
    }
}
