/*
 * Builds one report in two formats, a PDF and an XLSX workbook, from the same DocumentData. A
 * subclass fills DocumentData in OnGetContent, and Serve then runs GetPdf and GetXlsx over the
 * same elements. The PDF gets paragraphs and tables in element order, with a header and footer
 * band measured beforehand so the page margins leave room for them. The workbook gets one sheet
 * per enabled table. Fonts, margins and bound dates are read only while rendering, so they can be
 * changed any time before Serve.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Xlsx = DocumentFormat.OpenXml.Spreadsheet;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Torroza.Database.Reports.DocumentData;
using Cell = Torroza.Database.Reports.DocumentData.Cell;
using Font = iTextSharp.text.Font;

namespace Torroza.Database.Reports
{
    /// <summary>
    /// A report: OnGetContent fills DocumentData, Serve writes it as a PDF with a page header and
    /// footer into PdfResultFile.
    /// </summary>
    public abstract class ReportBase : IDisposable
    {
        /// <summary>
        /// Fonts are built here, so a subclass can replace them before Serve. When the footer is
        /// hidden, its font is white and GetPdf also blanks its text, yet the band still takes room
        /// in the bottom margin.
        /// </summary>
        protected ReportBase(string title, bool showPageHeader = true, bool showPageFooter = true)
        {
            Title = title;
            ShowPageHeader = showPageHeader;
            ShowPageFooter = showPageFooter;
            HeaderFont = GetFont(8, Font.NORMAL);
            FooterFont = GetFont(8, Font.NORMAL, showPageFooter ? BaseColor.Black : BaseColor.White);
            TitleFont = GetFont(12, Font.BOLD);
            CellFont = GetFont(7, Font.NORMAL);
        }

        public string Title { get; }
        public bool ShowPageHeader { get; }
        public bool ShowPageFooter { get; }
        /// <summary>
        /// The header shows a period only when DateFromDataBound is set; a null DateToDataBound
        /// then formats as empty, giving "from - ".
        /// </summary>
        public DateTime? DateFromDataBound { get; set; }
        public DateTime? DateToDataBound { get; set; }
        /// <summary>
        /// Replaced by null on Dispose.
        /// </summary>
        public DocumentData.DocumentData DocumentData { get; private set; } = new DocumentData.DocumentData();

        /// <summary>
        /// Margins are in PDF points. GetPdf adds each band's height plus 5 points to the top and
        /// bottom margins.
        /// </summary>
        public float MarginLeft { get; set; } = 30;
        public float MarginRight { get; set; } = 30;
        public float MarginTop { get; set; } = 30;
        public float MarginBottom { get; set; } = 30;
        public Font HeaderFont { get; set; }
        public Font FooterFont { get; set; }
        public Font TitleFont { get; set; }
        public Font CellFont { get; set; }
        /// <summary>
        /// Both bands are null until Serve reaches GetPdf, and each Serve builds them again.
        /// </summary>
        public PdfPTable PageHeader { get; private set; }
        public PdfPTable PageFooter { get; private set; }

        public Rectangle PageSize => DocumentData.PageRotate ? iTextSharp.text.PageSize.A4.Rotate() : iTextSharp.text.PageSize.A4;

        /// <summary>
        /// Both results stay null until Serve runs.
        /// </summary>
        public byte[] PdfResultFile { get; private set; }
        public byte[] XlsxResultFile { get; private set; }

        protected abstract void OnGetContent();

        /// <summary>
        /// OnGetContent must fill DocumentData before either renderer reads it. Calling this after
        /// Dispose meets a null DocumentData.
        /// </summary>
        public void Serve()
        {
            OnGetContent();
            PdfResultFile = GetPdf();
            XlsxResultFile = GetXlsx();
        }

        /// <summary>
        /// Lists the indices of the visible columns; any column past the end of ColumnDescriptions
        /// is kept. For example, ColumnCount 4 with descriptions [a, b hidden] gives 0, 2, 3.
        /// </summary>
        private static List<int> Columns(TableData tableData) =>
            Enumerable.Range(0, tableData.ColumnCount).Where(i => tableData.ColumnDescriptions == null || i >= tableData.ColumnDescriptions.Count || !tableData.ColumnDescriptions[i].HideColumn).ToList();

        /// <summary>
        /// ColumnNames wins when set; otherwise names come from ColumnDescriptions, in column
        /// order.
        /// </summary>
        private static List<string> Names(TableData tableData) => tableData.ColumnNames ?? tableData.ColumnDescriptions.Select(e => e.Name).ToList();

        /// <summary>
        /// A missing trailing cell gives an empty string, a Cell gives its Value, and any other
        /// object gives its ToString, with null treated as empty.
        /// </summary>
        private static string Text(List<object> row, int i) => i >= row.Count ? string.Empty : row[i] is Cell cell ? cell.Value : row[i]?.ToString() ?? string.Empty;

        /// <summary>
        /// The tables as a workbook, one sheet each: column names, then the rows, numbers where a cell sorts by one.
        /// </summary>
        private byte[] GetXlsx()
        {
            using (var stream = new MemoryStream())
            {
                using (var document = SpreadsheetDocument.Create(stream, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
                {
                    var workbook = document.AddWorkbookPart();
                    workbook.Workbook = new Xlsx.Workbook(new Xlsx.Sheets());
                    // Numbers are written in invariant culture, so a decimal point is always '.'.
                    // An int is passed through decimal. Header cells pass a null sort value, so
                    // they are always inline strings.
                    Xlsx.Cell XCell(string text, object sort) => sort is decimal || sort is int
                        ? new Xlsx.Cell { DataType = Xlsx.CellValues.Number, CellValue = new Xlsx.CellValue(Convert.ToDecimal(sort).ToString(CultureInfo.InvariantCulture)) }
                        : new Xlsx.Cell { DataType = Xlsx.CellValues.InlineString, InlineString = new Xlsx.InlineString(new Xlsx.Text(text ?? string.Empty)) };
                    // This uses the same filter as the PDF, so both outputs hold the same tables.
                    foreach (var tableData in DocumentData.Elements.OfType<TableData>().Where(e => e.Enabled && e.ColumnCount > 0))
                    {
                        var sheet = workbook.AddNewPart<WorksheetPart>();
                        var rows = new Xlsx.SheetData();
                        sheet.Worksheet = new Xlsx.Worksheet(rows);
                        var sheets = workbook.Workbook.Sheets;
                        // This drops the characters Excel forbids in sheet names and keeps 27.
                        // Even with a three-digit number prefix the name stays within Excel's 31.
                        // For example, "Q1/Q2: sales" becomes "Q1Q2 sales".
                        var title = new string((tableData.SheetTitle ?? tableData.Title ?? string.Empty).Where(c => "[]:*?/\\".IndexOf(c) < 0).Take(27).ToArray());
                        // The count is read before the append, so the first sheet gets SheetId 1
                        // and the name "1 …". The number prefix keeps names distinct when titles
                        // repeat.
                        sheets.AppendChild(new Xlsx.Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = (uint)sheets.ChildElements.Count + 1, Name = $"{sheets.ChildElements.Count + 1} {title}" });
                        var columns = Columns(tableData);
                        var names = Names(tableData);
                        // A column without a name gets an empty string cell.
                        rows.AppendChild(new Xlsx.Row(columns.Select(i => XCell(i < names.Count ? names[i] : null, null))));
                        foreach (var row in tableData.Data)
                            rows.AppendChild(new Xlsx.Row(columns.Select(i => XCell(Text(row, i), i < row.Count ? (row[i] as Cell)?.ValueToSort ?? row[i] : null))));
                    }
                }
                // The inner using has already closed the package by this point, so the stream
                // holds the complete workbook.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// This uses Helvetica with the CP1250 code page, not embedded. A null color means black.
        /// </summary>
        private static Font GetFont(float size, int style, BaseColor color = null) =>
            new Font(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1250, false), size, style, color ?? BaseColor.Black);

        /// <summary>
        /// Any value other than Right or Center maps to left.
        /// </summary>
        private static int ToElement(Align align) =>
            align == Align.Right ? Element.ALIGN_RIGHT : align == Align.Center ? Element.ALIGN_CENTER : Element.ALIGN_LEFT;

        /// <summary>
        /// Builds a one-row borderless band. The first text is aligned left and the others right,
        /// so the header puts the title left and the period right.
        /// </summary>
        private PdfPTable GetBand(Font font, params string[] texts)
        {
            var table = new PdfPTable(texts.Length) { WidthPercentage = 100 };
            table.DefaultCell.Border = Rectangle.NO_BORDER;
            for (var i = 0; i < texts.Length; i++)
                table.AddCell(new PdfPCell(new Phrase(texts[i], font)) { Border = Rectangle.NO_BORDER, HorizontalAlignment = i == 0 ? Element.ALIGN_LEFT : Element.ALIGN_RIGHT });
            return table;
        }

        private byte[] GetPdf()
        {
            var period = DateFromDataBound == null ? string.Empty : $"{DateFromDataBound:d} - {DateToDataBound:d}";
            PageHeader = GetBand(HeaderFont, ShowPageHeader ? Title : string.Empty, ShowPageHeader ? period : string.Empty);
            PageFooter = GetBand(FooterFont, ShowPageFooter ? DateTime.Now.ToString("g") : string.Empty);
            PageHeader.TotalWidth = PageFooter.TotalWidth = PageSize.Width - MarginLeft - MarginRight;

            using (var stream = new MemoryStream())
            {
                var document = new Document(PageSize, MarginLeft, MarginRight, MarginTop + PageHeader.TotalHeight + 5, MarginBottom + PageFooter.TotalHeight + 5);
                var writer = PdfWriter.GetInstance(document, stream);
                // The page event must be set before Open so that the first page gets it too.
                writer.PageEvent = new Footer(this);
                document.Open();
                // The title is added once, at the top of the first page.
                document.Add(new Paragraph(Title, TitleFont) { Alignment = Element.ALIGN_CENTER, SpacingAfter = 10 });
                // Elements are rendered in order; anything other than a paragraph or an enabled
                // table is skipped.
                foreach (var element in DocumentData.Elements)
                {
                    if (element is ParagraphData paragraph)
                        document.Add(new Paragraph(paragraph.Text, GetFont(paragraph.FontSize, (int)paragraph.FontStyle)) { Alignment = ToElement(paragraph.Alignment), SpacingAfter = paragraph.SpacingAfter });
                    else if (element is TableData table && table.Enabled && table.ColumnCount > 0)
                        document.Add(GetTable(table, document));
                }
                document.Close();
                return stream.ToArray();
            }
        }

        private PdfPTable GetTable(TableData tableData, Document document)
        {
            if (tableData.NewPage) document.NewPage();
            var columns = Columns(tableData);
            // Two header rows, the title and the column names, repeat on each page the table
            // spans.
            var table = new PdfPTable(columns.Count) { WidthPercentage = 100, HeaderRows = 2, SpacingBefore = tableData.SpacingBefore, SpacingAfter = tableData.SpacingAfter };
            // ColumnWidth is indexed by the original column number, so it must have an entry for
            // hidden columns too. The widths are relative.
            if (tableData.ColumnWidth != null) table.SetWidths(columns.Select(i => tableData.ColumnWidth[i]).ToArray());
            table.AddCell(new PdfPCell(new Phrase(tableData.Title ?? string.Empty, HeaderFont)) { Colspan = columns.Count, HorizontalAlignment = ToElement(tableData.TitleAlignment), Border = Rectangle.NO_BORDER });
            var names = Names(tableData);
            foreach (var i in columns)
                table.AddCell(new PdfPCell(new Phrase(i < names.Count ? names[i] : string.Empty, HeaderFont)) { BackgroundColor = BaseColor.LightGray });
            foreach (var row in tableData.Data)
                foreach (var i in columns)
                    table.AddCell(new PdfPCell(new Phrase(Text(row, i), CellFont))
                    {
                        // A cell that is not a Cell object is aligned left.
                        HorizontalAlignment = ToElement((i < row.Count ? row[i] as Cell : null)?.Alignment ?? Align.Left),
                        Border = tableData.GridLines ? Rectangle.BOX : Rectangle.NO_BORDER
                    });
            return table;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// DocumentData is disposed only when disposing is true, but it is set to null either way;
        /// a second call then finds null and does nothing.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (disposing) DocumentData?.Dispose();
            DocumentData = null;
        }
    }
}
