/*
 * Read data item for one alarm: its event type plus an optional duration, count, volume, first and
 * last occurrence, and stored and active flags, each of which may be null.
 */
using System;
using AT.Models.Events;

namespace Torroza.Models.Reads
{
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
