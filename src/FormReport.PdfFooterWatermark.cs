/*
 * Adds footers and a watermark to PDFs with iTextSharp. AddPageFooter rewrites a file on disk,
 * putting one footer line on each page with the page number, a generated-by note with the product
 * version, and the institution name. AddWatermark takes PDF bytes and returns a copy with a large
 * translucent mark across each page. Both methods read the PDF with PdfReader, stamp each page
 * through a PdfStamper writing to a MemoryStream, and take the bytes only after the stamper is
 * disposed. They share no state.
 */
using PdfiumViewer;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using Application = System.Windows.Forms.Application;
using DataTable = System.Data.DataTable;
using Font = iTextSharp.text.Font;
using PrintDocument = System.Drawing.Printing.PrintDocument;
namespace ZalleVo
{
    public partial class FormReport : System.Windows.Forms.Form
    {

        /// <summary>
        /// The whole file is read into memory first, so the same path can be overwritten at the
        /// end, and only after stamping has finished.
        /// </summary>
        private void AddPageFooter(string fileName, string instName)
        {
            //Get the exisiting file as bytes
            byte[] bytes = System.IO.File.ReadAllBytes(fileName);

            var baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);

            var font = new iTextSharp.text.Font(baseFont, 9);



            //Create an in-memory stream and attach a writer
            using (var stream = new System.IO.MemoryStream())
            {
                var reader = new iTextSharp.text.pdf.PdfReader(bytes);

                // The stamper writes into stream, so stream.ToArray is only called after this
                // using block ends and disposing the stamper has completed the PDF.
                using (var pdfStamper = new iTextSharp.text.pdf.PdfStamper(reader, stream))
                {
                    var pageCount = reader.NumberOfPages;
                    // iText numbers pages from 1, so the loop runs from 1 to pageCount inclusive.
                    for (int i = 1; i <= pageCount; i++)
                    {
                        baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);

                        font = new iTextSharp.text.Font(baseFont, 9);

                        // Coordinates are in points from the bottom-left corner of the page. Every
                        // footer piece sits at y=15, and each piece starts at a fixed x, with
                        // "Page 2 of 5" starting at x=60. Under content is painted beneath the
                        // existing page content.
                        iTextSharp.text.pdf.ColumnText.ShowTextAligned(pdfStamper.GetUnderContent(i), iTextSharp.text.Element.ALIGN_LEFT, new iTextSharp.text.Phrase("Page " + i.ToString() + " of " + pageCount.ToString(), font), 60f, 15f, 0);
                        //footer

                        iTextSharp.text.pdf.ColumnText.ShowTextAligned(pdfStamper.GetUnderContent(i), iTextSharp.text.Element.ALIGN_LEFT, new iTextSharp.text.Phrase("Report Generated using ", font), 200f, 15f, 0);

                        baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA_BOLD, iTextSharp.text.pdf.BaseFont.CP1252, false);

                        font = new iTextSharp.text.Font(baseFont, 9);

                        iTextSharp.text.pdf.ColumnText.ShowTextAligned(pdfStamper.GetUnderContent(i), iTextSharp.text.Element.ALIGN_LEFT, new iTextSharp.text.Phrase("BeltaRen LMS " + Application.ProductVersion.Substring(0, 3), font), 299f, 15f, 0);

                        baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.CP1252, false);

                        font = new iTextSharp.text.Font(baseFont, 9);

                        iTextSharp.text.pdf.ColumnText.ShowTextAligned(pdfStamper.GetUnderContent(i), iTextSharp.text.Element.ALIGN_LEFT, new iTextSharp.text.Phrase(" for ", font), 378f, 15f, 0);

                        baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA_BOLD, iTextSharp.text.pdf.BaseFont.CP1252, false);

                        font = new iTextSharp.text.Font(baseFont, 9);

                        // The institution name is drawn in bold at x=395, right after " for ".
                        iTextSharp.text.pdf.ColumnText.ShowTextAligned(pdfStamper.GetUnderContent(i), iTextSharp.text.Element.ALIGN_LEFT, new iTextSharp.text.Phrase(instName, font), 395f, 15f, 0);



                    }
                }

                // bytes now holds the stamped PDF, which replaces the original file below.
                bytes = stream.ToArray();
            }

            //Now write the bytes back to the file, i.e. save the PDF
            System.IO.File.WriteAllBytes(fileName, bytes);
        }

        /// <summary>
        /// Stamps the trial mark diagonally across every page, in translucent grey over the page
        /// content, and returns the stamped file as bytes.
        /// </summary>
        private byte[] AddWatermark(byte[] bytes, BaseFont baseFont)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var reader = new PdfReader(bytes);
                using (var pdfStamper = new PdfStamper(reader, stream))
                {
                    // One graphics state with 30% fill opacity is built once and reused on every
                    // page.
                    var gState = new PdfGState();
                    gState.FillOpacity = 0.3f;
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                    {
                        // The rotation-aware size centres the mark on the page as it is displayed.
                        // A 612x792 page gives a centre of (306, 396).
                        var pageSize = reader.GetPageSizeWithRotation(i);
                        var cb = pdfStamper.GetOverContent(i);
                        // SaveState and RestoreState keep the opacity and grey fill from carrying
                        // over to anything drawn later on this page's over content.
                        cb.SaveState();
                        cb.SetGState(gState);
                        cb.SetColorFill(new BaseColor(System.Drawing.Color.Gray));
                        cb.BeginText();
                        cb.SetFontAndSize(baseFont, 60);
                        // The text is 60 points high, centred on the page's midpoint and rotated
                        // 45 degrees.
                        cb.ShowTextAligned(Element.ALIGN_CENTER, "Trial Version", pageSize.Width / 2, pageSize.Height / 2, 45);
                        cb.EndText();
                        cb.RestoreState();
                    }
                }
                return stream.ToArray();
            }
        }
    }
}
