/*
 * Builds a gas meter reading from a read's parameters: total volume, corrected volume, energy, and
 * two volumes looked up with 1 and 2 as an extra Finder argument. Each value is set only when the
 * value found is a decimal. Volumes and energy pass through the GetValueM3 and GetEnergyValue
 * helpers of ReadData instead of being copied as they are.
 */
using System.Collections.Generic;
using AT.Models.Parameters;
using Torroza.Models.Reads;


namespace Torroza.Terminals.Remote.Models
{
    public class GasMeterRead : ReadData, IGasMeterRead
    {
        public decimal? Volume { get; set; }
        public decimal? VolumeCorrected { get; set; }
        public decimal? Energy { get; set; }
        public decimal? VolumeTariff1 { get; set; }
        public decimal? VolumeTariff2 { get; set; }


        /// <summary>
        /// Leaves every value null. The parameter constructor chains here, so the read reaches the
        /// ReadData base first.
        /// </summary>
        public GasMeterRead(Read read) : base(read) { }

        public GasMeterRead(Read read, IEnumerable<IParameter> parameters)
            : this(read)
        {
            using (var finder = new Finder(parameters))
            {
                var parameter = finder.Find(AT.Models.Parameters.Types.Volume);
                if (parameter?.Value is decimal)
                    Volume = GetValueM3(parameter);

                parameter = finder.Find(AT.Models.Parameters.Types.VolumeCorrected);
                if (parameter?.Value is decimal)
                    VolumeCorrected = GetValueM3(parameter);

                parameter = finder.Find(AT.Models.Parameters.Types.Energy);
                if (parameter?.Value is decimal)
                    Energy = GetEnergyValue(parameter);

                parameter = finder.Find(AT.Models.Parameters.Types.Volume, 1);
                if (parameter?.Value is decimal)
                    VolumeTariff1 = GetValueM3(parameter);

                parameter = finder.Find(AT.Models.Parameters.Types.Volume, 2);
                if (parameter?.Value is decimal)
                    VolumeTariff2 = GetValueM3(parameter);
            }
        }
    }
}
