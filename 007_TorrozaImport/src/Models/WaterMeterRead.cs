/*
 * Holds the water meter values of a read: the forward and reverse volumes and the manufacturer
 * number.
 */
using AT.Models.Parameters;
using Torroza.Models.Reads;


namespace Torroza.Import.Models
{
    internal class WaterMeterRead : IWaterMeterRead
    {
        public IRead Read { get; set; }
        public decimal? Volume { get; set; }
        public decimal? ReversVolume { get; set; }

        /// <inheritdoc cref="IWaterMeterRead"/>
        public string ManufacturerNumber { get; set; }

        public void Dispose() => Read = null;
    }
}
