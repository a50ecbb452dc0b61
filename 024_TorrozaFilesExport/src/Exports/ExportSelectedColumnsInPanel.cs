/*
 * Writes each read as a line of the values of whichever properties a panel shows, under a header
 * of those columns' captions. The column set comes from the GetVisibleColumnsFromPanel handler for
 * the chosen panel type, as a map from property name to caption. GetDataRows asks for it, and
 * GetHeader and GetLine use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;

namespace Torroza.Files.Export.Exports
{
    /// <summary>
    /// The columns visible in a reads panel (field name and header text, asked for through GetVisibleColumnsFromPanel),
    /// in their order, to a CSV file.
    /// </summary>
    public class ExportSelectedColumnsInPanel : ExportBase
    {
        public delegate Dictionary<string, string> GetVisibleColumnsFromPanelArgs(PanelType panelType);

        public event GetVisibleColumnsFromPanelArgs GetVisibleColumnsFromPanel;

        private readonly PanelType _panelType;
        private Dictionary<string, string> _columns;

        public static IEnumerable<MeasuredValue> SupportedMeasuredValues => (MeasuredValue[])Enum.GetValues(typeof(MeasuredValue));

        public static string FileFilter => $"{LanguageManager.Current.GetString("SelectedColumnsInPanel", false)}|*.csv";

        public ExportSelectedColumnsInPanel(string filePath, Model database, IEnumerable<IViewRead> reads, PanelType panelType)
            : base(filePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage), database, reads)
        {
            _panelType = panelType;
        }

        protected override List<object> GetDataRows()
        {
            // Must run before GetHeader, which ExportBase ensures by calling GetDataRows first.
            // With no handler the map is empty, giving an empty header and empty lines.
            _columns = GetVisibleColumnsFromPanel?.Invoke(_panelType) ?? new Dictionary<string, string>();
            return Reads.Cast<object>().ToList();
        }

        /// <summary>
        /// A Dictionary enumerates Keys and Values in the same order, so each caption here sits
        /// above the value GetLine takes for its key.
        /// </summary>
        protected override string GetHeader(IEnumerable<object> objects) => string.Join(";", _columns.Values);

        protected override string GetLine(object obj)
            => string.Join(";", _columns.Keys.Select(e => obj.GetType().GetProperty(e)?.GetValue(obj)));

        protected override string GetFooter(IEnumerable<object> objects) => null;
    }
}
