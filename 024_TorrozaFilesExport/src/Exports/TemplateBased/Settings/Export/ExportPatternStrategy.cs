/*
 * Names the available template export strategies; Default is the only one.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.Export
{
    public enum ExportPatternStrategy
    {
        Default
    }
}
