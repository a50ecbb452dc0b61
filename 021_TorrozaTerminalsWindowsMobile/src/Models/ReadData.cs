/*
 * Base for per-read data entries that keeps the owning read and gives subclasses conversions of
 * volume, flow and energy parameters to decimals. Both conversions reject null, unsuitable types
 * and non-decimal values before scaling by the parameter's prefix.
 */
using System;
using AT.Models.Parameters;
using Apt.Utils;
using Torroza.Models.Reads;

namespace Torroza.Terminals.WindowsMobile.Models
{
    using Types = AT.Models.Parameters.Types;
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
        /// Returns the volume or flow in cubic metres, scaled by the prefix. Litres are divided by
        /// 1000, so 2500 l with no prefix gives 2.5, while m3 values are only scaled.
        /// </summary>
        protected decimal GetValueM3(IParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Only volume and flow types pass, and anything else throws before the value is read.
            if (value.Type != Types.Volume && value.Type != Types.VolumeCorrected && value.Type != Types.ReverseVolume && value.Type != Types.MaximumFlow && value.Type != Types.Flow)
            {
                throw new Exception("Parameter is not Volume or Flow");
            }

            if (!(value.Value is decimal))
            {
                throw new Exception("Parameter is decimal");
            }

            // With no prefix the multiplier is 1; otherwise it comes from GetMultiplier relative
            // to NoPrefix.
            var valueMultiplier = value.Prefix.HasValue ? value.Prefix.GetValueOrDefault().GetMultiplier(SiPrefixes.NoPrefix) : 1;
            var volume = (decimal)value.Value;
            if (value.Unit == Units.L || value.Unit == Units.LperH)
            {
                return volume * valueMultiplier / 1000;
            }
            if (value.Unit == Units.M3 || value.Unit == Units.M3perH)
            {
                return volume * valueMultiplier;
            }
            // A volume or flow in any unit other than l, l/h, m3 or m3/h throws, and plain Volume
            // gets its own message.
            if (value.Type == Types.Volume)
            {
                throw new Exception("Błąd bazy danych - brak jednostki w odczycie objętości.");    
            }
            throw new Exception("Błąd bazy danych - brak jednostki w odczycie.");

        }

        /// <summary>
        /// Returns the value multiplied by its prefix factor, taken relative to Kilo, or by 1 with
        /// no prefix; unlike GetValueM3 the unit is not checked.
        /// </summary>
        protected decimal GetEnergyValue(IParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (value.Type != Types.Volume && value.Type != Types.Energy && value.Type != Types.ThermalEnergy)
            {
                throw new Exception("Parameter is not Energy");
            }

            if (!(value.Value is decimal))
            {
                throw new Exception("Parameter is decimal");
            }

            var valueMultiplier = value.Prefix.HasValue ? value.Prefix.GetValueOrDefault().GetMultiplier(SiPrefixes.Kilo) : 1;
            var volume = (decimal)value.Value;
            return volume * valueMultiplier;

        }
    }
}
