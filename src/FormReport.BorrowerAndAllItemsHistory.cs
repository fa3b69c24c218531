/*
 * Builds three history reports in the shared dgvReport grid from the SQLite tables issuedItem,
 * borrowerDetails and itemDetails: by borrower category, for one borrower, and for every item that
 * has issue records. Each method opens a connection and resets the three totals. It then adds one
 * grid row for each non-empty issue, reissue or return date, either for every record when rdbAll
 * is checked or only for dates from dtpFrom to dtpTo, walked one day at a time. Finally it shows
 * the totals in lblInfo1 to lblInfo3, hides lblInfo4, sorts by the date column and closes the
 * connection. Dates are stored as dd/MM/yyyy text, so the range mode matches exact strings day by
 * day instead of comparing ranges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

namespace ZalleVo {
  public partial class FormReport : Form {
    /// <summary>
    /// Reports the activity of all borrowers in the category chosen in cmbCategory, with each grid
    /// row holding serial, date, borrower id, borrower name, accession, event type and staff name.
    /// Rows are appended without clearing the grid first.
    /// </summary>
    private void BorrowerCategoryHistory() {
      var myConn = ConnectionClass.sqliteConnection();
      if (myConn.State == ConnectionState.Closed) myConn.Open();
      var cmd = myConn.CreateCommand();
      string brrName = "";
      // The totals are form fields, reset here so that each run counts from zero before the labels
      // are written at the end.
      ttlReturned = 0;
      ttlIssued = 0;
      ttlReissue = 0;
      // Step one collects the ids of every borrower in the chosen category into brrIdList.
      cmd.CommandText = "select brrId from borrowerDetails where brrCategory=@brrCategory";
      cmd.CommandType = CommandType.Text;
      cmd.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
      var rdr = cmd.ExecuteReader();
      // If the category has no borrowers, the list stays empty after this Clear, and the filter
      // built below becomes brrId IN (''), which keeps only rows whose brrId is empty text.
      brrIdList.Clear();
      // The string cast needs each brrId to be stored as text, because a NULL or integer value
      // would throw InvalidCastException.
      if (rdr.HasRows)
        brrIdList = rdr.Cast<IDataRecord>()
                   .Select(r => (string)r["brrId"])
                   .ToList();
      rdr.Close();

      // Step two loads the whole issuedItem table into memory, so that the category filter can run
      // as a DataView RowFilter instead of as one query per borrower.
      cmd.CommandText = "select itemAccession,brrId,issueDate,returnDate,reissuedDate,issuedBy,reissuedBy,returnedBy from issuedItem";
      cmd.CommandType = CommandType.Text;
      rdr = cmd.ExecuteReader();
      DataTable dtRecords = new DataTable();
      dtRecords.Load(rdr);
      rdr.Close();

      string inClause = "";
      string expression = "";
      // Single quotes are doubled to escape them inside the RowFilter literal, so ids A1 and O'B
      // give brrId IN ('A1','O''B').
      inClause = string.Join("','", brrIdList.Select(id => id.Replace("'", "''")));
      expression = "brrId IN ('" + inClause + "')";
      DataView dv = dtRecords.DefaultView;
      dv.RowFilter = expression;
      // ToTable copies only the filtered rows, so the later Select calls search the category's
      // records and not the full table.
      DataTable dtBorrowerHistory = dv.ToTable();

      // dt is reused as the parsed date of each event before it goes into the grid.
      DateTime dt = DateTime.Now.Date;

      if (rdbAll.Checked) {
        // In all-records mode each issuedItem row can add up to three grid rows, one for each
        // non-empty date column.
        foreach (DataRow row in dtBorrowerHistory.Rows) {
          cmd.CommandText = "select brrName from borrowerDetails where brrId=@brrId";
          cmd.CommandType = CommandType.Text;
          // The borrower name is looked up again for every record through the same command.
          cmd.Parameters.AddWithValue("@brrId", row["brrId"].ToString());
          rdr = cmd.ExecuteReader();
          if (rdr.HasRows) {
            while (rdr.Read()) {
              brrName = rdr["brrName"].ToString();
            }
          }
          rdr.Close();

          // ToString of a NULL column gives an empty string, so this check also skips NULL dates.
          // ParseExact throws if the stored text is not in dd/MM/yyyy form.
          if (row["issueDate"].ToString() != "") {
            dt = DateTime.ParseExact(row["issueDate"].ToString(), "dd/MM/yyyy",
                                        System.Globalization.CultureInfo.InvariantCulture);

            // The serial number is the row count before the add plus one, so it follows insertion
            // order and not the date order made by the later sort.
            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, row["brrId"].ToString(),
                                brrName, row["itemAccession"].ToString(), "Issue", row["issuedBy"].ToString());
            ttlIssued++;
          }
          if (row["reissuedDate"].ToString() != "") {
            dt = DateTime.ParseExact(row["reissuedDate"].ToString(), "dd/MM/yyyy",
                                        System.Globalization.CultureInfo.InvariantCulture);
            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, row["brrId"].ToString(),
                                brrName, row["itemAccession"].ToString(), "Reissue", row["reissuedBy"].ToString());
            ttlReissue++;
          }
          if (row["returnDate"].ToString() != "") {
            dt = DateTime.ParseExact(row["returnDate"].ToString(), "dd/MM/yyyy",
                                        System.Globalization.CultureInfo.InvariantCulture);
            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, row["brrId"].ToString(),
                                brrName, row["itemAccession"].ToString(), "Return", row["returnedBy"].ToString());
            ttlReturned++;
          }
          // DoEvents lets the form repaint and handle input while a long report fills, so UI
          // events can run in the middle of this loop.
          Application.DoEvents();
        }
      }
      else {
        // Range mode runs three Select filters on the category table for each day, which finds
        // issues, reissues and returns independently of each other.
        var date1 = dtpFrom.Value.Date;
        string dateReport = "";
        while (date1 <= dtpTo.Value.Date) {
          // Builds the day in the stored text format: day 5 and month 3 give "05/03/" followed by
          // the year padded to four digits.
          dateReport = date1.Day.ToString("00") + "/" + date1.Month.ToString("00") + "/" + date1.Year.ToString("0000");

          // The match is exact string equality, so a stored date written without leading zeros
          // would never be found.
          DataRow[] rows_select = dtBorrowerHistory.Select("issueDate='" + dateReport + "'");
          foreach (DataRow row in rows_select) {
            cmd.CommandText = "select brrName from borrowerDetails where brrId=@brrId";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@brrId", row["brrId"].ToString());
            rdr = cmd.ExecuteReader();
            if (rdr.HasRows) {
              while (rdr.Read()) {
                brrName = rdr["brrName"].ToString();
              }
            }
            rdr.Close();

            dt = DateTime.ParseExact(row["issueDate"].ToString(), "dd/MM/yyyy",
                                     System.Globalization.CultureInfo.InvariantCulture);
            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, row["brrId"].ToString(),
                                brrName, row["itemAccession"].ToString(), "Issue", row["issuedBy"].ToString());
            ttlIssued++;
            Application.DoEvents();
          }

          rows_select = dtBorrowerHistory.Select("reissuedDate='" + dateReport + "'");
          foreach (DataRow row in rows_select) {
            cmd.CommandText = "select brrName from borrowerDetails where brrId=@brrId";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@brrId", row["brrId"].ToString());
            rdr = cmd.ExecuteReader();
            if (rdr.HasRows) {
              while (rdr.Read()) {
                brrName = rdr["brrName"].ToString();
              }
            }
            rdr.Close();

            dt = DateTime.ParseExact(row["reissuedDate"].ToString(), "dd/MM/yyyy",
                                     System.Globalization.CultureInfo.InvariantCulture);
            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, row["brrId"].ToString(),
                                brrName, row["itemAccession"].ToString(), "Reissue", row["reissuedBy"].ToString());
            ttlReissue++;
            Application.DoEvents();
          }

          rows_select = dtBorrowerHistory.Select("returnDate='" + dateReport + "'");
          foreach (DataRow row in rows_select) {
            cmd.CommandText = "select brrName from borrowerDetails where brrId=@brrId";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@brrId", row["brrId"].ToString());
            rdr = cmd.ExecuteReader();
            if (rdr.HasRows) {
              while (rdr.Read()) {
                brrName = rdr["brrName"].ToString();
              }
            }
            rdr.Close();

            dt = DateTime.ParseExact(row["returnDate"].ToString(), "dd/MM/yyyy",
                                     System.Globalization.CultureInfo.InvariantCulture);
            dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, row["brrId"].ToString(),
                                brrName, row["itemAccession"].ToString(), "Return", row["returnedBy"].ToString());
            ttlReturned++;
            Application.DoEvents();
          }

          // This advances the walk by exactly one calendar day. The range includes both ends,
          // and if From is later than To the loop never runs and all totals stay zero.
          date1 = date1.AddDays(1);
        }
      }

      // lblInfo4 is hidden because these reports fill only three totals.
      lblInfo1.Visible = true;
      lblInfo2.Visible = true;
      lblInfo3.Visible = true;
      lblInfo4.Visible = false;
      lblInfo1.Text = "Total Issued : " + ttlIssued.ToString();
      lblInfo2.Text = "Total Reissue : " + ttlReissue.ToString();
      lblInfo3.Text = "Total Returned : " + ttlReturned.ToString();

      // After an all-records report, dtpFrom is moved to the issue date of the issuedItem row with
      // the lowest id, which shows where the history starts.
      if (rdbAll.Checked) {
        cmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
        cmd.CommandType = CommandType.Text;
        rdr = cmd.ExecuteReader();

        if (rdr.HasRows) {
          while (rdr.Read()) {
            // The empty catch leaves dtpFrom unchanged if that date is empty, malformed or outside
            // the picker's allowed range.
            try {
              dtpFrom.Value = DateTime.ParseExact(rdr["issueDate"].ToString(), "dd/MM/yyyy",
                                                  System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
          }
        }
        rdr.Close();
      }
      // Column 1 holds DateTime values, so sorting is chronological, and the format setting only
      // controls how those values are displayed.
      dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
      dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
      dgvReport.ClearSelection();
      myConn.Close(); //Connection close... 
    }
    /// <summary>
    /// Reports one borrower, identified by the id typed in txtbValue, with each grid row holding
    /// serial, date, accession, title, event type and staff name. The grid is cleared first, and
    /// the title column is filled in a second pass.
    /// </summary>
    private void PrticularBorrowerHistory() {
      var myConn = ConnectionClass.sqliteConnection();
      if (myConn.State == ConnectionState.Closed) myConn.Open();
      var cmd = myConn.CreateCommand();
      string data = "";
      SQLiteDataReader rdr = null;
      dgvReport.Rows.Clear();
      var dt = DateTime.Now.Date;
      ttlIssued = 0;
      ttlReissue = 0;
      ttlReturned = 0;
      // collate nocase makes the borrower id match regardless of letter case, here and in the
      // record queries below.
      data = "select brrName from borrowerDetails where brrId=@brrId collate nocase";
      cmd.CommandText = data;
      cmd.CommandType = CommandType.Text;
      cmd.Parameters.AddWithValue("@brrId", txtbValue.Text);
      rdr = cmd.ExecuteReader();
      if (rdr.HasRows) {
        while (rdr.Read()) {
          // brrName here is the form field, not a local, so the looked-up name stays available
          // after the method ends. It is set to empty when no borrower matches.
          brrName = rdr["brrName"].ToString();
        }
      }
      else {
        brrName = "";
      }
      rdr.Close();
      if (rdbAll.Checked) {
        // A fresh command starts with no parameters, so @brrId is not added twice to the same
        // command.
        cmd = myConn.CreateCommand();
        data = "select itemAccession,issueDate,returnDate,reissuedDate,issuedBy,reissuedBy,returnedBy from issuedItem where brrId=@brrId collate nocase";
        cmd.CommandText = data;
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@brrId", txtbValue.Text);
        rdr = cmd.ExecuteReader();
        if (rdr.HasRows) {
          while (rdr.Read()) {
            if (rdr["issueDate"].ToString() != "" && rdr["issueDate"].ToString() != null) {
              dt = DateTime.ParseExact(rdr["issueDate"].ToString(), "dd/MM/yyyy",
                                          System.Globalization.CultureInfo.InvariantCulture);
              // The fourth value is an empty placeholder for the item title, which the loop after
              // the report fills.
              dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, rdr["itemAccession"].ToString(),
                                  "", "Issue", rdr["issuedBy"].ToString());
              ttlIssued++;
            }
            if (rdr["reissuedDate"].ToString() != "" && rdr["reissuedDate"].ToString() != null) {
              dt = DateTime.ParseExact(rdr["reissuedDate"].ToString(), "dd/MM/yyyy",
                                          System.Globalization.CultureInfo.InvariantCulture);
              dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, rdr["itemAccession"].ToString(),
                                  "", "Reissue", rdr["reissuedBy"].ToString());
              ttlReissue++;
            }
            if (rdr["returnDate"].ToString() != "" && rdr["returnDate"].ToString() != null) {
              dt = DateTime.ParseExact(rdr["returnDate"].ToString(), "dd/MM/yyyy",
                                          System.Globalization.CultureInfo.InvariantCulture);
              dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, rdr["itemAccession"].ToString(),
                                  "", "Return", rdr["returnedBy"].ToString());
              ttlReturned++;
            }
            Application.DoEvents();
          }
        }
        rdr.Close();
      }
      else {
        var date1 = dtpFrom.Value.Date;
        string dateReport = "";
        // Range mode sends three parameterized queries per day, one for each date column, so a
        // record whose issue, reissue and return all fall in range gives three rows.
        while (date1 <= dtpTo.Value.Date) {
          dateReport = date1.Day.ToString("00") + "/" + date1.Month.ToString("00") + "/" + date1.Year.ToString("0000");

          // Each query gets a new command so that only its own two parameters are bound.
          cmd = myConn.CreateCommand();
          data = "select itemAccession,issueDate,returnDate,reissuedDate,issuedBy from issuedItem where brrId=@brrId collate nocase and issueDate=@issueDate";
          cmd.CommandText = data;
          cmd.CommandType = CommandType.Text;
          cmd.Parameters.AddWithValue("@brrId", txtbValue.Text);
          cmd.Parameters.AddWithValue("@issueDate", dateReport);
          rdr = cmd.ExecuteReader();
          if (rdr.HasRows) {
            while (rdr.Read()) {
              dt = DateTime.ParseExact(rdr["issueDate"].ToString(), "dd/MM/yyyy",
                                          System.Globalization.CultureInfo.InvariantCulture);
              dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, rdr["itemAccession"].ToString(),
                                  "", "Issue", rdr["issuedBy"].ToString());
              ttlIssued++;
              Application.DoEvents();
            }
          }
          rdr.Close();

          cmd = myConn.CreateCommand();
          data = "select itemAccession,issueDate,returnDate,reissuedDate,reissuedBy from issuedItem where brrId=@brrId collate nocase and reissuedDate=@reissuedDate";
          cmd.CommandText = data;
          cmd.CommandType = CommandType.Text;
          cmd.Parameters.AddWithValue("@brrId", txtbValue.Text);
          cmd.Parameters.AddWithValue("@reissuedDate", dateReport);
          rdr = cmd.ExecuteReader();
          if (rdr.HasRows) {
            while (rdr.Read()) {                            
              dt = DateTime.ParseExact(rdr["reissuedDate"].ToString(), "dd/MM/yyyy",
                                       System.Globalization.CultureInfo.InvariantCulture);
              dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, rdr["itemAccession"].ToString(),
                                  "", "Reissue", rdr["reissuedBy"].ToString());
              ttlReissue++;
              Application.DoEvents();
            }
          }
          rdr.Close();

          cmd = myConn.CreateCommand();
          data = "select itemAccession,issueDate,returnDate,reissuedDate,returnedBy from issuedItem where brrId=@brrId collate nocase and returnDate=@returnDate";
          cmd.CommandText = data;
          cmd.CommandType = CommandType.Text;
          cmd.Parameters.AddWithValue("@brrId", txtbValue.Text);
          cmd.Parameters.AddWithValue("@returnDate", dateReport);
          rdr = cmd.ExecuteReader();
          if (rdr.HasRows) {
            while (rdr.Read()) {
              dt = DateTime.ParseExact(rdr["returnDate"].ToString(), "dd/MM/yyyy",
                                       System.Globalization.CultureInfo.InvariantCulture);
              dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, rdr["itemAccession"].ToString(),
                                  "", "Return", rdr["returnedBy"].ToString());
              ttlReturned++;
              Application.DoEvents();
            }
          }
          rdr.Close();

          date1 = date1.AddDays(1);
        }
      }
      // Second pass: each grid row's accession in cell 2 is used to look up itemDetails, and the
      // title goes into cell 3. A row with no matching item keeps the empty title.
      foreach (DataGridViewRow row in dgvReport.Rows) {
        data = "select itemTitle from itemDetails where itemAccession=@itemAccession";
        cmd.CommandText = data;
        cmd.Parameters.AddWithValue("@itemAccession", row.Cells[2].Value.ToString());
        rdr = cmd.ExecuteReader();
        if (rdr.HasRows) {
          while (rdr.Read()) {
            row.Cells[3].Value = rdr["itemTitle"].ToString();
          }
        }
        rdr.Close();
      }
      // Uses the same earliest-record rule as the category report to reset dtpFrom after an
      // all-records run.
      if (rdbAll.Checked) {
        data = "select [issueDate] from issuedItem order by [id] asc limit 1";
        cmd.CommandText = data;
        rdr = cmd.ExecuteReader();
        if (rdr.HasRows) {
          while (rdr.Read()) {
            try {
              dtpFrom.Value = DateTime.ParseExact(rdr["issueDate"].ToString(), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
          }
        }
        rdr.Close();
      }
      lblInfo1.Visible = true;
      lblInfo2.Visible = true;
      lblInfo3.Visible = true;
      lblInfo4.Visible = false;
      lblInfo1.Text = "Total Issued : " + ttlIssued.ToString();
      lblInfo2.Text = "Total Reissue : " + ttlReissue.ToString();
      lblInfo3.Text = "Total Return : " + ttlReturned.ToString();

      // The sort runs after the title pass, so the titles stay attached to their rows when the
      // order changes.
      dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
      dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
      dgvReport.ClearSelection();
      myConn.Close(); //Connection close...
    }

    /// <summary>
    /// Reports the history of every distinct accession found in issuedItem, with each grid row
    /// holding serial, date, accession, title, borrower id, event type and staff name.
    /// </summary>
    private void AllItemsHistory() {
      var myConn = ConnectionClass.sqliteConnection();
      if (myConn.State == ConnectionState.Closed) myConn.Open();
      var cmd = myConn.CreateCommand();
      string itemTitle = "";
      ttlReturned = 0;
      ttlIssued = 0;
      ttlReissue = 0;

      // Only items that appear in issuedItem are listed, so items that were never issued give no
      // rows.
      cmd.CommandText = "select distinct itemAccession from issuedItem";
      cmd.CommandType = CommandType.Text;
      var rdr = cmd.ExecuteReader();
      List<string> itemAccList = new List<string>();
      // Like the borrower id cast, this needs itemAccession to be stored as text.
      if (rdr.HasRows)
        itemAccList = rdr.Cast<IDataRecord>()
                   .Select(r => (string)r["itemAccession"])
                   .ToList();
      rdr.Close();

      DateTime dt = DateTime.Now.Date;

      // Each item runs its own title lookup and its own record queries. In range mode this costs
      // three queries per item per day, so 200 items over 30 days means 18,000 queries.
      foreach (var item in itemAccList) {
        // The title is reset for each item, so an item with no itemDetails row shows an empty
        // title and not the previous item's title.
        itemTitle = "";
        cmd.CommandText = "select itemTitle from itemDetails where itemAccession=@itemAccession";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@itemAccession", item);
        rdr = cmd.ExecuteReader();
        if (rdr.HasRows) {
          while (rdr.Read()) {
            // If several itemDetails rows share the accession, the last one read supplies the
            // title.
            itemTitle = rdr["itemTitle"].ToString();
          }
        }
        rdr.Close();

        // The mode is checked inside the item loop, so every item is handled in the same mode.
        if (rdbAll.Checked) {
          // A new command avoids adding @itemAccession again to the command already used for the
          // title lookup.
          cmd = myConn.CreateCommand();
          cmd.CommandText = "select brrId,issueDate,returnDate,reissuedDate,issuedBy,reissuedBy,returnedBy from issuedItem where itemAccession=@itemAccession";
          cmd.CommandType = CommandType.Text;
          cmd.Parameters.AddWithValue("@itemAccession", item);
          rdr = cmd.ExecuteReader();
          if (rdr.HasRows) {
            while (rdr.Read()) {
              // An empty date, which includes a NULL read through ToString, means that event has
              // not happened and gets no row.
              if (rdr["issueDate"].ToString() != "" && rdr["issueDate"].ToString() != null) {
                dt = DateTime.ParseExact(rdr["issueDate"].ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, item, itemTitle,
                                    rdr["brrId"].ToString(), "Issue", rdr["issuedBy"].ToString());
                ttlIssued++;
              }
              if (rdr["reissuedDate"].ToString() != "" && rdr["reissuedDate"].ToString() != null) {
                dt = DateTime.ParseExact(rdr["reissuedDate"].ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, item, itemTitle,
                                    rdr["brrId"].ToString(), "Reissue", rdr["reissuedBy"].ToString());
                ttlReissue++;
              }
              if (rdr["returnDate"].ToString() != "" && rdr["returnDate"].ToString() != null) {
                dt = DateTime.ParseExact(rdr["returnDate"].ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, item, itemTitle,
                                    rdr["brrId"].ToString(), "Return", rdr["returnedBy"].ToString());
                ttlReturned++;
              }
              Application.DoEvents();
            }
          }
          rdr.Close();
        }
        else {
          // The date walk restarts from dtpFrom for each item, covering both ends of the range.
          var date1 = dtpFrom.Value.Date;
          string dateReport = "";
          while (date1 <= dtpTo.Value.Date) {
            dateReport = date1.Day.ToString("00") + "/" + date1.Month.ToString("00") + "/" + date1.Year.ToString("0000");

            cmd = myConn.CreateCommand();
            // The issue date is compared as text, so the built dateReport must use the same
            // dd/MM/yyyy form as the stored values.
            cmd.CommandText = "select brrId,issueDate,returnDate,reissuedDate,issuedBy from issuedItem where itemAccession=@itemAccession and issueDate=@issueDate";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@itemAccession", item);
            cmd.Parameters.AddWithValue("@issueDate", dateReport);
            rdr = cmd.ExecuteReader();
            if (rdr.HasRows) {
              while (rdr.Read()) {
                dt = DateTime.ParseExact(rdr["issueDate"].ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, item, itemTitle,
                                    rdr["brrId"].ToString(), "Issue", rdr["issuedBy"].ToString());
                ttlIssued++;
                Application.DoEvents();
              }
            }
            rdr.Close();

            cmd = myConn.CreateCommand();
            cmd.CommandText = "select brrId,issueDate,returnDate,reissuedDate,reissuedBy from issuedItem where itemAccession=@itemAccession and reissuedDate=@reissuedDate";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@itemAccession", item);
            cmd.Parameters.AddWithValue("@reissuedDate", dateReport);
            rdr = cmd.ExecuteReader();
            if (rdr.HasRows) {
              while (rdr.Read()) {
                dt = DateTime.ParseExact(rdr["reissuedDate"].ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, item, itemTitle,
                                    rdr["brrId"].ToString(), "Reissue", rdr["reissuedBy"].ToString());
                ttlReissue++;
                Application.DoEvents();
              }
            }
            rdr.Close();

            cmd = myConn.CreateCommand();
            cmd.CommandText = "select brrId,issueDate,returnDate,reissuedDate,returnedBy from issuedItem where itemAccession=@itemAccession and returnDate=@returnDate";
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@itemAccession", item);
            cmd.Parameters.AddWithValue("@returnDate", dateReport);
            rdr = cmd.ExecuteReader();
            if (rdr.HasRows) {
              while (rdr.Read()) {
                dt = DateTime.ParseExact(rdr["returnDate"].ToString(), "dd/MM/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture);
                dgvReport.Rows.Add(dgvReport.Rows.Count + 1, dt, item, itemTitle,
                                    rdr["brrId"].ToString(), "Return", rdr["returnedBy"].ToString());
                ttlReturned++;
                Application.DoEvents();
              }
            }
            rdr.Close();

            // Advances one calendar day, and a From date later than To means no queries run for
            // any item.
            date1 = date1.AddDays(1);
          }
        }

      }

      // The totals add up events across all items, not distinct records.
      lblInfo1.Visible = true;
      lblInfo2.Visible = true;
      lblInfo3.Visible = true;
      lblInfo4.Visible = false;
      lblInfo1.Text = "Total Issued : " + ttlIssued.ToString();
      lblInfo2.Text = "Total Reissue : " + ttlReissue.ToString();
      lblInfo3.Text = "Total Returned : " + ttlReturned.ToString();

      // The command reused here is the last one created in the item loop. A new CommandText gives
      // it a new query, although the parameters added earlier stay attached to it.
      if (rdbAll.Checked) {
        cmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
        cmd.CommandType = CommandType.Text;
        rdr = cmd.ExecuteReader();

        if (rdr.HasRows) {
          while (rdr.Read()) {
            try {
              // Parsing happens inside try so that a bad earliest date does not stop the report
              // after the grid is already filled.
              dtpFrom.Value = DateTime.ParseExact(rdr["issueDate"].ToString(), "dd/MM/yyyy",
                                                  System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
          }
        }
        rdr.Close();
      }
      // Sorting by date merges the events of all items into one timeline.
      dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
      dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
      dgvReport.ClearSelection();
      // The connection is closed only here at the end, so it stays open for the whole run.
      myConn.Close(); //Connection close... 
    }
  }
}
