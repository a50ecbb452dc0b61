/*
 * Format options for a template export: the column separator, the text qualifier, number rounding,
 * the date/time format, file options, and whether a header row is written.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings
{
    public class ExportTemplateFormatSettings
    {
        public string ColumnSeparator { get; set; }
        public string TextQualifier { get; set; }
        public RoundSettings DecimalPart { get; set; }
        public string DatetimeFormat { get; set; }
        public ExportFileSettings FileSettings { get; set; }
        public bool IncludeHeaderRow { get; set; }
    }
}
