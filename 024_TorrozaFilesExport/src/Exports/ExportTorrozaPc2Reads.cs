/*
 * Writes water meter reads in the Torroza PC 2 read layout. GetDataRows reuses
 * ExportWatermeterReads.GetDataWatermeterRead, so a row holds the medium as a short string.
 * GetLine turns that back into a measured value to derive Param1, then writes the address, device
 * and read columns.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Converters;
using Torroza.Files.Export.OutputDatas;

namespace Torroza.Files.Export.Exports
{
    /// <summary>
    /// Water meter reads in the CSV form of Torroza PC 2: the address and device columns of its address structure, then the read.
    /// </summary>
    public class ExportTorrozaPc2Reads : ExportBase
    {
        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => new[] { MeasuredValue.ColdWaterVolume, MeasuredValue.HotWaterVolume };

        public static string FileFilter => $"Torroza PC 2 - {LanguageManager.Current.GetString("InkasentPc2Reads", false)}|*.csv";

        public ExportTorrozaPc2Reads(string filePath, Model database, IEnumerable<IViewRead> reads) : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads) { }

        protected override List<object> GetDataRows()
        {
            var readTypeConverter = new ReadTypeToStringConverter();
            var mediumConverter = new MeasuredValueToShortcatConverter();
            // Rows are the same DataWatermeterRead objects the plain water meter export builds,
            // with a null format.
            return Reads.OfType<ViewWaterMeterRead>().Select(e => (object)ExportWatermeterReads.GetDataWatermeterRead(e, readTypeConverter, mediumConverter, null)).ToList();
        }

        protected override string GetHeader(IEnumerable<object> objects) => LanguageManager.Current.GetString("ExportInkasentPc2Header");

        protected override string GetLine(object obj)
        {
            var e = (DataWatermeterRead)obj;
            // The medium is read back from its short string through ConvertBack, then converted to
            // Param1, so the medium converter must round-trip every medium it writes.
            var param1 = new MeasuredValueToParam1Converter().Convert(new MeasuredValueToShortcatConverter().ConvertBack(e.MediumType, typeof(MeasuredValue), null, CultureInfo.CurrentCulture), typeof(int), null, CultureInfo.CurrentCulture);
            // The seventh column is the constant 2 for every row; the meter number stands where
            // the address structure has the device type.
            return $"{e.Group};{e.Building};{e.Staircase};{e.Local};{e.Owner};{e.RadioNumber};2;{e.Location};{param1};{e.Note};{e.MeterNumber};{e.ReadDate};{e.Volume}";
        }

        protected override string GetFooter(IEnumerable<object> objects) => null;
    }
}
