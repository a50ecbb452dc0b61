using System;
using AT.Models.Events;
using Torroza.Models.Routes;

namespace Torroza.Models.Reads
{
    /// <summary>
    /// One alarm within a read; every value except AlarmType is nullable and may be absent.
    /// </summary>
    public interface IAlarmRead : IReadData
    {
        Types AlarmType { get; set; }

        TimeSpan? Duration { get; set; }

        int? Count { get; set; }

        decimal? Volume { get; set; }

        DateTime? FirstOcurence { get; set; }

        DateTime? LastOcurence { get; set; }

        bool? IsStored { get; set; }

        bool? IsActive { get; set; }
    }
}
