/*
 * Read-only usage of one measurement point between a first and last water meter read.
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
