/*
 * Drives how the report window chooses and runs reports. Picking a report type resets the grid and
 * filter controls and fills cmbCategory. Picking a category prepares the search fields or the grid
 * columns, and Apply runs the matching report method into dgvReport. All three handlers branch on
 * the text of lstbReportType's selected item, so a report name must be spelled the same in each of
 * them. The borrower data path shares form state across calls: selctedColumnsList holds the
 * columns to fetch, fieldList holds the category captions read in BorrowerData and used by
 * BorrowerFilterColumn, and filteredColumn records the column last filtered on.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        /// <summary>
        /// Starts a new report of the chosen type: the grid, the added fields and the filter
        /// controls are cleared, and cmbCategory is filled with the choices of that type. Selecting
        /// its first entry runs cmbCategory_SelectedIndexChanged.
        /// </summary>
        private void lstbReportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both rows and columns go, because each report type defines its own columns;
            // selctedColumnsList and lstbAddedField are emptied too, so both start empty for the
            // new type.
            dgvReport.Rows.Clear();
            dgvReport.Columns.Clear();
            selctedColumnsList.Clear();
            lstbAddedField.Items.Clear();
            lblInfo1.Visible = false;
            lblInfo2.Visible = false;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;
            pnlField.Visible = false;
            panelMostLeast.Visible = false;
            lnklblFieldAdd.Visible = false;

            // If the box was checked, unchecking it here raises chkbFilter_CheckedChanged, which
            // also clears the search field and value; the lines after this repeat that work and
            // cover the case where it was already unchecked.
            chkbFilter.Checked = false;
            chkbFilter.Enabled = false;
            cmbSubcategory.Items.Clear();
            cmbSubcategory.Enabled = false;
            cmbSearchBy.Items.Clear();
            cmbSearchBy.Enabled = false;
            txtbValue.Clear();
            txtbValue.Enabled = false;

            // The fixed entries are added before the database categories, so index 0 holds a fixed
            // entry for every type that has one, and that is the entry picked at the end of this
            // method.
            cmbCategory.Items.Clear();
            cmbCategory.Enabled = true;
            string reportType = lstbReportType.SelectedItem.ToString();
            if (reportType == "Borrower Data")
            {
                cmbCategory.Items.Add("All Category");
                // For example, with categories Student and Staff stored, cmbCategory reads All
                // Category, Student, Staff.
                AddCategories("select catName from borrowerSettings");
                // Only the two data reports show the add-field link.
                lnklblFieldAdd.Visible = true;
            }
            else if (reportType == "Items Data")
            {
                cmbCategory.Items.Add("All Category");
                AddCategories("select catName from itemSettings");
                lnklblFieldAdd.Visible = true;
            }
            else if (reportType == "Borrower Circulation History")
            {
                cmbCategory.Items.Add("All Category");
                // Particular Borrower sits between All Category and the stored categories;
                // btnApply_Click takes any text other than these two fixed entries as a category
                // name.
                cmbCategory.Items.Add("Particular Borrower");
                AddCategories("select catName from borrowerSettings");
            }
            else if (reportType == "Item Circulation History")
            {
                cmbCategory.Items.Add("All Items");
                cmbCategory.Items.Add("Particular Item");
                AddCategories("select catName from itemSettings");
            }
            else if (reportType == "Most Active Borrower" || reportType == "Least Active Borrower")
            {
                cmbCategory.Items.Add("All Category");
                AddCategories("select catName from borrowerSettings");
                // The most/least panel is shown only for the four ranking reports.
                panelMostLeast.Visible = true;
            }
            else if (reportType == "Most Circulated Items" || reportType == "Least Circulated Items")
            {
                cmbCategory.Items.Add("All Category");
                AddCategories("select catName from itemSettings");
                panelMostLeast.Visible = true;
            }
            else if (reportType == "Payment Data")
            {
                // Payment Data and Librarian Activity list no database categories, only their two
                // fixed choices.
                cmbCategory.Items.Add("All Data");
                cmbCategory.Items.Add("Particular Member");
            }
            else if (reportType == "Librarian Activity")
            {
                cmbCategory.Items.Add("All Librarian");
                cmbCategory.Items.Add("Particular Librarian");
            }
            else
            {
                // Issued Items, Overdue Items and Lost/Damage Report take no category; their
                // columns match the cells that each report method adds.
                cmbCategory.Enabled = false;
                // cmbCategory stays empty for these types, so the selection at the end of the
                // method is skipped and cmbCategory_SelectedIndexChanged does not run; the grid
                // columns are set here instead.
                if (reportType == "Issued Items")
                {
                    ReportColumns(new[] { "Sl No.", "Date", "Borrower", "Accession No", "Item Title", "Expected Return Date" }, new[] { 70, 80, 250, 130, 326, 130 });
                }
                else if (reportType == "Overdue Items")
                {
                    ReportColumns(new[] { "Sl No.", "Borrower", "Accession No", "Item Title", "Expected Return Date", "Overdue Days" }, new[] { 70, 250, 130, 326, 130, 80 });
                }
                else if (reportType == "Lost/Damage Report")
                {
                    ReportColumns(new[] { "Sl No.", "Accession No", "Item Title", "Status", "Comment" }, new[] { 70, 130, 386, 100, 300 });
                }
            }
            // The list is empty only for the three report types that take no category.
            if (cmbCategory.Items.Count > 0)
            {
                cmbCategory.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Adds the category names that sqliteCmd reads to cmbCategory, after its fixed entries.
        /// </summary>
        private void AddCategories(string sqliteCmd)
        {
            // The reader is closed before the connection, and categories are added in the order
            // the query returns them, with no sorting here.
            SQLiteConnection cn = ConnectionClass.sqliteConnection();
            if (cn.State == ConnectionState.Closed)
                cn.Open();
            SQLiteCommand cmd = cn.CreateCommand();
            cmd.CommandText = sqliteCmd;
            SQLiteDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                cmbCategory.Items.Add(dr["catName"].ToString());
            }
            dr.Close();
            cn.Close();
        }

        /// <summary>
        /// Rebuilds the grid's columns with the given headers and widths. Column 0 is the serial
        /// number, centred and not sortable.
        /// </summary>
        private void ReportColumns(string[] headers, int[] widths)
        {
            // Clearing first lets a new report call this again without stacking its columns on the
            // old ones.
            dgvReport.Columns.Clear();
            // With automatic sizing off for the whole grid, the width set on each column is the
            // one shown.
            dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            // widths must be at least as long as headers, because widths[i] is read for every
            // header index; a shorter array throws IndexOutOfRangeException.
            for (int i = 0; i < headers.Length; i++)
            {
                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = headers[i];
                colSlno1.Width = widths[i];
                // Only column 0 gets this style; every call here puts Sl No. first, and the row
                // methods put the serial number in that cell.
                if (i == 0)
                {
                    colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                dgvReport.Columns.Add(colSlno1);
            }
        }

        /// <summary>
        /// Prepares the chosen category: the search fields and suggestions of the data reports, or
        /// the grid's columns of the history, payment and librarian reports.
        /// </summary>
        private void cmbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only rows are cleared; the columns set for the report type stay.
            dgvReport.Rows.Clear();
            string reportType = lstbReportType.SelectedItem.ToString();
            if (reportType == "Borrower Data")
            {
                BorrowerData();
            }
            else if (reportType == "Items Data" || reportType == "Most Circulated Items" || reportType == "Least Circulated Items")
            {
                ItemData();
            }
            else if (reportType == "Borrower Circulation History")
            {
                BorrowerHistory();
            }
            else if (reportType == "Item Circulation History")
            {
                ItemHistory();
            }
            else if (reportType == "Payment Data")
            {
                PaymentData();
            }
            else if (reportType == "Librarian Activity")
            {
                LibrarianActivity();
            }
            // Filtering is offered only for a single category of the two data reports; for All
            // Category the box stays disabled from the type change or from BorrowerData's reset.
            if ((reportType == "Borrower Data" || reportType == "Items Data") && cmbCategory.Text != "All Category")
            {
                chkbFilter.Enabled = true;
            }
        }

        /// <summary>
        /// The filter box opens the search field list; clearing it drops the field and the value.
        /// </summary>
        private void chkbFilter_CheckedChanged(object sender, EventArgs e)
        {
            if (chkbFilter.Checked)
            {
                cmbSearchBy.Enabled = true;
            }
            else
            {
                // An index of -1 leaves cmbSearchBy with no field chosen, so re-checking the box
                // starts from an empty choice.
                cmbSearchBy.SelectedIndex = -1;
                cmbSearchBy.Enabled = false;
                txtbValue.Clear();
                txtbValue.Enabled = false;
            }
        }

        /// <summary>
        /// Runs the chosen report into the grid, then draws its totals in the charts.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // With no report type selected there is nothing to run, and the grid keeps its rows.
            if (lstbReportType.SelectedIndex == -1)
            {
                return;
            }
            dgvReport.Rows.Clear();
            string reportType = lstbReportType.SelectedItem.ToString();
            if (reportType == "Borrower Data")
            {
                AllBorrowerData();
            }
            else if (reportType == "Items Data")
            {
                AllItemsData();
            }
            else if (reportType == "Borrower Circulation History")
            {
                // The category text chooses between one borrower, all borrowers and a single
                // category; any text other than the two fixed entries is treated as a category
                // name.
                if (cmbCategory.Text == "Particular Borrower")
                {
                    PrticularBorrowerHistory();
                }
                else if (cmbCategory.Text == "All Category")
                {
                    AllBorrowerHistory();
                }
                else
                {
                    BorrowerCategoryHistory();
                }
            }
            else if (reportType == "Item Circulation History")
            {
                if (cmbCategory.Text == "Particular Item")
                {
                    PrticularItemHistory();
                }
                else if (cmbCategory.Text == "All Items")
                {
                    AllItemsHistory();
                }
                else
                {
                    ItemsCategoryHistory();
                }
            }
            else if (reportType == "Issued Items")
            {
                IssuedItems();
            }
            else if (reportType == "Overdue Items")
            {
                OverDueItems();
            }
            else if (reportType == "Lost/Damage Report")
            {
                LostDamageReport();
            }
            else if (reportType == "Most Active Borrower" || reportType == "Least Active Borrower")
            {
                MostOrLeastActiveBorrower();
            }
            else if (reportType == "Most Circulated Items" || reportType == "Least Circulated Items")
            {
                MostOrLeastCirculatedItems();
            }
            else if (reportType == "Payment Data")
            {
                PaymentHistory();
            }
            else if (reportType == "Librarian Activity")
            {
                LibrarianActivities();
            }
            // The charts are redrawn after every run, whichever report filled the grid.
            GeneratePieChart();
        }

        /// <summary>
        /// Fills the search-field list for the chosen borrower category, or turns filtering off
        /// for "All Category". fieldList keeps the category's captions for the filter.
        /// </summary>
        private void BorrowerData()
        {
            // For All Category the search list is not filled; the else branch disables and empties
            // every filter control instead.
            if (cmbCategory.Text != "All Category")
            {
                var cn = ConnectionClass.sqliteConnection();
                if (cn.State == ConnectionState.Closed)
                    cn.Open();

                SQLiteCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select capInfo from borrowerSettings where catName=@catName";
                cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                var dr = cmd.ExecuteReader();
                cmbSearchBy.Items.Clear();
                // The placeholder sits at index 0 and the six built-in fields follow, so category
                // captions always come after them.
                cmbSearchBy.Items.Add("Please select a type...");
                cmbSearchBy.Items.Add("Name");
                cmbSearchBy.Items.Add("Address");
                cmbSearchBy.Items.Add("Gender");
                cmbSearchBy.Items.Add("Email Id");
                cmbSearchBy.Items.Add("Contact");
                cmbSearchBy.Items.Add("Membership Duration");

                if (dr.HasRows)
                {
                    // Each matching row overwrites fieldList, so if several rows share the
                    // category, only the last row's captions are kept.
                    while (dr.Read())
                        fieldList = dr["capInfo"].ToString().Split('$');
                    // capInfo holds captions joined by $, each written as number_label. Empty
                    // pieces are skipped, and the text after the first underscore is shown, so
                    // "2_Roll No" gives "Roll No". A piece with no underscore is shown whole,
                    // because IndexOf returns -1 and the substring starts at 0.
                    foreach (string str in fieldList)
                    {
                        if (str != "")
                            cmbSearchBy.Items.Add(str.Substring(str.IndexOf("_") + 1));
                    }
                }
                dr.Close();
                cn.Close();
            }
            else
            {
                chkbFilter.Checked = false;
                chkbFilter.Enabled = false;
                cmbSubcategory.Items.Clear();
                cmbSubcategory.Enabled = false;
                cmbSearchBy.Items.Clear();
                cmbSearchBy.Enabled = false;
                txtbValue.Clear();
                txtbValue.Enabled = false;
            }
        }

        /// <summary>
        /// Fills dgvReport with the borrower columns in selctedColumnsList, each row after its
        /// serial number: every borrower, or one category, optionally filtered on the field that
        /// cmbSearchBy names, over all dates or day by day through the pickers' range.
        /// </summary>
        private void AllBorrowerData()
        {
            SQLiteConnection con = ConnectionClass.sqliteConnection();
            if (con.State == ConnectionState.Closed)
            {
                con.Open();
            }
            SQLiteCommand cmd = con.CreateCommand();
            // The joined names go straight into the select list; each row's cells are placed by
            // position, so the grid's columns after Sl No. must follow the same order.
            string colFetchList = string.Join(",", selctedColumnsList.ToArray());
            // With no fields added, no data query runs, yet the pickers and the count label below
            // are still updated.
            if (colFetchList != "")
            {
                string dataSql = "select " + colFetchList + " from borrowerDetails";
                if (cmbCategory.Text != "All Category")
                {
                    // The category condition comes first so that the filter can be joined to it
                    // with "and".
                    dataSql += " where brrCategory=@brrCategory";
                    cmd.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                    if (chkbFilter.Checked)
                    {
                        // Filtering needs a specific category and the checked box; a label that
                        // maps to no column gives an empty name, and the query then runs without
                        // the filter.
                        string column = BorrowerFilterColumn();
                        if (column != "")
                        {
                            filteredColumn = column;
                            // collate nocase makes the match ignore letter case, so a value of
                            // male matches Male.
                            dataSql += " and " + column + "=@fieldName collate nocase";
                            cmd.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                        }
                    }
                }
                // rdbDate limits the rows to entry dates inside the pickers' range; otherwise each
                // matching row is read once.
                if (rdbDate.Checked)
                {
                    // entryDate is dd/MM/yyyy text, so each day of the range is matched exactly.
                    cmd.CommandText = dataSql + (cmbCategory.Text == "All Category" ? " where" : " and") + " entryDate=@entryDate";
                    // The parameter is added once and only its Value changes from day to day, so
                    // the same command text runs once per day.
                    SQLiteParameter entryDate = cmd.Parameters.AddWithValue("@entryDate", "");
                    DateTime day = dtpFrom.Value.Date;
                    // Both ends are included: a three-day range runs three queries, and a From
                    // later than To runs none, so no rows are added.
                    while (day <= dtpTo.Value.Date)
                    {
                        // Day and month are padded to two digits and the year to four, to match
                        // the dd/MM/yyyy text stored in entryDate.
                        entryDate.Value = day.Day.ToString("00") + "/" + day.Month.ToString("00") + "/" + day.Year.ToString("0000");
                        // Each day's rows follow the previous day's, and the serial numbers
                        // continue across days.
                        AddBorrowerRows(cmd);
                        day = day.AddDays(1);
                    }
                }
                else
                {
                    cmd.CommandText = dataSql;
                    AddBorrowerRows(cmd);
                }
            }
            // In "All" mode the pickers cover the listed data, from the entry date of the first
            // borrower to today.
            if (rdbAll.Checked)
            {
                // A fresh command drops the parameters of the data query.
                cmd = con.CreateCommand();
                cmd.CommandText = "select [entryDate] from borrowerDetails order by [id] asc limit 1";
                SQLiteDataReader rdrFromDate = cmd.ExecuteReader();
                while (rdrFromDate.Read())
                {
                    // ParseExact throws on an entryDate that is not dd/MM/yyyy; the catch lets
                    // dtpFrom keep its value. With no borrowers, the loop does not run at all.
                    try
                    {
                        dtpFrom.Value = DateTime.ParseExact(rdrFromDate["entryDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    }
                    catch
                    { }
                }
                rdrFromDate.Close();
                dtpTo.Value = DateTime.Now.Date;
            }
            con.Close();
            lblInfo1.Visible = true;
            lblInfo2.Visible = false;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;
            // The label shows the category text, a colon and the grid's row count, which covers
            // the rows of every day together.
            lblInfo1.Text = cmbCategory.Text + " : " + dgvReport.Rows.Count.ToString();
            dgvReport.ClearSelection();
        }

        /// <summary>
        /// Adds the rows that cmd reads, each after the next serial number.
        /// </summary>
        private void AddBorrowerRows(SQLiteCommand cmd)
        {
            // The whole result is loaded into a DataTable, and the reader is closed, before any
            // row reaches the grid.
            SQLiteDataReader rdr = cmd.ExecuteReader();
            DataTable dtOrder = new DataTable();
            dtOrder.Load(rdr);
            rdr.Close();
            foreach (DataRow ro in dtOrder.Rows)
            {
                // The serial is one more than the rows already in the grid, so a grid holding 4
                // rows gives the next row 5. It comes before the fetched values so that it lands
                // in column 0.
                dgvReport.Rows.Add(new object[] { (dgvReport.Rows.Count + 1).ToString() }.Concat(ro.ItemArray).ToArray());
                // DoEvents handles pending window messages after each row, so the window keeps
                // painting during long loads; other handlers can also run while this loop is still
                // going.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The borrowerDetails column of the field that cmbSearchBy names, with the same labels as
        /// cmbSearchBy_SelectedIndexChanged: a category caption "N_Label" is column addInfoN.
        /// Empty when the label names no field.
        /// </summary>
        private string BorrowerFilterColumn()
        {
            // Built-in labels map to fixed columns before any category caption is tried, so a
            // caption with the same text as a built-in label never reaches the loop below.
            switch (cmbSearchBy.Text)
            {
                case "Name": return "brrName";
                case "Address": return "brrAddress";
                case "Gender": return "brrGender";
                case "Email Id": return "brrMailId";
                case "Contact": return "brrContact";
                case "Membership Duration": return "mbershipDuration";
                case "Entry Date": return "entryDate";
            }
            // Captions are matched with their number prefix. For the label Roll No, the strings
            // 1_Roll No to 5_Roll No are tried in turn, and finding 3_Roll No returns addInfo3.
            // Only numbers 1 to 5 are tried, and a null fieldList gives an empty name.
            for (int i = 1; i <= 5 && fieldList != null; i++)
            {
                if (fieldList.Contains(i + "_" + cmbSearchBy.Text))
                {
                    return "addInfo" + i;
                }
            }
            return "";
        }

        /// <summary>
        /// Full view hides the charts so the grid takes their room; normal view brings them back.
        /// </summary>
        private void pcbFullView_Click(object sender, EventArgs e)
        {
            pnlView.Visible = false;
            // The two picture boxes swap, so only the view not currently in effect is offered.
            pcbFullView.Visible = false;
            pcbNormalView.Visible = true;
        }

        private void pcbNormalView_Click(object sender, EventArgs e)
        {
            pnlView.Visible = true;
            pcbNormalView.Visible = false;
            pcbFullView.Visible = true;
        }
    }
}
