/*
 * Holds the heat meter values of a read: volumes, energy with its unit, flow and return
 * temperatures, flow rate, and client and manufacturer numbers.
 */
using AT.Models.Parameters;
using AT.Models.Reads;
using Torroza.Models.Reads;
using IRead = Torroza.Models.Reads.IRead;


namespace Torroza.Import.Models
{
    internal class HeatMeterRead : IHeatMeterRead
    {
        /// <summary>
        /// The IRead alias resolves this to Torroza.Models.Reads.IRead, since both read namespaces
        /// are imported.
        /// </summary>
        public IRead Read { get; set; }
        public HeatMeterReadTypes? HeatMeterReadType { get; set; }
        public decimal? Volume { get; set; }
        public decimal? Energy { get; set; }
        public string Unit { get; set; }
        public decimal? FlowTemperature { get; set; }
        public decimal? ReturnTemperature { get; set; }
        public decimal? Volume1 { get; set; }
        public decimal? Volume2 { get; set; }
        public decimal? Flow { get; set; }
        public long? ClientNumber { get; set; }
        public long? ManufacturerNumber { get; set; }

        public void Dispose() => Read = null;
    }
}
