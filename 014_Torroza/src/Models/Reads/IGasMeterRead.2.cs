/*
 * Read data item for a gas meter: optional volume, corrected volume, energy and two tariff
 * volumes.
 */
namespace Torroza.Models.Reads
{
    public interface IGasMeterRead : IReadData
    {
        decimal? Volume { get; set; }
        decimal? VolumeCorrected { get; set; }
        decimal? Energy { get; set; }
        decimal? VolumeTariff1 { get; set; }
        decimal? VolumeTariff2 { get; set; }
    }
}
