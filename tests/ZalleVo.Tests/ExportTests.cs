/*
 * Runs the report window's exports end to end. Each test fills the database through
 * Harness.Library, shows FormReport, and picks a report with Choose and Apply. It then either
 * calls the private GenerateReport or GenerateCsv with a path, or clicks an export or print
 * button. PDF output is read back with iTextSharp's PdfReader and checked by searching the page
 * content for literal string operands, which is why the expected texts carry parentheses. Printing
 * is checked through the folder cups-pdf writes into, and the trial licence's refusal through
 * Messages.
 */
using System;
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
        /// <summary>
        /// The assertions match whole literal operands such as "(Page 1 of 2)", so text split over
        /// several string operators, or written in hex, would not be found.
        /// </summary>
        private static string PageText(PdfReader reader, int page)
        {
            return Encoding.GetEncoding(1252).GetString(reader.GetPageContent(page));
        }

        private static string ReportFile(string name)
        {
            // Each test names its own file in this shared folder, so no two tests write the same
            // output.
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
            // Calling the private GenerateReport with a path goes round btnPdf, which under the
            // trial licence stops at a message (see the trial test below).
            Call(form, "GenerateReport", path);

            var reader = new PdfReader(path);
            string first = PageText(reader, 1);
            Assert.Contains("(City Public Library)", first);
            Assert.Contains("(Report Type : )", first);
            Assert.Contains("(Borrower Circulation History)", first);
            // All contact details are shown, joined by slashes in the label and by " | " in the
            // values. The settings test below expects only "Call : 555-1234" once mail and website
            // are unchecked.
            Assert.Contains("(Call/website/email : 555-1234 | www.cpl.example | info@cpl.example)", first);
            // The logo (none stored, so the placeholder) and the two charts.
            PdfDictionary images = reader.GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject);
            // Each image XObject on page 1 is resolved and summed up as width x height, plus "
            // masked" when it has a soft mask. For example, a 334 by 250 image with transparency
            // gives "334x250 masked".
            var sizes = images.Keys.Cast<PdfName>().Select(k => (PdfDictionary)PdfReader.GetPdfObject(images.Get(k)))
                .Select(i => i.GetAsNumber(PdfName.Width).IntValue + "x" + i.GetAsNumber(PdfName.Height).IntValue + (i.Get(PdfName.Smask) != null ? " masked" : "")).ToList();
            // Exactly two entries must match, so a third chart-sized image, or a chart without
            // alpha, fails here. The logo is checked only for its 64 by 64 size.
            Assert.Equal(2, sizes.Count(s => s == "334x250 masked"));
            Assert.Contains("64x64", sizes);
            // Meera and 15/04/2026 come from different rows of the history, so this checks that
            // the table reached page 2 rather than checking one row.
            string table = PageText(reader, 2);
            Assert.Contains("(Meera)", table);
            Assert.Contains("(15/04/2026)", table);
            // Every page must carry its own "Page n of N", with N the final page count. A footer
            // written before the count is known would fail on the earlier pages.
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
            // Library empties reportSetting, so with nothing stored the dialog is expected to open
            // on the full name.
            Assert.True(Get<RadioButton>(dialog, "rdbFullName").Checked);
            Get<RadioButton>(dialog, "rdbShortName").Checked = true;
            Get<CheckBox>(dialog, "chkbMail").Checked = false;
            Get<CheckBox>(dialog, "chkbWebsite").Checked = false;
            Get<Button>(dialog, "btnSave").PerformClick();
            Assert.False(dialog.Visible);

            // A new dialog reads back what the first one saved. The choices must therefore be
            // stored on Save, not merely kept in the first dialog's controls.
            dialog = new FormReportSetting();
            dialog.Show();
            Assert.True(Get<RadioButton>(dialog, "rdbShortName").Checked);
            Assert.False(Get<CheckBox>(dialog, "chkbMail").Checked);
            // Address was left checked, so only the two unchecked boxes change.
            Assert.True(Get<CheckBox>(dialog, "chkbAddress").Checked);
            Get<Button>(dialog, "btnSave").PerformClick();

            var form = ShowForm();
            Choose(form, "Lost/Damage Report");
            Apply(form);
            string path = ReportFile("short.pdf");
            Call(form, "GenerateReport", path);
            var reader = new PdfReader(path);
            string first = PageText(reader, 1);
            // The short name replaces the full one, and with mail and website off only the phone
            // is left in the contact line.
            Assert.Contains("(CPL)", first);
            // Leaving out the opening parenthesis also catches the full name where it ends a
            // longer string.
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
            // Messages closes only message boxes. If the click went on to a save dialog, the call
            // would not return, so a single message here means the export stopped first.
            Assert.Equal(new[] { "This feature is not available in the trial version" }, Messages(() => Get<Button>(form, "btnPdf").PerformClick()));
            form.Close();
        }

        [Fact]
        public void PrintSendsTheWatermarkedReportToThePrinter()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Payment Data", "All Data");
            Apply(form);
            // cups-pdf writes each job into ~/PDF of the user in the password file, not the tests' home.
            string home = File.ReadLines("/etc/passwd").Select(l => l.Split(':')).First(f => f[0] == Environment.UserName)[5];
            string printed = Path.Combine(home, "PDF");
            Directory.CreateDirectory(printed);
            // Files already in the folder are noted, so that only the new job is waited for.
            string[] before = Directory.GetFiles(printed);

            // The print dialog is modal: a timer presses its OK button.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Each tick presses the accept button of every modal form that has one, so a
                // confirmation shown after the print dialog is pressed too.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.AcceptButton != null).ToList())
                {
                    ((Button)open.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            // The modal dialog runs its own message loop, which lets the timer tick while
            // PerformClick is still inside the click handler. Stopping the timer afterwards keeps
            // it from pressing buttons in later tests.
            Get<Button>(form, "btnPrint").PerformClick();
            timer.Stop();

            // The report is expected as tempReport.pdf in a folder named after the product, under
            // the temp directory. Its last page must carry the trial text.
            var report = new PdfReader(Path.Combine(Path.GetTempPath(), Application.ProductName, "tempReport.pdf"));
            Assert.Contains("(Trial Version)", PageText(report, report.NumberOfPages));
            PdfReader job = null;
            // Waits up to 120 tries of half a second, one minute in all, for a new file that opens
            // as a PDF. An IOException while cups-pdf writes just leads to another try.
            for (int wait = 0; wait < 120 && job == null; wait++)
            {
                System.Threading.Thread.Sleep(500);
                string file = Directory.GetFiles(printed).Except(before).FirstOrDefault();
                try
                {
                    job = file != null ? new PdfReader(file) : null;
                }
                catch (IOException)
                {
                    // cups-pdf is still writing it.
                }
            }
            Assert.NotNull(job);
            // The job must have as many pages as the report file, so printing only some pages
            // fails here.
            Assert.Equal(report.NumberOfPages, job.NumberOfPages);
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
            // Cells are expected as the grid formats them. Dates read as dd/MM/yyyy and flags as
            // False or True, the unpaid row's missing librarian is an empty field, and only the
            // description holding a comma is quoted.
            Assert.Equal(new[]
            {
                "Sl No.,Date,Borrower Id,Borrower Name,Total,Discount,Status,Remitted,Description,Librarian Id",
                "1,01/04/2026,B1,Asha,100,10,Paid,False,Late fee,lib1@x",
                "2,05/04/2026,B2,Ravi,50,0,Due,False,Late fee,",
                "3,10/04/2026,B1,Asha,30,0,Paid,True,\"Membership, yearly\",lib2@x"
            }, File.ReadAllLines(path));

            // Choosing another report without Apply is expected to leave nothing to export, so the
            // click gives the no-data message as its only box.
            Choose(form, "Borrower Data", "All Category");
            Assert.Equal(new[] { "No datafound !" }, Messages(() => Get<Button>(form, "btnCsv").PerformClick()));
            form.Close();
        }
    }
}
