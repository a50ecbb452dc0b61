/*
 * Pairs a date with an optional volume, both set by the constructor or later through the setters.
 */
using System;

namespace Torroza.Database.Local.Views
{
    public class LastReadInMonth
    {
        public LastReadInMonth(DateTime date, decimal? volume)
        {
            Date = date;
            Volume = volume;
        }
        public DateTime Date { get; set; }
        public decimal? Volume { get; set; }
    }
}
