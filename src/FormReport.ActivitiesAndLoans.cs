/*
 * Builds four reports into the form's shared grid dgvReport from a SQLite database: librarian
 * activity, overdue loans, items currently on loan, and lost or damaged items. Each method gets a
 * connection from ConnectionClass, opens it if it is closed, runs its queries with one command
 * object, adds a grid row per record with a running number, and closes the connection at the end.
 * Three of the reports add rows with placeholder cells and then run a per-row lookup that fills in
 * the item title or the borrower name. Dates are stored as "dd/MM/yyyy" text and read back with
 * ParseExact. Each report except librarian activity sets dtpFrom from the earliest record, fills
 * lblInfo1 and lblInfo2, and writes the ttlIssued and notIssued fields. None of the methods clears
 * dgvReport, so rows are added to whatever the grid already holds.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        #region Librarian Activities 
        /// <summary>
        /// Lists issue, reissue, return and payment-collection events, each as a grid row holding a
        /// DateTime, the librarian and an activity label. The report covers either all history or
        /// each day from dtpFrom to dtpTo, and either every librarian or only the name in
        /// txtbValue. At the end the rows are sorted by date.
        /// </summary>
        private void LibrarianActivities()
        {
            // This report uses none of the info labels, so all four are hidden, including any left
            // visible by another report.
            lblInfo1.Visible = false;
            lblInfo2.Visible = false;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;
            // A connection that comes back already open is used as it is; the method closes it at
            // the end either way.
            SQLiteConnection sqlite_conn = ConnectionClass.sqliteConnection();
            if(sqlite_conn.State == ConnectionState.Closed)
            {
                sqlite_conn.Open();
            }

            // One command is reused for most queries, and each reader is closed before the command
            // runs again.
            SQLiteCommand sqlite_cmd = sqlite_conn.CreateCommand();
            SQLiteDataReader sqlite_datareader = null;

            #region FOR COLLECT FEEDS
            // These class-level totals are set to zero when this report starts, and this method
            // does not add anything to them.
            paidAmount = 0.00;
            dueAmount = 0.00;
            remitedAmount = 0.00;
            discountAmount = 0.00;
            #endregion

            // The starting value is always overwritten before it is used; dt only holds each
            // parsed date on its way into a grid row.
            DateTime dt = DateTime.Now.Date;
            // The "all" radio button reads every record at once; otherwise the method queries each
            // day of the picker range in turn.
            if (rdbAll.Checked)
            {
                // In the all-librarian view each row names the librarian who did the action. In
                // the single-librarian view that column is left out, since every row belongs to
                // txtbValue.Text.
                if (cmbCategory.Text == "All Librarian")
                {
                    // One issuedItem record can give up to three grid rows. The issue row is
                    // always added, and a reissue or return row is added only when that date is
                    // filled in.
                    sqlite_cmd.CommandText = "Select issueDate,returnDate,reissuedDate,issuedBy,reissuedBy,returnedBy from issuedItem";
                    sqlite_cmd.CommandType = CommandType.Text;
                    sqlite_datareader = sqlite_cmd.ExecuteReader();
                    if (sqlite_datareader.HasRows)
                    {
                        while (sqlite_datareader.Read())
                        {
                            // ParseExact throws a FormatException if a stored date does not match
                            // dd/MM/yyyy exactly, for example "5/3/2024", and nothing here catches
                            // it.
                            dt = DateTime.ParseExact(sqlite_datareader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            // The row is number, date, librarian, activity. The number is the
                            // current row count plus one, so it carries on from rows already in
                            // the grid.
                            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, sqlite_datareader["issuedBy"].ToString(), "Item Issue");

                            // A NULL column reads as DBNull, whose ToString is "", so a missing
                            // date and an empty string are both skipped.
                            if (sqlite_datareader["reissuedDate"].ToString() != "")
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["reissuedDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, sqlite_datareader["reissuedBy"].ToString(), "Item Reissue");
                            }
                            if (sqlite_datareader["returnDate"].ToString() != "")
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["returnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, sqlite_datareader["returnedBy"].ToString(), "Item Return");
                            }

                            // DoEvents lets the form repaint and handle input while a long result
                            // set is being read.
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    // The reader must be closed before another reader runs on this connection.
                    sqlite_datareader.Close();

                    // The new command starts with an empty parameter collection for the payment
                    // query.
                    sqlite_cmd = sqlite_conn.CreateCommand();

                    // isPaid is compared as text, and true.ToString() gives "True", so only rows
                    // holding that exact string match.
                    sqlite_cmd.CommandText = "Select payDate,collctedBy from paymentDetails where isPaid='" + true.ToString() + "'";
                    sqlite_cmd.CommandType = CommandType.Text;
                    sqlite_datareader = sqlite_cmd.ExecuteReader();
                    if (sqlite_datareader.HasRows)
                    {
                        while (sqlite_datareader.Read())
                        {
                            dt = DateTime.ParseExact(sqlite_datareader["payDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, sqlite_datareader["collctedBy"].ToString(), "Payment Collection");

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    sqlite_datareader.Close();

                    // Rows.Add can leave a cell selected, so the selection is cleared for display.
                    dgvReport.ClearSelection();
                }
                else
                {
                    // Each kind of activity gets its own query, filtered on the column that
                    // records who did it, all matched against txtbValue.Text.
                    sqlite_cmd.CommandText = "Select issueDate from issuedItem where issuedBy=@issuedBy";
                    sqlite_cmd.CommandType = CommandType.Text;
                    sqlite_cmd.Parameters.AddWithValue("@issuedBy", txtbValue.Text);
                    sqlite_datareader = sqlite_cmd.ExecuteReader();
                    if (sqlite_datareader.HasRows)
                    {
                        while (sqlite_datareader.Read())
                        {
                            dt = DateTime.ParseExact(sqlite_datareader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            // Only three values are passed here, so the activity label goes into
                            // the third column, where the librarian name sits in the all-librarian
                            // view.
                            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, "Item Issue");

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                    sqlite_datareader.Close();

                    // This finds reissues done by the librarian, whoever did the first issue on
                    // the same record.
                    sqlite_cmd.CommandText = "Select reissuedDate from issuedItem where reissuedBy=@reissuedBy";
                    sqlite_cmd.CommandType = CommandType.Text;
                    sqlite_cmd.Parameters.AddWithValue("@reissuedBy", txtbValue.Text);
                    sqlite_datareader = sqlite_cmd.ExecuteReader();
                    if (sqlite_datareader.HasRows)
                    {
                        while (sqlite_datareader.Read())
                        {
                            dt = DateTime.ParseExact(sqlite_datareader["reissuedDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, "Item Reissue");

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    sqlite_datareader.Close();

                    // This finds returns handled by the librarian; the reissue and return dates
                    // are read from separate queries.
                    sqlite_cmd.CommandText = "Select returnDate from issuedItem where returnedBy=@returnedBy";
                    sqlite_cmd.CommandType = CommandType.Text;
                    sqlite_cmd.Parameters.AddWithValue("@returnedBy", txtbValue.Text);
                    sqlite_datareader = sqlite_cmd.ExecuteReader();
                    if (sqlite_datareader.HasRows)
                    {
                        while (sqlite_datareader.Read())
                        {
                            dt = DateTime.ParseExact(sqlite_datareader["returnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, "Item Return");

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    sqlite_datareader.Close();

                    // The payment query runs on a new command, so its only parameter is
                    // @collctedBy.
                    sqlite_cmd = sqlite_conn.CreateCommand();

                    // Only payments marked paid and collected by this librarian are listed.
                    sqlite_cmd.CommandText = "Select payDate,collctedBy from paymentDetails where collctedBy=@collctedBy and isPaid='" + true.ToString() + "'";
                    sqlite_cmd.CommandType = CommandType.Text;
                    sqlite_cmd.Parameters.AddWithValue("@collctedBy", txtbValue.Text);
                    sqlite_datareader = sqlite_cmd.ExecuteReader();
                    if (sqlite_datareader.HasRows)
                    {
                        while (sqlite_datareader.Read())
                        {
                            dt = DateTime.ParseExact(sqlite_datareader["payDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, "Payment Collection");

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    sqlite_datareader.Close();

                    dgvReport.ClearSelection();
                }

                // The issueDate of the issuedItem row with the lowest id becomes the From date, so
                // the picker shows where the full history begins.
                sqlite_cmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
                sqlite_cmd.CommandType = CommandType.Text;
                sqlite_datareader = sqlite_cmd.ExecuteReader();
                if (sqlite_datareader.HasRows)
                {
                    while (sqlite_datareader.Read())
                    {
                        // A date that cannot be parsed, or one outside the picker's allowed range,
                        // is ignored and the picker keeps its value.
                        try { dtpFrom.Value = DateTime.ParseExact(sqlite_datareader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture); }
                        catch { }
                    }
                }
                sqlite_datareader.Close();
            }
            else
            {
                // In the range view each day costs four queries, so a 30-day range runs 120
                // queries.
                DateTime iStart = dtpFrom.Value.Date;
                string iIssueDate = "";

                // Both ends of the range are included. If dtpTo is earlier than dtpFrom the loop
                // never runs and no rows are added.
                while (iStart <= dtpTo.Value.Date)
                {
                    // The day is built in the same dd/MM/yyyy form as the stored text, so an exact
                    // string comparison works; day 5 of month 3 becomes "05/03/" followed by the
                    // four-digit year.
                    iIssueDate = iStart.Day.ToString("00") + "/" + iStart.Month.ToString("00") + "/" + iStart.Year.ToString("0000");

                    if (cmbCategory.Text == "All Librarian")
                    {
                        // The match is by string equality on one day, which is why the method
                        // walks the range a day at a time and does not use a BETWEEN on these text
                        // dates.
                        sqlite_cmd.CommandText = "Select issueDate,issuedBy from issuedItem where issueDate='" + iIssueDate + "'";
                        sqlite_cmd.CommandType = CommandType.Text;
                        sqlite_datareader = sqlite_cmd.ExecuteReader();
                        if (sqlite_datareader.HasRows)
                        {
                            while (sqlite_datareader.Read())
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, sqlite_datareader["issuedBy"].ToString(), "Item Issue");

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        sqlite_datareader.Close();

                        sqlite_cmd.CommandText = "Select reissuedDate,reissuedBy from issuedItem where reissuedDate='" + iIssueDate + "'";
                        sqlite_cmd.CommandType = CommandType.Text;
                        sqlite_datareader = sqlite_cmd.ExecuteReader();
                        if (sqlite_datareader.HasRows)
                        {
                            while (sqlite_datareader.Read())
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["reissuedDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, sqlite_datareader["reissuedBy"].ToString(), "Item Reissue");

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        sqlite_datareader.Close();

                        sqlite_cmd.CommandText = "Select returnDate,returnedBy from issuedItem where returnDate='" + iIssueDate + "'";
                        sqlite_cmd.CommandType = CommandType.Text;
                        sqlite_datareader = sqlite_cmd.ExecuteReader();
                        if (sqlite_datareader.HasRows)
                        {
                            while (sqlite_datareader.Read())
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["returnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, sqlite_datareader["returnedBy"].ToString(), "Item Return");

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        sqlite_datareader.Close();

                        // The payment query for the day gets a new command, like in the
                        // all-history branch.
                        sqlite_cmd = sqlite_conn.CreateCommand();

                        // Payments are matched on payDate for the same day string and must also be
                        // marked "True" in isPaid.
                        sqlite_cmd.CommandText = "Select payDate,collctedBy from paymentDetails where payDate='" + iIssueDate + "' and isPaid='" + true.ToString() + "'";
                        sqlite_cmd.CommandType = CommandType.Text;
                        sqlite_datareader = sqlite_cmd.ExecuteReader();
                        if (sqlite_datareader.HasRows)
                        {
                            while (sqlite_datareader.Read())
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["payDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, sqlite_datareader["collctedBy"].ToString(), "Payment Collection");

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }

                        sqlite_datareader.Close();

                        dgvReport.ClearSelection();
                    }
                    else
                    {
                        // Each per-day query filters on the librarian parameter and on the day
                        // string.
                        sqlite_cmd.CommandText = "Select issueDate from issuedItem where issuedBy=@issuedBy and issueDate='" + iIssueDate + "'";
                        sqlite_cmd.CommandType = CommandType.Text;
                        sqlite_cmd.Parameters.AddWithValue("@issuedBy", txtbValue.Text);
                        sqlite_datareader = sqlite_cmd.ExecuteReader();
                        if (sqlite_datareader.HasRows)
                        {
                            while (sqlite_datareader.Read())
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, "Item Issue");

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        sqlite_datareader.Close();

                        sqlite_cmd.CommandText = "Select reissuedDate from issuedItem where reissuedBy=@reissuedBy and reissuedDate='" + iIssueDate + "'";
                        sqlite_cmd.CommandType = CommandType.Text;
                        sqlite_cmd.Parameters.AddWithValue("@reissuedBy", txtbValue.Text);
                        sqlite_datareader = sqlite_cmd.ExecuteReader();
                        if (sqlite_datareader.HasRows)
                        {
                            while (sqlite_datareader.Read())
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["reissuedDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, "Item Reissue");

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }

                        sqlite_datareader.Close();

                        sqlite_cmd.CommandText = "Select returnDate from issuedItem where returnedBy=@returnedBy and returnDate='" + iIssueDate + "'";
                        sqlite_cmd.CommandType = CommandType.Text;
                        sqlite_cmd.Parameters.AddWithValue("@returnedBy", txtbValue.Text);
                        sqlite_datareader = sqlite_cmd.ExecuteReader();
                        if (sqlite_datareader.HasRows)
                        {
                            while (sqlite_datareader.Read())
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["returnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, "Item Return");

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }

                        sqlite_datareader.Close();

                        sqlite_cmd = sqlite_conn.CreateCommand();

                        sqlite_cmd.CommandText = "Select payDate,collctedBy from paymentDetails where collctedBy=@collctedBy and payDate='" + iIssueDate + "' and isPaid='" + true.ToString() + "'";
                        sqlite_cmd.CommandType = CommandType.Text;
                        sqlite_cmd.Parameters.AddWithValue("@collctedBy", txtbValue.Text);
                        sqlite_datareader = sqlite_cmd.ExecuteReader();
                        if (sqlite_datareader.HasRows)
                        {
                            while (sqlite_datareader.Read())
                            {
                                dt = DateTime.ParseExact(sqlite_datareader["payDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, "Payment Collection");

                                System.Windows.Forms.Application.DoEvents();
                            }
                        }

                        sqlite_datareader.Close();

                        dgvReport.ClearSelection();
                    }

                    // The loop moves forward one calendar day and stops after passing dtpTo's
                    // date.
                    iStart = iStart.AddDays(1);
                }
            }

            // The connection is closed before the grid work that follows, which needs no database
            // access.
            sqlite_conn.Close();

            // Column 1 holds DateTime values, not strings, so the sort is by date and does not
            // depend on the dd/MM text order.
            dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
            // The format only changes how the stored DateTime values are shown.
            dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
            dgvReport.ClearSelection();
        }
        #endregion

        #region Over Due Items History
        /// <summary>
        /// Lists loans not yet returned whose expected return date is before today, with the number
        /// of days each is late. Titles and borrower names are filled in afterwards for every grid
        /// row.
        /// </summary>
        private void OverDueItems()
        {
            SQLiteConnection sqlite_conn = ConnectionClass.sqliteConnection();
            if (sqlite_conn.State == ConnectionState.Closed)
            {
                sqlite_conn.Open();
            }

            SQLiteCommand sqlite_cmd = sqlite_conn.CreateCommand();

            // itemReturned is stored as text, and false.ToString() gives "False".
            sqlite_cmd.CommandText = "select brrId,itemAccession,expectedReturnDate from issuedItem where itemReturned='" + false.ToString() + "'";
            sqlite_cmd.CommandType = CommandType.Text;
            SQLiteDataReader sqlite_datareader = sqlite_cmd.ExecuteReader();

            DateTime dt = DateTime.Now.Date;
            DateTime expectedDate = DateTime.Now.Date;

            if (sqlite_datareader.HasRows)
            {
                // The day count is whole days, because both dates are at midnight.
                int tOverdueDays = 0;
                while (sqlite_datareader.Read())
                {
                    expectedDate = DateTime.ParseExact(sqlite_datareader["expectedReturnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    // If an item was due on the 10th and today is the 13th, the difference is 3.0
                    // days, giving 3. An item due today gives 0.
                    tOverdueDays = Convert.ToInt32((dt - expectedDate).TotalDays);

                    // Items due today or later get zero or a negative count and are left out.
                    if (tOverdueDays > 0)
                    {
                        // The title cell starts empty and is filled by the lookup below. The
                        // expected date stays as the stored text, so this report's grid holds no
                        // DateTime to sort by.
                        dgvReport.Rows.Add(dgvReport.Rows.Count + 1, sqlite_datareader["brrId"].ToString(), sqlite_datareader["itemAccession"].ToString(), ""
                            , sqlite_datareader["expectedReturnDate"].ToString(), tOverdueDays.ToString());
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }

            // The reader is closed before the command is reused for the per-row lookups.
            sqlite_datareader.Close();

            // This second pass goes over every row in the grid, not only the ones just added, and
            // runs two lookups per row.
            foreach (DataGridViewRow dtrow in dgvReport.Rows)
            {
                sqlite_cmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccn";
                sqlite_cmd.CommandType = CommandType.Text;
                // Cell 2 holds the accession number, which links the row to itemDetails.
                sqlite_cmd.Parameters.AddWithValue("@itemAccn", dtrow.Cells[2].Value.ToString());
                sqlite_datareader = sqlite_cmd.ExecuteReader();
                if (sqlite_datareader.HasRows)
                {
                    while (sqlite_datareader.Read())
                    {
                        // If no itemDetails row matches, the title cell stays empty.
                        dtrow.Cells[3].Value = sqlite_datareader["itemTitle"].ToString();
                    }
                }
                sqlite_datareader.Close();

                sqlite_cmd.CommandText = "select brrName from borrowerDetails where brrId=@brrId";
                sqlite_cmd.CommandType = CommandType.Text;
                sqlite_cmd.Parameters.AddWithValue("@brrId", dtrow.Cells[1].Value.ToString());
                sqlite_datareader = sqlite_cmd.ExecuteReader();
                if (sqlite_datareader.HasRows)
                {
                    while (sqlite_datareader.Read())
                    {
                        // The borrower id in cell 1 is replaced with "name(id)". If no borrower
                        // matches, the bare id stays.
                        dtrow.Cells[1].Value = sqlite_datareader["brrName"].ToString() + "(" + dtrow.Cells[1].Value + ")";
                    }
                }
                sqlite_datareader.Close();
            }

            // The From picker is set to the issue date of the issuedItem row with the lowest id,
            // as in the other reports.
            sqlite_cmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
            sqlite_cmd.CommandType = CommandType.Text;
            sqlite_datareader = sqlite_cmd.ExecuteReader();
            if (sqlite_datareader.HasRows)
            {
                while (sqlite_datareader.Read())
                {
                    try { dtpFrom.Value = DateTime.ParseExact(sqlite_datareader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture); }
                    catch { }
                }
            }
            sqlite_datareader.Close();

            // This report shows two summary labels and hides the other two.
            lblInfo1.Visible = true;
            lblInfo2.Visible = true;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;

            sqlite_cmd = sqlite_conn.CreateCommand();
            // This counts every unreturned loan, overdue or not.
            sqlite_cmd.CommandText = "select count(id) from issuedItem where itemReturned = '" + false.ToString() + "';";
            sqlite_cmd.CommandType = CommandType.Text;
            // ExecuteScalar gives the single count value, which is turned into text for the label.
            lblInfo1.Text = "Total Issued : " + sqlite_cmd.ExecuteScalar().ToString();
            lblInfo2.Text = "Total Overdue : " + dgvReport.Rows.Count.ToString();
            // The same count query runs a second time. With 12 unreturned loans and 4 overdue,
            // ttlIssued is 12 and notIssued is 4.
            ttlIssued = Convert.ToInt32(sqlite_cmd.ExecuteScalar().ToString());
            // The overdue total is the grid's row count, so it includes any rows the grid held
            // before.
            notIssued = dgvReport.Rows.Count;

            sqlite_conn.Close();
            dgvReport.ClearSelection();
        }
        #endregion

        #region Issued Items History
        /// <summary>
        /// Lists every loan not yet returned with its issue date, borrower, accession number, title
        /// and expected return date, then sorts the rows by issue date.
        /// </summary>
        private void IssuedItems()
        {
            SQLiteConnection sqlite_conn = ConnectionClass.sqliteConnection();
            if (sqlite_conn.State == ConnectionState.Closed)
            {
                sqlite_conn.Open();
            }

            SQLiteCommand sqlite_cmd = sqlite_conn.CreateCommand();
            // The selected column order sets the DataTable indexes used below: 0 brrId, 1
            // issueDate, 2 itemAccession, 3 expectedReturnDate.
            sqlite_cmd.CommandText = "select brrId,issueDate,itemAccession,expectedReturnDate from issuedItem where itemReturned='" + false.ToString() + "'";
            sqlite_cmd.CommandType = CommandType.Text;
            SQLiteDataReader sqlite_datareader = sqlite_cmd.ExecuteReader();
            // Buffering all rows in a DataTable frees the command and connection, so the lookups
            // in the loop can run while the results are still being walked.
            DataTable issuedItems = new DataTable();

            if (sqlite_datareader.HasRows)
            {
                // DataTable.Load reads the reader to its end; it is only called when there are
                // rows.
                issuedItems.Load(sqlite_datareader);
            }

            sqlite_datareader.Close();

            string iTitle = "";
            DateTime dt = DateTime.Now.Date;

            // Each loan is completed with its title and borrower name before its grid row is
            // added, so no second pass over the grid is needed.
            foreach (DataRow dtrow in issuedItems.Rows)
            {
                // The title is reset for each row, so a missing itemDetails match shows an empty
                // title and not the one from the previous loan.
                iTitle = "";
                sqlite_cmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccn";
                sqlite_cmd.CommandType = CommandType.Text;
                // Index 2 is itemAccession, which links the loan to itemDetails.
                sqlite_cmd.Parameters.AddWithValue("@itemAccn", dtrow[2].ToString());
                sqlite_datareader = sqlite_cmd.ExecuteReader();
                if (sqlite_datareader.HasRows)
                {
                    while (sqlite_datareader.Read())
                    {
                        iTitle = sqlite_datareader["itemTitle"].ToString();
                    }
                }
                sqlite_datareader.Close();

                sqlite_cmd.CommandText = "select brrName from borrowerDetails where brrId=@brrId";
                sqlite_cmd.CommandType = CommandType.Text;
                sqlite_cmd.Parameters.AddWithValue("@brrId", dtrow[0].ToString());
                sqlite_datareader = sqlite_cmd.ExecuteReader();
                if (sqlite_datareader.HasRows)
                {
                    while (sqlite_datareader.Read())
                    {
                        // Only the in-memory DataTable value is changed to "name(id)"; the
                        // database row is left as it is.
                        dtrow[0] = sqlite_datareader["brrName"].ToString() + "(" + dtrow[0].ToString() + ")";
                    }
                }
                sqlite_datareader.Close();

                // Index 1 is the stored issue date, turned into a DateTime so the grid can sort by
                // it.
                dt = DateTime.ParseExact(dtrow[1].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                // The row is number, issue date, borrower, accession, title, expected return; the
                // expected return date stays as stored text.
                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, dtrow[0].ToString(), dtrow[2].ToString(), iTitle, dtrow[3].ToString());
                System.Windows.Forms.Application.DoEvents();
            }

            // The From picker is set from the issuedItem row with the lowest id, and parse
            // failures are ignored.
            sqlite_cmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
            sqlite_cmd.CommandType = CommandType.Text;
            sqlite_datareader = sqlite_cmd.ExecuteReader();
            if (sqlite_datareader.HasRows)
            {
                while (sqlite_datareader.Read())
                {
                    try { dtpFrom.Value = DateTime.ParseExact(sqlite_datareader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture); }
                    catch { }
                }
            }
            sqlite_datareader.Close();

            lblInfo1.Visible = true;
            lblInfo2.Visible = true;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;

            sqlite_cmd = sqlite_conn.CreateCommand();
            // This counts every catalogued item, whether on loan or not.
            sqlite_cmd.CommandText = "select count(id) from itemDetails;";
            sqlite_cmd.CommandType = CommandType.Text;
            lblInfo1.Text = "Total Items : " + sqlite_cmd.ExecuteScalar().ToString();
            lblInfo2.Text = "Total Issued : " + dgvReport.Rows.Count.ToString();
            // notIssued gets the catalogue total and ttlIssued gets the number of loans listed.
            // With 200 items and 15 on loan, notIssued is 200 and ttlIssued is 15.
            notIssued = Convert.ToInt32(sqlite_cmd.ExecuteScalar().ToString());
            ttlIssued = dgvReport.Rows.Count;

            sqlite_conn.Close();

            // Sorting on the DateTime column puts the oldest issue first.
            dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
            dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
            dgvReport.ClearSelection();
        }
        #endregion

        #region Lost Damage Report
        /// <summary>
        /// Lists every lost or damaged record with its accession number, title, status and comment.
        /// Titles are filled in by a second pass over the grid.
        /// </summary>
        private void LostDamageReport()
        {
            SQLiteConnection sqlite_conn = ConnectionClass.sqliteConnection();
            if (sqlite_conn.State == ConnectionState.Closed)
            {
                sqlite_conn.Open();
            }

            SQLiteCommand sqlite_cmd = sqlite_conn.CreateCommand();
            // The rows come from lostDamage in the order the database returns them, with no date
            // filter.
            sqlite_cmd.CommandText = "select itemAccn,itemStatus,statusComment,brrId from lostDamage";
            sqlite_cmd.CommandType = CommandType.Text;
            SQLiteDataReader sqlite_datareader = sqlite_cmd.ExecuteReader();
            
            if (sqlite_datareader.HasRows)
            {
                DateTime dt = DateTime.Now.Date;
                while (sqlite_datareader.Read())
                {

                    // The row is number, accession, empty title, status, comment. The title cell
                    // is filled by the lookup below.
                    dgvReport.Rows.Add(dgvReport.Rows.Count + 1, sqlite_datareader["itemAccn"].ToString(), "", 
                        sqlite_datareader["itemStatus"].ToString(), sqlite_datareader["statusComment"].ToString());
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            sqlite_datareader.Close();

            // Cell 1 holds the accession number for the itemDetails lookup. Rows with no match
            // keep an empty title.
            foreach (DataGridViewRow dtrow in dgvReport.Rows)
            {
                sqlite_cmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccn";
                sqlite_cmd.CommandType = CommandType.Text;
                sqlite_cmd.Parameters.AddWithValue("@itemAccn", dtrow.Cells[1].Value.ToString());
                sqlite_datareader = sqlite_cmd.ExecuteReader();
                if (sqlite_datareader.HasRows)
                {
                    while (sqlite_datareader.Read())
                    {
                        // If itemDetails has more than one row for the accession, the last one
                        // read fills the title cell.
                        dtrow.Cells[2].Value = sqlite_datareader["itemTitle"].ToString();
                    }
                }
                sqlite_datareader.Close();
            }

            // The From picker is set to the entry date of the lostDamage row with the lowest id;
            // parse failures are ignored.
            sqlite_cmd.CommandText = "select entryDate from lostDamage order by [id] asc limit 1";
            sqlite_cmd.CommandType = CommandType.Text;
            sqlite_datareader = sqlite_cmd.ExecuteReader();
            if (sqlite_datareader.HasRows)
            {
                while (sqlite_datareader.Read())
                {
                    try { dtpFrom.Value = DateTime.ParseExact(sqlite_datareader["entryDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture); }
                    catch { }
                }
            }
            sqlite_datareader.Close();

            lblInfo1.Visible = true;
            lblInfo2.Visible = true;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;

            sqlite_cmd = sqlite_conn.CreateCommand();
            // The catalogue total is read here as in IssuedItems, and the second label shows the
            // number of lost or damaged rows in the grid.
            sqlite_cmd.CommandText = "select count(id) from itemDetails;";
            sqlite_cmd.CommandType = CommandType.Text;
            lblInfo1.Text = "Total Items : " + sqlite_cmd.ExecuteScalar().ToString();
            lblInfo2.Text = "Total Lost/Damage : " + dgvReport.Rows.Count.ToString();
            // The same count query runs again for notIssued, and ttlIssued gets the grid's row
            // count.
            notIssued = Convert.ToInt32(sqlite_cmd.ExecuteScalar().ToString());
            ttlIssued = dgvReport.Rows.Count;

            // The connection is closed before the selection is cleared. This report has no date
            // column, so no sort is applied.
            sqlite_conn.Close();
            dgvReport.ClearSelection();
        }
        #endregion
    }
}
