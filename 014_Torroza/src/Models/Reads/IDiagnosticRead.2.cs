/*
 * Declares a diagnostic read data item with optional battery, clock, radio and error fields. Also
 * declares the HeatMeterReadTypes enum, which IHeatMeterRead uses to tell a heat measurement from
 * a cooling one.
 */
using System;

namespace Torroza.Models.Reads
{
    public enum HeatMeterReadTypes
    {
        HeatMeasurement = 1,
        CoolingMeasurement = 2
    }

    public interface IDiagnosticRead : IReadData
    {
        TimeSpan? BatteryTimeLeft { get; set; }
        DateTime? DeviceDate { get; set; }
        string ManufacturerCode { get; set; }
        decimal? Afc { get; set; }
        int? Rssi { get; set; }
        decimal? BatteryVoltage { get; set; }
        TimeSpan? BatteryWorkTime { get; set; }
        int? ErrorCode { get; set; }
    }
}
