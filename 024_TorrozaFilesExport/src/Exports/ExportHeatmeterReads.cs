/*
 * Turns the heat meter reads among Reads into DataHeatmeterRead rows and writes them as
 * semicolon-separated lines under a header, with no footer. GetDataRows maps each
 * ViewHeatMeterRead through GetDataHeatmeterRead without a format, so volumes, energy,
 * temperatures and flow all go through Number with the volume converter's decimal places. Dates go
 * through the date converter. The static mapping takes a format for callers with template
 * settings.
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
    /// Heat meter reads to a CSV file.
    /// </summary>
    public class ExportHeatmeterReads : ExportBase
    {
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new[] { MeasuredValue.HeatEnergyConsumption };

        public static string FileFilter => $"{LanguageManager.Current.GetString("Heatmeters", false)}|*.csv";

        /// <summary>
        /// The encoding is the ANSI code page of the UI culture.
        /// </summary>
        public ExportHeatmeterReads(string filePath, Model database, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads) { }
        public ExportHeatmeterReads(string filePath, Model database, string header, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, header, reads) { }

        protected override List<object> GetDataRows()
        {
            var readTypeConverter = new ReadTypeToStringConverter();
            // OfType keeps only heat meter reads and drops nulls, so the cast in GetLine holds for
            // every row.
            return Reads.OfType<ViewHeatMeterRead>().Select(e => (object)GetDataHeatmeterRead(e, readTypeConverter, null)).ToList();
        }

        protected override string GetHeader(IEnumerable<object> objects)
            => string.IsNullOrEmpty(Header) ? LanguageManager.Current.GetString("ExportHeatmeterHeader") : Header;

        protected override string GetLine(object obj)
        {
            var e = (DataHeatmeterRead)obj;
            // Fields are unquoted and ';'-joined, with MeasurementKind written before ReadDate,
            // unlike the initializer order; the header resource must follow this column order.
            return $"{e.Name};{e.Group};{e.Building};{e.Staircase};{e.Local};{e.Owner};{e.Location};{e.Note};{e.DeviceType};{e.RadioNumber};{e.ReadType};{e.MeasurementKind};{e.ReadDate};{e.Volume};{e.Energy};{e.EnergyUnit};{e.FlowTemperature};{e.ReaturnTemperature};{e.Volume1};{e.Volume2};{e.Flow};{e.ClientNumber};{e.ManufacturerNumber};{e.Alarms}";
        }

        protected override string GetFooter(IEnumerable<object> objects) => null;

        public static DataHeatmeterRead GetDataHeatmeterRead(ViewHeatMeterRead read, IValueConverter readTypeConverter, ExportTemplateFormatSettings format)
        {
            // Building, Staircase and Local become empty when null; Group, Owner and the other
            // strings are kept as they are, and a null prints as an empty field.
            if (read == null) return null;
            return new DataHeatmeterRead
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
                Volume = Number(read.Volume, format),
                MeasurementKind = read.HeatMeterReadTypeName,
                Energy = Number(read.Energy, format),
                FlowTemperature = Number(read.FlowTemperature, format),
                ReaturnTemperature = Number(read.ReturnTemperature, format),
                Volume1 = Number(read.Volume1, format),
                Volume2 = Number(read.Volume2, format),
                Flow = Number(read.Flow, format),
                ClientNumber = read.ClientNumber?.ToString(),
                ManufacturerNumber = read.ManufacturerNumber?.ToString(),
                Alarms = read.Alarms
            };
        }
    }
}
