/*
 * Holds the gas meter values of a read: volumes, corrected volume, energy and two tariff volumes,
 * each of which may be absent.
 */
using AT.Models.Parameters;
using Torroza.Models.Reads;


namespace Torroza.Import.Models
{
    internal class GasMeterRead : IGasMeterRead
    {
        public IRead Read { get; set; }
        public decimal? Volume { get; set; }
        public decimal? VolumeCorrected { get; set; }
        public decimal? Energy { get; set; }
        public decimal? VolumeTariff1 { get; set; }
        public decimal? VolumeTariff2 { get; set; }

        /// <summary>
        /// Only drops the back reference to the read.
        /// </summary>
        public void Dispose() => Read = null;
    }
}
