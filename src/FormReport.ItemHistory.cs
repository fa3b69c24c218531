/*
 * Builds a circulation report in dgvReport. It covers either every item in the chosen category and
 * subcategory, or the single accession typed in txtbValue. Both methods read issuedItem records,
 * whose issueDate, reissuedDate and returnDate are stored as dd/MM/yyyy text, and add one grid row
 * per event, tagged Issue, Reissue or Return. When rdbAll is checked every record is shown;
 * otherwise each day from dtpFrom to dtpTo is visited in turn and only events on that day are
 * added. Each method resets and fills the shared ttlIssued, ttlReissue and ttlReturned fields,
 * shows them in lblInfo1 to lblInfo3, and sorts the grid by its date column.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        /// <summary>
        /// Category report. It collects the accessions of items in cmbCategory, and in
        /// cmbSubcategory too unless that box reads All Subcategory. It then narrows all issuedItem
        /// records to those accessions in memory and adds grid rows with the columns serial, event
        /// date, accession, title, borrower id, event kind and the user recorded for that event.
        /// </summary>
        private void ItemsCategoryHistory()
        {
            // A connection that comes back already open is used as it is. A closed one is opened
            // here and closed again at the end of the method.
            SQLiteConnection sqliteCon = ZalleVo.ConnectionClass.sqliteConnection();
            if (sqliteCon.State == ConnectionState.Closed)
            {
                sqliteCon.Open();
            }
            SQLiteCommand sqliteCmd = sqliteCon.CreateCommand();
            string query = "";
            // The totals are form fields shared with PrticularItemHistory, so they are reset
            // before counting starts.
            ttlReturned = 0; ttlIssued = 0; ttlReissue = 0;

            //get all accession
            if (cmbSubcategory.Text == "All Subcategory")
            {
                // The literal text All Subcategory in the subcategory box means no subcategory
                // filter, so only the category is matched.
                sqliteCmd.CommandText = "select itemAccession from itemDetails where itemCat=@itemCat";
                sqliteCmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
            }
            else
            {
                sqliteCmd.CommandText = "select itemAccession from itemDetails where itemCat=@itemCat and itemSubCat=@itemSubCat";
                sqliteCmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                sqliteCmd.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
            }

            sqliteCmd.CommandType = CommandType.Text;
            SQLiteDataReader sqliteReaader = sqliteCmd.ExecuteReader();
            List<string> l = new List<string>();
            if (sqliteReaader.HasRows)
            {
                // Cast<IDataRecord> walks the reader forward once and turns each row into its
                // accession string. The list stays empty when the category has no items.
                l = sqliteReaader.Cast<IDataRecord>()
                                 .Select(r => (string)r["itemAccession"])
                                 .ToList();
            }
            // The reader has to be closed before the same command runs another query on this
            // connection.
            sqliteReaader.Close();
            // Every issuedItem record is loaded, whatever its category; narrowing to the category
            // happens in memory below.
            sqliteCmd.CommandText = "select itemAccession,brrId,issueDate,returnDate,reissuedDate,issuedBy,reissuedBy,returnedBy from issuedItem";

            sqliteCmd.CommandType = CommandType.Text;
            sqliteReaader = sqliteCmd.ExecuteReader();

            //show only subcatgory or category based issued return
            // Load runs even with no rows, so the table always has the columns the filter names.
            DataTable dt = new DataTable();
            dt.Load(sqliteReaader);
            sqliteReaader.Close();
            string acc = ""; string avail = "";
            DataView dv = dt.DefaultView;
            // Builds the RowFilter IN list and doubles single quotes so an accession like O'B does
            // not end the literal. For example, accessions A1 and O'B give itemAccession IN
            // ('A1','O''B'). With no accessions the filter becomes IN (''), which keeps only
            // records with an empty accession.
            acc = string.Join("','", l.Select(a => a == null ? a : a.Replace("'", "''")));
            avail = "itemAccession IN ('" + acc + "')";
            dv = dt.DefaultView;
            dv.RowFilter = avail;
            // ToTable copies just the filtered rows into a new table, so the loops and Select
            // calls below see only this category's records.
            dt = dv.ToTable();
            DateTime dDate = DateTime.Now.Date;
            //till date
            if (rdbAll.Checked)
            {
                // All-time mode: each record gives one Issue row, plus a Reissue row and a Return
                // row when those date strings are not empty. One record therefore adds one to
                // three grid rows.
                foreach (DataRow d in dt.Rows)
                {
                    // The title is looked up per record so each grid row can show it; in this
                    // method the variable query holds that title, not SQL text.
                    sqliteCmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccession";
                    sqliteCmd.CommandType = CommandType.Text;

                    sqliteCmd.Parameters.AddWithValue("@itemAccession", d["itemAccession"].ToString());
                    sqliteReaader = sqliteCmd.ExecuteReader();
                    if (sqliteReaader.HasRows)
                    {
                        while (sqliteReaader.Read())
                        {
                            query = sqliteReaader["itemTitle"].ToString();
                        }
                    }
                    sqliteReaader.Close();
                    // Dates are stored as dd/MM/yyyy text and parsed to DateTime, so the sort on
                    // column 1 at the end orders rows by date rather than by text.
                    dDate = DateTime.ParseExact(d["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, d["itemAccession"].ToString(), query, d["brrId"].ToString(), "Issue", d["issuedBy"].ToString());
                    ttlIssued++;
                    if (d["reissuedDate"].ToString() != "")
                    {
                        dDate = DateTime.ParseExact(d["reissuedDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, d["itemAccession"].ToString(), query, d["brrId"].ToString(), "Reissue", d["reissuedBy"].ToString());
                        ttlReissue++;
                    }
                    if (d["returnDate"].ToString() != "")
                    {
                        dDate = DateTime.ParseExact(d["returnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, d["itemAccession"].ToString(), query, d["brrId"].ToString(), "Return", d["returnedBy"].ToString());
                        ttlReturned++;
                    }
                    // Lets the form repaint and respond while a long list of records is being
                    // added.
                    Application.DoEvents();
                }
            }
            else
            {
                // Date-range mode: each calendar day from dtpFrom to dtpTo, both included, is
                // turned into the stored text form and matched against each of the three date
                // columns. A record issued on one day and returned on a later one contributes its
                // Issue row on the first day and its Return row on the later one.
                DateTime date = dtpFrom.Value.Date;
                string dt1 = "";
                while (date <= dtpTo.Value.Date)
                {
                    // Pads to the stored format: day 5 of month 3 becomes 05/03 followed by the
                    // four-digit year. It matches a stored value only when that value uses the
                    // same padding.
                    dt1 = date.Day.ToString("00") + "/" + date.Month.ToString("00") + "/" + date.Year.ToString("0000");
                    //select records on issuedate
                    var dr = dt.Select("issueDate='" + dt1 + "'");
                    foreach (var d in dr)
                    {
                        sqliteCmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccession";
                        sqliteCmd.CommandType = CommandType.Text;

                        sqliteCmd.Parameters.AddWithValue("@itemAccession", d["itemAccession"].ToString());
                        sqliteReaader = sqliteCmd.ExecuteReader();
                        if (sqliteReaader.HasRows)
                        {
                            while (sqliteReaader.Read())
                            {
                                query = sqliteReaader["itemTitle"].ToString();
                            }
                        }
                        sqliteReaader.Close();

                        dDate = DateTime.ParseExact(d["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, d["itemAccession"].ToString(), query, d["brrId"].ToString(), "Issue", d["issuedBy"].ToString());
                        ttlIssued++;
                        Application.DoEvents();
                    }
                    // Same day, reissue events: a record counts here only if its reissuedDate text
                    // equals this day's string exactly.
                    dr = dt.Select("reissuedDate='" + dt1 + "'");
                    foreach (var d in dr)
                    {
                        sqliteCmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccession";
                        sqliteCmd.CommandType = CommandType.Text;

                        sqliteCmd.Parameters.AddWithValue("@itemAccession", d["itemAccession"].ToString());
                        sqliteReaader = sqliteCmd.ExecuteReader();
                        if (sqliteReaader.HasRows)
                        {
                            while (sqliteReaader.Read())
                            {
                                query = sqliteReaader["itemTitle"].ToString();
                            }
                        }
                        sqliteReaader.Close();

                        dDate = DateTime.ParseExact(d["reissuedDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, d["itemAccession"].ToString(), query, d["brrId"].ToString(), "Reissue", d["reissuedBy"].ToString());
                        ttlReissue++;
                        Application.DoEvents();
                    }
                    // Same day, return events, matched on returnDate in the same way.
                    dr = dt.Select("returnDate='" + dt1 + "'");
                    foreach (var d in dr)
                    {
                        sqliteCmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccession";
                        sqliteCmd.CommandType = CommandType.Text;

                        sqliteCmd.Parameters.AddWithValue("@itemAccession", d["itemAccession"].ToString());
                        sqliteReaader = sqliteCmd.ExecuteReader();
                        if (sqliteReaader.HasRows)
                        {
                            while (sqliteReaader.Read())
                            {
                                query = sqliteReaader["itemTitle"].ToString();
                            }
                        }
                        sqliteReaader.Close();

                        dDate = DateTime.ParseExact(d["returnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, d["itemAccession"].ToString(), query, d["brrId"].ToString(), "Return", d["returnedBy"].ToString());
                        ttlReturned++;
                        Application.DoEvents();
                    }
                    date = date.AddDays(1);
                }
            }
            // lblInfo4 is hidden because this report only has the three totals.
            lblInfo1.Visible = true;
            lblInfo2.Visible = true;
            lblInfo3.Visible = true;
            lblInfo4.Visible = false;
            lblInfo1.Text = "Total Issued : " + ttlIssued;
            lblInfo2.Text = "Total Reissue : " + ttlReissue;
            lblInfo3.Text = "Total Returned : " + ttlReturned;

            //set default date
            if (rdbAll.Checked)
            {
                // After an all-time report, dtpFrom is moved to the issue date of the issuedItem
                // record with the lowest id, so the range picker starts at the first recorded
                // issue.
                sqliteCmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
                sqliteCmd.CommandType = CommandType.Text;
                sqliteReaader = sqliteCmd.ExecuteReader();
                if (sqliteReaader.HasRows)
                {
                    while (sqliteReaader.Read())
                    {
                        // A value that does not parse as dd/MM/yyyy is ignored, and dtpFrom keeps
                        // its current value.
                        try
                        {
                            dtpFrom.Value = DateTime.ParseExact(sqliteReaader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                    }
                }
                sqliteReaader.Close();
            }
            // Column 1 holds DateTime values, so the sort is chronological and interleaves issue,
            // reissue and return rows. The format string then displays them again as dd/MM/yyyy.
            dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
            dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
            dgvReport.ClearSelection();
            sqliteCon.Close();
        }

        /// <summary>
        /// Single-item report for the accession typed in txtbValue. It clears the grid, then adds
        /// rows with the columns serial, event date, borrower id, borrower name, event kind and the
        /// user recorded for the event. The name column starts empty and is filled from
        /// borrowerDetails after all rows have been added.
        /// </summary>
        private void PrticularItemHistory()
        {
            SQLiteConnection sqliteCon = ZalleVo.ConnectionClass.sqliteConnection();
            if (sqliteCon.State == ConnectionState.Closed)
            {
                sqliteCon.Open();
            }
            SQLiteCommand sqliteCmd = sqliteCon.CreateCommand();
            string query = "";
            SQLiteDataReader sqliteReaader = null;
            dgvReport.Rows.Clear();
            ttlIssued = 0; ttlReissue = 0; ttlReturned = 0;
            // Looks up the title and stores it in the itemTitle field. The field is left empty
            // when no itemDetails row has this accession; when several rows match, the last one
            // read wins.
            sqliteCmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccession";
            sqliteCmd.CommandType = CommandType.Text;

            sqliteCmd.Parameters.AddWithValue("@itemAccession", txtbValue.Text);
            sqliteReaader = sqliteCmd.ExecuteReader();
            if (sqliteReaader.HasRows)
            {
                while (sqliteReaader.Read())
                {
                    itemTitle = sqliteReaader["itemTitle"].ToString();
                }
            }
            else
            {
                itemTitle = "";
            }
            sqliteReaader.Close();
            DateTime dDate = DateTime.Now.Date;
            //till today
            if (rdbAll.Checked)
            {
                sqliteCmd = sqliteCon.CreateCommand();
                sqliteCmd.CommandText = "select brrId,issueDate,returnDate,reissuedDate,issuedBy,reissuedBy,returnedBy from issuedItem where itemAccession=@itemAccession collate nocase";

                sqliteCmd.CommandType = CommandType.Text;
                sqliteCmd.Parameters.AddWithValue("@itemAccession", txtbValue.Text);
                sqliteReaader = sqliteCmd.ExecuteReader();

                if (sqliteReaader.HasRows)
                {
                    while (sqliteReaader.Read())
                    {
                        // Each date column is checked separately, so a record adds a row only for
                        // events that have a stored date. An item that was issued but not yet
                        // returned gives just an Issue row.
                        if (sqliteReaader["issueDate"].ToString() != "" && sqliteReaader["issueDate"].ToString() != null)
                        {
                            dDate = DateTime.ParseExact(sqliteReaader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, sqliteReaader["brrId"].ToString(), "", "Issue", sqliteReaader["issuedBy"].ToString());
                            ttlIssued++;
                        }
                        if (sqliteReaader["reissuedDate"].ToString() != "" && sqliteReaader["reissuedDate"].ToString() != null)
                        {
                            dDate = DateTime.ParseExact(sqliteReaader["reissuedDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, sqliteReaader["brrId"].ToString(), "", "Reissue", sqliteReaader["reissuedBy"].ToString());
                            ttlReissue++;
                        }
                        if (sqliteReaader["returnDate"].ToString() != "" && sqliteReaader["returnDate"].ToString() != null)
                        {
                            dDate = DateTime.ParseExact(sqliteReaader["returnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, sqliteReaader["brrId"].ToString(), "", "Return", sqliteReaader["returnedBy"].ToString());
                            ttlReturned++;
                        }
                        Application.DoEvents();
                    }
                }
                sqliteReaader.Close();
            }
            else
            {
                //from date to date
                DateTime date = dtpFrom.Value.Date;
                string dt = "";
                // Date-range mode runs three queries per day, one per event kind, each matching
                // the stored date text exactly. A 30-day range therefore runs 90 queries.
                while (date <= dtpTo.Value.Date)
                {
                    // Builds the same dd/MM/yyyy text the table stores: day 7 and month 11 become
                    // 07/11, followed by the four-digit year.
                    dt = date.Day.ToString("00") + "/" + date.Month.ToString("00") + "/" + date.Year.ToString("0000");
                    // A fresh command starts with no parameters, so each of the three daily
                    // queries carries only the two parameters it names.
                    sqliteCmd = sqliteCon.CreateCommand();
                    // collate nocase makes the accession match regardless of letter case, as in
                    // the all-time query above.
                    sqliteCmd.CommandText = "select brrId,issueDate,returnDate,reissuedDate,issuedBy from issuedItem where itemAccession=@itemAccession collate nocase and issueDate=@issueDate";

                    sqliteCmd.CommandType = CommandType.Text;
                    sqliteCmd.Parameters.AddWithValue("@itemAccession", txtbValue.Text);
                    sqliteCmd.Parameters.AddWithValue("@issueDate", dt);
                    sqliteReaader = sqliteCmd.ExecuteReader();
                    if (sqliteReaader.HasRows)
                    {
                        while (sqliteReaader.Read())
                        {
                            dDate = DateTime.ParseExact(sqliteReaader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, sqliteReaader["brrId"].ToString(), "", "Issue", sqliteReaader["issuedBy"].ToString());
                            ttlIssued++;
                            Application.DoEvents();
                        }
                    }
                    sqliteReaader.Close();                    

                    sqliteCmd = sqliteCon.CreateCommand();
                    sqliteCmd.CommandText = "select brrId,issueDate,returnDate,reissuedDate,reissuedBy from issuedItem where itemAccession=@itemAccession collate nocase and reissuedDate=@reissuedDate";

                    sqliteCmd.CommandType = CommandType.Text;
                    sqliteCmd.Parameters.AddWithValue("@itemAccession", txtbValue.Text);
                    sqliteCmd.Parameters.AddWithValue("@reissuedDate", dt);
                    sqliteReaader = sqliteCmd.ExecuteReader();
                    if (sqliteReaader.HasRows)
                    {
                        while (sqliteReaader.Read())
                        {
                            dDate = DateTime.ParseExact(sqliteReaader["reissuedDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, sqliteReaader["brrId"].ToString(), "", "Reissue", sqliteReaader["reissuedBy"].ToString());
                            ttlReissue++;
                            Application.DoEvents();
                        }
                    }
                    sqliteReaader.Close();
                    
                    sqliteCmd = sqliteCon.CreateCommand();
                    sqliteCmd.CommandText = "select brrId,issueDate,returnDate,reissuedDate,returnedBy from issuedItem where itemAccession=@itemAccession collate nocase and returnDate=@returnDate";

                    sqliteCmd.CommandType = CommandType.Text;
                    sqliteCmd.Parameters.AddWithValue("@itemAccession", txtbValue.Text);
                    sqliteCmd.Parameters.AddWithValue("@returnDate", dt);
                    sqliteReaader = sqliteCmd.ExecuteReader();
                    if (sqliteReaader.HasRows)
                    {
                        while (sqliteReaader.Read())
                        {
                            dDate = DateTime.ParseExact(sqliteReaader["returnDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            dgvReport.Rows.Add((dgvReport.Rows.Count + 1), dDate, sqliteReaader["brrId"].ToString(), "", "Return", sqliteReaader["returnedBy"].ToString());
                            ttlReturned++;
                            Application.DoEvents();
                        }
                    }
                    sqliteReaader.Close();
                    
                    date = date.AddDays(1);
                }
            }

            //show borrower name
            foreach (DataGridViewRow dr in dgvReport.Rows)
            {
                // Runs once all rows exist, whichever mode produced them. Column 2 holds the
                // borrower id, and its brrName is written into column 3; rows whose id has no
                // borrowerDetails entry keep the empty name.
                query = "select brrName from borrowerDetails where brrId=@brrId";
                sqliteCmd.CommandText = query;
                sqliteCmd.Parameters.AddWithValue("@brrId", dr.Cells[2].Value.ToString());
                sqliteReaader = sqliteCmd.ExecuteReader();
                if (sqliteReaader.HasRows)
                {
                    while (sqliteReaader.Read())
                    {
                        dr.Cells[3].Value = sqliteReaader["brrName"].ToString();
                    }
                }
                sqliteReaader.Close();
            }
            //set default date
            if (rdbAll.Checked)
            {

                // As in the category report, dtpFrom is moved to the issue date of the lowest-id
                // issuedItem record, but only after an all-time report.
                query = "select [issueDate] from issuedItem order by [id] asc limit 1";
                sqliteCmd.CommandText = query;
                sqliteReaader = sqliteCmd.ExecuteReader();
                if (sqliteReaader.HasRows)
                {
                    while (sqliteReaader.Read())
                    {
                        // An unparseable stored date leaves dtpFrom unchanged.
                        try
                        {
                            dtpFrom.Value = DateTime.ParseExact(sqliteReaader["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                    }
                }
                sqliteReaader.Close();
            }
            lblInfo1.Visible = true;
            lblInfo2.Visible = true;
            lblInfo3.Visible = true;
            lblInfo4.Visible = false;
            lblInfo1.Text = "Total Issued : " + ttlIssued;
            lblInfo2.Text = "Total Reissue : " + ttlReissue;
            lblInfo3.Text = "Total Return : " + ttlReturned;
            // Column 1 holds DateTime values, so rows of all three event kinds end up interleaved
            // in date order.
            dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
            dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
            dgvReport.ClearSelection();
            // Closes the connection opened at the start; every reader used above has already been
            // closed.
            sqliteCon.Close();
        }
    }
}
