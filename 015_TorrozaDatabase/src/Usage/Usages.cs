/*
 * Builds one UsageData per measurement point, in input order. For each point it picks a first read
 * near dateFrom and a last read near dateTo. Only reads of the given types that carry a
 * WaterMeterRead count. Each date gets a window whose half-width is a percentage of the whole
 * period, and the closest read inside it wins.
 */
using System.Linq;

namespace Torroza.Database.Usage {
    public static class Usages {
        public static System.Collections.Generic.List<UsageData> Calculate(System.Collections.Generic.List<Torroza.Database.Local.MeasurementPoint> measurementPoints, System.Collections.Generic.List<Torroza.Database.Local.Read> reads, System.Collections.Generic.List<Torroza.Models.Reads.ReadTypes> readTypes, System.DateTime dateFrom, System.DateTime dateTo, decimal firstReadMeasurementDateTolerance, decimal lastReadMeasurementDateTolerance) {
            var usageData = new System.Collections.Generic.List<UsageData>();
            System.TimeSpan timeToleranceSpan = dateTo-dateFrom;
            // Tolerances are percentages of dateTo minus dateFrom. For a 30-day period and a first
            // tolerance of 10, the window runs from 3 days before dateFrom to 3 days after. If
            // dateTo precedes dateFrom, the span is negative, each window's start falls after its
            // end, and no read matches.
            System.DateTime firstReadDateFrom = dateFrom.Add(System.TimeSpan.FromTicks((long)(timeToleranceSpan.Ticks*firstReadMeasurementDateTolerance/100)).Negate());
            System.DateTime firstReadDateTo = dateFrom.Add(System.TimeSpan.FromTicks((long)(timeToleranceSpan.Ticks*firstReadMeasurementDateTolerance/100)));
            System.DateTime lastReadDateFrom = dateTo.Add(System.TimeSpan.FromTicks((long)(timeToleranceSpan.Ticks*lastReadMeasurementDateTolerance/100)).Negate());
            System.DateTime lastReadDateTo = dateTo.Add(System.TimeSpan.FromTicks((long)(timeToleranceSpan.Ticks*lastReadMeasurementDateTolerance/100)));
            foreach (var measurementPoint in measurementPoints) {
                // Ties on distance keep list order, since OrderBy is stable. FirstOrDefault yields
                // null when nothing fits, which UsageData records as an error. If the two
                // tolerances add up to 100 or more, the windows overlap, and one read can serve as
                // both first and last.
                Torroza.Database.Local.Read firstWaterMeterRead = reads.Where(e => e.MeasurementPoint==measurementPoint&&readTypes.Contains((Torroza.Models.Reads.ReadTypes)e.ReadType_Id)&&e.WaterMeterRead!=null&&e.MeasurementDate>=firstReadDateFrom&&e.MeasurementDate<=firstReadDateTo).OrderBy(e => System.Math.Abs((dateFrom-e.MeasurementDate).Ticks)).FirstOrDefault();
                Torroza.Database.Local.Read lastWaterMeterRead = reads.Where(e => e.MeasurementPoint==measurementPoint&&readTypes.Contains((Torroza.Models.Reads.ReadTypes)e.ReadType_Id)&&e.WaterMeterRead!=null&&e.MeasurementDate>=lastReadDateFrom&&e.MeasurementDate<=lastReadDateTo).OrderBy(e => System.Math.Abs((dateTo-e.MeasurementDate).Ticks)).FirstOrDefault();
                usageData.Add(new UsageData(measurementPoint, firstWaterMeterRead?.WaterMeterRead, lastWaterMeterRead?.WaterMeterRead));
            }
            return usageData;
        }
    }
}
