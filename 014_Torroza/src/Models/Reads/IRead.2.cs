/*
 * Models one reading of a measurement point at MeasurementDate. ReadType says how the reading was
 * obtained, and Data holds the IReadData items, each of which refers back to this read through its
 * Read property.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Models.Reads
{
    public enum ReadTypes
    {
        ManualInkasent = 1,
        ManualReciver = 2,
        Instant = 3,
        Logged = 4,
        UnableToRead = 5
    }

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
