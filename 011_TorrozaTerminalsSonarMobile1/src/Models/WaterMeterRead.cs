/*
 * Water meter read built on ReadData whose Volume and ReversVolume are filled from a parameter
 * list when one is given; ManufacturerNumber is not set here.
 */
namespace Torroza.Terminals.SonarMobile1.Models
{
    using System.Collections.Generic;

    using AT.Models.Parameters;

    using Torroza.Models.Reads;

    public class WaterMeterRead : ReadData, IWaterMeterRead
    {
        public decimal? Volume { get; set; }

        public decimal? ReversVolume { get; set; }

        public string ManufacturerNumber { get; set; }

        public WaterMeterRead(IRead read) : base(read)
        {
        }

        public WaterMeterRead(IRead read, IEnumerable<IParameter> parameters) : this(read)
        {
            using (var finder = new Finder(parameters))
            {
                var param = finder.Find(Types.Volume);
                // A missing parameter, or one whose Value is not a boxed decimal, leaves the
                // property null rather than failing.
                if (param != null && param.Value is decimal)
                {
                    this.Volume = (decimal)param.Value;
                }

                param = finder.Find(Types.ReverseVolume);
                if (param != null && param.Value is decimal)
                {
                    this.ReversVolume = (decimal)param.Value;
                }
            }
        }
    }
}
