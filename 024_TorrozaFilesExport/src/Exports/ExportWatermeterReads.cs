/*
 * Turns the cold and hot water meter reads among Reads into DataWatermeterRead rows and writes
 * them as semicolon-separated lines under a header, with no footer. GetDataRows maps each
 * ViewWaterMeterRead through GetDataWatermeterRead with a null format, which also turns the
 * measured value into a short medium string. That static mapping is shared with the Torroza PC 2
 * read export, so a change to its fields affects both files.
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
    /// Water meter reads to a CSV file.
    /// </summary>
    public class ExportWatermeterReads : ExportBase
    {
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new[] { MeasuredValue.ColdWaterVolume, MeasuredValue.HotWaterVolume };

        public static string FileFilter => $"{LanguageManager.Current.GetString("Watermeters", false)}|*.csv";

        /// <summary>
        /// The encoding is the ANSI code page of the UI culture.
        /// </summary>
        public ExportWatermeterReads(string filePath, Model database, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads) { }
        public ExportWatermeterReads(string filePath, Model database, string header, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, header, reads) { }

        protected override List<object> GetDataRows()
        {
            var readTypeConverter = new ReadTypeToStringConverter();
            var mediumConverter = new MeasuredValueToShortcatConverter();
            // OfType keeps only water meter reads and drops nulls; the same two converter
            // instances serve every row.
            return Reads.OfType<ViewWaterMeterRead>().Select(e => (object)GetDataWatermeterRead(e, readTypeConverter, mediumConverter, null)).ToList();
        }

        protected override string GetHeader(IEnumerable<object> objects)
            => string.IsNullOrEmpty(Header) ? LanguageManager.Current.GetString("ExportWatermeterHeader") : Header;

        protected override string GetLine(object obj)
        {
            var e = (DataWatermeterRead)obj;
            // Seventeen unquoted fields joined with ';', in the order the header must list them;
            // ReverseVolume follows Volume.
            return $"{e.Name};{e.Group};{e.Building};{e.Staircase};{e.Local};{e.Owner};{e.Location};{e.Note};{e.MediumType};{e.DeviceType};{e.RadioNumber};{e.MeterNumber};{e.ReadType};{e.ReadDate};{e.Volume};{e.ReverseVolume};{e.Alarms}";
        }

        protected override string GetFooter(IEnumerable<object> objects) => null;

        public static DataWatermeterRead GetDataWatermeterRead(ViewWaterMeterRead read, IValueConverter readTypeConverter, IValueConverter mediumConverter, ExportTemplateFormatSettings format)
        {
            // A null read gives a null row, which GetLine would fail to use, so callers pass
            // non-null reads as OfType does here.
            if (read == null) return null;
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
                ReadType = (string)readTypeConverter.Convert(read.ReadType, typeof(string), null, CultureInfo.CurrentCulture),
                ReadDate = Date(read.MeasuredDate, format),
                Volume = Number(read.Volume, format),
                ReverseVolume = Number(read.ReverseVolume, format),
                Alarms = read.Alarms
            };
        }
    }
}
