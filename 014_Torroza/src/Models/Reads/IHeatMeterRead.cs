namespace Torroza.Models.Reads
{
    /// <summary>
    /// Heat meter read; HeatMeterReadType separates heating from cooling and, like every value
    /// here, is nullable.
    /// </summary>
    public interface IHeatMeterRead : IReadData
    {
        HeatMeterReadTypes? HeatMeterReadType { get; set; }

        decimal? Volume { get; set; }

        decimal? Energy { get; set; }

        string Unit { get; set; }

        decimal? FlowTemperature { get; set; }

        decimal? ReturnTemperature { get; set; }

        decimal? Volume1 { get; set; }

        decimal? Volume2 { get; set; }

        decimal? Flow { get; set; }

        long? ClientNumber { get; set; }

        long? ManufacturerNumber { get; set; }
    }
}
