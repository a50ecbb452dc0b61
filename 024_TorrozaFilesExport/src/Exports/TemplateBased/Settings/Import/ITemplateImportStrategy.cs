/*
 * Contract for trying to load export template settings.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Import
{
    public interface ITemplateImportStrategy
    {
        bool TryImportTemplate(out ExportTemplateSettings settings);
    }
}
