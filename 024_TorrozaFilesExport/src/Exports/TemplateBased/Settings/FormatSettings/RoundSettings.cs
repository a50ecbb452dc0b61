/*
 * How numbers are written: the rounding mode, the number of decimal places, and the character used
 * as decimal separator.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings
{
    public class RoundSettings
    {
        public FloatPointRounding Rounding { get; set; }
        public int NumberOfDecimalPlaces { get; set; }
        public char DecimalSeparator { get; set; }
    }
}
