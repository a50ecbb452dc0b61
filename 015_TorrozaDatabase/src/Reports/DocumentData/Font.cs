/*
 * Size and style of a report font; the parameterless constructor gives size 6 in Regular style,
 * and every constructor sets the style.
 */
using System.Xml.Serialization;

namespace Torroza.Database.Reports.DocumentData
{
    [XmlInclude(typeof (FontStyle))]
    public class Font
    {
        public Font()
        {
            Size = 6;
            Style = FontStyle.Regular;
        }

        public Font(float size)
        {
            Size = size;
            Style = FontStyle.Regular;
        }
        public Font(float size, FontStyle fontStyle)
        {
            Size = size;
            Style = fontStyle;
        }

        public float Size { get; set; }

        public FontStyle Style { get; set; }
    }
}
