using System.Collections.Generic;
using System.Linq;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Files.Export.Exports.TemplateBased.Settings;

namespace Torroza.ViewModels
{
    /// <summary>
    /// Column titles of the reads panels for the exports, taken from the panel's column-title
    /// manager: a column is named by its language key (LocalizeValue, what a template stores) and
    /// shown under its current title (the user's alias or the localized default).
    /// </summary>
    public class ColumnHeadersService : IColumnHeadersService
    {
        private static IColumnHeaderManager Manager(PanelType panelType) => ColumnHeaderManagerCollection.Current.GetManager(panelType);

        public IEnumerable<string> GetDefaultHeaders(PanelType panelType)
        {
            return Manager(panelType).Headers.Select(h => h.DefaultValue).ToList();
        }

        /// <summary>
        /// The panel's shown titles as one CSV line; null when the panel has no titles, so the export
        /// writes its own header.
        /// </summary>
        public string GetExportHeader(PanelType panelType)
        {
            var headers = Manager(panelType).Headers;
            return headers.Count == 0 ? null : string.Join(";", headers.Select(h => h.CurrentValue));
        }

        public IEnumerable<string> GetVisibleColumns(ExportTemplateSettings settings)
        {
            return settings.Columns ?? new string[0];
        }

        /// <summary>
        /// A key the panel has no title for is shown as its localized text.
        /// </summary>
        public IEnumerable<string> TranslateHeaders(PanelType panelType, IEnumerable<string> headers)
        {
            var manager = Manager(panelType);
            return headers.Select(key => manager[key]?.CurrentValue ?? LanguageManager.String(key)).ToList();
        }
    }
}
