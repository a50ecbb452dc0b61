using System;

namespace Torroza.Models.Reads
{
    /// <summary>
    /// Radio and battery diagnostics of a read; every value is nullable.
    /// </summary>
    public interface IDiagnosticRead:IReadData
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
