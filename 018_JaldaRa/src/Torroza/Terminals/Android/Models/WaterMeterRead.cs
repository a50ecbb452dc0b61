/*
 * Holds a water meter read together with forward and reverse volumes, which the second constructor
 * fills from a parameter list by looking each one up by type through a Finder.
 */
using System.Collections.Generic;
using AT.Models.Parameters;
using Torroza.Models.Reads;

namespace Torroza.Terminals.Android.Models
{
    /// <summary>
    /// Odczyt wodomierza.
    /// </summary>
    public class WaterMeterRead : ReadData, IWaterMeterRead
    {
        #region Volume

        public decimal? Volume { get; set; }

        #endregion Volume

        #region ReversVolume

        public decimal? ReversVolume { get; set; }

        #endregion ReversVolume

        #region ManufacturerNumber

        public string ManufacturerNumber { get; set; }

        #endregion ManufacturerNumber

        #region Konstruktory

        public WaterMeterRead(IRead read)
            : base(read)
        {
        }

        public WaterMeterRead(IRead read, System.Collections.Generic.IEnumerable<IParameter> parameters)
            : this(read)
        {
            // The Finder is disposed when this block ends, after both lookups are done.
            using (var finder = new Finder(parameters))
            {
                var parameter = finder.Find(AT.Models.Parameters.Types.Volume);
                // A missing parameter, or one whose Value is not a boxed decimal, leaves Volume
                // null, and an integer or double value is not converted.
                if (parameter != null)
                {
                    if (parameter.Value is decimal)
                        Volume = (decimal?)parameter.Value;
                }
                // The reverse volume is looked up separately under the same rule, so either volume
                // can be set without the other.
                parameter = finder.Find(AT.Models.Parameters.Types.ReverseVolume);
                if (parameter != null)
                {
                    if (parameter.Value is decimal)
                        ReversVolume = (decimal?)parameter.Value;
                }
            }
        }
        #endregion Konstruktory
    }
}
