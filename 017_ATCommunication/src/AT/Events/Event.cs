/*
 * Holds one device event as read from a device: its type and device path, which are fixed at
 * construction, plus optional dates, durations, count and volume. Flags record which of these
 * values the device must report, and IsValid checks them.
 */
using System;
using AT.Models.Events;

namespace AT.Events
{
    public class Event : IEvent
    {
        /// <summary>
        /// The type and device path are the key that EventsCollection uses to keep one event per
        /// pair.
        /// </summary>
        public Event(Types type, string devicePath = null)
        {
            Type = type;
            DevicePath = devicePath;
        }

        public Types Type { get; }
        public int? ApplicationEventCode { get; set; }
        public DateTime? FirstOccurenceStartDate { get; set; }
        public DateTime? FirstOccurenceEndDate { get; set; }
        public DateTime? LastOccurenceStartDate { get; set; }
        public DateTime? LastOccurenceEndDate { get; set; }
        public TimeSpan? FirstOccurenceDuration { get; set; }
        public TimeSpan? LastOccurenceDuration { get; set; }
        public TimeSpan? Duration { get; set; }
        public decimal? Volume { get; set; }
        public int? Count { get; set; }
        public bool Occurred { get; set; }
        public bool? IsCurrent { get; set; }
        public bool? IsStored { get; set; }
        public bool IsService { get; set; }
        public bool IsDeviceAlarm { get; set; }
        public string DevicePath { get; set; }

        /// <summary>Values the device is expected to report for this event.</summary>
        public bool CheckFirstOccurenceStartDate { get; set; }
        public bool CheckLastOccurenceEndDate { get; set; }
        public bool CheckDuration { get; set; }
        public bool CheckCount { get; set; }
        public bool CheckVolume { get; set; }

        /// <summary>False when a value the device should have reported is missing.</summary>
        public bool IsValid()
        {
            // For example, CheckCount set with Count null gives false. With every Check flag
            // clear, the result is always true.
            return !(CheckFirstOccurenceStartDate && FirstOccurenceStartDate == null
                || CheckLastOccurenceEndDate && LastOccurenceEndDate == null
                || CheckDuration && Duration == null
                || CheckCount && Count == null
                || CheckVolume && Volume == null);
        }
    }
}
