using System;
using AT.Models.Parameters;
using AT.Utils;
using Torroza.Models.Reads;

namespace Torroza.Terminals.WindowsMobile.Models
{
    public class ReadData : IReadData
    {
        public IRead Read { get; set; }

        public ReadData(Read read)
        {
            if (read == null)
            {
                throw new ArgumentNullException(nameof(read));
            }
            Read = read;
        }

        /// <summary>
        /// Returns the volume or flow scaled by the prefix. For m3 the result is divided by 1000,
        /// so 2.5 m3 with no prefix gives 0.0025, while ft3 values are only scaled.
        /// </summary>
        protected decimal GetValueM3(IParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (value.Type != Types.ActualVolume && value.Type != Types.ActualVolumeMeasurementPeriod && value.Type != Types.ActualVolumeMax && value.Type != Types.ActualVolumeMeasurementPeriodMax && value.Type != Types.ActualFlow)
            {
                // Only volume and flow types are accepted; anything else throws.
                throw new Exception("Parameter is not Volume or Flow");
            }

            if (!(value.Value is decimal))
            {
                throw new Exception("Parameter is decimal");
            }

            // The multiplier is relative to a base of One. With no prefix it is 1.
            var valueMultiplier = value.Prefix.HasValue ? value.Prefix.GetValueOrDefault().GetMultiplier(SiPrefixes.One) : 1;
            var volume = (decimal)value.Value;
            if (value.Unit == Units.Meter3 || value.Unit == Units.Meter3hr)
            {
                return volume * valueMultiplier / 1000;
            }
            if (value.Unit == Units.Feet3 || value.Unit == Units.Feet3hr)
            {
                return volume * valueMultiplier;
            }
            // A missing or other unit always throws. Volume readings get their own message.
            if (value.Type == Types.ActualVolume)
            {
                throw new Exception("Błąd bazy danych - brak jednostki w odczycie objętości.");    
            }
            throw new Exception("Błąd bazy danych - brak jednostki w odczycie.");

        }

        /// <summary>
        /// Returns the energy value relative to kilo. With no prefix the value is left unchanged.
        /// </summary>
        protected decimal GetEnergyValue(IParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // ActualVolume is accepted here as well as the two energy types.
            if (value.Type != Types.ActualVolume && value.Type != Types.ActualEnergyInCurrentPhase && value.Type != Types.ActualEnergyCurrent)
            {
                throw new Exception("Parameter is not Energy");
            }

            if (!(value.Value is decimal))
            {
                throw new Exception("Parameter is decimal");
            }

            // The prefix is converted relative to Kilo, not One as in GetValueM3.
            var valueMultiplier = value.Prefix.HasValue ? value.Prefix.GetValueOrDefault().GetMultiplier(SiPrefixes.Kilo) : 1;
            var volume = (decimal)value.Value;
            return volume * valueMultiplier;

        }
    }
}
