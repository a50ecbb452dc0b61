/*
 * Builds a two-table water balance report from measurement points, reads and read types over a
 * date range. The constructor stores the inputs and the range. When content is requested,
 * Calculate first turns them into per-point usage entries in _usageDatas, and both table builders
 * then read only from that list and the stored points. The first table compares the usage of one
 * chosen main meter with the summed usage of its sub-meters. The second lists first and last
 * reads, usage and daily average for every point, and both pick the main meter by counting how
 * often each point id is referenced.
 */
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Database.Reports.DocumentData;
using Torroza.Database.Usage;
using Torroza.Models.Reads;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Torroza.Database.Reports
{
    public class WaterBilance : ReportBase
    {
        /// <summary>
        /// Every row of both tables comes from this list, and its items are matched by reference
        /// against the MeasurementPoint of each usage entry.
        /// </summary>
        private readonly List<MeasurementPoint> _measurementPoints;
        private readonly List<Read> _reads;
        private readonly List<ReadTypes> _readTypes;

        /// <summary>
        /// Set by Calculate on each content request and read by both table builders, so it is null
        /// before Calculate runs and again after disposal.
        /// </summary>
        private List<UsageData> _usageDatas;

        /// <summary>
        /// The lists are kept as the caller passed them, so later changes made through those
        /// references show up when content is built.
        /// </summary>
        public WaterBilance(string title, List<MeasurementPoint> measurementPoints, List<Read> reads, List<ReadTypes> readTypes, DateTime dateFrom, DateTime dateTo, bool showPageHeader = true, bool showPageFooter = true)
            : base(title, showPageHeader, showPageFooter)
        {
            _measurementPoints = measurementPoints;
            _reads = reads;
            _readTypes = readTypes;

            DateFromDataBound = dateFrom;
            DateToDataBound = dateTo;
        }

        public override void Dispose(bool disposing)
        {
            // The list is cleared only on a disposing call, but the reference is dropped either
            // way before the base class disposes its own state.
            if (disposing)
            {
                if (_usageDatas != null)
                {
                    _usageDatas.Clear();
                }
            }

            _usageDatas = null;

            base.Dispose(disposing);
        }

        protected override void OnGetContent()
        {
            // Must run before the tables are built, because both builders read _usageDatas and
            // would hit a null list without it.
            Calculate();

            // The balance table is added first, so it comes before the per-point usage table in
            // the document.
            DocumentData.AddElement(GetMainMeterBalanceTable());
            DocumentData.AddElement(GetMeasururementPointUsageTable());
        }

        private void Calculate()
        {
            // Both bounds are nullable. A missing one stops the report with an exception naming
            // the property instead of computing usage over an open range.
            if (DateFromDataBound == null)
                throw new InvalidDataException("DateFromDataBound");
            if (DateToDataBound == null)
                throw new InvalidDataException("DateToDataBound");

            // Any earlier result is replaced, so each content request recomputes usage from the
            // stored lists.
            _usageDatas = Usages.Calculate(_measurementPoints, _reads, _readTypes, DateFromDataBound.Value, DateToDataBound.Value, 10m, 10m);
        }

        private string AddressDetail(AddressNode adderessNode)
        {
            // Builds the text from the root of the AddressNode2 chain down, putting a separator
            // chosen by the current node's type before its name; the root node gets no separator.
            // Example: a root street "Oak" gives "Oak", a building "12" under it gives "Oak" + " "
            // + "12" = "Oak 12", and a local "5" under that gives "Oak 12 / 5".
            if (adderessNode.AddressNode2 != null)
                return $"{AddressDetail(adderessNode.AddressNode2)}{(adderessNode.Type == Models.Routes.AddressNodeTypes.Street ? "ul. " : adderessNode.Type == Models.Routes.AddressNodeTypes.Building ? " " : adderessNode.Type == Models.Routes.AddressNodeTypes.Local ? " / " : "")}{adderessNode.Name}";

            return adderessNode.Name;
        }

        private TableData GetMainMeterBalanceTable()
        {
            // Turns the balance ratio into percent.
            int percentFactor = 100;

            var tableData = new TableData
            {
                Version = "2.0",
                TableDataContentType = TableDataContentType.MainMeterBalance,
                Title = LanguageManager.Current["MainMetersBalance"],
                SheetTitle = LanguageManager.Current["MainMetersBalance"],
                ColumnWidth = new float[] { 30, 10, 7, 7, 7, 7, 7, 5 },
                ColumnNames = new List<string>
                {
                    LanguageManager.Current["Address"],                                                 //0
                    LanguageManager.Current["Name"],                                                    //1
                    LanguageManager.Current["SubMetersNumber"],                                         //2
                    $"{LanguageManager.Current["MainMeterUsage"]} [{LanguageManager.Current["m3"]}]",   //3
                    $"{LanguageManager.Current["SubMetersUsage"]} [{LanguageManager.Current["m3"]}]",   //4
                    $"{LanguageManager.Current["BalanceDifference"]} [{LanguageManager.Current["m3"]}]",//5
                    $"{LanguageManager.Current["BalanceDifference"]} [%]",                              //6
                    $"{LanguageManager.Current["MeasurementPointWithErrorCount"]}"                      //7
                },
                ColumnDescriptions = new List<ColumnDescription>()
                    {
                        new ColumnDescription(LanguageManager.Current["Address"], Align.Left, ReportDatatType.String, FilterType.Field, cellResourceType: CellResourceType.AddressNode),
                        new ColumnDescription(LanguageManager.Current["Name"], Align.Left, ReportDatatType.String, FilterType.Field, cellResourceType: CellResourceType.MeasurementPoint),
                        new ColumnDescription(LanguageManager.Current["SubMetersNumber"], Align.Right, ReportDatatType.Int),
                        new ColumnDescription(LanguageManager.Current["MainMeterUsage"], Align.Right, ReportDatatType.Decimal),
                        new ColumnDescription(LanguageManager.Current["SubMetersUsage"], Align.Right, ReportDatatType.Decimal),
                        new ColumnDescription($"{LanguageManager.Current["BalanceDifference"]} [{LanguageManager.Current["m3"]}]", Align.Right, ReportDatatType.Decimal),
                        new ColumnDescription($"{LanguageManager.Current["BalanceDifference"]} [%]", Align.Right, ReportDatatType.Decimal),
                        new ColumnDescription($"{LanguageManager.Current["ErrorCount"]}", Align.Right, ReportDatatType.Int)
                    },
                Data = new List<List<object>>()
            };

            // Each point flagged MainMeter counts once, and each point that references a parent
            // through MeasurementPoint_Id adds one more count for that parent. Example: one
            // flagged meter A with three points pointing to it gives A four entries.
            var mainMeasurementPoints = _measurementPoints.Where(e => e.MainMeter).Select(e => e.Id).ToList();

            mainMeasurementPoints.AddRange(_measurementPoints.Where(e => e.MeasurementPoint_Id != null).Select(e => e.MeasurementPoint_Id.Value));

            var group = new Dictionary<Guid?, int>();

            // Each distinct id becomes one dictionary key with its number of entries, in the order
            // the ids first appear.
            mainMeasurementPoints.GroupBy(e => e).ToList().ForEach(e => group.Add(e.Key, e.ToList().Count));

            // The id with the most entries wins, and on a tie the first one grouped is kept
            // because the sort is stable. With no entries the default pair has a null key, no
            // point id matches it, and the table stays without rows.
            Guid? mainMeasurementPointId = group.OrderByDescending(e => e.Value).FirstOrDefault().Key;

            // Normally one point matches the chosen id, but every point with that id gets its own
            // row.
            foreach (var measurementPoint in _measurementPoints.Where(e => e.Id == mainMeasurementPointId))
            {
                string address = measurementPoint.AddressNode != null ? AddressDetail(measurementPoint.AddressNode) : null;

                // Sub-meters are the points whose MeasurementPoint2 is this main meter.
                int subMetersCount = _measurementPoints.Count(e => e.MeasurementPoint2 == measurementPoint);

                // Taken from the first usage entry of the main meter; it stays null when that
                // point has no entry or no usage.
                decimal? usageMainMeasurementPoint = _usageDatas.Where(e => e.MeasurementPoint == measurementPoint).Select(e => e.Usage).FirstOrDefault();

                // Sub-meter usage is left empty whenever any usage entry of a sub-meter of this
                // main meter has no usage, which hides the difference and percent columns.
                decimal? usageSubMeasurementPoints = _usageDatas.Where(e => _measurementPoints.Where(f => f.MeasurementPoint2 == measurementPoint).Select(f => f).Contains(e.MeasurementPoint)).All(e => e.Usage != null) ? _usageDatas.Where(e => _measurementPoints.Where(f => f.MeasurementPoint2 == measurementPoint).Select(f => f).Contains(e.MeasurementPoint)).Sum(e => e.Usage) : null;

                // Counts usage entries with at least one error, both for the main meter itself and
                // for points whose MainMeasurementPoint is this meter.
                int errorCount = _usageDatas.Count(e => (e.MeasurementPoint == measurementPoint || e.MeasurementPoint.MainMeasurementPoint == measurementPoint) && e.Errors.Count > 0);

                // Needs both values. When no sub-meter has a usage entry, All holds on the empty
                // set and Sum gives 0, so the difference equals the main meter usage.
                decimal? balanceDifference = usageMainMeasurementPoint != null && usageSubMeasurementPoints != null ? usageMainMeasurementPoint - usageSubMeasurementPoints : null;
                // The zero check prevents dividing by a main meter usage of zero. Example: main
                // 100.000 and sub-meters 94.000 give a difference of 6.000 and 6.000 %.
                decimal? balanceDifferencePercent = balanceDifference != null && usageMainMeasurementPoint != 0 ? balanceDifference / usageMainMeasurementPoint * percentFactor : null;

                // Number cells carry the F03 text and the raw value. The percent cell turns red
                // only when its absolute value is strictly above 5, so exactly 5 % stays black.
                var content = new List<object>
                {
                    new Cell(address),
                    new Cell(measurementPoint.Name),
                    new Cell(subMetersCount),
                    new Cell(usageMainMeasurementPoint?.ToString("F03") ?? string.Empty, usageMainMeasurementPoint),
                    new Cell(usageSubMeasurementPoints?.ToString("F03") ?? string.Empty, usageSubMeasurementPoints),
                    new Cell(balanceDifference?.ToString("F03") ?? string.Empty, balanceDifference),
                    new Cell(balanceDifferencePercent?.ToString("F03") ?? string.Empty, balanceDifferencePercent) { ForegroundColor = balanceDifferencePercent != null && Math.Abs(balanceDifferencePercent.Value) > 5 ? Color.RED : Color.BLACK },
                    new Cell(errorCount),
                };

                tableData.Data.Add(content);
            }

            return tableData;
        }

        private TableData GetMeasururementPointUsageTable()
        {
            var tableData = new TableData
            {
                Version = "2.0",
                TableDataContentType = TableDataContentType.MeasururementPointUsage,
                Title = LanguageManager.Current["MeasururementPointUsage"],
                SheetTitle = LanguageManager.Current["MeasururementPointUsage"],
                ColumnWidth = new float[] { 10, 30, 10, 7, 7, 7, 7, 7, 7, 10, 10 },
                ColumnNames = new List<string>
                {
                    LanguageManager.Current["MeterType"],                                                       //0
                    LanguageManager.Current["Address"],                                                         //1
                    LanguageManager.Current["Name"],                                                            //2
                    string.Format("{0}", LanguageManager.Current["FirstReadDate"]),                             //3
                    string.Format("{0} [{1}]", LanguageManager.Current["FirstReadValue"],LanguageManager.Current["m3"]),//4
                    string.Format("{0}", LanguageManager.Current["LastReadDate"]),                             //5
                    string.Format("{0} [{1}]", LanguageManager.Current["LastReadValue"],LanguageManager.Current["m3"]),//6
                    string.Format("{0} [{1}]", LanguageManager.Current["Usage"], LanguageManager.Current["m3"]),//7
                    string.Format("{0} [{1}]", LanguageManager.Current["AverageUsage"],LanguageManager.Current["m3"]),//8
                    LanguageManager.Current["MainMeter"],                                                       //9
                    LanguageManager.Current["Errors"]                                                           //10
                },
                ColumnDescriptions = new List<ColumnDescription>()
                {
                    new ColumnDescription(LanguageManager.Current["MainMeterType"], Align.Left, ReportDatatType.String, FilterType.Disctinct, cellResourceType: CellResourceType.MeasurementPoint){ HideColumn = true },                //0
                    new ColumnDescription(LanguageManager.Current["Address"], Align.Left, ReportDatatType.String, FilterType.Field, cellResourceType: CellResourceType.AddressNode),            //1
                    new ColumnDescription(LanguageManager.Current["Name"], Align.Left, ReportDatatType.String, FilterType.Field, cellResourceType: CellResourceType.MeasurementPoint),            //2
                    new ColumnDescription(LanguageManager.Current["FirstReadDate"],  Align.Right, ReportDatatType.Decimal),                                                     //3
                    new ColumnDescription(LanguageManager.Current["FirstReadValue"], Align.Right, ReportDatatType.Decimal),                                                     //4
                    new ColumnDescription(LanguageManager.Current["LastReadDate"], Align.Right, ReportDatatType.Decimal),                                                       //5
                    new ColumnDescription(LanguageManager.Current["LastReadValue"], Align.Right, ReportDatatType.Decimal),                                                      //6
                    new ColumnDescription(LanguageManager.Current["Usage"], Align.Right, ReportDatatType.Decimal),                                                              //7
                    new ColumnDescription(LanguageManager.Current["AverageUsage"],  Align.Right, ReportDatatType.Decimal),                                                      //8
                    new ColumnDescription(LanguageManager.Current["MainMeter"], Align.Left, ReportDatatType.String, FilterType.Field, cellResourceType: CellResourceType.MeasurementPoint){ NoAddColumn = true },//9
                    new ColumnDescription(string.Format("{0}", LanguageManager.Current["Errors"]), Align.Right, ReportDatatType.Int)                                           //10
                },
                Data = new List<List<object>>()
            };

            // The main meter is chosen as in the balance table, so both tables agree on which
            // point it is.
            var mainMeasurementPoints = _measurementPoints.Where(e => e.MainMeter).Select(e => e.Id).ToList();
            mainMeasurementPoints.AddRange(_measurementPoints.Where(e => e.MeasurementPoint_Id != null).Select(e => e.MeasurementPoint_Id.Value));

            Dictionary<Guid?, int> group = new Dictionary<Guid?, int>();

            mainMeasurementPoints.GroupBy(e => e).ToList().ForEach(e => group.Add(e.Key, e.ToList().Count));

            Guid? mainMeasurementPointId = group.OrderByDescending(e => e.Value).FirstOrDefault().Key;

            // Unlike the balance table, every point gets one row here, whether or not it has usage
            // data.
            foreach (var measurementPoint in _measurementPoints)
            {
                // Only children of the chosen main meter get a parent here. Every other point,
                // including sub-meters of other parents, ends up with null and is labelled as a
                // main meter in the first column.
                var mainMeasurementPoint = measurementPoint.MeasurementPoint_Id == mainMeasurementPointId ? measurementPoint.MeasurementPoint2 : null;

                string address = measurementPoint.AddressNode != null ? AddressDetail(measurementPoint.AddressNode) : null;

                // When a point has no usage entry this is null, and every read, usage and error
                // cell of its row is left empty.
                var usageData = _usageDatas.FirstOrDefault(e => e.MeasurementPoint == measurementPoint);

                // Fractional days between the first and last read timestamps, or null if either
                // read is missing. Example: reads at midnight on the 1st and at noon on the 16th
                // give 15.5 days.
                decimal? totalDays = usageData?.LastWaterMeterRead?.Read != null && usageData.FirstWaterMeterRead?.Read != null ? (decimal?)(usageData.LastWaterMeterRead.Read.MeasurementDate - usageData.FirstWaterMeterRead.Read.MeasurementDate).TotalDays : null;
                // When the first and last reads share a timestamp, totalDays is zero and no
                // average is given.
                decimal? averageUsage = (totalDays != null && totalDays.Value != 0 && usageData != null) ? ((usageData.Usage != null) ? ((decimal?)((usageData.Usage.Value) / totalDays.Value)) : null) : null;

                // Only the missing-first-read and missing-last-read errors are listed here. Other
                // error types do not appear in this cell, although they are included in the
                // balance table's error count.
                var errors = new ListOfStrings();

                if (usageData != null)
                {
                    if (usageData.Errors.Contains(UsageErrorType.NoFirstRead))
                    {
                        errors.Data.Add($"{LanguageManager.Current["NoFirstValue"]}");
                    }

                    if (usageData.Errors.Contains(UsageErrorType.NoLastRead))
                    {
                        errors.Data.Add($"{LanguageManager.Current["NoLastValue"]}");
                    }
                }

                // Dates are formatted in the current culture and volumes with three decimals.
                // Column 9 shows the parent name only for sub-meters of the chosen main meter.
                var content = new List<object>
                {
                    new Cell(mainMeasurementPoint == null ? LanguageManager.Current["MainMeter"] : LanguageManager.Current["SubMeter"]),
                    new Cell(address),
                    new Cell(measurementPoint.Name),
                    new Cell(usageData != null && usageData.FirstWaterMeterRead != null ? usageData.FirstWaterMeterRead.Read.MeasurementDate.ToString(CultureInfo.CurrentCulture) : string.Empty),
                    new Cell(usageData != null && usageData.FirstWaterMeterRead != null && usageData.FirstWaterMeterRead.Volume != null ? usageData.FirstWaterMeterRead.Volume.Value.ToString("F03") : string.Empty),
                    new Cell(usageData != null && usageData.LastWaterMeterRead != null ? usageData.LastWaterMeterRead.Read.MeasurementDate.ToString(CultureInfo.CurrentCulture) : string.Empty),
                    new Cell(usageData != null && usageData.LastWaterMeterRead != null && usageData.LastWaterMeterRead.Volume != null ? usageData.LastWaterMeterRead.Volume.Value.ToString("F03") : string.Empty),
                    new Cell(usageData != null && usageData.Usage != null ? usageData.Usage.Value.ToString("F03") : string.Empty),
                    new Cell(averageUsage?.ToString("F03") ?? string.Empty, averageUsage),
                    new Cell(mainMeasurementPoint != null ? mainMeasurementPoint.Name : string.Empty),
                    new Cell(errors)
                };

                tableData.Data.Add(content);
            }

            return tableData;
        }
    }
}
