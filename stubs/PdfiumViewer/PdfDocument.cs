// Stand-in for PdfiumViewer, which no package registry here serves. It keeps the members that
// FormReport calls (PdfDocument.Load, CreatePrintDocument, Dispose) and renders each page with
// Docnet.Core, which drives the same pdfium engine.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        private readonly IDocReader docReader;

        private PdfDocument(string path)
        {
            // The file is read through .NET's own file calls, as the program writes it, and pdfium
            // gets its bytes. Pages are rendered at twice their size in points, 144 dots per inch.
            docReader = DocLib.Instance.GetDocReader(File.ReadAllBytes(path), new PageDimensions(2.0));
        }

        public static PdfDocument Load(string path)
        {
            return new PdfDocument(path);
        }

        public PrintDocument CreatePrintDocument()
        {
            return new PdfPrintDocument(this);
        }

        internal int PageCount
        {
            get { return docReader.GetPageCount(); }
        }

        internal Bitmap RenderPage(int pageIndex)
        {
            using (IPageReader pageReader = docReader.GetPageReader(pageIndex))
            {
                int width = pageReader.GetPageWidth();
                int height = pageReader.GetPageHeight();
                byte[] bgra = pageReader.GetImage();
                var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (int row = 0; row < height; row++)
                {
                    Marshal.Copy(bgra, row * width * 4, data.Scan0 + row * data.Stride, width * 4);
                }
                bitmap.UnlockBits(data);
                return bitmap;
            }
        }

        public void Dispose()
        {
            docReader.Dispose();
        }

        private class PdfPrintDocument : PrintDocument
        {
            private readonly PdfDocument document;
            private int pageIndex;

            public PdfPrintDocument(PdfDocument document)
            {
                this.document = document;
            }

            protected override void OnBeginPrint(PrintEventArgs e)
            {
                pageIndex = 0;
                base.OnBeginPrint(e);
            }

            protected override void OnPrintPage(PrintPageEventArgs e)
            {
                using (Bitmap page = document.RenderPage(pageIndex))
                {
                    // The page is white paper; pdfium leaves unpainted areas transparent.
                    e.Graphics.FillRectangle(Brushes.White, e.PageBounds);
                    e.Graphics.DrawImage(page, e.PageBounds);
                }
                pageIndex++;
                e.HasMorePages = pageIndex < document.PageCount;
                base.OnPrintPage(e);
            }
        }
    }
}
