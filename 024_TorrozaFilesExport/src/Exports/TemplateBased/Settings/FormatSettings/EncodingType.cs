/*
 * Encoding choices that Extensions.GetEncoding maps to .NET encodings.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings
{
    public enum EncodingType
    {
        Ansi1250,
        CentralEuropeanIso88592,
        CentralEuropeanWindows1250,
        Utf8,
        Utf8WithSignature
    }
}
