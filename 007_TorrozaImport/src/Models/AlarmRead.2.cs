/*
 * Holds one alarm entry tied to a parent read: its type plus optional duration, count, volume,
 * first and last occurrence and stored and active flags. Dispose only drops the parent read
 * reference.
 */
using AT.Models.Events;
using Torroza.Models.Reads;
using System;

namespace Torroza.Import.Models
{
    class AlarmRead : IAlarmRead
    {
        public IRead Read { get; set; }

        public Types AlarmType { get; set; }

        public TimeSpan? Duration { get; set; }

        public int? Count { get; set; }

        public decimal? Volume { get; set; }

        public DateTime? FirstOcurence { get; set; }

        public DateTime? LastOcurence { get; set; }

        public bool? IsStored { get; set; }

        public bool? IsActive { get; set; }

        public void Dispose()
        {
            Read = null;
        }
    }
}
