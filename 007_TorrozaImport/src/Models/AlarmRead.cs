/*
 * Holds the alarm data attached to a read: the alarm type plus optional duration, count, volume,
 * first and last occurrence, and stored and active flags.
 */
using System;
using Torroza.Models.Reads;
using AT.Models.Events;


namespace Torroza.Import.Models
{ 
    internal class AlarmRead : IAlarmRead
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

        /// <summary>
        /// Only drops the back reference to the owning read.
        /// </summary>
        public void Dispose() => Read = null;
    }
}
