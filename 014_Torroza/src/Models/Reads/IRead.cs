using System;
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Models.Reads
{
    /// <summary>
    /// One reading of a measurement point at MeasurementDate; its values sit in Data as typed
    /// IReadData entries.
    /// </summary>
    public interface IRead
    {
        ReadTypes ReadType { get; set; }

        DateTime MeasurementDate { get; set; }
        
        ICollection<IReadData> Data { get; set; }

        IMeasurementPoint MeasurementPoint { get; set; }

        bool? SureReading { get; set; }

        bool? HasAlarmsStandingMeters { get; set; }
    }
}
