/*
 * Writes the alarm reads of the alarms panel to a semicolon-separated CSV file, encoded in the
 * ANSI code page of the UI culture. Of the reads given, only ViewAlarmRead items are kept. Each
 * becomes a DataAlarmRead whose texts, dates and numbers are prepared here, and GetLine writes its
 * fields in the same order as the header columns. A caller may pass its own header, which replaces
 * the localized one. There is no footer.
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
    /// Alarms of the reads in the alarms panel to a CSV file.
    /// </summary>
    public class ExportAlarms : ExportBase
    {
        /// <summary>
        /// Alarm exports offer no measured values to choose from.
        /// </summary>
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new MeasuredValue[0];

        /// <summary>
        /// A file dialog filter: the localized name, then the pattern for .csv files.
        /// </summary>
        public static string FileFilter => $"{LanguageManager.Current.GetString("AlarmsReads", false)}|*.csv";

        /// <summary>
        /// Both constructors take the encoding from the UI culture's ANSI code page, so the file's
        /// character set follows the interface language.
        /// </summary>
        public ExportAlarms(string filePath, Model database, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads) { }
        public ExportAlarms(string filePath, Model database, string header, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, header, reads) { }

        protected override List<object> GetDataRows()
        {
            var readTypeConverter = new ReadTypeToStringConverter();
            // OfType drops other kinds of read as well as nulls. The converter is made once and
            // shared by all rows.
            return Reads.OfType<ViewAlarmRead>().Select(e => (object)GetDataAlarmRead(e, readTypeConverter, null)).ToList();
        }

        protected override string GetHeader(IEnumerable<object> objects)
            => string.IsNullOrEmpty(Header) ? LanguageManager.Current.GetString("AlarmType", false) + ";" + LanguageManager.Current.GetString("Duration", false) + ";" +
                LanguageManager.Current.GetString("Count", false) + ";" + LanguageManager.Current.GetString("VolumeWithUnit", false) + ";" + LanguageManager.Current.GetString("FirstOcurence", false) + ";" +
                LanguageManager.Current.GetString("LastOcurence", false) + ";" + LanguageManager.Current.GetString("IsActive", false) + ";" + LanguageManager.Current.GetString("MeasurementPointName", false) + ";" +
                LanguageManager.Current.GetString("Group", false) + ";" + LanguageManager.Current.GetString("Building", false) + ";" + LanguageManager.Current.GetString("Staircase", false) + ";" +
                LanguageManager.Current.GetString("Local", false) + ";" + LanguageManager.Current.GetString("Owner", false) + ";" + LanguageManager.Current.GetString("DeviceType", false) + ";" +
                LanguageManager.Current.GetString("RadioNumber", false) + ";" + LanguageManager.Current.GetString("ReadKind", false) + ";" + LanguageManager.Current.GetString("MeasuremenDate", false) : Header;

        protected override string GetLine(object obj)
        {
            var e = (DataAlarmRead)obj;
            // A null field, such as a missing duration, comes out as an empty value between its
            // semicolons.
            return $"{e.AlarmTypeName};{e.Duration};{e.Count};{e.Volume};{e.FirstOcurence};{e.LastOcurence};{e.IsActiveString};{e.Name};{e.Group};{e.Building};{e.Staircase};{e.Local};{e.Owner};{e.DeviceType};{e.RadioNumber};{e.ReadType};{e.ReadDate}";
        }

        protected override string GetFooter(IEnumerable<object> objects) => null;

        private static DataAlarmRead GetDataAlarmRead(ViewAlarmRead read, IValueConverter readTypeConverter, ExportTemplateFormatSettings format)
        {
            if (read == null) return null;
            // No format settings are passed, so Date and Number get null. Building, Staircase and
            // Local become empty instead of null. The read type is written as its localized name
            // through the converter.
            return new DataAlarmRead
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
                AlarmTypeName = read.AlarmTypeName,
                Duration = read.Duration?.ToString(),
                Count = read.Count,
                Volume = Number(read.Volume, format),
                FirstOcurence = Date(read.FirstOcurence, format),
                LastOcurence = Date(read.LastOcurence, format),
                IsActiveString = read.IsActiveString,
                IsStored = read.IsStored
            };
        }
    }
}
