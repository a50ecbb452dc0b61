/*
 * Holds the water-meter pulse helpers and the abstract base for water-meter terminals.
 * WmbusWaterMeterPulse reads a volume parameter's VIB unit and multiplier. From these it gets the
 * pulse weight in cubic metres and the number of decimal places to show for m³ readings. Both
 * reject a null parameter and any non-volume value. WaterMeterBase forwards its constructor
 * arguments to Device and requires each meter to list its accepted pulse weights.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Devices;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals
{
    internal static class WmbusWaterMeterPulse
    {
        /// <summary>
        /// Returns volume per pulse in m³: litres are divided by 1000, cubic feet are multiplied by
        /// 0.0283168466, and m³ pass through. Example: multiplier 10 in litres gives 0.01.
        /// </summary>
        public static decimal GetPulseWeight(Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if (parameter.VIB == null || parameter.VIB.ValueType != ValueTypes.Volume)
            {
                throw new Exception("wrong parameter");
            }
            switch (parameter.VIB.Unit)
            {
                case Units.VolumeFeet3:
                    return parameter.VIB.Multiplier*0.0283168466m;
                case Units.VolumeL:
                    return parameter.VIB.Multiplier/1000.0m;
                case Units.VolumeM3:
                    return parameter.VIB.Multiplier;
                default:
                    // Any other volume unit throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Converts the pulse weight to whole litres for the int overload; cubic feet always get 3.
        /// </summary>
        public static sbyte GetDecimalPlacesM3(Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            if (parameter.VIB == null || parameter.VIB.ValueType != ValueTypes.Volume)
            {
                throw new Exception("wrong parameter");
            }
            switch (parameter.VIB.Unit)
            {
                case Units.VolumeFeet3:
                    return 3;
                case Units.VolumeL:
                    return GetDecimalPlacesM3((int) parameter.VIB.Multiplier);
                case Units.VolumeM3:
                    // Example: multiplier 0.01 m³ gives 1000 * 0.01 = 10 litres, hence 2 places.
                    // The int cast truncates, so 0.0005 m³ becomes 0 and falls to the default of
                    // 3.
                    return GetDecimalPlacesM3((int)(1000*parameter.VIB.Multiplier));
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// One place fewer per factor of ten above 1 L; e.g. 100 L per pulse gives 1, since
        /// readings step by 0.1 m³. Unlisted values get 3.
        /// </summary>
        public static sbyte GetDecimalPlacesM3(int pulseWeightInLiters)
        {
            switch (pulseWeightInLiters)
            {
                case 1:
                    return 3;
                case 10:
                    return 2;
                case 100:
                    return 1;
                case 1000:
                    return 0;
                default:
                    return 3;
            }
        }
    }

    public abstract class WaterMeterBase<TRegistersCollection> : Device<TRegistersCollection>
        where TRegistersCollection : RegistersCollection
    {
        protected WaterMeterBase(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold,  cryptoEngine, cryptographicKey)
        {
        }

        /// <summary>
        /// Pulse weights this meter accepts; each derived device supplies its own set.
        /// </summary>
        public abstract ICollection<WaterMeterPulseTypes> AvailablePulseWeights { get; }
    }
}
