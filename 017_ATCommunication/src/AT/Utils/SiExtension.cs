/*
 * Converts between SI prefixes and their decimal multipliers. The static constructor builds a
 * reverse dictionary from each prefix's multiplier back to the prefix, using GetMultiplier, so
 * GetPrefix finds only exact multiplier values. Decimal keeps every multiplier from 10^24 down to
 * 10^-24 exact. The two-prefix overload gives the factor for converting a value from one prefix to
 * another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Parameters;

namespace AT.Utils
{
    public static class SiExtension
    {
        private static readonly Dictionary<decimal, SiPrefixes> MultiplierToPrefixMap; 
        
        static SiExtension()
        { 
            MultiplierToPrefixMap = new Dictionary<decimal, SiPrefixes>();
            // An enum value missing from the switch, or two prefixes with the same multiplier,
            // would throw here and make the type fail to initialize on first use.
            foreach (var prefix in EnumExtension.GetValues<SiPrefixes>())
            {
                MultiplierToPrefixMap.Add(GetMultiplier(prefix),  prefix);
            } 
        }
        public static SiPrefixes GetPrefix(decimal multiplier)
        {
            SiPrefixes prefix;
            // Only exact multipliers match: 0.001m gives Milli, while 0.002m throws.
            if (!MultiplierToPrefixMap.TryGetValue(multiplier, out prefix))
                throw new ArgumentOutOfRangeException("multiplier");

            return prefix;
        }

        public static decimal GetMultiplier(SiPrefixes prefix)
        {
            switch (prefix)
            {
                case SiPrefixes.Yotta: return 1000000000000000000000000m;
                case SiPrefixes.Zetta: return 1000000000000000000000m;
                case SiPrefixes.Exa: return 1000000000000000000m;
                case SiPrefixes.Peta: return 1000000000000000m;
                case SiPrefixes.Tera: return 1000000000000m;
                case SiPrefixes.Giga: return 1000000000m;
                case SiPrefixes.Mega: return 1000000m;
                case SiPrefixes.Kilo: return 1000m;
                case SiPrefixes.Hecto: return 100m;
                case SiPrefixes.Deca: return 10m;
                case SiPrefixes.Base: return 1m;
                case SiPrefixes.Deci: return .1m;
                case SiPrefixes.Centi: return .01m;
                case SiPrefixes.Milli: return .001m;
                case SiPrefixes.Micro: return .000001m;
                case SiPrefixes.Nano: return .000000001m;
                case SiPrefixes.Pico: return .000000000001m;
                case SiPrefixes.Femto: return .000000000000001m;
                case SiPrefixes.Atto: return .000000000000000001m;
                case SiPrefixes.Zepto: return .000000000000000000001m;
                case SiPrefixes.Yocto: return .000000000000000000000001m;
            }
            // Reached only for a value that has no case above.
            throw new ArgumentOutOfRangeException("prefix");
        }

        public static decimal GetMultiplier(SiPrefixes from, SiPrefixes to)
        {
            var from2Base = GetMultiplier(from);
            var to2Base = GetMultiplier(to);
            // Multiply a value by this result; from Kilo to Milli it is 1000 / 0.001 = 1000000, so
            // 2 kilo-units become 2000000 milli-units.
            return from2Base / to2Base;
        }
    }
}
