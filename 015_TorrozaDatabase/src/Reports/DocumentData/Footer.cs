/*
 * Page event handler for iTextSharp that draws the report's header and footer tables on each page
 * and a "page / total" number. The total is not known while pages are written, so each page places
 * a shared 50 by 50 template beside its number. OnCloseDocument then writes the final count into
 * that template, which updates every page. OnOpenDocument must run first because it creates the
 * content layer and template the other handlers use.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Torroza.Models.Generic;

namespace Torroza.Database.Reports.DocumentData
{
    public class Footer : PdfPageEventHelper
    {
        private readonly ReportBase Sender;

        PdfContentByte _cb;

        PdfTemplate _template;

        internal Footer(ReportBase sender)
        {
            Sender = sender;
        }

        public override void OnOpenDocument(PdfWriter writer, Document doc)
        {
            _cb = writer.DirectContent;
            _template = _cb.CreateTemplate(50, 50);
        }

        public override void OnStartPage(PdfWriter writer, Document doc)
        {
            // Both tables need a total width before WriteSelectedRows can lay them out; the width
            // is the page width minus the left and right margins.
            Sender.PageHeader.TotalWidth = Sender.PageSize.Width - Sender.MarginLeft - Sender.MarginRight;
            Sender.PageFooter.TotalWidth = Sender.PageSize.Width - Sender.MarginLeft - Sender.MarginRight;
            Sender.PageHeader.WriteSelectedRows(0, -1, doc.LeftMargin, doc.PageSize.Height - Sender.MarginTop, writer.DirectContent);
        }

        public override void OnEndPage(PdfWriter writer, Document doc)
        {            
            // The y coordinate is the table's top edge, so adding its height to the bottom margin
            // makes the table end at that margin.
            Sender.PageFooter.WriteSelectedRows(0, -1, doc.LeftMargin, Sender.PageFooter.TotalHeight + Sender.MarginBottom, writer.DirectContent);
            // When the footer font colour is white, neither the page number nor the template is
            // drawn.
            if (Sender.FooterFont.Color != BaseColor.WHITE)
            {
                _cb.BeginText();
                _cb.SetFontAndSize(Sender.FooterFont.BaseFont, Sender.HeaderFont.Size);
                _cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, string.Format("{0} / ", writer.PageNumber), doc.PageSize.GetRight(Sender.MarginRight + 5), doc.PageSize.GetBottom(Sender.MarginBottom + Sender.PageFooter.DefaultCell.PaddingTop - 1), 0);
                _cb.EndText();
                _cb.AddTemplate(_template, doc.PageSize.GetRight(Sender.MarginRight + 5), doc.PageSize.GetBottom(Sender.MarginBottom + Sender.PageFooter.DefaultCell.PaddingTop - 1));
            }
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            _template.BeginText();
            _template.SetFontAndSize(Sender.HeaderFont.BaseFont, Sender.HeaderFont.Size);
            _template.SetTextMatrix(0, 0);
            // At close the writer has moved one page past the last, so subtracting 1 gives the
            // page count; page 5 of a 12-page report shows "5 / 12".
            _template.ShowText((writer.PageNumber - 1).ToString());
            _template.EndText();
        }
    }
}
