/*
 * Read data item for a heat meter. Every field is nullable, including HeatMeterReadType, which
 * uses the HeatMeterReadTypes enum to mark a heat or cooling measurement.
 */
namespace Torroza.Models.Reads
{
    public interface IHeatMeterRead : IReadData
    {
        HeatMeterReadTypes? HeatMeterReadType { get; set; }
        decimal? Volume { get; set; }
        decimal? Energy { get; set; }
        decimal? FlowTemperature { get; set; }
        decimal? ReturnTemperature { get; set; }
        decimal? Volume1 { get; set; }
        decimal? Volume2 { get; set; }
        decimal? Flow { get; set; }

        /// <summary>
        /// Client ID
        /// </summary>
        long? ClientNumber { get; set; }

        /// <summary>
        /// Manufacturer's data number
        /// </summary>
        long? ManufacturerNumber { get; set; }

    }
}
