/*
 * Names the template import strategies; Default is the only one.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Import
{
    public enum TemplateImportStrategy
    {
        Default
    }
}
