/*
 * Line-break choices; Crlf is 0, so it is the default value.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings
{
    public enum EndOfLineSeparatorType
    {
        Crlf,
        Cr,
        Lf
    }
}
