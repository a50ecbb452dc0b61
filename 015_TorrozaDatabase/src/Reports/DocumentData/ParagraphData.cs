/*
 * Text block for a report with spacing after it, alignment, font size and style. The parameterless
 * constructor sets only left alignment, leaving FontSize 0 and TitlePage false. Dispose just
 * clears Text.
 */
using System;

namespace Torroza.Database.Reports.DocumentData
{
    public class ParagraphData : IDisposable
    {
        public ParagraphData() 
        {
            Alignment = Align.Left;
        }

        public ParagraphData(string text, float spacingAfter, Align alignment, int fontSize, FontStyle fontStyle)
        {
            Text = text;
            SpacingAfter = spacingAfter;
            Alignment = alignment;
            FontSize = fontSize;
            FontStyle = fontStyle;
        }

        public string Text { get; set; }

        public bool TitlePage { get; set; }

        public float SpacingAfter { get; set; }

        public Align Alignment { get; set; }

        public int FontSize { get; set; }

        public FontStyle FontStyle { get; set; }

        public void Dispose()
        {
            Text = null;
        }
    }
}
