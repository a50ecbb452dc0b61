/*
 * Pairs a measurement point with its first and last water meter reads and an optional usage value.
 */
using Torroza.Models.Reads;

namespace Torroza.Models.Routes
{
    public interface IUsageData
    {
        IMeasurementPoint MeasurementPoint { get; }

        IWaterMeterRead FirstWaterMeterRead { get; }
        IWaterMeterRead LastWaterMeterRead { get; }

        decimal? Usage { get; }
    }
}
