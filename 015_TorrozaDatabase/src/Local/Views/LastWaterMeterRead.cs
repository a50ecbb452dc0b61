/*
 * Internal row shape for a measurement point's first and last reads, with their read types, dates
 * and volumes, plus an integer date difference and the volume difference.
 */
using System;

namespace Torroza.Database.Local.Views
{
    internal class LastWaterMeterRead
    {
        public Guid ReadId { get; set; }

        public Guid MeasurementPointId { get; set; }

        public int FirstReadTypeId { get; set; }

        public int LastReadTypeId { get; set; }

        public DateTime MeasurementDateFirst { get; set; }

        public DateTime MeasurementDateLast { get; set; }

        public int DiffDateByDates { get; set; }

        public decimal FirstVolume { get; set; }

        public decimal LastVolume { get; set; }
        public decimal DiffVolume { get; set; }
    }
}
