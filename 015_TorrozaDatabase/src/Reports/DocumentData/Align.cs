/*
 * Alignment choices for report content, numbered from one through four.
 */
using iTextSharp.text;

namespace Torroza.Database.Reports.DocumentData
{
    public enum Align
    {
        Left = 1,
        Right = 2,
        Center = 3,
        Justify = 4
    }
}
