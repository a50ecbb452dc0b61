/*
 * Writes one line per water meter read with its point's columns, followed by the last volume of
 * each month from LastMonthReadsList, newest month first. GetWatermeterReportRead sorts those
 * monthly reads and fills the parallel Months and Volumes arrays. GetHeader takes its month
 * columns from the row with the most months, and GetLine appends each row's own volumes. Rows with
 * fewer months therefore have fewer fields than the header.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Converters;
using Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings;
using Torroza.Files.Export.OutputDatas;

namespace Torroza.Files.Export.Exports
{
    /// <summary>
    /// The water meter monthly report to a CSV file: each point with its last volume in each month, newest month first.
    /// </summary>
    public class MonthlyWatermeterReadsReport : ExportBase
    {
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new[] { MeasuredValue.ColdWaterVolume, MeasuredValue.HotWaterVolume };

        public static string FileFilter => $"{LanguageManager.Current.GetString("ExportWatermeterMonthlyReadsReport", false)}|*.csv";

        public MonthlyWatermeterReadsReport(string filePath, Model database, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads) { }
        public MonthlyWatermeterReadsReport(string filePath, Model database, string header, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, header, reads) { }

        protected override List<object> GetDataRows()
        {
            var mediumConverter = new MeasuredValueToShortcatConverter();
            // No read type converter is needed, since the report writes no read type or read date.
            return Reads.OfType<ViewWaterMeterRead>().Select(e => (object)GetWatermeterReportRead(e, mediumConverter, null)).ToList();
        }

        protected override string GetHeader(IEnumerable<object> objects)
        {
            // The longest Months array supplies the month captions. Example: rows with months
            // [Mar, Feb] and [Mar, Feb, Jan] give three month columns. With no rows or no months,
            // the header has no month columns.
            var months = objects.OfType<DataWatermeterRead>().Select(e => e.Months).Where(e => e != null).OrderByDescending(e => e.Length).FirstOrDefault() ?? new System.DateTime[0];
            var header = string.IsNullOrEmpty(Header) ? LanguageManager.Current.GetString("ExportWatermeterHeader") : Header;
            // The caption is formatted in the UI culture, where "y" is the year-month pattern, so
            // each column reads as the volume label followed by the month and year.
            return string.Join(";", new[] { header }.Concat(months.Select(e => string.Format(LanguageManager.UiCulture, "{0} {1:y}", LanguageManager.Current.GetString("VolumeWithUnit"), e))));
        }

        protected override string GetLine(object obj)
        {
            var e = (DataWatermeterRead)obj;
            // The twelve fixed fields come first, then the volumes in the same newest-first order
            // as the month captions, so a row's values line up only as far as its months match the
            // longest row's.
            return string.Join(";", new[] { e.Name, e.Group, e.Building, e.Staircase, e.Local, e.Owner, e.Location, e.Note, e.MediumType, e.DeviceType, e.RadioNumber.ToString(), e.MeterNumber }.Concat(e.Volumes));
        }

        protected override string GetFooter(IEnumerable<object> objects) => null;

        public static DataWatermeterRead GetWatermeterReportRead(ViewWaterMeterRead read, IValueConverter mediumConverter, ExportTemplateFormatSettings format)
        {
            if (read == null) return null;
            // A null list is treated as empty, giving no month columns for this row; sorting by
            // Date descending puts the newest month first.
            var months = (read.LastMonthReadsList ?? new List<LastReadInMonth>()).OrderByDescending(e => e.Date).ToList();
            return new DataWatermeterRead
            {
                Name = read.MeasurementPointName,
                Group = read.Group,
                Building = read.Building ?? string.Empty,
                Staircase = read.Staircase ?? string.Empty,
                Local = read.Local ?? string.Empty,
                Owner = read.Owner,
                Location = read.Location,
                Note = read.Note,
                MediumType = (string)mediumConverter.Convert(read.MeasuredValue, typeof(string), null, CultureInfo.CurrentCulture),
                DeviceType = read.DeviceTypeName,
                RadioNumber = (uint)read.RadioNumber,
                MeterNumber = read.WatermeterNumber,
                Volume = Number(read.Volume, format),
                Alarms = read.Alarms,
                Months = months.Select(e => e.Date).ToArray(),
                Volumes = months.Select(e => Number(e.Volume, format)).ToArray()
            };
        }
    }
}
