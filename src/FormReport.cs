/*
 * Implements a report window that shows results in a grid, lets the user choose between all dates
 * and a date range, and exports or prints the report as a PDF. Export writes the PDF straight to a
 * chosen path. Printing first writes it to a fresh folder under the system temp directory, passes
 * the bytes through AddWatermark for a Demo license, and then prints it through PdfiumViewer on A4
 * with zero margins. GenerateReportHeader draws the page header from two SQLite tables:
 * reportSetting decides which institution details appear, and generalSettings supplies them. The
 * header also reads the current date pickers and the selected report type, so those controls must
 * hold their final values before a report is generated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SQLite;
using iTextSharp.text;
using Newtonsoft.Json;
using System.IO;
using iTextSharp.text.pdf;
using System.Net.NetworkInformation;
using PdfiumViewer;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Drawing.Drawing2D;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        internal System.Windows.Forms.PictureBox pcbClose;
        internal System.Windows.Forms.DataGridView dgvReport;
        public System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.RadioButton rdbDate;
        private System.Windows.Forms.RadioButton rdbAll;
        internal System.Windows.Forms.Button btnPrint;
        internal System.Windows.Forms.Button btnPdf;
        internal System.Windows.Forms.LinkLabel lnklblReportSetting;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pcbIcon;
        internal System.Windows.Forms.Label label6;
        private System.Windows.Forms.ListBox lstbReportType;
        internal System.Windows.Forms.Label label7;
        private System.Windows.Forms.ListBox lstbAddedField;
        internal System.Windows.Forms.Label label8;
        private System.Windows.Forms.ListBox lstbAvailableField;
        internal System.Windows.Forms.Button btnAdd;
        internal System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.Label lblSebcategory;
        internal System.Windows.Forms.ComboBox cmbSubcategory;
        internal System.Windows.Forms.ComboBox cmbSearchBy;
        private System.Windows.Forms.Label label10;
        internal System.Windows.Forms.ComboBox cmbCategory;
        private System.Windows.Forms.Panel pnlField;
        internal System.Windows.Forms.Button btnApply;
        internal System.Windows.Forms.Button btnSave;
        internal System.Windows.Forms.LinkLabel lnklblFieldAdd;
        private System.Windows.Forms.DataVisualization.Charting.Chart barChart;
        private System.Windows.Forms.DataVisualization.Charting.Chart pieChart;
        internal System.Windows.Forms.PictureBox pcbNormalView;
        internal System.Windows.Forms.PictureBox pcbFullView;
        internal System.Windows.Forms.TextBox txtbValue;
        private System.Windows.Forms.CheckBox chkbFilter;
        internal System.Windows.Forms.PictureBox pcbPanelClose;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblInfo1;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Label lblInfo3;
        internal System.Windows.Forms.Panel pnlView;
        private System.Windows.Forms.Panel panelMostLeast;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.ComboBox cmbTransaction;
        private System.Windows.Forms.NumericUpDown numUpto;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.Button btnCsv;
        internal System.Windows.Forms.Label label4;
        internal System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblInfo4;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label ttlRecord;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblScanning;
        string brrName = "";
        string itemTitle = "";
        int ttlIssued = 0;
        int ttlReturned = 0;
        int ttlReissue = 0;
        int notIssued = 0;
        double paidAmount = 0.00;
        double remitedAmount = 0.00;
        double dueAmount = 0.00;
        double discountAmount = 0.00;
        AutoCompleteStringCollection autoCollData = new AutoCompleteStringCollection();
        List<string> selctedColumnsList = new List<string>();
        List<string> brrIdList = new List<string>();
        string[] fieldList = null;
        string filteredColumn = "";
        private System.ComponentModel.IContainer components = null;
        public FormReport()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Draws a 2-pixel gray frame around the form's display area on every repaint; the pen is
        /// disposed after each paint.
        /// </summary>
        private void FormReport_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.Gray, 2))
                e.Graphics.DrawRectangle(pen, this.DisplayRectangle);
        }
        /// <summary>
        /// Hover feedback for the close picture box: red while the pointer is over it, dim gray
        /// once it leaves.
        /// </summary>
        private void pcbClose_MouseEnter(object sender, EventArgs e)
        {
            pcbClose.BackColor = Color.Red;
        }
        private void pcbClose_MouseLeave(object sender, EventArgs e)
        {
            pcbClose.BackColor = Color.DimGray;
        }
        private void pcbClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Sets the starting state: all-dates mode with both pickers disabled, search and filter
        /// controls disabled, the info labels and status panel hidden, and alternating row colors
        /// in the grid.
        /// </summary>
        private void FormReport_Load(object sender, EventArgs e)
        {
            panelMostLeast.Visible = false;
            pnlField.Visible = false;

            rdbAll.Checked = true;
            dtpFrom.Enabled = false;
            dtpTo.Enabled = false;

            cmbCategory.Enabled = false;
            cmbSubcategory.Enabled = false;
            cmbSearchBy.Enabled = false;
            txtbValue.Enabled = false;
            lnklblFieldAdd.Visible = false;
            chkbFilter.Enabled = false;

            lblInfo1.Visible = false;
            lblInfo2.Visible = false;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;

            panelStatus.Visible = false;

            dgvReport.RowsDefaultCellStyle.BackColor = Color.AntiqueWhite;
            dgvReport.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(255, 255, 255);
        }
        /// <summary>
        /// Key presses are suppressed, so the date can't be typed in and changes only through the
        /// drop-down calendar. The same rule is applied to dtpTo below.
        /// </summary>
        private void dtpFrom_KeyDown(object sender, KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
        }
        private void dtpTo_KeyDown(object sender, KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
        }
        /// <summary>
        /// In all-dates mode both pickers are reset to now and locked. As a result, a header built
        /// in this mode shows today to today as its period.
        /// </summary>
        private void rdbAll_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbAll.Checked)
            {
                dtpFrom.Value = DateTime.Now;
                dtpTo.Value = DateTime.Now;
                dtpFrom.Enabled = false;
                dtpTo.Enabled = false;
            }
            else
            {
                dtpFrom.Enabled = true;
                dtpTo.Enabled = true;
            }
        }
        /// <summary>
        /// Only enables the pickers; disabling them again is left to the rdbAll handler when that
        /// button becomes checked.
        /// </summary>
        private void rdbDate_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbDate.Checked)
            {
                dtpFrom.Enabled = true;
                dtpTo.Enabled = true;
            }
        }
        private void dtpFrom_ValueChanged(object sender, EventArgs e)
        {

        }
        private void dtpTo_ValueChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Renumbers the first column after a sort so the serial numbers follow the displayed
        /// order. For example, the row that ends up at index 0 gets "1", whatever it showed before.
        /// </summary>
        private void dgvReport_Sorted(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvReport.Rows)
                row.Cells[0].Value = (row.Index + 1).ToString();
        }
        private void lnklblReportSetting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FormReportSetting frm = new FormReportSetting();
            frm.ShowDialog();
        }
        /// <summary>
        /// PDF export is refused for a Demo license and for an expired license. The expiry check is
        /// a strict greater-than, so the expiry date itself still passes. An empty grid is also
        /// rejected before the save dialog opens.
        /// </summary>
        private void btnPdf_Click(object sender, EventArgs e)
        {
            if (globalVarLms.licenseType == "Demo")
            {
                MessageBox.Show("This feature is not available in the trial version", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (globalVarLms.currentDate > globalVarLms.expiryDate)
            {
                MessageBox.Show("Your License has expired!" + Environment.NewLine + "Please renew to continue enjoying the services.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (dgvReport.Rows.Count == 0)
                {
                    MessageBox.Show("No datafound !", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // The dialog appends ".pdf" when the user types a name without it. The success
                    // message appears only if GenerateReport returns without throwing.
                    SaveFileDialog viewReport = new SaveFileDialog();
                    viewReport.Filter = "Pdf Files (*.pdf)|*.pdf";
                    viewReport.DefaultExt = "pdf";
                    viewReport.AddExtension = true;
                    if (viewReport.ShowDialog() == DialogResult.OK)
                    {
                        GenerateReport(viewReport.FileName);
                        MessageBox.Show("Report save successfully.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }
        /// <summary>
        /// Printing has no license gate. A Demo license instead routes the generated file through
        /// AddWatermark before it is sent to the printer.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (dgvReport.Rows.Count == 0)
            {
                MessageBox.Show("No datafound !", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                PrintDialog prtDlg = new PrintDialog();
                if (prtDlg.ShowDialog() == DialogResult.OK)
                {
                    // Builds the temp folder from the system temp path plus the product name and
                    // empties it by deleting it recursively. Deletion failures, such as a file
                    // still open elsewhere, are swallowed. CreateDirectory then succeeds whether
                    // or not the old folder survived.
                    string folderPath = Path.GetTempPath() + Application.ProductName;
                    if (Directory.Exists(folderPath))
                    {
                        try
                        {
                            Directory.Delete(folderPath, true);
                        }
                        catch { }
                    }
                    Directory.CreateDirectory(folderPath);

                    string path = "tempReport";
                    // If the folder delete above failed, an old tempReport.pdf may still be there.
                    // It is removed before GenerateReport writes the new file to the same path.
                    if (File.Exists(folderPath + "\\" + path + ".pdf"))
                    {
                        File.Delete(folderPath + "\\" + path + ".pdf");
                    }
                    path = folderPath + "\\" + path + ".pdf";
                    GenerateReport(path);

                    // The generated file is renamed to tempPdf.pdf and read back into memory. The
                    // bytes returned by AddWatermark are written to the original path, so the
                    // printing code below always loads tempReport.pdf. The intermediate file is
                    // then deleted.
                    if (globalVarLms.licenseType == "Demo")
                    {
                        string fName = System.IO.Path.GetFileName(path);  // file Name without directory
                        string tempPdfPath = path.Replace(fName, "tempPdf.pdf");

                        File.Move(path, tempPdfPath);

                        Byte[] ret = File.ReadAllBytes(tempPdfPath);
                        BaseFont bf = BaseFont.CreateFont("Helvetica", Encoding.ASCII.EncodingName, false);
                        File.WriteAllBytes(path, AddWatermark(ret, bf));

                        File.Delete(tempPdfPath);
                    }

                    // Only the printer name is taken from the dialog. Copies are fixed at 1, so a
                    // copy count or page range chosen in the dialog is not applied.
                    PrinterSettings ps = new PrinterSettings
                    {
                        PrinterName = prtDlg.PrinterSettings.PrinterName,
                        Copies = 1,
                        FromPage = 1
                    };

                    // Zero margins are set here; whatever spacing the report needs has to come
                    // from GenerateReport's own page layout.
                    PageSettings pgs = new PageSettings(ps)
                    {
                        Margins = new Margins(0, 0, 0, 0)
                    };

                    // Set the specified page size 
                    foreach (PaperSize pkSize in ps.PaperSizes)
                    {
                        if (pkSize.PaperName == "A4")
                        {
                            pgs.PaperSize = pkSize;
                            break;
                        }
                    }


                    // PdfiumViewer loads the temp file and produces a PrintDocument for it.
                    // StandardPrintController sends the job without the progress dialog that
                    // WinForms shows by default. Both objects are disposed when printing ends,
                    // which releases the file so the next print can delete the folder.
                    using (var document = PdfiumViewer.PdfDocument.Load(path))
                    using (PrintDocument documentToPrint = document.CreatePrintDocument())
                    {
                        documentToPrint.PrinterSettings = ps;
                        documentToPrint.DefaultPageSettings = pgs;
                        documentToPrint.PrintController = new StandardPrintController();
                        documentToPrint.Print();
                    }
                }
            }
        }
        /// <summary>
        /// Draws the report header onto the page through the writer's direct content. Positions are
        /// in PDF points measured from the bottom-left corner, so each "Height - n" places an
        /// element n points below the top edge. The incoming baseFont value is replaced before any
        /// text is drawn. The connection is opened here only if it is closed.
        /// </summary>
        private void GenerateReportHeader(Document pdfToCreate, PdfWriter pdWriter, BaseFont baseFont)
        {
            SQLiteConnection sqliteConnection = ConnectionClass.sqliteConnection();
            if (sqliteConnection.State == ConnectionState.Closed)
            {
                sqliteConnection.Open();
            }


            SQLiteCommand sqliteCommand = sqliteConnection.CreateCommand();

            // Report Settings

            string sqliteCmd = "select * from reportSetting";
            sqliteCommand.CommandText = sqliteCmd;
            SQLiteDataReader rdr = sqliteCommand.ExecuteReader();

            // Each flag starts false and becomes true if any row of reportSetting stores the
            // string "True" for it. With several rows, a column that is "True" in one row and
            // "False" in another still ends up true.
            bool isFullname = false;
            bool isAddress = false;
            bool isContact = false;
            bool isMail = false;
            bool isWebsite = false;

            if (rdr.HasRows)
            {
                while (rdr.Read())
                {
                    if (rdr["isFullname"].ToString() == "True")
                    {
                        isFullname = true;
                    }
                    if (rdr["isAddress"].ToString() == "True")
                    {
                        isAddress = true;
                    }
                    if (rdr["isContact"].ToString() == "True")
                    {
                        isContact = true;
                    }
                    if (rdr["isMail"].ToString() == "True")
                    {
                        isMail = true;
                    }
                    if (rdr["isWebsite"].ToString() == "True")
                    {
                        isWebsite = true;
                    }
                }
            }
            else
            {
                // An empty settings table means every detail is shown. A default row is stored
                // with the short-name flag false, so later runs find settings. The reader is
                // closed first because the same command object is reused for the insert.
                rdr.Close();

                isFullname = true;
                isAddress = true;
                isContact = true;
                isMail = true;
                isWebsite = true;

                sqliteCmd = "insert into reportSetting (isFullname,isShortName,isAddress,isContact,isMail,isWebsite) values('" + true.ToString() + "','" + false.ToString() + "','" + true.ToString() + "','" + true.ToString() + "','" + true.ToString() + "','" + true.ToString() + "')";
                sqliteCommand.CommandText = sqliteCmd;
                sqliteCommand.ExecuteNonQuery();
            }

            rdr.Close();

            // The period is read from the pickers at header time. In all-dates mode both pickers
            // hold the moment rdbAll was last checked.
            DateTime frmDate = dtpFrom.Value;
            DateTime toDate = dtpTo.Value;
            string createdBy = globalVarLms.currentUserName;

            sqliteCmd = "select * from generalSettings";
            sqliteCommand.CommandText = sqliteCmd;
            rdr = sqliteCommand.ExecuteReader();

            System.Drawing.Image img = null;
            string instName = "";
            string instShortName = "";
            string instAddress = "";
            string instContact = "";
            string instWebsite = "";
            string instMail = "";
            // If generalSettings has several rows, the last row read supplies the values. The logo
            // is stored as base64 text. Any failure while decoding it or building the image falls
            // back to the NoImageAvailable resource.
            if (rdr.HasRows)
            {
                while (rdr.Read())
                {
                    instName = rdr["instName"].ToString();
                    instShortName = rdr["instShortName"].ToString();
                    instAddress = rdr["instAddress"].ToString();
                    instContact = rdr["instContact"].ToString();
                    instWebsite = rdr["instWebsite"].ToString();
                    instMail = rdr["instMail"].ToString();
                    try
                    {
                        byte[] imageBytes = Convert.FromBase64String(rdr["instLogo"].ToString());
                        MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
                        ms.Write(imageBytes, 0, imageBytes.Length);
                        img = System.Drawing.Image.FromStream(ms, true);
                    }
                    catch
                    {
                        img = ZalleVo.Properties.Resources.NoImageAvailable;
                    }
                }
            }
            rdr.Close();

            PdfContentByte cb = pdWriter.DirectContent;
            // The logo is re-encoded as PNG in memory and handed to iTextSharp. It sits at x 60
            // with its bottom edge 70 points below the top and is scaled to 50 by 50, so it spans
            // from 70 to 20 points below the top edge.
            MemoryStream logoStream = new MemoryStream();
            img.Save(logoStream, System.Drawing.Imaging.ImageFormat.Png);
            var logo = iTextSharp.text.Image.GetInstance(logoStream.ToArray());

            logo.SetAbsolutePosition(60, pdfToCreate.PageSize.Height - 70);
            logo.ScaleAbsolute(50, 50);
            pdfToCreate.Add(logo);

            cb.BeginText();
            baseFont = BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false);
            cb.SetFontAndSize(baseFont, 12);
            // The institution name starts at x 115, just right of the logo, which ends at 60 + 50
            // = 110. isFullname chooses between the full name and the short name.
            cb.SetTextMatrix(115, pdfToCreate.PageSize.Height - 30);
            if (isFullname)
            {
                cb.ShowText(instName);
            }
            else
            {
                cb.ShowText(instShortName);
            }
            cb.EndText();

            if (isAddress)
            {
                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(115, pdfToCreate.PageSize.Height - 44);
                cb.ShowText(instAddress);
                cb.EndText();
            }

            // Builds one contact line from the flags, and its label names the parts it contains.
            // The website is appended only when it is enabled, and the email only when the website
            // is also shown. For example, contact and mail enabled without the website gives just
            // "Call : " plus the number. With all three flags off, the line stays empty and
            // nothing is drawn.
            string txtExtraCallMail = "";
            if (isContact)
            {
                txtExtraCallMail = "Call : " + instContact;
                if (isWebsite)
                {
                    txtExtraCallMail = "Call/website : " + instContact + " | " + instWebsite;
                    if (isMail)
                    {
                        txtExtraCallMail = "Call/website/email : " + instContact + " | " + instWebsite + " | " + instMail;
                    }
                }
            }
            else
            {
                if (isWebsite)
                {
                    txtExtraCallMail = "Website : " + instWebsite;
                    if (isMail)
                    {
                        txtExtraCallMail = "Website/email : " + instWebsite + " | " + instMail;
                    }
                }
                else
                {
                    if (isMail)
                    {
                        txtExtraCallMail = "Email : " + instMail;
                    }
                }
            }
            if (txtExtraCallMail != "")
            {
                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(115, pdfToCreate.PageSize.Height - 56);
                cb.ShowText(txtExtraCallMail);
                cb.EndText();
            }


            // The prepared date sits at x 410. It is placed 68 points below the top when a contact
            // line was drawn and 58 points below otherwise.
            cb.BeginText();
            baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
            cb.SetFontAndSize(baseFont, 9);
            if (txtExtraCallMail != "")
            {
                cb.SetTextMatrix(410, pdfToCreate.PageSize.Height - 68);
            }
            else
            {
                cb.SetTextMatrix(410, pdfToCreate.PageSize.Height - 58);
            }
            DateTime preparedDate = DateTime.Now;
            // Writes the date as dd-MM-yyyy followed by a 12-hour time with an AM/PM marker. The
            // time comes from a second DateTime.Now call rather than from preparedDate.
            cb.ShowText("Prepared Date : " + preparedDate.Day.ToString("00") + "-" + preparedDate.Month.ToString("00") + "-" + preparedDate.Year + " " + DateTime.Now.ToString("hh:mm:ss tt"));
            cb.EndText();

            // A horizontal rule from x 60 to x 585, 80 points below the top, separates the
            // institution block from the report details.
            cb.SetLineWidth(1f);
            cb.SetColorFill(BaseColor.DarkGray);
            cb.MoveTo(60, pdfToCreate.PageSize.Height - 80);
            cb.LineTo(585, pdfToCreate.PageSize.Height - 80);
            cb.Stroke();


            // The type, period, duration and creator lines are drawn for every report type except
            // "Item Wise Data". A report type must be selected before this runs, because
            // SelectedItem is used without a null check.
            if (lstbReportType.SelectedItem.ToString() != "Item Wise Data")
            {
                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(60, pdfToCreate.PageSize.Height - 100);
                cb.ShowText("Report Type : ");
                cb.EndText();
        
                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(120, pdfToCreate.PageSize.Height - 100);
                cb.ShowText(lstbReportType.SelectedItem.ToString());
                cb.EndText();

                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(60, pdfToCreate.PageSize.Height - 115);
                cb.ShowText("Preiod : ");
                cb.EndText();

                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(95, pdfToCreate.PageSize.Height - 115);
                // The period is printed as dd/MM/yyyy to dd/MM/yyyy, using the picker values
                // including any time-of-day they carry.
                string date = frmDate.Day.ToString("00") + "/" + frmDate.Month.ToString("00") + "/" + frmDate.Year.ToString("0000") + " to " + toDate.Day.ToString("00") + "/" + toDate.Month.ToString("00") + "/" + toDate.Year.ToString("0000");
                cb.ShowText(date);
                cb.EndText();

                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(310, pdfToCreate.PageSize.Height - 115);
                cb.ShowText("Duration of Report : ");
                cb.EndText();

                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(390, pdfToCreate.PageSize.Height - 115);
                // The duration counts both end days. From the 1st to the 10th at the same time of
                // day, TotalDays is 9, which gives "10 Days"; in all-dates mode, TotalDays is
                // about 0, which gives "1 Days". Convert.ToInt32 rounds fractional days to the
                // nearest whole number, with halves going to the even value.
                cb.ShowText((Convert.ToInt32((toDate - frmDate).TotalDays) + 1).ToString() + " Days");
                cb.EndText();


                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(60, pdfToCreate.PageSize.Height - 130);
                cb.ShowText("Report Created By : ");
                cb.EndText();

                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(143, pdfToCreate.PageSize.Height - 130);
                // The creator line shows the current user name captured from globalVarLms before
                // the settings queries ran.
                cb.ShowText(createdBy);
                cb.EndText();

                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(310, pdfToCreate.PageSize.Height - 130);
                cb.ShowText("using ");
                cb.EndText();

                cb.BeginText();
                baseFont = BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false);
                cb.SetFontAndSize(baseFont, 9);
                cb.SetTextMatrix(335, pdfToCreate.PageSize.Height - 130);
                cb.ShowText("BeltaRen LMS " + Application.ProductVersion.Substring(0, 3));
                cb.EndText();
            }
      

            // The shared connection is closed when the header is finished; this line runs only if
            // no earlier step threw.
            sqliteConnection.Close();
        }
    }
}
