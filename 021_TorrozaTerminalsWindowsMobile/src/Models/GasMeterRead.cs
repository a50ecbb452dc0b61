/*
 * Maps a gas meter reading's parameters onto volume, corrected volume, energy and two tariff
 * volumes. Each lookup keeps a value only when the parameter exists and holds a decimal. Volumes
 * go through GetValueM3 and energy through GetEnergyValue, both from ReadData.
 */
namespace Torroza.Terminals.WindowsMobile.Models
{
    using Torroza.Models.Reads;
    using System.Collections.Generic;
    using AT.Models.Parameters;

    public class GasMeterRead : ReadData, IGasMeterRead
    {
        #region Public Properties
        
        public decimal? Volume { get; set; }

        public decimal? VolumeCorrected { get; set; }

        public decimal? Energy { get; set; }

        public decimal? VolumeTariff1 { get; set; }

        public decimal? VolumeTariff2 { get; set; }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Leaves every value null. The parameter constructor chains to this one first.
        /// </summary>
        public GasMeterRead(Read read) : base(read) { }

        public GasMeterRead(Read read, IEnumerable<IParameter> parameters) : this(read)
        {
            using (var finder = new Finder(parameters))
            {
                var parameter = finder.Find(Types.Volume);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    Volume = GetValueM3(parameter);
                }

                parameter = finder.Find(Types.VolumeCorrected);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    VolumeCorrected = GetValueM3(parameter);
                }

                parameter = finder.Find(Types.Energy);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    Energy = GetEnergyValue(parameter);
                }

                // The same Volume type, looked up with a second argument of 1 or 2, fills the
                // tariff volumes independently of the plain Volume lookup above.
                parameter = finder.Find(Types.Volume, 1);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    VolumeTariff1 = GetValueM3(parameter);
                }

                parameter = finder.Find(Types.Volume, 2);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    VolumeTariff2 = GetValueM3(parameter);
                }
            }
        }

        #endregion
    }
}
