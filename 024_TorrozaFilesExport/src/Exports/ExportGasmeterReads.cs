/*
 * Turns the gas meter reads among Reads into DataGasmeterRead rows and writes them as
 * semicolon-separated lines under a header, with no footer, in the ANSI code page of the UI
 * culture. GetDataRows maps each ViewGasMeterRead through GetDataGasmeterRead with no format, so
 * numbers take the volume converter and dates the date converter. GetDataGasmeterRead is public
 * and static so the same mapping can be used with a template format.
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
    /// Gas meter reads to a CSV file.
    /// </summary>
    public class ExportGasmeterReads : ExportBase
    {
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new[] { MeasuredValue.GasVolume };

        /// <summary>
        /// Label and pattern joined by '|', the filter form the standard file dialogs take.
        /// </summary>
        public static string FileFilter => $"{LanguageManager.Current.GetString("Gasmeters", false)}|*.csv";

        /// <summary>
        /// The encoding is the ANSI code page of the UI culture, so characters outside that code
        /// page cannot be written as they are.
        /// </summary>
        public ExportGasmeterReads(string filePath, Model database, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads) { }
        public ExportGasmeterReads(string filePath, Model database, string header, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, header, reads) { }

        protected override List<object> GetDataRows()
        {
            var readTypeConverter = new ReadTypeToStringConverter();
            // OfType drops reads of other meter kinds and null entries, so GetDataGasmeterRead
            // never gets null from here.
            return Reads.OfType<ViewGasMeterRead>().Select(e => (object)GetDataGasmeterRead(e, readTypeConverter, null)).ToList();
        }

        protected override string GetHeader(IEnumerable<object> objects)
            => string.IsNullOrEmpty(Header) ? LanguageManager.Current.GetString("ExportGasmeterHeader") : Header;

        protected override string GetLine(object obj)
        {
            var e = (DataGasmeterRead)obj;
            // Fields are joined with ';' exactly as they are, with no quoting, in this order,
            // which the header must match column for column; a null field prints as nothing.
            return $"{e.Name};{e.Group};{e.Building};{e.Staircase};{e.Local};{e.Owner};{e.Location};{e.Note};{e.DeviceType};{e.RadioNumber};{e.ReadType};{e.ReadDate};{e.Volume};{e.CorrectedVolume};{e.Energy};{e.Volume1};{e.Volume2};{e.Alarms}";
        }

        protected override string GetFooter(IEnumerable<object> objects) => null;

        public static DataGasmeterRead GetDataGasmeterRead(ViewGasMeterRead read, IValueConverter readTypeConverter, ExportTemplateFormatSettings format)
        {
            // Building, Staircase and Local turn null into an empty string, while the other
            // strings pass as they are. RadioNumber is cast to uint. Each volume and the energy go
            // through Number, so they have the same decimal places.
            if (read == null) return null;
            return new DataGasmeterRead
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
                CorrectedVolume = Number(read.VolumeCorrected, format),
                Energy = Number(read.Energy, format),
                Volume1 = Number(read.VolumeTariff1, format),
                Volume2 = Number(read.VolumeTariff2, format),
                Alarms = read.Alarms
            };
        }
    }
}
