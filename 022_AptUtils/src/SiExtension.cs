/*
 * Translates SI prefix enum values to decimal multipliers and back. The static constructor builds
 * the reverse map by calling GetMultiplier for every SiPrefixes value. A member missing from the
 * switch, or two members with the same multiplier, therefore makes the type fail to initialize.
 * GetPrefix then looks multipliers up by exact value.
 */
using System;
using System.Collections.Generic;
using AT.Models.Parameters;

namespace Apt.Utils {
    public static class SiExtension {
        private static readonly Dictionary<Decimal, SiPrefixes> MultiplierToPrefixMap;

        static SiExtension() {
            MultiplierToPrefixMap = new Dictionary<decimal, SiPrefixes>();
            foreach (SiPrefixes prefix in EnumExtension.GetValues<SiPrefixes>()) {
                MultiplierToPrefixMap.Add(GetMultiplier(prefix), prefix);
            }
        }

        public static SiPrefixes GetPrefix(this Decimal multiplier) {
            SiPrefixes siPrefix;
            // Decimal equality ignores scale, so 1000.00m finds Kilo. A value that is not an exact
            // prefix multiplier, such as 1e4m, throws.
            if (!MultiplierToPrefixMap.TryGetValue(multiplier, out siPrefix)) {
                throw new ArgumentOutOfRangeException("multiplier");
            }
            return siPrefix;
        }

        public static Decimal GetMultiplier(this SiPrefixes prefix) {
            switch (prefix) {
                case SiPrefixes.Yotta:
                    return 1e24m;
                case SiPrefixes.Zetta:
                    return 1e21m;
                case SiPrefixes.Exa:
                    return 1e18m;
                case SiPrefixes.Peta:
                    return 1e15m;
                case SiPrefixes.Tera:
                    return 1e12m;
                case SiPrefixes.Giga:
                    return 1e9m;
                case SiPrefixes.Mega:
                    return 1e6m;
                case SiPrefixes.Kilo:
                    return 1e3m;
                case SiPrefixes.Hecto:
                    return 1e2m;
                case SiPrefixes.Deca:
                    return 1e1m;
                case SiPrefixes.NoPrefix:
                    return 1e0m;
                case SiPrefixes.Deci:
                    return 1e-1m;
                case SiPrefixes.Centi:
                    return 1e-2m;
                case SiPrefixes.Mili:
                    return 1e-3m;
                case SiPrefixes.Micro:
                    return 1e-6m;
                case SiPrefixes.Nano:
                    return 1e-9m;
                case SiPrefixes.Pico:
                    return 1e-12m;
                case SiPrefixes.Femto:
                    return 1e-15m;
                case SiPrefixes.Atto:
                    return 1e-18m;
                case SiPrefixes.Zepto:
                    return 1e-21m;
                case SiPrefixes.Yocto:
                    return 1e-24m;
            }
            throw new ArgumentOutOfRangeException("prefix");
        }

        /// <summary>
        /// Factor that converts a quantity from one prefix to another. Example: Kilo to Mili is 1e3
        /// / 1e-3 = 1e6, so 2 kilo-units are 2e6 milli-units. Yotta to Yocto would be 1e48, beyond
        /// decimal range, and throws OverflowException.
        /// </summary>
        public static Decimal GetMultiplier(this SiPrefixes from, SiPrefixes to) {
            var mFrom = GetMultiplier(from);
            var mTo = GetMultiplier(to);
            return mFrom / mTo;
        }
    }
}
