/*
 * Converts between a pulse count and a volume. The pulse weight is scaled into the chosen unit and
 * then either multiplied by the pulse count or divided into a volume. The overloads that take a
 * pulse type use the weight from WaterMeterPulse.GetPulseWeightLiters.
 */
using System;
using AT.Enums;
using AT.Meters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Watermeters
    {
    internal static class VolumeCalculator
        {
        private static decimal GetUnitMultiplier(Units unit)
            {
            switch (unit)
                {
                case Units.L:
                    // Scale 1 makes this 1.0, so litre results stay in litres.
                    return new decimal(10, 0, 0, false, 1);

                case Units.M3:
                    // Scale 3 makes this 0.001, turning litres into m3. VOLUME_NORM is not
                    // accepted here, unlike in RoundExtension.
                    return new decimal(1, 0, 0, false, 3);

                default:
                    throw new ArgumentOutOfRangeException("unit");
                }
            }

        public static decimal CalculateVolume(decimal vPerRev, Units unit, decimal numberOfPulses)
            {
            decimal mult = GetUnitMultiplier(unit);

            // For example, a weight of 10 in M3 with 250 pulses gives 250 × (10 × 0.001) = 2.5.
            return numberOfPulses*(vPerRev*mult);
            }

        public static decimal CalculateRegisterValue(decimal vPerRev, Units unit, decimal volume)
            {
            decimal unitMult = GetUnitMultiplier(unit);

            // This inverts CalculateVolume and rounds to a whole count. For example, 2.5 in M3
            // with a weight of 10 gives 2.5 / 0.01 = 250.
            return (volume/(vPerRev*unitMult)).Round(0);
            }

        public static decimal CalculateVolume(WaterMeterPulseTypes pulseType, Units unit, long numberOfPulses)
            {
            return CalculateVolume(WaterMeterPulse.GetPulseWeightLiters(pulseType), unit, numberOfPulses);
            }

        public static decimal CalculateRegisterValue(WaterMeterPulseTypes pulseType, Units unit, decimal volume)
            {
            return CalculateRegisterValue(WaterMeterPulse.GetPulseWeightLiters(pulseType), unit, volume);
            }
        }
    }
