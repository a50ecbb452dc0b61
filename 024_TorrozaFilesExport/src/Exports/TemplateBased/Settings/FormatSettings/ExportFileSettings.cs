/*
 * File-level options for an export template: the text encoding and the line-break style.
 */
using System.Text;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings
{
    public class ExportFileSettings
    {
        public EncodingType Encoding { get; set; }
        public EndOfLineSeparatorType EndOfLineSeparator { get; set; }
    }
}
