/*
 * Contract for getting default, export and visible column headers for a panel type, and for
 * translating header lists.
 */
using System.Collections.Generic;
using Torroza.Assets.Settings;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings
{
    public interface IColumnHeadersService
    {
        IEnumerable<string> GetDefaultHeaders(PanelType panelType);
        string GetExportHeader(PanelType panelType);
        IEnumerable<string> GetVisibleColumns(ExportTemplateSettings settings);
        IEnumerable<string> TranslateHeaders(PanelType panelType, IEnumerable<string> headers);
    }
}
