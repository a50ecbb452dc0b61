/*
 * Works out how many decimal places a water-meter volume should keep, based on the pulse weight
 * and the display unit. It then applies that count through the Round, Floor and Ceiling helpers.
 * For litres, the count is the negative of the litre table, while m3 and VOLUME_NORM use the m3
 * table. An unknown unit or pulse type throws ArgumentOutOfRangeException.
 */
using System;
using AT.Enums;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Watermeters
    {
    internal static class RoundExtension
        {
        /// <summary>
        /// For example, PULSE_100_L_PER_IMP gives 1 in M3 and -2 in L.
        /// </summary>
        internal static sbyte GetDecimalPlaces(WaterMeterPulseTypes pulseType, Units unit)
            {
            switch (unit)
                {
                case Units.L:
                    {
                    // The byte is negated as an int and then cast, so the values 0 to 3 become 0
                    // to -3.
                    return (sbyte) -GetDecimalPlacesDm3(pulseType);
                    }
                case Units.M3:
                // VOLUME_NORM is treated the same as M3.
                case Units.VOLUME_NORM:
                    {
                    return GetDecimalPlacesM3(pulseType);
                    }
                default:
                    {
                    throw new ArgumentOutOfRangeException("unit");
                    }
                }
            }

        /// <summary>
        /// Coarser pulses keep fewer places in m3: 1 litre per pulse keeps 3 places, and 1000
        /// litres per pulse keeps 0.
        /// </summary>
        private static sbyte GetDecimalPlacesM3(WaterMeterPulseTypes pulseType)
            {
            switch (pulseType)
                {
                case WaterMeterPulseTypes.PULSE_1_L_PER_IMP:
                    {
                    return 3;
                    }
                case WaterMeterPulseTypes.PULSE_10_L_PER_IMP:
                    {
                    return 2;
                    }
                case WaterMeterPulseTypes.PULSE_100_L_PER_IMP:
                    {
                    return 1;
                    }
                case WaterMeterPulseTypes.PULSE_1000_L_PER_IMP:
                    {
                    return 0;
                    }
                default:
                    {
                    throw new ArgumentOutOfRangeException("pulseType");
                    }
                }
            }

        /// <summary>
        /// Heavier pulses give a larger value here. The caller negates it for litres.
        /// </summary>
        private static byte GetDecimalPlacesDm3(WaterMeterPulseTypes pulseType)
            {
            switch (pulseType)
                {
                case WaterMeterPulseTypes.PULSE_1_L_PER_IMP:
                    {
                    return 0;
                    }
                case WaterMeterPulseTypes.PULSE_10_L_PER_IMP:
                    {
                    return 1;
                    }
                case WaterMeterPulseTypes.PULSE_100_L_PER_IMP:
                    {
                    return 2;
                    }
                case WaterMeterPulseTypes.PULSE_1000_L_PER_IMP:
                    {
                    return 3;
                    }
                default:
                    {
                    throw new ArgumentOutOfRangeException("pulseType");
                    }
                }
            }

        /// <summary>
        /// Round is an extension on decimal, while Floor and Ceiling are called as plain static
        /// methods. All three pass the possibly negative count to the matching decimal extension.
        /// </summary>
        internal static decimal Round(this decimal value, WaterMeterPulseTypes pulseType, Units unit)
            {
            int decimals = GetDecimalPlaces(pulseType, unit);

            return value.Round(decimals);
            }

        internal static decimal Floor(decimal value, WaterMeterPulseTypes pulseType, Units unit)
            {
            var decimals = GetDecimalPlaces(pulseType, unit);

            return value.Floor(decimals);
            }

        internal static decimal Ceiling(decimal value, WaterMeterPulseTypes pulseType, Units unit)
            {
            var decimals = GetDecimalPlaces(pulseType, unit);

            return value.Ceiling(decimals);
            }
        }
    }
