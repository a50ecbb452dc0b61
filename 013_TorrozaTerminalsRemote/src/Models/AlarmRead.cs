/*
 * Carries one alarm event of a read as read data. It copies the event's type, duration, count,
 * volume, first and last occurrence dates and stored flag, and stores the event's IsCurrent flag
 * as IsActive. The Read constructor creates one for each event.
 */
using System;
using AT.Models.Devices;
using AT.Models.Events;
using AT.Models.Parameters;
using DateTime = System.DateTime;
using Torroza.Models.Reads;
using Types = AT.Models.Events.Types;


namespace Torroza.Terminals.Remote.Models
{
    public class AlarmRead : ReadData, IAlarmRead
    {
        public AT.Models.Events.Types AlarmType { get; set; }
        public TimeSpan? Duration { get; set; }
        public int? Count { get; set; }
        public decimal? Volume { get; set; }
        public DateTime? FirstOcurence { get; set; }
        public DateTime? LastOcurence { get; set; }
        public bool? IsStored { get; set; }
        public bool? IsActive { get; set; }

        public AlarmRead() { }

        public AlarmRead(IEvent alarm, Read read)
            : base(read)
        {
            AlarmType = alarm.Type;
            Duration = alarm.Duration;
            Count = alarm.Count;
            Volume = alarm.Volume;
            FirstOcurence = alarm.FirstOccurenceStartDate;
            LastOcurence = alarm.LastOccurenceEndDate;
            IsStored = alarm.IsStored;
            IsActive = alarm.IsCurrent;
        }
    }
}
