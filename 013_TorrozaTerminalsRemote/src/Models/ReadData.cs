using System;

using Torroza.Models.Reads;

namespace Torroza.Terminals.Remote.Models
{
    public class ReadData : IReadData
    {
        public IRead Read { get; set; }

        public ReadData()
        {
        }

        /// <summary>
        /// A read is required here; the parameterless constructor leaves Read null.
        /// </summary>
        public ReadData(Read read)
        {
            this.Read = read ?? throw new ArgumentNullException("read");
        }

        /// <summary>
        /// Accepts only the five volume and flow types and a decimal Value. The prefix scales the
        /// value, and the unit decides the final step. Any unit other than the two listed throws,
        /// so a missing unit is an error, not a silent zero.
        /// </summary>
        protected decimal GetValueM3(AT.Models.Parameters.IParameter value)
        {
            if (value is null)
            {
                throw new ArgumentNullException("value");
            }
            else if (value.Type != AT.Models.Parameters.Types.Volume && value.Type != AT.Models.Parameters.Types.Volume && value.Type != AT.Models.Parameters.Types.Flow && value.Type != AT.Models.Parameters.Types.ReverseVolume && value.Type != AT.Models.Parameters.Types.Flow)
            {
                throw new ApplicationException("Parameter is not Volume or Flow");
            }
            else if (!(value.Value is decimal))
            {
                throw new ApplicationException("Parameter is decimal");
            }
            decimal prefix;
            // With no prefix the multiplier is 1, so 12.5 in M3 comes back as 12.5.
            if (!value.Prefix.HasValue)
            {
                prefix = decimal.One;
            }
            else
            {
                prefix = Apt.Utils.SiExtension.GetMultiplier(value.Prefix.Value, AT.Models.Parameters.SiPrefixes.NoPrefix);
            }
            decimal multiplier = prefix;
            decimal baseValue = (decimal)value.Value;


            if (value.Unit == AT.Models.Parameters.Units.L)
            {
                return baseValue * multiplier / 1000m;
            }
            if (value.Unit == AT.Models.Parameters.Units.M3)
            {
                return baseValue * multiplier;
            }
            if (value.Type == AT.Models.Parameters.Types.Volume)
            {
                throw new ApplicationException("Błąd bazy danych - brak jednostki w odczycie objętości.");
            }
            throw new ApplicationException("Błąd bazy danych - brak jednostki w odczycie.");
        }
        /// <summary>
        /// Accepts Volume, HeatEnergy or HeatPower with a decimal Value. No unit is checked here,
        /// and only the prefix scales the result.
        /// </summary>
        protected decimal GetEnergyValue(AT.Models.Parameters.IParameter value)
        {
            if (value is null)
            {
                throw new ArgumentNullException("value");
            }
            else if (value.Type != AT.Models.Parameters.Types.Volume && value.Type != AT.Models.Parameters.Types.Energy && value.Type != AT.Models.Parameters.Types.Power)
            {
                throw new ApplicationException("Parameter is not Energy");
            }
            else if (!(value.Value is decimal))
            {
                throw new ApplicationException("Parameter is decimal");
            }

            decimal prefix;
            if (!value.Prefix.HasValue)
            {
                prefix = decimal.One;
            }
            else
            {
                // The multiplier is taken relative to SiPrefixes.Mili, not SiPrefixes.NoPrefix as in
                // GetValueM3.
                prefix = Apt.Utils.SiExtension.GetMultiplier(value.Prefix.Value, AT.Models.Parameters.SiPrefixes.Mili);
            }
            decimal multiplier = prefix;
            decimal baseValue = (decimal)value.Value;

            return baseValue * multiplier;
        }
    }
}
