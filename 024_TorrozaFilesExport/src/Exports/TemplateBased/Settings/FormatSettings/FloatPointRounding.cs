/*
 * Rounding modes for decimal output; NoChange is 0 and is the default.
 */
namespace Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings
{
    public enum FloatPointRounding
    {
        NoChange,
        CutOff,
        Round,
        RoundUp,
        RoundDown
    }
}
