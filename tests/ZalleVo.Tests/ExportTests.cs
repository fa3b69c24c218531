using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using Xunit;
using static ZalleVo.Tests.Harness;

namespace ZalleVo.Tests
{
    public class ExportTests
    {
        private static string PageText(PdfReader reader, int page)
        {
            return Encoding.GetEncoding(1252).GetString(reader.GetPageContent(page));
        }

        private static string ReportFile(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "ZalleVo.Tests.out");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        [Fact]
        public void PdfHoldsTheHeaderTheChartsTheTableAndEveryPageFooter()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Borrower Circulation History", "All Category");
            Apply(form);
            string path = ReportFile("history.pdf");
            Call(form, "GenerateReport", path);

            var reader = new PdfReader(path);
            string first = PageText(reader, 1);
            Assert.Contains("(City Public Library)", first);
            Assert.Contains("(Report Type : )", first);
            Assert.Contains("(Borrower Circulation History)", first);
            Assert.Contains("(Call/website/email : 555-1234 | www.cpl.example | info@cpl.example)", first);
            // The logo (none stored, so the placeholder) and the two charts.
            PdfDictionary images = reader.GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject);
            var sizes = images.Keys.Cast<PdfName>().Select(k => (PdfDictionary)PdfReader.GetPdfObject(images.Get(k)))
                .Select(i => i.GetAsNumber(PdfName.Width).IntValue + "x" + i.GetAsNumber(PdfName.Height).IntValue + (i.Get(PdfName.Smask) != null ? " masked" : "")).ToList();
            Assert.Equal(2, sizes.Count(s => s == "334x250 masked"));
            Assert.Contains("64x64", sizes);
            string table = PageText(reader, 2);
            Assert.Contains("(Meera)", table);
            Assert.Contains("(15/04/2026)", table);
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                Assert.Contains("(Page " + page + " of " + reader.NumberOfPages + ")", PageText(reader, page));
            }
            reader.Close();
            form.Close();
        }

        [Fact]
        public void ReportSettingsChooseTheShortNameAndDropDetailsFromTheHeader()
        {
            Library();
            var dialog = new FormReportSetting();
            dialog.Show();
            Assert.True(Get<RadioButton>(dialog, "rdbFullName").Checked);
            Get<RadioButton>(dialog, "rdbShortName").Checked = true;
            Get<CheckBox>(dialog, "chkbMail").Checked = false;
            Get<CheckBox>(dialog, "chkbWebsite").Checked = false;
            Get<Button>(dialog, "btnSave").PerformClick();
            Assert.False(dialog.Visible);

            dialog = new FormReportSetting();
            dialog.Show();
            Assert.True(Get<RadioButton>(dialog, "rdbShortName").Checked);
            Assert.False(Get<CheckBox>(dialog, "chkbMail").Checked);
            Assert.True(Get<CheckBox>(dialog, "chkbAddress").Checked);
            Get<Button>(dialog, "btnSave").PerformClick();

            var form = ShowForm();
            Choose(form, "Lost/Damage Report");
            Apply(form);
            string path = ReportFile("short.pdf");
            Call(form, "GenerateReport", path);
            var reader = new PdfReader(path);
            string first = PageText(reader, 1);
            Assert.Contains("(CPL)", first);
            Assert.DoesNotContain("City Public Library)", first);
            Assert.Contains("(Call : 555-1234)", first);
            reader.Close();
            form.Close();
        }

        [Fact]
        public void TrialLicenceStopsThePdfExportBeforeTheSaveDialog()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Lost/Damage Report");
            Apply(form);
            Assert.Equal(new[] { "This feature is not available in the trial version" }, Messages(() => Get<Button>(form, "btnPdf").PerformClick()));
            form.Close();
        }

        [Fact]
        public void PrintingRendersEveryPageOfTheWatermarkedReport()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Payment Data", "All Data");
            Apply(form);
            string path = ReportFile("print.pdf");
            Call(form, "GenerateReport", path);
            byte[] stamped = (byte[])Call(form, "AddWatermark", File.ReadAllBytes(path), BaseFont.CreateFont("Helvetica", Encoding.ASCII.EncodingName, false));
            File.WriteAllBytes(path, stamped);

            var reader = new PdfReader(path);
            Assert.Contains("(Trial Version)", PageText(reader, reader.NumberOfPages));
            var controller = new PreviewPrintController();
            using (var document = PdfiumViewer.PdfDocument.Load(path))
            using (PrintDocument documentToPrint = document.CreatePrintDocument())
            {
                documentToPrint.PrintController = controller;
                documentToPrint.Print();
            }
            PreviewPageInfo[] pages = controller.GetPreviewPageInfo();
            Assert.Equal(reader.NumberOfPages, pages.Length);
            foreach (PreviewPageInfo page in pages)
            {
                var image = new Bitmap(page.Image);
                bool inked = false;
                for (int y = 0; y < image.Height && !inked; y += 4)
                {
                    for (int x = 0; x < image.Width && !inked; x += 4)
                    {
                        Color pixel = image.GetPixel(x, y);
                        inked = pixel.A > 0 && (pixel.R < 200 || pixel.G < 200 || pixel.B < 200);
                    }
                }
                Assert.True(inked);
            }
            reader.Close();
            form.Close();
        }

        [Fact]
        public void CsvHoldsTheHeadersAndOneLinePerRowAsTheGridShowsIt()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Payment Data", "All Data");
            Apply(form);
            string path = ReportFile("payments.csv");
            Call(form, "GenerateCsv", path);
            Assert.Equal(new[]
            {
                "Sl No.,Date,Borrower Id,Borrower Name,Total,Discount,Status,Remitted,Description,Librarian Id",
                "1,01/04/2026,B1,Asha,100,10,Paid,False,Late fee,lib1@x",
                "2,05/04/2026,B2,Ravi,50,0,Due,False,Late fee,",
                "3,10/04/2026,B1,Asha,30,0,Paid,True,\"Membership, yearly\",lib2@x"
            }, File.ReadAllLines(path));

            Choose(form, "Borrower Data", "All Category");
            Assert.Equal(new[] { "No datafound !" }, Messages(() => Get<Button>(form, "btnCsv").PerformClick()));
            form.Close();
        }
    }
}
