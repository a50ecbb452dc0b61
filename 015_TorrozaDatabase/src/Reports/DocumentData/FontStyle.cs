/*
 * Font styles for report text; values 1 to 4 are not bit flags, so styles can't be combined.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public enum FontStyle
    {
        Regular = 1,
        Bold = 2,
        Italic = 3,
        Underlined = 4
    }
}
