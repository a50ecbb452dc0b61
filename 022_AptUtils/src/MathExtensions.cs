/*
 * Decimal rounding helpers that scale by a power of ten, apply an integer operation, and scale
 * back. The powers come from two 29-entry tables through PowerOf10. SequentialGuid is separate: it
 * stamps the local time into a random GUID.
 */
using System;
using System.Runtime.CompilerServices;

namespace Apt.Utils {
    public static class MathExtensions {

        public static Guid SequentialGuid() {
            var guid = Guid.NewGuid();
            byte[] guidArray = guid.ToByteArray();
            var now = DateTime.Now;

            // ToByteArray stores the first GUID field little-endian. Writing bytes 3 to 0 and then
            // 5 and 4 makes the string form start with year (mod 256), month, day, hour, minute
            // and second.
            guidArray[3] = (byte)now.Year;
            guidArray[2] = (byte)now.Month;
            guidArray[1] = (byte)now.Day;
            guidArray[0] = (byte)now.Hour;
            guidArray[5] = (byte)now.Minute;
            guidArray[4] = (byte)now.Second;

            return new Guid(guidArray);
        }

        /// <summary>
        /// Rounds the specified value, removeing all decimals places equal to 9
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="digits">The digits.</param>
        /// <returns></returns>
        public static Decimal FloorTo9(this Decimal val, Int32 digits) {
            // Steps d through 1, 10, 100 and so on until d − e exceeds val, then returns the
            // previous step minus e. Example: val 50, digits 0: 99 is the first to exceed 50, so
            // the result is 10 − 1 = 9. Val 0.995 with digits 2 gives 0.99. Below the first
            // threshold it returns 0.1 − e.
            Decimal d = 1m;
            Decimal e = PowerOf10(-digits);
            while (true) {
                if (d - e > val) {
                    return (d / 10.0m) - e;
                }
                d *= 10.0m;
            }
        }


        public static decimal Floor(this decimal value, int decimalPaces) {
            // Rounds toward negative infinity at the given place: 1.239 with 2 gives 1.23, and
            // −1.231 gives −1.24. Scaling can overflow for large values.
            decimal factor = PowerOf10(decimalPaces);
            value = value * factor;
            value = Math.Floor(value);
            value = value / factor;
            return value;
        }

        public static decimal Ceiling(this decimal value, int digits) {
            var factor = PowerOf10(digits);
            value = value * factor;
            value = Math.Ceiling(value);
            value = value / factor;
            return value;
        }

        public static decimal Round(this decimal value, int digits) {
            // Values of 1e16 or more in magnitude are returned unchanged. Otherwise halves round
            // away from zero: 2.345 with 2 becomes 234.5, splits into 234 and 0.5, and ends as
            // 2.35; −2.345 gives −2.35.
            if (Math.Abs(value) < 1e16m) {
                var factor = PowerOf10(digits);
                value *= factor;
                var fraction = SplitFraction(ref value);
                if (Math.Abs(fraction) >= 0.5m) {
                    value += Math.Sign(fraction);
                }
                value = value / factor;
            }
            return value;
        }

        /// <summary>
        /// Drops the fraction toward zero: 2.7 gives 2, and −2.7 gives −2.
        /// </summary>
        public static decimal Turncate(this decimal value) {
            return value < 0m ? Math.Ceiling(value) : Math.Floor(value);
        }

        /// <summary>
        /// Valid for y from −28 to 28; outside that range the table index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static decimal PowerOf10(this int y) {
            return y < 0 ? RoundPower10DecimalNegative[-y] : RoundPower10DecimalPositive[y];
        }
        /// <summary>
        /// Leaves the integer part in value and returns the fraction, which has the same sign as
        /// value.
        /// </summary>
        private static decimal SplitFraction(ref decimal value) {
            var truncated = Turncate(value);
            var fraction = value - truncated;
            value = truncated;
            return fraction;
        }

        #region Power10 tables
        private static readonly decimal[] RoundPower10DecimalPositive = new decimal[] { 1e0M, 1e1M, 1e2M, 1e3M, 1e4M, 1e5M, 1e6M, 1e7M, 1e8M, 1e9M, 1e10M, 1e11M, 1e12M, 1e13M, 1e14M, 1e15M, 1e16M, 1e17M, 1e18M, 1e19M, 1e20M, 1e21M, 1e22M, 1e23M, 1e24M, 1e25M, 1e26M, 1e27M, 1e28M };
        private static readonly decimal[] RoundPower10DecimalNegative = new decimal[] { 1M, 1e-1M, 1e-2M, 1e-3M, 1e-4M, 1e-5M, 1e-6M, 1e-7M, 1e-8M, 1e-9M, 1e-10M, 1e-11M, 1e-12M, 1e-13M, 1e-14M, 1e-15M, 1e-16M, 1e-17M, 1e-18M, 1e-19M, 1e-20M, 1e-21M, 1e-22M, 1e-23M, 1e-24M, 1e-25M, 1e-26M, 1e-27M, 1e-28M };
        #endregion
    }
}
