namespace Torroza.Models.Reads
{
    /// <summary>
    /// Gas totals of a read; all nullable, including both tariff volumes.
    /// </summary>
    public interface IGasMeterRead : IReadData
    {
        decimal? Volume { get; set; }

        decimal? VolumeCorrected { get; set; }

        decimal? Energy { get; set; }

        decimal? VolumeTariff1 { get; set; }

        decimal? VolumeTariff2 { get; set; }

    }
}
