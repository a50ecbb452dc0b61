/*
 * Turns the heat cost allocator reads among Reads into DataHeatdivisorRead rows and writes them as
 * semicolon-separated lines under a header, with no footer. GetDataRows maps each
 * ViewHeatDivisorRead through GetDataHeatdivisorRead with a null format, so the three dates use
 * the date converter and the two temperatures the volume converter. The static mapping also takes
 * a template format, for callers that have one. ExportBase supplies the file writing, the
 * background run and cancellation.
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
    /// Heat cost allocator reads to a CSV file.
    /// </summary>
    public class ExportHeatdivisorReads : ExportBase
    {
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new[] { MeasuredValue.HeatEnergyCosts };

        public static string FileFilter => $"{LanguageManager.Current.GetString("HeatDivisors", false)}|*.csv";

        /// <summary>
        /// The encoding is the ANSI code page of the UI culture, as in the other read exports.
        /// </summary>
        public ExportHeatdivisorReads(string filePath, Model database, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads) { }
        public ExportHeatdivisorReads(string filePath, Model database, string header, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, header, reads) { }

        protected override List<object> GetDataRows()
        {
            var readTypeConverter = new ReadTypeToStringConverter();
            // OfType keeps only ViewHeatDivisorRead and skips nulls, so every row is a
            // DataHeatdivisorRead when GetLine casts it.
            return Reads.OfType<ViewHeatDivisorRead>().Select(e => (object)GetDataHeatdivisorRead(e, readTypeConverter, null)).ToList();
        }

        protected override string GetHeader(IEnumerable<object> objects)
            => string.IsNullOrEmpty(Header) ? LanguageManager.Current.GetString("ExportHeatdivisorHeader") : Header;

        protected override string GetLine(object obj)
        {
            var e = (DataHeatdivisorRead)obj;
            // Twenty fields joined with ';', unquoted, in the same order as the header resource
            // must list them; null values print as empty fields.
            return $"{e.Name};{e.Group};{e.Building};{e.Staircase};{e.Local};{e.Owner};{e.Location};{e.Note};{e.DeviceType};{e.RadioNumber};{e.ReadType};{e.ReadDate};{e.Indication};{e.AccountingPeriodStartDate};{e.AverageCurrentTemperature};{e.AccountingPeriodType};{e.PreviousAccountingPeriodIndication};{e.PreviousAccountingPeriodAverageTemperature};{e.SealRemovalDateTime};{e.Alarms}";
        }

        protected override string GetFooter(IEnumerable<object> objects) => null;

        public static DataHeatdivisorRead GetDataHeatdivisorRead(ViewHeatDivisorRead read, IValueConverter readTypeConverter, ExportTemplateFormatSettings format)
        {
            // A null read gives a null row; a caller passing one would get a null row object.
            if (read == null) return null;
            return new DataHeatdivisorRead
            {
                Name = read.MeasurementPointName,
                Group = read.Group,
                Building = read.Building ?? string.Empty,
                Staircase = read.Staircase ?? string.Empty,
                Local = read.Local ?? string.Empty,
                Owner = read.Owner,
                Location = read.Location,
                Note = read.Note,
                DeviceType = read.DeviceTypeName,
                RadioNumber = (uint)read.RadioNumber,
                ReadType = (string)readTypeConverter.Convert(read.ReadType, typeof(string), null, CultureInfo.CurrentCulture),
                ReadDate = Date(read.MeasuredDate, format),
                Indication = read.Indication?.ToString(),
                AccountingPeriodStartDate = Date(read.AccountingPeriodStartDate, format),
                AverageCurrentTemperature = Number((decimal?)read.AverageCurrentTemperature, format),
                AccountingPeriodType = read.AccountingPeriodTypeName,
                PreviousAccountingPeriodIndication = read.PreviousAccountingPeriodIndication?.ToString(),
                PreviousAccountingPeriodAverageTemperature = Number((decimal?)read.PreviousAccountingPeriodAverageTemperature, format),
                SealRemovalDateTime = Date(read.SealRemovalDateTime, format),
                Alarms = read.Alarms
            };
        }
    }
}
