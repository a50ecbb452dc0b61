/*
 * The template for a panel export: its column identifiers plus its format settings.
 */
using Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings
{
    public class ExportTemplateSettings
    {
        public string[] Columns { get; set; }
        public ExportTemplateFormatSettings Format { get; set; }
    }
}
