/*
 * Read data item for a water meter, with optional forward and reverse volumes.
 */
namespace Torroza.Models.Reads
{
    public interface IWaterMeterRead : IReadData
    {
        decimal? Volume { get; set; }
        decimal? ReversVolume { get; set; }
        string ManufacturerNumber { get; set; }
    }
}
