/*
 * Image block for a report: raw image bytes, a title, and flags for starting a new page and
 * scaling to fit. Dispose only drops the title and byte references.
 */
using System;
using System.Drawing.Imaging;
using iTextSharp.text.pdf;

namespace Torroza.Database.Reports.DocumentData
{
    public class ImageData : IDisposable
    {
        public ImageData()
        {
        } //required for deserializer

        public ImageData(bool newPage, bool scaleToFit, string title, byte[] data)
        {
            NewPage = newPage;
            ScaleToFit = scaleToFit;
            Title = title;
            Data = data;
        }

        public bool NewPage { get; set; }

        public string Title { get; set; }

        public byte[] Data { get; set; }

        public bool ScaleToFit { get; set; }

        public void Dispose()
        {
            Title = null;
            Data = null;
        }
    }
}
