/*
 * Read-only contract for a device event, where nullable members let a source omit dates,
 * durations, volume, count and flags it cannot supply.
 */
using System;

namespace AT.Models.Events
{
  public interface IEvent
  {
    Types Type { get; }

    int? ApplicationEventCode { get; }

    DateTime? FirstOccurenceStartDate { get; }
    DateTime? FirstOccurenceEndDate { get; }
    DateTime? LastOccurenceStartDate { get; }
    DateTime? LastOccurenceEndDate { get; }

    TimeSpan? FirstOccurenceDuration { get; }
    TimeSpan? LastOccurenceDuration { get; }
    TimeSpan? Duration { get; }

    decimal? Volume { get; }

    int? Count { get; }

    /// <summary>
    /// Occurred, IsService and IsDeviceAlarm are not nullable, so every implementation must give a
    /// definite value.
    /// </summary>
    bool Occurred { get; }
    bool? IsCurrent { get; }
    bool? IsStored { get; }
    bool IsService { get; }
    bool IsDeviceAlarm { get; }

    string DevicePath { get; }
  }
}
