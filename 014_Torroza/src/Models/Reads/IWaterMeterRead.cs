namespace Torroza.Models.Reads
{
    /// <summary>
    /// ManufacturerNumber is a string here, unlike the long in heat meter reads.
    /// </summary>
    public interface IWaterMeterRead : IReadData
    {
        decimal? Volume { get; set; }

        decimal? ReversVolume { get; set; }

        string ManufacturerNumber { get; set; }

    }
}
