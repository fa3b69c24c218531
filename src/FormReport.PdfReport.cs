/*
 * Exports the rows and columns of the grid dgvReport to a PDF file with iTextSharp, using a layout
 * picked by the report type selected in lstbReportType. "Item Wise Data" produces only a table.
 * Every other type first gets a page with the report header, filter labels drawn at fixed
 * coordinates, and images of the pie and bar charts, and then the table on a new page. Each table
 * is filled in the same order: columnAdding adds the header row, then every grid cell becomes a
 * borderless cell. Rows alternate in colour, and the column widths and centred columns depend on
 * the report type and the column count. The document and stream are closed before AddPageFooter
 * receives the file name, so the footer step always works on a finished file.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Diagnostics;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Font = iTextSharp.text.Font;
using Image = iTextSharp.text.Image;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        #region Generate PDF

        /// <summary>
        /// Writes the PDF for the current report type to fileName; FileMode.Create overwrites any
        /// existing file of that name. The table content comes from dgvReport at call time, and the
        /// heading values come from the filter controls, so the grid and controls must already hold
        /// the report being exported. lstbReportType must have a selected item, since every branch
        /// test converts SelectedItem to a string.
        /// </summary>
        private void GenerateReport(string fileName)
        {
            // The stream stays open while the whole document is built, because the writer sends
            // page content into it as pages complete; the using block releases it even if a later
            // step throws.
            using (var fileStream = new FileStream(fileName, FileMode.Create))
            {
                // A4 is 595 by 842 points. The margins are left 40, right 10, top 20 and bottom
                // 20, so flowed content such as the tables gets 545 points of width.
                var document = new Document(PageSize.A4);
                document.SetMargins(40f, 10f, 20f, 20f);

                // The writer has to be attached before document.Open, because opening the document
                // starts output through its registered writers.
                var writer = PdfWriter.GetInstance(document, fileStream);

                // Built-in Helvetica with the CP1252 encoding, not embedded, so text outside that
                // code page cannot be shown with it. The variable is reassigned many times below
                // to switch between the regular and bold faces.
                BaseFont helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                document.Open();

                // The report type is matched on the list item's exact text. Any type other than
                // this one falls into the else branch and gets the header-and-charts layout.
                if (lstbReportType.SelectedItem.ToString() == "Item Wise Data")
                {
                    // Direct content is the writer's absolute-position drawing layer; in this
                    // branch it is used only as the target of WriteSelectedRows.
                    PdfContentByte cb1 = writer.DirectContent;

                    helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                    // One PDF column per grid column. Cells then wrap into rows of exactly that
                    // many cells, so header and data rows line up with the grid.
                    PdfPTable pdfTable = new PdfPTable(dgvReport.ColumnCount);
                    PdfPCell pdfCell = null;
                    // White 9-point text is for the header row, which sits on the grid's header
                    // background colour; font2 is the 7-point text used for data cells.
                    Font font = new Font(helveticaBase, 9, iTextSharp.text.Font.NORMAL, BaseColor.White);
                    Font font2 = new Font(helveticaBase, 7);
                    int row = 0; int col = 0;

                    // The three entries are read as proportions and must match
                    // dgvReport.ColumnCount, so this layout expects a three-column grid. The total
                    // is 70 + 500 + 120 = 690, which gives the middle column 500/690, about 72% of
                    // the table width.
                    float[] widths = new float[] { 70f, 500f, 120f };
                    pdfTable.SetTotalWidth(widths);

                    pdfTable.WriteSelectedRows(0, -1, 0, 0, cb1);
                    // Spacing before and after is zero, so nothing pads the table away from the
                    // top margin.
                    pdfTable.SpacingBefore = 0;
                    pdfTable.SpacingAfter = 0;

                    // The header cells must be added before any data cell. PdfPTable places cells
                    // left to right and starts a new row after every ColumnCount cells, so the
                    // order of adding decides which row a cell lands in.
                    columnAdding(pdfTable, pdfCell, font);

                    // row counts only data rows, not the header row, which gives the stripes: the
                    // first data row is AntiqueWhite, the second White, the third AntiqueWhite
                    // again, and so on.
                    foreach (DataGridViewRow dr in dgvReport.Rows)
                    {
                        // col restarts at each grid row and counts cells in the order dr.Cells
                        // returns them; the alignment tests below use it.
                        col = 0;

                        foreach (DataGridViewCell dc in dr.Cells)
                        {
                            // Every cell value goes through ToString, so each grid cell must hold
                            // a non-null Value; numbers and dates appear in their default string
                            // form.
                            pdfCell = new PdfPCell(new Phrase(dc.Value.ToString(), font2));
                            // There are no borders; the alternating background colours are what
                            // separates the rows visually.
                            pdfCell.Border = PdfPCell.NO_BORDER;

                            if (row % 2 == 0)
                            {
                                pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.AntiqueWhite);
                            }
                            else
                            {
                                pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.White);
                            }

                            if (col == 0)
                            {
                                // The first and third columns are centred and the wide middle column
                                // stays left-aligned.
                                pdfCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            }

                            if (col == 2)
                            {
                                pdfCell.HorizontalAlignment = Element.ALIGN_CENTER;
                            }

                            // Any cell that is not given an alignment keeps iTextSharp's default
                            // left alignment.
                            pdfTable.AddCell(pdfCell);

                            col++;
                        }

                        row++;
                    }

                    // Adding the table flows it from the current position, so a long grid
                    // continues across as many pages as iTextSharp needs.
                    document.Add(pdfTable);
                }
                else
                {
                    #region Generate Report
                    // The report header is drawn before the filter labels, so both end up on the
                    // first page; it receives the same document, writer and base font.
                    GenerateReportHeader(document, writer, helveticaBase);

                    // From here until the table, everything is placed at absolute coordinates
                    // measured from the page's bottom-left corner, not flowed within the margins.
                    PdfContentByte cb1 = writer.DirectContent;

                    // Headings

                    if (lstbReportType.SelectedItem.ToString() == "Borrower Data" || lstbReportType.SelectedItem.ToString() == "Items Data")
                    {
                        // Each label is its own BeginText/EndText block. ShowText works only
                        // inside such a block and after SetFontAndSize, so dropping any of these
                        // calls breaks the text output.
                        cb1.BeginText();
                        helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                        cb1.SetFontAndSize(helveticaBase, 9);
                        // The baseline is at y = 842 - 145 = 697 points on A4. Regular labels
                        // start at x = 60 and their bold values at x = 111 on the same baseline.
                        cb1.SetTextMatrix(60, document.PageSize.Height - 145);
                        cb1.ShowText("Category : ");
                        cb1.EndText();

                        cb1.BeginText();
                        helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                        cb1.SetFontAndSize(helveticaBase, 9);
                        cb1.SetTextMatrix(111, document.PageSize.Height - 145);
                        cb1.ShowText(cmbCategory.Text);
                        cb1.EndText();

                        if (chkbFilter.Checked == true)
                        {
                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(60, document.PageSize.Height - 160);
                            cb1.ShowText(cmbSearchBy.Text + " : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(111, document.PageSize.Height - 160);
                            cb1.ShowText(txtbValue.Text);
                            cb1.EndText();
                        }

                        // The subcategory pair goes on the right half of the line (label at x =
                        // 310, value at x = 368). It is drawn only for item data with a specific
                        // category, because "All Category" has no subcategory to show.
                        if (lstbReportType.SelectedItem.ToString() == "Items Data" && cmbCategory.Text != "All Category")
                        {
                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(310, document.PageSize.Height - 145);
                            cb1.ShowText("Subcategory : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(368, document.PageSize.Height - 145);
                            cb1.ShowText(cmbSubcategory.Text);
                            cb1.EndText();
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Borrower Circulation History")
                    {
                        // For a single borrower, the heading shows the id from txtbValue and the
                        // name from the form field brrName; for any other choice it shows only the
                        // category.
                        if (cmbCategory.Text == "Particular Borrower")
                        {
                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(60, document.PageSize.Height - 145);
                            cb1.ShowText("Member Id : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(111, document.PageSize.Height - 145);
                            cb1.ShowText(txtbValue.Text);
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(310, document.PageSize.Height - 145);
                            cb1.ShowText("Member Name : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(378, document.PageSize.Height - 145);
                            // brrName is read as it stands, so it must already hold the name of
                            // the borrower whose id is in txtbValue.
                            cb1.ShowText(brrName);
                            cb1.EndText();
                        }
                        else
                        {
                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(60, document.PageSize.Height - 145);
                            cb1.ShowText("Category : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(111, document.PageSize.Height - 145);
                            cb1.ShowText(cmbCategory.Text);
                            cb1.EndText();
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Item Circulation History")
                    {
                        // For a single item, the title comes from the form field itemTitle and the
                        // accession number from txtbValue. The title value starts at x = 118
                        // instead of 111 because its label is longer.
                        if (cmbCategory.Text == "Particular Item")
                        {
                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(60, document.PageSize.Height - 145);
                            cb1.ShowText("Title of Item : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(118, document.PageSize.Height - 145);
                            cb1.ShowText(itemTitle);
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(310, document.PageSize.Height - 145);
                            cb1.ShowText("Accession No. : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(377, document.PageSize.Height - 145);
                            cb1.ShowText(txtbValue.Text);
                            cb1.EndText();
                        }
                        else
                        {
                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(60, document.PageSize.Height - 145);
                            cb1.ShowText("Category : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(111, document.PageSize.Height - 145);
                            cb1.ShowText(cmbCategory.Text);
                            cb1.EndText();

                            // Here "All Items" is the category value that suppresses the
                            // subcategory pair, while the other item reports test for "All
                            // Category".
                            if (cmbCategory.Text != "All Items")
                            {
                                cb1.BeginText();
                                helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                                cb1.SetFontAndSize(helveticaBase, 9);
                                cb1.SetTextMatrix(310, document.PageSize.Height - 145);
                                cb1.ShowText("Subcategory : ");
                                cb1.EndText();

                                cb1.BeginText();
                                helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                                cb1.SetFontAndSize(helveticaBase, 9);
                                cb1.SetTextMatrix(368, document.PageSize.Height - 145);
                                cb1.ShowText(cmbSubcategory.Text);
                                cb1.EndText();
                            }
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Most Active Borrower" ||
                        lstbReportType.SelectedItem.ToString() == "Least Active Borrower" ||
                        lstbReportType.SelectedItem.ToString() == "Most Circulated Items" ||
                        lstbReportType.SelectedItem.ToString() == "Least Circulated Items")
                    {
                        cb1.BeginText();
                        helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                        cb1.SetFontAndSize(helveticaBase, 9);
                        cb1.SetTextMatrix(60, document.PageSize.Height - 145);
                        cb1.ShowText("Category : ");
                        cb1.EndText();

                        cb1.BeginText();
                        helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                        cb1.SetFontAndSize(helveticaBase, 9);
                        cb1.SetTextMatrix(111, document.PageSize.Height - 145);
                        cb1.ShowText(cmbCategory.Text);
                        cb1.EndText();

                        // The borrower ranking reports show only the category. The item ranking
                        // reports also add the subcategory when a specific category is chosen.
                        if (lstbReportType.SelectedItem.ToString() == "Most Circulated Items" ||
                            lstbReportType.SelectedItem.ToString() == "Least Circulated Items")
                        {
                            if (cmbCategory.Text != "All Category")
                            {
                                cb1.BeginText();
                                helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                                cb1.SetFontAndSize(helveticaBase, 9);
                                cb1.SetTextMatrix(310, document.PageSize.Height - 145);
                                cb1.ShowText("Subcategory : ");
                                cb1.EndText();

                                cb1.BeginText();
                                helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                                cb1.SetFontAndSize(helveticaBase, 9);
                                cb1.SetTextMatrix(368, document.PageSize.Height - 145);
                                cb1.ShowText(cmbSubcategory.Text);
                                cb1.EndText();
                            }
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Payment Data")
                    {
                        // The member id and name are drawn only when one member's payments were
                        // requested; with "All Data" no filter line is drawn.
                        if (cmbCategory.Text != "All Data")
                        {
                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(60, document.PageSize.Height - 145);
                            cb1.ShowText("Member Id : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(111, document.PageSize.Height - 145);
                            cb1.ShowText(txtbValue.Text);
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(310, document.PageSize.Height - 145);
                            cb1.ShowText("Member Name : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(378, document.PageSize.Height - 145);
                            cb1.ShowText(brrName);
                            cb1.EndText();
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Librarian Activity")
                    {
                        if (cmbCategory.Text != "All Librarian")
                        {
                            // The librarian's name is not held on the form, so it is looked up in
                            // userDetails by matching txtbValue against userMail before the
                            // heading is drawn.
                            var sqliteConn = ConnectionClass.sqliteConnection();
                            if (sqliteConn.State == ConnectionState.Closed)
                            {
                                sqliteConn.Open();
                            }

                            // The typed value is bound as the @userMail parameter instead of being
                            // joined into the SQL text.
                            var query2 = @"select userName from userDetails where userMail=@userMail";
                            var cmd2 = sqliteConn.CreateCommand();
                            cmd2.CommandText = query2;
                            cmd2.CommandType = CommandType.Text;
                            cmd2.Parameters.AddWithValue("@userMail", txtbValue.Text);
                            var dr2 = cmd2.ExecuteReader();
                            string userName = "";

                            // If several rows match, the loop keeps the name from the last row
                            // read. With no match, userName stays empty and the heading shows a
                            // blank name.
                            if (dr2.HasRows)
                            {
                                while (dr2.Read())
                                {
                                    userName = dr2["userName"].ToString();
                                }
                            }
                            // The reader is closed before the connection, which releases the
                            // command's hold on it.
                            dr2.Close();
                            sqliteConn.Close();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(60, document.PageSize.Height - 145);
                            cb1.ShowText("Librarian Id : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(111, document.PageSize.Height - 145);
                            cb1.ShowText(txtbValue.Text);
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(310, document.PageSize.Height - 145);
                            cb1.ShowText("Librarian Name : ");
                            cb1.EndText();

                            cb1.BeginText();
                            helveticaBase = BaseFont.CreateFont("Helvetica-Bold", BaseFont.CP1252, false);
                            cb1.SetFontAndSize(helveticaBase, 9);
                            cb1.SetTextMatrix(378, document.PageSize.Height - 145);
                            cb1.ShowText(userName);
                            cb1.EndText();
                        }
                    }

                    // GeneratePieChart refreshes pieChart before the image is taken. barChart is
                    // captured exactly as it is now, because this method does not redraw it.
                    GeneratePieChart();
                    MemoryStream ms2 = new MemoryStream();
                    // The chart is rendered to PNG in memory and its bytes are handed to
                    // iTextSharp as an image.
                    this.pieChart.SaveImage(ms2, ChartImageFormat.Png);
                    var png = Image.GetInstance(ms2.GetBuffer());
                    // An image with an absolute position is drawn at that spot rather than flowed.
                    // The pie chart's lower-left corner sits at x = 90, y = 842 - 425 = 417, and
                    // the image is scaled to 75%.
                    png.SetAbsolutePosition(90, document.PageSize.Height - 425);
                    png.ScalePercent(75f, 75f);
                    document.Add(png);

                    MemoryStream ms3 = new MemoryStream();
                    this.barChart.SaveImage(ms3, ChartImageFormat.Png);
                    png = Image.GetInstance(ms3.GetBuffer());
                    // The bar chart is placed at a fixed (60, 125) from the bottom-left corner. It
                    // is scaled 75% wide and 70% high, so its aspect ratio changes slightly.
                    png.SetAbsolutePosition(60, 125);
                    png.ScalePercent(75f, 70f);
                    document.Add(png);

                    // The table starts on a fresh page so it cannot run into the charts placed
                    // absolutely on page one.
                    document.NewPage();

                    // The fonts are the same as in the item-wise table: white 9-point text for the
                    // header and 7-point text for the data.
                    helveticaBase = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, false);
                    PdfPTable pdfTable = new PdfPTable(dgvReport.ColumnCount);
                    PdfPCell pdfCell = null;
                    Font font = new Font(helveticaBase, 9, iTextSharp.text.Font.NORMAL, BaseColor.White);
                    Font font2 = new Font(helveticaBase, 7);
                    int row = 0;
                    if (lstbReportType.SelectedItem.ToString() == "Borrower Data" || lstbReportType.SelectedItem.ToString() == "Items Data")
                    {
                        // The width is not locked, so WidthPercentage decides the size: the table
                        // spans the full 545 points between the margins, and because no per-column
                        // widths are given, the columns are equal.
                        pdfTable.TotalWidth = 500f;
                        pdfTable.WriteSelectedRows(0, -1, 0, 0, cb1);
                        pdfTable.SpacingBefore = 0;
                        pdfTable.SpacingAfter = 0;

                        pdfTable.WidthPercentage = 100; // Adapt cols width

                        columnAdding(pdfTable, pdfCell, font);
      
                        foreach (DataGridViewRow dr in dgvReport.Rows)
                        {
                            int col = 0;

                            foreach (DataGridViewCell dc in dr.Cells)
                            {
                                pdfCell = new PdfPCell(new Phrase(dc.Value.ToString(), font2));
                                pdfCell.Border = PdfPCell.NO_BORDER;

                                if (row % 2 == 0)
                                {
                                    pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.AntiqueWhite);
                                }
                                else
                                {
                                    pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.White);
                                }

                                // For these two reports only the first column is centred; every
                                // other column stays left-aligned.
                                if (col == 0)
                                {
                                    pdfCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                }

                                pdfTable.AddCell(pdfCell);

                                col++;
                            }
                            
                            row++;
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Payment Data")
                    {
                        // Widths are set only for the two payment layouts, 8 or 10 columns; any
                        // other count keeps equal columns. Only the 10-column layout sets
                        // WidthPercentage to 100, so the 8-column layout keeps the table's default
                        // width percentage.
                        if (dgvReport.ColumnCount == 8)
                        {
                            // The proportions total 80 + 5 × 120 + 2 × 200 = 1080, so the first
                            // column gets about 7.4% and each of the last two about 18.5%.
                            float[] widths = new float[] { 80f, 120f, 120f, 120f, 120f, 120f, 200f, 200f};
                            pdfTable.SetTotalWidth(widths);
                        }
                        else if (dgvReport.ColumnCount == 10)
                        {
                            // The proportions total 1235, so each 200-wide column gets about 16%
                            // and the 65-wide first column about 5%.
                            float[] widths = new float[] { 65f, 90f, 120f, 200f, 90f, 90f, 90f, 90f, 200f, 200f};
                            pdfTable.SetTotalWidth(widths);
                            pdfTable.WidthPercentage = 100; // Adapt cols width
                        }

                        pdfTable.WriteSelectedRows(0, -1, 0, 0, cb1);
                        pdfTable.SpacingBefore = 0;
                        pdfTable.SpacingAfter = 0;

                        columnAdding(pdfTable, pdfCell, font);
               
                        // totCol is read once and decides which columns are centred below.
                        int cell = 0; int totCol = dgvReport.Columns.Count;
                        foreach (DataGridViewRow dr in dgvReport.Rows)
                        {
                            cell = 0;

                            foreach (DataGridViewCell dc in dr.Cells)
                            {
                                // A cell is reformatted only when the grid's second column is
                                // headed "Date" and the cell is in that column; every other cell
                                // is printed as its raw string.
                                if ((dgvReport.Columns[1].HeaderText == "Date") && (dc.ColumnIndex == 1))
                                {
                                    // Convert.ToDateTime parses with the current culture. Text it
                                    // cannot parse throws FormatException, which stops the export.
                                    DateTime date1 = Convert.ToDateTime(dc.Value.ToString());
                                    // In "dd/MM/yyyy" the slash stands for the culture's date
                                    // separator, so a culture that uses '-' would produce
                                    // dd-MM-yyyy; Replace turns that back into dd/MM/yyyy.
                                    pdfCell = new PdfPCell(new Phrase(date1.ToString("dd/MM/yyyy").Replace("-", "/"), font2));
                                }
                                else
                                {
                                    pdfCell = new PdfPCell(new Phrase(dc.Value.ToString(), font2));
                                }
                                pdfCell.Border = PdfPCell.NO_BORDER;

                                if (row % 2 == 0)
                                {
                                    pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.AntiqueWhite);
                                }
                                else
                                {
                                    pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.White);
                                }

                                // && binds tighter than ||, so the test reduces to: cell 0 always,
                                // plus cells 4 to 7 for a 10-column grid, or cells 2 to 5 for an
                                // 8-column grid. For example, with totCol = 8, cell 5 is centred
                                // and cell 6 is not.
                                if ((cell == 0) || ((totCol == 10 && cell == 4) || (totCol == 10 && cell == 5) || (totCol == 10 && cell == 6) || (totCol == 10 && cell == 7) || totCol == 8 && cell == 2 || totCol == 8 && cell == 3 || totCol == 8 && cell == 4) || totCol == 8 && cell == 5)
                                {
                                    pdfCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                }

                                pdfTable.AddCell(pdfCell);

                                cell++;
                            }
                            row++;
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Librarian Activity" || lstbReportType.SelectedItem.ToString() == "Issued Items" || lstbReportType.SelectedItem.ToString() == "Overdue Items" || lstbReportType.SelectedItem.ToString() == "Borrower Circulation History" || lstbReportType.SelectedItem.ToString() == "Item Circulation History" || lstbReportType.SelectedItem.ToString() == "Lost/Damage Report")
                    {
                        // Widths are chosen by column count, and each array's length matches the
                        // count of its branch. A 5-column grid in any report other than
                        // "Lost/Damage Report" gets no widths and therefore equal columns.
                        if (dgvReport.ColumnCount == 3)
                        {
                            float[] widths = new float[] { 70f, 100f, 200f };
                            pdfTable.SetTotalWidth(widths);
                        }
                        else if (dgvReport.ColumnCount == 4)
                        {
                            float[] widths = new float[] { 70f, 100f, 200f, 200f };
                            pdfTable.SetTotalWidth(widths);
                        }
                        else if (dgvReport.ColumnCount == 5)
                        {
                            if (lstbReportType.SelectedItem.ToString() == "Lost/Damage Report")
                            {
                                // The proportions total 60 + 120 + 350 + 70 + 320 = 920, which
                                // gives the third column about 38% of the full width.
                                float[] widths = new float[] { 60f, 120f, 350f, 70f, 320f };
                                pdfTable.SetTotalWidth(widths);
                                pdfTable.WidthPercentage = 100; // Adapt cols width
                            }
                        }
                        else if (dgvReport.ColumnCount == 6)
                        {
                            // "Issued Items" and "Overdue Items" both have 6 columns but in a
                            // different order, so the 345-wide column is fifth for one and fourth
                            // for the other.
                            if (lstbReportType.SelectedItem.ToString() == "Issued Items")
                            {
                                float[] widths = new float[] { 60f, 120f, 220f, 120f, 345f, 120f };
                                pdfTable.SetTotalWidth(widths);
                                pdfTable.WidthPercentage = 100; // Adapt cols width
                            }
                            else if (lstbReportType.SelectedItem.ToString() == "Overdue Items")
                            {
                                float[] widths = new float[] { 60f, 220f, 120f, 345f, 120f, 120f };
                                pdfTable.SetTotalWidth(widths);
                                pdfTable.WidthPercentage = 100; // Adapt cols width
                            }
                            else
                            {
                                // For the remaining 6-column reports the total is 1085, which
                                // gives the 520-wide fourth column about 48%.
                                float[] widths = new float[] { 70f, 90f, 150f, 520f, 80f, 175f };
                                pdfTable.SetTotalWidth(widths);
                                pdfTable.WidthPercentage = 100; // Adapt cols width
                            }
                        }
                        else if (dgvReport.ColumnCount == 7)
                        {
                            // The proportions again total 1085, with the 390-wide fourth column at
                            // about 36%.
                            float[] widths = new float[] { 70f, 90f, 140f, 390f, 140f, 80f, 175f };
                            pdfTable.SetTotalWidth(widths);
                            pdfTable.WidthPercentage = 100; // Adapt cols width
                        }

                        pdfTable.WriteSelectedRows(0, -1, 0, 0, cb1);
                        pdfTable.SpacingBefore = 0;
                        pdfTable.SpacingAfter = 0;

                        columnAdding(pdfTable, pdfCell, font);

                        int cell = 0;
                        foreach (DataGridViewRow dr in dgvReport.Rows)
                        {
                            cell = 0;

                            foreach (DataGridViewCell dc in dr.Cells)
                            {
                                // The Date rule depends on the header text of the second column,
                                // not on the report type, so it applies to any of these reports
                                // whose grid has that header.
                                if ((dgvReport.Columns[1].HeaderText == "Date") && (dc.ColumnIndex == 1))
                                {
                                    DateTime date1 = Convert.ToDateTime(dc.Value.ToString());
                                    pdfCell = new PdfPCell(new Phrase(date1.ToString("dd/MM/yyyy").Replace("-", "/"), font2));
                                }
                                else
                                {
                                    pdfCell = new PdfPCell(new Phrase(dc.Value.ToString(), font2));
                                }
                                pdfCell.Border = PdfPCell.NO_BORDER;

                                if (row % 2 == 0)
                                {
                                    pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.AntiqueWhite);
                                }
                                else
                                {
                                    pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.White);
                                }

                                // "Overdue Items" also centres its sixth column (cell index 5) in
                                // addition to the first.
                                if (cell == 0 || (lstbReportType.SelectedItem.ToString() == "Overdue Items" && cell == 5))
                                {
                                    pdfCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                }

                                pdfTable.AddCell(pdfCell);

                                cell++;
                            }
                            row++;
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Most Active Borrower" || lstbReportType.SelectedItem.ToString() == "Least Active Borrower" || lstbReportType.SelectedItem.ToString() == "Most Circulated Items" || lstbReportType.SelectedItem.ToString() == "Least Circulated Items")
                    {
                        // The 3-column widths total 720 and the 4-column widths total 670.
                        // WidthPercentage is not set, so these tables keep the default percentage
                        // of the page width.
                        if (dgvReport.ColumnCount == 3)
                        {
                            float[] widths = new float[] { 70f, 500f, 150f };
                            pdfTable.SetTotalWidth(widths);
                        }
                        else if (dgvReport.ColumnCount == 4)
                        {
                            float[] widths = new float[] { 70f, 300f, 150f, 150f };
                            pdfTable.SetTotalWidth(widths);
                        }

                        pdfTable.WriteSelectedRows(0, -1, 0, 0, cb1);
                        pdfTable.SpacingBefore = 0;
                        pdfTable.SpacingAfter = 0;

                        columnAdding(pdfTable, pdfCell, font);

                        int cell = 0; int totCol = dgvReport.Columns.Count;
                        foreach (DataGridViewRow dr in dgvReport.Rows)
                        {
                            cell = 0;

                            foreach (DataGridViewCell dc in dr.Cells)
                            {                      
                                pdfCell = new PdfPCell(new Phrase(dc.Value.ToString(), font2));
                                pdfCell.Border = PdfPCell.NO_BORDER;

                                if (row % 2 == 0)
                                {
                                    pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.AntiqueWhite);
                                }
                                else
                                {
                                    pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(System.Drawing.Color.White);
                                }

                                // The first column is always centred, plus the last column: index
                                // 2 when there are 3 columns, or index 3 when there are 4.
                                if ((cell == 0) || ((totCol == 3 && cell == 2) || (totCol == 4 && cell == 3)))
                                {
                                    pdfCell.HorizontalAlignment = Element.ALIGN_CENTER;
                                }

                                pdfTable.AddCell(pdfCell);

                                cell++;
                            }
                            row++;
                        }
                    }
                    // Only the branches above add cells. For a report type that none of them
                    // names, no header or data cells are added before this call.
                    document.Add(pdfTable);

                    #endregion
                }

                document.Close();
                fileStream.Close();
            }

            // This runs after the using block, so the file is complete and released before
            // AddPageFooter receives its path together with globalVarLms.instName.
            AddPageFooter(fileName, globalVarLms.instName);
        }

        /// <summary>
        /// Appends one header cell per grid column, in column order; it must run on an empty table
        /// so these cells make up the first row. The pdfCell argument only serves as a working
        /// variable, and because it is passed by value the caller's variable does not change. Each
        /// cell takes dgvReport's column-header background colour, the given font, top alignment,
        /// centring and a white border that separates neighbouring header cells.
        /// </summary>
        private void columnAdding(PdfPTable pdfTable, PdfPCell pdfCell, Font headerFont)
        {
            foreach (DataGridViewColumn dgvc in dgvReport.Columns)
            {
                pdfCell = new PdfPCell(new Phrase(dgvc.HeaderText, headerFont));
                System.Drawing.Color backColor = dgvReport.ColumnHeadersDefaultCellStyle.BackColor;
                pdfCell.BackgroundColor = new iTextSharp.text.BaseColor(backColor);
                pdfCell.BorderColor = iTextSharp.text.BaseColor.White;
                pdfCell.VerticalAlignment = Element.ALIGN_TOP;
                pdfCell.HorizontalAlignment = Element.ALIGN_CENTER;
                pdfTable.AddCell(pdfCell);
            }
        }

        #endregion
    }

}
