/*
 * Builds two ranked reports in the dgvReport grid: borrowers ranked by how many loan transactions
 * they made, and item titles ranked by how often their copies circulated. Both methods read the
 * form's current choices and count rows of the issuedItem table. Those choices are the transaction
 * type, the category filters, all-time mode (rdbAll) versus the dtpFrom–dtpTo range, Most or Least
 * in lstbReportType, and the numUpto cap. They sort the counts and fill the grid with a rank, a
 * name and a total. Summary counts are left in the form's ttlIssued and notIssued fields. In
 * all-time mode dtpFrom is moved to the first recorded issue date once results are built.
 * Day-by-day counting compares dates as dd/MM/yyyy text, so it matches only rows that store dates
 * in exactly that form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data;
using System.Drawing.Text;
using System.Globalization;
using System.Drawing.Printing;
using PdfiumViewer;

using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Windows.Forms.DataVisualization.Charting;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        /// <summary>
        /// Ranks borrowers by transaction count, from a GROUP BY in all-time mode or from a
        /// day-by-day tally in range mode. Either way only borrowers with at least one matching
        /// transaction get a row. So the Least Active list begins with borrowers who have few
        /// transactions, not with those who have none; borrowers with none are only counted into
        /// notIssued.
        /// </summary>
        private void MostOrLeastActiveBorrower()
        {
            lblInfo1.Visible = false;
            lblInfo2.Visible = false;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;

            // The grid's columns are rebuilt on each call, so the previous report's layout and
            // rows are dropped. The Rows.Add calls below fill these four columns by position:
            // rank, name, id, total.
            dgvReport.Columns.Clear();
            // Auto-sizing is turned off so the fixed widths set on each column are kept.
            dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            DataGridViewTextBoxColumn Column = new DataGridViewTextBoxColumn();
            Column.HeaderText = "Rank";
            Column.ValueType = typeof(int);
            Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column.Width = 100;
            dgvReport.Columns.Add(Column);
            Column = new DataGridViewTextBoxColumn();
            Column.HeaderText = "Borrower Name";
            Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column.Width = 300;
            dgvReport.Columns.Add(Column);
            Column = new DataGridViewTextBoxColumn();
            Column.HeaderText = "Borrower Id";
            Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column.Width = 150;
            dgvReport.Columns.Add(Column);
            Column = new DataGridViewTextBoxColumn();
            // The header of the total column follows the transaction choice; any text other than
            // these four leaves it blank.
            if (cmbTransaction.Text == "All Transactions")
            {
                Column.HeaderText = "Total Transactions";
            }
            else if (cmbTransaction.Text == "Issue")
            {
                Column.HeaderText = "Total Issue";
            }
            else if (cmbTransaction.Text == "Reissue")
            {
                Column.HeaderText = "Total Reissue";
            }
            else if (cmbTransaction.Text == "Return")
            {
                Column.HeaderText = "Total Return";
            }
            Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column.Width = 150;
            dgvReport.Columns.Add(Column);

            // The connection is opened here only if it is closed, and closed again at the end of
            // the method.
            SQLiteConnection sqliteCon = ConnectionClass.sqliteConnection();
            if (sqliteCon.State == System.Data.ConnectionState.Closed)
            {
                sqliteCon.Open();
            }

            SQLiteCommand sqliteCmd = sqliteCon.CreateCommand();
            SQLiteDataReader sqliteDtr = null;
            DataTable dataT = new DataTable();
            // In all-time mode the counts come from aggregate queries with no date limit.
            if (rdbAll.Checked)
            {
                if (cmbTransaction.Text == "All Transactions")
                {
                    // All Transactions starts from the same per-borrower issue count as Issue;
                    // reissues and returns are added further down. The aggregate column comes back
                    // named COUNT(*), the name the sort strings below refer to.
                    sqliteCmd.CommandText = "SELECT brrId, COUNT(*) FROM issuedItem GROUP BY brrId";
                }
                else if (cmbTransaction.Text == "Issue")
                {
                    sqliteCmd.CommandText = "SELECT brrId, COUNT(*) FROM issuedItem GROUP BY brrId";
                }
                else if (cmbTransaction.Text == "Reissue")
                {
                    // Each issuedItem row counts as one issue. A non-null reissuedDate or
                    // returnDate marks that loan as also reissued or returned, so these counts are
                    // subsets of the issue count.
                    sqliteCmd.CommandText = "SELECT brrId, COUNT(*) FROM issuedItem where reissuedDate is not null GROUP BY brrId";
                }
                else if (cmbTransaction.Text == "Return")
                {
                    sqliteCmd.CommandText = "SELECT brrId, COUNT(*) FROM issuedItem where returnDate is not null GROUP BY brrId";
                }
                sqliteCmd.CommandType = CommandType.Text;
                sqliteDtr = sqliteCmd.ExecuteReader();
                // Load runs only when rows exist, so an empty result leaves dataT with no columns.
                // The check below uses that to detect missing data.
                if (sqliteDtr.HasRows)
                {
                    dataT.Load(sqliteDtr);
                }
                sqliteDtr.Close();
                // With nothing to rank, a message names the chosen transaction type and the method
                // returns with only the column headers in the grid.
                if (dataT.Columns.Count == 0)
                {
                    MessageBox.Show("No " + cmbTransaction.Text + " data found.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (cmbCategory.Text == "All Category")
                {
                    if (cmbTransaction.Text == "All Transactions")
                    {
                        // Example: a borrower with 5 issue rows, 2 of them reissued and 4
                        // returned, ends with 5 + 2 + 4 = 11. The sum overwrites column 1 so the
                        // sort below ranks by the combined figure.
                        int totIssued = 0;
                        foreach (DataRow d in dataT.Rows)
                        {
                            totIssued = 0;
                            totIssued = Convert.ToInt32(d[1].ToString());
                            // A fresh command per borrower carries the single @brrId parameter,
                            // which both COUNT queries then reuse.
                            sqliteCmd = sqliteCon.CreateCommand();
                            sqliteCmd.CommandText = "SELECT COUNT(id) FROM issuedItem where brrId=@brrId and reissuedDate is not null";
                            sqliteCmd.Parameters.AddWithValue("@brrId", d[0].ToString());
                            totIssued += Convert.ToInt32(sqliteCmd.ExecuteScalar().ToString());
                            sqliteCmd.CommandText = "SELECT COUNT(id) FROM issuedItem where brrId=@brrId and returnDate is not null";
                            totIssued += Convert.ToInt32(sqliteCmd.ExecuteScalar().ToString());
                            d[1] = totIssued;
                        }
                    }
                    // Most sorts descending and Least ascending; any other report type leaves the
                    // query's order. ToTable copies the rows in the view's order, so the loop can
                    // rank them by position.
                    if (lstbReportType.SelectedItem.ToString() == "Most Active Borrower")
                    {
                        dataT.DefaultView.Sort = "COUNT(*) desc";
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Least Active Borrower")
                    {
                        dataT.DefaultView.Sort = "COUNT(*) asc";
                    }
                    dataT = dataT.DefaultView.ToTable();
                    // numUpto caps the rows shown, and 0 means no cap. Example: with 10 sorted
                    // borrowers and a cap of 3, ranks 1 to 3 are added and the loop breaks when
                    // seq reaches 3.
                    int upToSeq = Convert.ToInt32(numUpto.Value);
                    int seq = 0;
                    string brrName = "";
                    foreach (DataRow d in dataT.Rows)
                    {
                        if (upToSeq > 0 && seq == upToSeq)
                        {
                            break;
                        }
                        // The name is looked up per shown row. A missing borrowerDetails record
                        // leaves it blank, and if several records share the id, the last one read
                        // wins.
                        brrName = "";
                        sqliteCmd = sqliteCon.CreateCommand();
                        sqliteCmd.CommandText = "SELECT brrName from borrowerDetails where brrId=@brrId";
                        sqliteCmd.CommandType = CommandType.Text;
                        sqliteCmd.Parameters.AddWithValue("@brrId", d[0].ToString());
                        sqliteDtr = sqliteCmd.ExecuteReader();
                        if (sqliteDtr.HasRows)
                        {
                            while (sqliteDtr.Read())
                            {
                                brrName = sqliteDtr["brrName"].ToString();
                            }
                        }
                        sqliteDtr.Close();
                        seq += 1;
                        dgvReport.Rows.Add(new object[] { seq, brrName, d[0].ToString(), d[1].ToString() });
                        // DoEvents lets the form repaint and handle input while rows are added one
                        // at a time.
                        Application.DoEvents();
                    }
                    dgvReport.ClearSelection();
                    // ttlIssued counts every borrower with a matching transaction in the whole
                    // sorted table, not just the capped rows. notIssued is the total number of
                    // borrowers minus that.
                    ttlIssued = dataT.Rows.Count;
                    sqliteCmd = sqliteCon.CreateCommand();
                    sqliteCmd.CommandText = "select count(id) from borrowerDetails;";
                    sqliteCmd.CommandType = CommandType.Text;
                    notIssued = Convert.ToInt32(sqliteCmd.ExecuteScalar().ToString()) - ttlIssued;
                }
                else
                {
                    // In the category branch, counts from the query above cover every borrower and
                    // are then narrowed to the category's borrower ids with a DataView row filter.
                    sqliteCmd.CommandText = "SELECT brrId FROM borrowerDetails where brrCategory=@brrCategory";
                    sqliteCmd.CommandType = CommandType.Text;
                    sqliteCmd.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                    sqliteDtr = sqliteCmd.ExecuteReader();
                    List<string> brrId = new List<string>();
                    if (sqliteDtr.HasRows)
                    {
                        brrId = sqliteDtr.Cast<IDataRecord>().Select(r => (string)r["brrId"]).ToList();
                    }
                    sqliteDtr.Close();
                    string accBarrier = "";
                    string accVar = "";
                    string brrName = "";
                    DataView viewTable = new DataView();
                    DataTable dataTable = new DataTable();
                    // Example: ids A1 and B2 give the filter brrId IN ('A1','B2'). A category with
                    // no borrowers gives brrId IN (''), which keeps no row with a non-empty id.
                    accBarrier = string.Join("','", brrId);
                    accVar = "brrId IN ('" + accBarrier + "')";
                    viewTable = dataT.DefaultView;
                    viewTable.RowFilter = accVar;
                    dataTable = viewTable.ToTable();
                    if (dataTable.Rows.Count > 0)
                    {
                        int totIssued = 0;
                        // For All Transactions, reissues and returns are added to each issue count
                        // before the sort, so the rank and the cap follow the whole total.
                        if (cmbTransaction.Text == "All Transactions")
                        {
                            foreach (DataRow d in dataTable.Rows)
                            {
                                totIssued = Convert.ToInt32(d[1].ToString());
                                sqliteCmd = sqliteCon.CreateCommand();
                                sqliteCmd.CommandText = "SELECT COUNT(id) FROM issuedItem where brrId=@brrId and reissuedDate is not null";
                                sqliteCmd.Parameters.AddWithValue("@brrId", d[0].ToString());
                                totIssued += Convert.ToInt32(sqliteCmd.ExecuteScalar().ToString());
                                sqliteCmd.CommandText = "SELECT COUNT(id) FROM issuedItem where brrId=@brrId and returnDate is not null";
                                totIssued += Convert.ToInt32(sqliteCmd.ExecuteScalar().ToString());
                                d[1] = totIssued;
                            }
                        }
                        if (lstbReportType.SelectedItem.ToString() == "Most Active Borrower")
                        {
                            dataTable.DefaultView.Sort = "COUNT(*) desc";
                        }
                        else if (lstbReportType.SelectedItem.ToString() == "Least Active Borrower")
                        {
                            dataTable.DefaultView.Sort = "COUNT(*) asc";
                        }
                        dataTable = dataTable.DefaultView.ToTable();
                        int upToSeq = Convert.ToInt32(numUpto.Value);
                        int seq = 0;
                        foreach (DataRow d in dataTable.Rows)
                        {
                            if (upToSeq > 0 && seq == upToSeq)
                            {
                                break;
                            }
                            // In this branch the total is read back as an int for display, while
                            // the other branches pass it as text.
                            totIssued = Convert.ToInt32(d[1].ToString());
                            brrName = "";
                            // The command reused here can still carry @brrId or @brrCategory from
                            // earlier queries. Clearing it first leaves exactly one @brrId bound.
                            sqliteCmd.CommandText = "SELECT brrName FROM borrowerDetails where brrId=@brrId";
                            sqliteCmd.CommandType = CommandType.Text;
                            sqliteCmd.Parameters.Clear();
                            sqliteCmd.Parameters.AddWithValue("@brrId", d[0].ToString());
                            sqliteDtr = sqliteCmd.ExecuteReader();
                            if (sqliteDtr.HasRows)
                            {
                                while (sqliteDtr.Read())
                                {
                                    brrName = sqliteDtr[0].ToString();
                                }
                            }
                            sqliteDtr.Close();
                            seq += 1;
                            dgvReport.Rows.Add(new object[] { seq, brrName, d[0].ToString(), totIssued });
                            Application.DoEvents();
                        }
                    }
                    // This also runs when no borrower of the category has transactions; then
                    // ttlIssued is 0 and notIssued equals the category's borrower count.
                    dgvReport.ClearSelection();
                    ttlIssued = dataTable.Rows.Count;
                    sqliteCmd = sqliteCon.CreateCommand();
                    sqliteCmd.CommandText = "select count(id) from borrowerDetails where brrCategory=@brrCategory;";
                    sqliteCmd.CommandType = CommandType.Text;
                    sqliteCmd.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                    notIssued = Convert.ToInt32(sqliteCmd.ExecuteScalar().ToString()) - ttlIssued;
                }
                // dtpFrom is set to the issueDate of the lowest-id issuedItem row so the form
                // shows where the counted period begins. A value that does not parse as dd/MM/yyyy
                // is ignored and the picker keeps its date.
                sqliteCmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
                sqliteDtr = sqliteCmd.ExecuteReader();
                if (sqliteDtr.HasRows)
                {
                    while (sqliteDtr.Read())
                    {
                        try
                        {
                            dtpFrom.Value = DateTime.ParseExact(sqliteDtr["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                        }
                        catch
                        {

                        }
                    }
                }
                sqliteDtr.Close();
            }
            else
            {
                // In range mode dataT is built by hand, with brrId as text and tranCount as Int32,
                // and filled by tallying transactions day by day.
                DataColumn Column1 = new DataColumn();
                Column1.ColumnName = "brrId";
                Column1.Caption = "brrId";
                dataT.Columns.Add(Column1);
                Column1 = new DataColumn();
                Column1.DataType = typeof(Int32);
                Column1.ColumnName = "tranCount";
                Column1.Caption = "tranCount";
                dataT.Columns.Add(Column1);

                // Only ids in this list are tallied, which is how the category choice is applied
                // in range mode. The list's size also feeds notIssued.
                List<string> brrId = new List<string>();
                if (cmbCategory.Text == "All Category")
                {
                    sqliteCmd.CommandText = "select brrId from borrowerDetails";
                    sqliteCmd.CommandType = CommandType.Text;
                }
                else
                {
                    sqliteCmd.CommandText = "select brrId from borrowerDetails where brrCategory=@brrCategory";
                    sqliteCmd.CommandType = CommandType.Text;
                    sqliteCmd.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                }
                sqliteDtr = sqliteCmd.ExecuteReader();
                if (sqliteDtr.HasRows)
                {
                    brrId = sqliteDtr.Cast<IDataRecord>().Select(r => (string)r["brrId"]).ToList();
                }
                sqliteDtr.Close();

                // Visits each day from dtpFrom to dtpTo inclusive, by date part only. If From is
                // after To the loop never runs and the report is empty.
                DateTime rDate = dtpFrom.Value.Date;
                string filterDate = "";
                DataRow[] foundRow;
                int count = 0;
                while (rDate <= dtpTo.Value.Date)
                {
                    // The day is built in the stored text form and matched by equality. For
                    // example, day 5 of month 3 becomes "05/03/" followed by the four-digit year.
                    filterDate = rDate.Day.ToString("00") + "/" + rDate.Month.ToString("00") + "/" + rDate.Year.ToString("0000");
                    if (cmbTransaction.Text == "All Transactions")
                    {
                        // A row matches at most once per day even if two of its dates fall on it.
                        // An issue and return on the same day count as one transaction; the same
                        // two on different days count as two.
                        sqliteCmd.CommandText = "SELECT brrId,returnDate,reissuedDate FROM issuedItem where issueDate=@filterDate or reissuedDate=@filterDate or returnDate=@filterDate";
                    }
                    else if (cmbTransaction.Text == "Issue")
                    {
                        sqliteCmd.CommandText = "SELECT brrId FROM issuedItem where issueDate=@filterDate";
                    }
                    else if (cmbTransaction.Text == "Reissue")
                    {
                        sqliteCmd.CommandText = "SELECT brrId FROM issuedItem where reissuedDate=@filterDate";
                    }
                    else if (cmbTransaction.Text == "Return")
                    {
                        sqliteCmd.CommandText = "SELECT brrId FROM issuedItem where returnDate=@filterDate";
                    }
                    sqliteCmd.CommandType = CommandType.Text;
                    // Parameters are cleared each day so only the current @filterDate is bound,
                    // which also drops the @brrCategory added for the id query.
                    sqliteCmd.Parameters.Clear();
                    sqliteCmd.Parameters.AddWithValue("@filterDate", filterDate);
                    sqliteDtr = sqliteCmd.ExecuteReader();
                    if (sqliteDtr.HasRows)
                    {
                        while (sqliteDtr.Read())
                        {
                            // Transactions of borrowers outside the id list are skipped. A
                            // borrower's first hit adds a row with count 1 and later hits
                            // increment it, so a borrower matched on three days ends with
                            // tranCount 3.
                            if (brrId.IndexOf(sqliteDtr["brrId"].ToString()) != -1)
                            {
                                foundRow = dataT.Select("brrId='" + sqliteDtr["brrId"].ToString() + "'");
                                if (foundRow.Count() > 0)
                                {
                                    count = Convert.ToInt32(foundRow[0][1].ToString());
                                    count += 1;
                                    foundRow[0][1] = count;
                                }
                                else
                                {
                                    dataT.Rows.Add(sqliteDtr["brrId"].ToString(), 1);
                                }
                            }
                        }
                    }
                    sqliteDtr.Close();
                    rDate = rDate.AddDays(1);
                }
                // tranCount is typed Int32, so the sort orders it numerically.
                if (dataT.Rows.Count > 0)
                {
                    if (lstbReportType.SelectedItem.ToString() == "Most Active Borrower")
                    {
                        dataT.DefaultView.Sort = "tranCount desc";
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Least Active Borrower")
                    {
                        dataT.DefaultView.Sort = "tranCount asc";
                    }
                    dataT = dataT.DefaultView.ToTable();
                    int upToSeq = Convert.ToInt32(numUpto.Value);
                    int seq = 0;
                    foreach (DataRow d in dataT.Rows)
                    {
                        if (upToSeq > 0 && seq == upToSeq)
                        {
                            break;
                        }
                        brrName = "";
                        sqliteCmd.CommandText = "SELECT brrName FROM borrowerDetails where brrId=@brrId";
                        sqliteCmd.CommandType = CommandType.Text;
                        sqliteCmd.Parameters.Clear();
                        sqliteCmd.Parameters.AddWithValue("@brrId", d[0].ToString());
                        sqliteDtr = sqliteCmd.ExecuteReader();
                        if (sqliteDtr.HasRows)
                        {
                            while (sqliteDtr.Read())
                            {
                                brrName = sqliteDtr[0].ToString();
                            }
                        }
                        sqliteDtr.Close();
                        seq += 1;
                        dgvReport.Rows.Add(new object[] { seq, brrName, d[0].ToString(), d[1].ToString() });
                        Application.DoEvents();
                    }
                }
                dgvReport.ClearSelection();
                // ttlIssued counts borrowers with at least one transaction in the range, and
                // notIssued counts the rest of the listed borrowers.
                ttlIssued = dataT.Rows.Count;
                notIssued = brrId.Count - ttlIssued;
            }
            sqliteCon.Close();
        }
        /// <summary>
        /// Ranks item titles by circulation. Copies are grouped by title: the issuedItem rows of
        /// every accession number with a title add to that title's totals, so the ranking is per
        /// title rather than per copy.
        /// </summary>
        private void MostOrLeastCirculatedItems()
        {
            lblInfo1.Visible = false;
            lblInfo2.Visible = false;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;

            dgvReport.Columns.Clear();
            dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            DataGridViewTextBoxColumn Column = new DataGridViewTextBoxColumn();
            Column.HeaderText = "Rank";
            Column.ValueType = typeof(int);
            Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column.Width = 100;
            dgvReport.Columns.Add(Column);
            Column = new DataGridViewTextBoxColumn();
            Column.HeaderText = "Title of Item";
            Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column.Width = 500;
            dgvReport.Columns.Add(Column);
            Column = new DataGridViewTextBoxColumn();
            if (cmbTransaction.Text == "All Transactions")
            {
                Column.HeaderText = "Total Transactions";
            }
            else if (cmbTransaction.Text == "Issue")
            {
                Column.HeaderText = "Total Issue";
            }
            else if (cmbTransaction.Text == "Reissue")
            {
                Column.HeaderText = "Total Reissue";
            }
            else if (cmbTransaction.Text == "Return")
            {
                Column.HeaderText = "Total Return";
            }
            Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column.Width = 150;
            dgvReport.Columns.Add(Column);

            SQLiteConnection sqliteCon = ConnectionClass.sqliteConnection();
            if (sqliteCon.State == System.Data.ConnectionState.Closed)
            {
                sqliteCon.Open();
            }

            SQLiteCommand sqliteCmd = sqliteCon.CreateCommand();
            // The subcategory filter applies only when a specific category is chosen; All Category
            // takes every title.
            if (cmbCategory.Text == "All Category")
            {
                sqliteCmd.CommandText = "select distinct itemTitle from itemDetails";
            }
            else
            {
                if (cmbSubcategory.Text == "All Subcategory")
                {
                    sqliteCmd.CommandText = "select distinct itemTitle from itemDetails where itemCat=@itemCat";
                    sqliteCmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                }
                else
                {
                    sqliteCmd.CommandText = "select distinct itemTitle from itemDetails where itemCat=@itemCat and itemSubCat=@itemSubCat";
                    sqliteCmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                    sqliteCmd.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                }
            }
            sqliteCmd.CommandType = CommandType.Text;
            SQLiteDataReader sqliteDtr = sqliteCmd.ExecuteReader();
            List<string> itemTitles = new List<string>();
            if (sqliteDtr.HasRows)
            {
                itemTitles = sqliteDtr.Cast<IDataRecord>().Select(r => (string)r["itemTitle"]).ToList();
            }
            sqliteDtr.Close();

            // The whole issuedItem table is loaded once and filtered in memory for each title. If
            // it has no rows, the grid keeps only its headers and the summary fields are left
            // unchanged.
            List<string> accession = new List<string>();
            DataTable dTable = new DataTable();
            sqliteCmd.CommandText = "select * from issuedItem";
            sqliteCmd.CommandType = CommandType.Text;
            sqliteDtr = sqliteCmd.ExecuteReader();

            if (sqliteDtr.HasRows)
            {
                dTable.Load(sqliteDtr);
                sqliteDtr.Close();

                string accBarrier = "";
                string accVar = "";
                DataView viewTable = new DataView();
                DataTable dataTable = new DataTable();
                // totFinTable holds one row per title: the title text and an Int32 total, which
                // the sort reads.
                DataTable totFinTable = new DataTable();
                DataColumn Column1 = new DataColumn();
                Column1.ColumnName = "Title";
                Column1.Caption = "Title";
                totFinTable.Columns.Add(Column1);

                Column1 = new DataColumn();
                Column1.DataType = typeof(Int32);
                Column1.ColumnName = "Total";
                Column1.Caption = "Total";
                totFinTable.Columns.Add(Column1);

                foreach (string title in itemTitles)
                {
                    accession.Clear();
                    // Accessions are looked up by title alone, so copies with the same title in
                    // other categories also count toward it.
                    sqliteCmd.CommandText = "select itemAccession from itemDetails where itemTitle=@itemTitle";
                    sqliteCmd.CommandType = CommandType.Text;
                    sqliteCmd.Parameters.AddWithValue("@itemTitle", title);
                    sqliteDtr = sqliteCmd.ExecuteReader();
                    if (sqliteDtr.HasRows)
                    {
                        accession = sqliteDtr.Cast<IDataRecord>().Select(r => (string)r["itemAccession"]).ToList();
                    }
                    sqliteDtr.Close();

                    // The same IN-list filter is used as for borrowers; for example, accessions X1
                    // and X2 give itemAccession IN ('X1','X2').
                    accBarrier = string.Join("','", accession);
                    accVar = "itemAccession IN ('" + accBarrier + "')";
                    viewTable = dTable.DefaultView;
                    viewTable.RowFilter = accVar;
                    dataTable = viewTable.ToTable();
                    if (dataTable.Rows.Count > 0)
                    {
                        // The form's ttlIssued, ttlReissue and ttlReturned fields serve as
                        // per-title counters here. In all-time mode every row is an issue, and a
                        // non-empty reissuedDate or returnDate counts as a reissue or return; a
                        // database null reads as empty text.
                        if (rdbAll.Checked)
                        {
                            ttlIssued = dataTable.Rows.Count;
                            ttlReissue = dataTable.AsEnumerable().Where(x => x["reissuedDate"].ToString() != "").ToList().Count();
                            ttlReturned = dataTable.AsEnumerable().Where(x => x["returnDate"].ToString() != "").ToList().Count();
                        }
                        else
                        {
                            // Range mode counts each date column separately per day, so one loan
                            // issued and returned within the range adds one issue and one return.
                            ttlIssued = 0;
                            ttlReissue = 0;
                            ttlReturned = 0;
                            DateTime rDate = dtpFrom.Value.Date;
                            string filterDate = "";
                            while (rDate <= dtpTo.Value.Date)
                            {
                                filterDate = rDate.Day.ToString("00") + "/" + rDate.Month.ToString("00") + "/" + rDate.Year.ToString("0000");
                                ttlIssued += dataTable.AsEnumerable().Where(x => x["issueDate"].ToString() == filterDate).ToList().Count();
                                ttlReissue += dataTable.AsEnumerable().Where(x => x["reissuedDate"].ToString() == filterDate).ToList().Count();
                                ttlReturned += dataTable.AsEnumerable().Where(x => x["returnDate"].ToString() == filterDate).ToList().Count();
                                rDate = rDate.AddDays(1);
                            }
                        }
                        // Example: a title with 3 issues, 1 reissue and 2 returns totals 6. Under
                        // All Transactions a title with any loan rows is added even if its range
                        // total is 0, so it can rank in the Least list. The single-type choices
                        // add a title only when its count is above zero.
                        if (cmbTransaction.Text == "All Transactions")
                        {
                            totFinTable.Rows.Add(title, ttlIssued + ttlReissue + ttlReturned);
                        }
                        else if (cmbTransaction.Text == "Issue" && ttlIssued > 0)
                        {
                            totFinTable.Rows.Add(title, ttlIssued);
                        }
                        else if (cmbTransaction.Text == "Reissue" && ttlReissue > 0)
                        {
                            totFinTable.Rows.Add(title, ttlReissue);
                        }
                        else if (cmbTransaction.Text == "Return" && ttlReturned > 0)
                        {
                            totFinTable.Rows.Add(title, ttlReturned);
                        }
                    }
                }

                // As with borrowers, ToTable fixes the sorted order so rows can be ranked by
                // position.
                if (lstbReportType.SelectedItem.ToString() == "Most Circulated Items")
                {
                    totFinTable.DefaultView.Sort = "Total desc";
                }
                else if (lstbReportType.SelectedItem.ToString() == "Least Circulated Items")
                {
                    totFinTable.DefaultView.Sort = "Total asc";
                }
                totFinTable = totFinTable.DefaultView.ToTable();
                // numUpto caps the shown titles the same way, with 0 meaning no cap.
                int upToSeq = Convert.ToInt32(numUpto.Value);
                int seq = 0;
                foreach (DataRow d in totFinTable.Rows)
                {
                    if (upToSeq > 0 && seq == upToSeq)
                    {
                        break;
                    }
                    seq += 1;
                    dgvReport.Rows.Add(new object[] { seq, d[0].ToString(), d[1].ToString() });
                    Application.DoEvents();
                }
                dgvReport.ClearSelection();
                // ttlIssued is reused to hold the number of ranked titles. notIssued is set to the
                // number of distinct titles in scope, a full count rather than the difference used
                // in the borrower report.
                ttlIssued = totFinTable.Rows.Count;
                if (cmbCategory.Text == "All Category")
                {
                    sqliteCmd.CommandText = "select count(distinct itemTitle) from itemDetails";
                }
                else
                {
                    if (cmbSubcategory.Text == "All Subcategory")
                    {
                        sqliteCmd.CommandText = "select count(distinct itemTitle) from itemDetails where itemCat=@itemCat";
                        sqliteCmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                    }
                    else
                    {
                        sqliteCmd.CommandText = "select count(distinct itemTitle) from itemDetails where itemCat=@itemCat and itemSubCat=@itemSubCat";
                        sqliteCmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                        sqliteCmd.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                    }
                }
                sqliteCmd.CommandType = CommandType.Text;
                notIssued = Convert.ToInt32(sqliteCmd.ExecuteScalar().ToString());
                // In all-time mode dtpFrom is moved to the first recorded issue date, as in the
                // borrower report.
                if (rdbAll.Checked)
                {
                    sqliteCmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
                    sqliteDtr = sqliteCmd.ExecuteReader();
                    if (sqliteDtr.HasRows)
                    {
                        while (sqliteDtr.Read())
                        {
                            try
                            {
                                dtpFrom.Value = DateTime.ParseExact(sqliteDtr["issueDate"].ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                            }
                            catch
                            {

                            }
                        }
                    }
                    sqliteDtr.Close();
                }
            }
            sqliteCon.Close();
        }
    }
}
