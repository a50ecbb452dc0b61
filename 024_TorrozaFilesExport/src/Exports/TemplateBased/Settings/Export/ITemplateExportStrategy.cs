/*
 * Contract for writing export template settings to storage.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Export
{
    public interface ITemplateExportStrategy
    {
        void Export(ExportTemplateSettings settings);
    }
}
