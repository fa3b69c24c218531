/*
 * Fills the report grid from the SQLite database in two ways. AllItemsData reads the user-selected
 * columns of itemDetails and can narrow them by category, subcategory, a day-by-day entry date
 * range and a single-column search value; each row is appended with a running serial number.
 * AllBorrowerHistory finds every borrower id in issuedItem and turns their records into grid rows,
 * one per issue, reissue or return event, counting each kind in form-level totals. Both methods
 * read the form's combo boxes, radio buttons and date pickers, and append to dgvReport. Both then
 * update the info labels, and when rdbAll is checked they move dtpFrom to the date on the
 * lowest-id stored record.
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
        #region Item Data Filter

        /// <summary>
        /// Builds a SELECT whose column list is the names in selctedColumnsList joined by commas,
        /// so those names go straight into the SQL text while user-entered values go in as
        /// parameters. If the list is empty, no query runs and only the labels are refreshed. Each
        /// result row fills dgvReport cells left to right: a serial number first, then the selected
        /// columns in list order.
        /// </summary>
        private void AllItemsData()
        {
            // The connection is opened only when it comes back closed, so one that is already open
            // is used as is; it is closed near the end of the method.
            SQLiteConnection con = ConnectionClass.sqliteConnection();
            if (con.State == ConnectionState.Closed)
            {
                con.Open();
            }
            SQLiteCommand cmd = con.CreateCommand();
            string colFetchList = "";

            // With "All Category" the subcategory and the search filter are not consulted; only
            // the date mode can narrow the rows.
            if (cmbCategory.Text == "All Category")
            {
                colFetchList = string.Join(",", selctedColumnsList.ToArray());
                if (colFetchList != "")
                {
                    string dataSql = "select " + colFetchList + " from itemDetails";
                    // Dates are stored as dd/MM/yyyy text, and range comparisons on that text
                    // would not follow calendar order, so each day from dtpFrom to dtpTo is
                    // matched with an exact equality query. If dtpFrom is later than dtpTo the
                    // loop body never runs and no rows are added.
                    if (rdbDate.Checked)
                    {
                        DateTime day = dtpFrom.Value.Date;
                        string fromDate = "";
                        SQLiteDataReader rdr;
                        while (day <= dtpTo.Value.Date)
                        {

                            // The SQL is rebuilt from scratch on every pass because the where
                            // clause is appended below; reusing the previous string would stack
                            // one entryDate condition per day already visited.
                            dataSql = "select " + colFetchList + " from itemDetails";
                            // Builds the stored text form of the day: day 5 of month 3 becomes
                            // "05/03/" followed by the four-digit year, padded so it matches the
                            // dd/MM/yyyy strings in entryDate exactly.
                            fromDate = day.Day.ToString("00") + "/" + day.Month.ToString("00") + "/" + day.Year.ToString("0000");
                            dataSql = dataSql + " where entryDate=@entryDate";
                            // A fresh command per day keeps @entryDate from being added a second
                            // time to a command that already has it.
                            cmd = con.CreateCommand();
                            cmd.CommandText = dataSql;
                            cmd.Parameters.AddWithValue("@entryDate", fromDate);
                            rdr = cmd.ExecuteReader();
                            if (rdr.HasRows)
                            {
                                DataTable dtOrder = new DataTable();
                                dtOrder.Load(rdr);
                                foreach (DataRow ro in dtOrder.Rows)
                                {
                                    // The serial is the current row count plus one, so with 3 rows
                                    // already in the grid the next row gets 4. The serial and the
                                    // row's values are joined with '^' and split back into a
                                    // string array, giving a string per cell with the serial
                                    // first. The Cast<string> requires every selected column value
                                    // to be a string.
                                    string arr = (dgvReport.Rows.Count + 1) + "^" + string.Join("^", ro.ItemArray.Cast<string>().ToArray().ToArray());
                                    string[] arrData = arr.Split('^');
                                    dgvReport.Rows.Add(arrData);
                                    // Lets the form repaint and respond while a long result set is
                                    // loaded row by row on the UI thread.
                                    Application.DoEvents();

                                }
                            }
                            rdr.Close();
                            // Move to the next calendar day; AddDays handles month and year ends,
                            // so month 1 day 31 is followed by month 2 day 1.
                            day = day.AddDays(1);
                        }

                    }
                    else
                    {

                        // Without date mode the whole itemDetails table is read in one query, with
                        // no where clause.
                        cmd = con.CreateCommand();
                        cmd.CommandText = dataSql;
                        SQLiteDataReader rdr = cmd.ExecuteReader();
                        if (rdr.HasRows)
                        {
                            DataTable dtOrder = new DataTable();
                            dtOrder.Load(rdr);
                            foreach (DataRow ro in dtOrder.Rows)
                            {
                                string arr = (dgvReport.Rows.Count + 1) + "^" + string.Join("^", ro.ItemArray.Cast<string>().ToArray().ToArray());
                                string[] arrData = arr.Split('^');
                                dgvReport.Rows.Add(arrData);
                                Application.DoEvents();
                            }
                        }
                        rdr.Close();
                    }
                }
            }
            else
            {
                colFetchList = string.Join(",", selctedColumnsList.ToArray());
                if (colFetchList != "")
                {


                    // Looks up the caption list for the chosen category. Any search field that is
                    // not one of the fixed item columns is resolved through this list further
                    // down.
                    string[] capInfoArr = null;
                    cmd.CommandText = "select capInfo from itemSettings where catName=@catName";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);
                    SQLiteDataReader rdrx = cmd.ExecuteReader();
                    if (rdrx.HasRows)
                    {
                        while (rdrx.Read())
                        {
                            // The caption text is split on '$'. If several rows match, the last
                            // one read wins; if none match, capInfoArr stays null.
                            capInfoArr = rdrx["capInfo"].ToString().Split('$');
                        }
                    }
                    rdrx.Close();

                    // The category always filters. The subcategory filter is added only when a
                    // specific subcategory is chosen, and the @itemSubCat parameter is bound under
                    // the same test, so the SQL and its parameters stay in step.
                    string dataSql = "select " + colFetchList + " from itemDetails where itemCat=@itemCat";
                    if (cmbSubcategory.Text != "All Subcategory")
                    {
                        dataSql = "select " + colFetchList + " from itemDetails where itemCat=@itemCat and itemSubCat=@itemSubCat";
                    }
                    if (rdbDate.Checked)
                    {
                        DateTime day = dtpFrom.Value.Date;
                        string fromDate = "";

                        while (day <= dtpTo.Value.Date)
                        {
                            // Rebuilt each day for the same reason as in the all-category loop:
                            // every condition below is appended, and a carried-over string would
                            // repeat them.
                            dataSql = "select " + colFetchList + " from itemDetails where itemCat=@itemCat";
                            if (cmbSubcategory.Text != "All Subcategory")
                            {
                                dataSql = "select " + colFetchList + " from itemDetails where itemCat=@itemCat and itemSubCat=@itemSubCat";
                            }
                            fromDate = day.Day.ToString("00") + "/" + day.Month.ToString("00") + "/" + day.Year.ToString("0000");
                            // Uses "and" because the itemCat where clause is always present in
                            // this branch.
                            dataSql = dataSql + " and entryDate=@entryDate";
                            // Maps the search-by choice shown to the user onto one itemDetails
                            // column and appends an equality test against @fieldName. collate
                            // nocase makes the match ignore letter case, so "abc" finds "ABC".
                            // filteredColumn keeps the chosen column name in a form-level field.
                            if (chkbFilter.Checked)
                            {

                                if (cmbSearchBy.Text == "Accession No")
                                {
                                    filteredColumn = "itemAccession";
                                    dataSql += " and itemAccession=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "ISBN")
                                {
                                    filteredColumn = "itemIsbn";
                                    dataSql += " and itemIsbn=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "Title")
                                {
                                    filteredColumn = "itemTitle";
                                    dataSql += " and itemTitle=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "Subject")
                                {
                                    filteredColumn = "itemSubject";
                                    dataSql += " and itemSubject=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "Author")
                                {
                                    filteredColumn = "itemAuthor";
                                    dataSql += " and itemAuthor=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "Classification No")
                                {
                                    filteredColumn = "itemClassification";
                                    dataSql += " and itemClassification=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "Rack No./Location")
                                {
                                    filteredColumn = "rackNo";
                                    dataSql += " and rackNo=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "No of Pages")
                                {
                                    filteredColumn = "totalPages";
                                    dataSql += " and totalPages=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "Price")
                                {
                                    filteredColumn = "itemPrice";
                                    dataSql += " and itemPrice=@fieldName collate nocase";
                                }
                                else if (cmbSearchBy.Text == "Entry Date")
                                {
                                    filteredColumn = "entryDate";
                                    dataSql += " and entryDate=@fieldName collate nocase";
                                }
                                else
                                {
                                    // Custom fields are matched by caption. Each non-empty entry
                                    // has the form number, underscore, caption, and the number
                                    // selects addInfo1 to addInfo8. For example, the entries
                                    // "1_Edition" and "2_Volume" with "Volume" chosen append a
                                    // test on addInfo2. Empty entries, such as one left by a
                                    // trailing '$', are skipped. If no entry matches, no condition
                                    // is added and @fieldName is bound but not referenced in the
                                    // SQL.
                                    foreach (string cp in capInfoArr)
                                    {
                                        if (cp != "")
                                        {
                                            if ("1_" + cmbSearchBy.Text == cp)
                                            {
                                                filteredColumn = "addInfo1";
                                                dataSql += " and addInfo1=@fieldName collate nocase";
                                            }
                                            else if ("2_" + cmbSearchBy.Text == cp)
                                            {
                                                filteredColumn = "addInfo2";
                                                dataSql += " and addInfo2=@fieldName collate nocase";
                                            }
                                            else if ("3_" + cmbSearchBy.Text == cp)
                                            {
                                                filteredColumn = "addInfo3";
                                                dataSql += " and addInfo3=@fieldName collate nocase";
                                            }
                                            else if ("4_" + cmbSearchBy.Text == cp)
                                            {
                                                filteredColumn = "addInfo4";
                                                dataSql += " and addInfo4=@fieldName collate nocase";
                                            }
                                            else if ("5_" + cmbSearchBy.Text == cp)
                                            {
                                                filteredColumn = "addInfo5";
                                                dataSql += " and addInfo5=@fieldName collate nocase";
                                            }
                                            else if ("6_" + cmbSearchBy.Text == cp)
                                            {
                                                filteredColumn = "addInfo6";
                                                dataSql += " and addInfo6=@fieldName collate nocase";
                                            }
                                            else if ("7_" + cmbSearchBy.Text == cp)
                                            {
                                                filteredColumn = "addInfo7";
                                                dataSql += " and addInfo7=@fieldName collate nocase";
                                            }
                                            else if ("8_" + cmbSearchBy.Text == cp)
                                            {
                                                filteredColumn = "addInfo8";
                                                dataSql += " and addInfo8=@fieldName collate nocase";
                                            }
                                        }
                                    }
                                }
                                // A new command is created after the SQL text is final, and it
                                // gets only the parameters that this text can reference.
                                cmd = con.CreateCommand();
                                cmd.CommandText = dataSql;
                                cmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                if (cmbSubcategory.Text != "All Subcategory")
                                {
                                    cmd.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                                }
                                // The search value is bound as a parameter, so whatever is typed
                                // into txtbValue is compared as a value and is not read as SQL.
                                cmd.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                            }
                            else
                            {
                                cmd = con.CreateCommand();
                                cmd.CommandText = dataSql;
                                cmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                if (cmbSubcategory.Text != "All Subcategory")
                                {
                                    cmd.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                                }
                            }
                            // Added after both filter branches because every per-day query in this
                            // loop ends with the entryDate condition.
                            cmd.Parameters.AddWithValue("@entryDate", fromDate);
                            rdrx = cmd.ExecuteReader();
                            // Each day's matches are appended below the previous days, so the grid
                            // ends up in day order and, within a day, in the order the query
                            // returns.
                            if (rdrx.HasRows)
                            {
                                DataTable dtOrder = new DataTable();
                                dtOrder.Load(rdrx);
                                foreach (DataRow ro in dtOrder.Rows)
                                {
                                    string arr = (dgvReport.Rows.Count + 1) + "^" + string.Join("^", ro.ItemArray.Cast<string>().ToArray().ToArray());
                                    string[] arrData = arr.Split('^');
                                    dgvReport.Rows.Add(arrData);
                                    Application.DoEvents();
                                }
                            }
                            rdrx.Close();
                            day = day.AddDays(1);
                        }
                    }
                    else
                    {
                        // Same column mapping as the date loop, applied once to a single query
                        // over the category across all dates.
                        if (chkbFilter.Checked)
                        {
                            if (cmbSearchBy.Text == "Accession No")
                            {
                                filteredColumn = "itemAccession";
                                dataSql += " and itemAccession=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "ISBN")
                            {
                                filteredColumn = "itemIsbn";
                                dataSql += " and itemIsbn=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "Title")
                            {
                                filteredColumn = "itemTitle";
                                dataSql += " and itemTitle=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "Subject")
                            {
                                filteredColumn = "itemSubject";
                                dataSql += " and itemSubject=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "Author")
                            {
                                filteredColumn = "itemAuthor";
                                dataSql += " and itemAuthor=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "Classification No")
                            {
                                filteredColumn = "itemClassification";
                                dataSql += " and itemClassification=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "Rack No./Location")
                            {
                                filteredColumn = "rackNo";
                                dataSql += " and rackNo=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "No of Pages")
                            {
                                filteredColumn = "totalPages";
                                dataSql += " and totalPages=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "Price")
                            {
                                filteredColumn = "itemPrice";
                                dataSql += " and itemPrice=@fieldName collate nocase";
                            }
                            else if (cmbSearchBy.Text == "Entry Date")
                            {
                                filteredColumn = "entryDate";
                                dataSql += " and entryDate=@fieldName collate nocase";
                            }
                            else
                            {
                                // Same caption lookup as in the date loop, resolving a custom
                                // search field to one of addInfo1 to addInfo8.
                                foreach (string cp in capInfoArr)
                                {
                                    if (cp != "")
                                    {
                                        if ("1_" + cmbSearchBy.Text == cp)
                                        {
                                            filteredColumn = "addInfo1";
                                            dataSql += " and addInfo1=@fieldName collate nocase";
                                        }
                                        else if ("2_" + cmbSearchBy.Text == cp)
                                        {
                                            filteredColumn = "addInfo2";
                                            dataSql += " and addInfo2=@fieldName collate nocase";
                                        }
                                        else if ("3_" + cmbSearchBy.Text == cp)
                                        {
                                            filteredColumn = "addInfo3";
                                            dataSql += " and addInfo3=@fieldName collate nocase";
                                        }
                                        else if ("4_" + cmbSearchBy.Text == cp)
                                        {
                                            filteredColumn = "addInfo4";
                                            dataSql += " and addInfo4=@fieldName collate nocase";
                                        }
                                        else if ("5_" + cmbSearchBy.Text == cp)
                                        {
                                            filteredColumn = "addInfo5";
                                            dataSql += " and addInfo5=@fieldName collate nocase";
                                        }
                                        else if ("6_" + cmbSearchBy.Text == cp)
                                        {
                                            filteredColumn = "addInfo6";
                                            dataSql += " and addInfo6=@fieldName collate nocase";
                                        }
                                        else if ("7_" + cmbSearchBy.Text == cp)
                                        {
                                            filteredColumn = "addInfo7";
                                            dataSql += " and addInfo7=@fieldName collate nocase";
                                        }
                                        else if ("8_" + cmbSearchBy.Text == cp)
                                        {
                                            filteredColumn = "addInfo8";
                                            dataSql += " and addInfo8=@fieldName collate nocase";
                                        }
                                    }
                                }
                            }
                            cmd = con.CreateCommand();
                            cmd.CommandText = dataSql;
                            cmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                            if (cmbSubcategory.Text != "All Subcategory")
                            {
                                cmd.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                            }
                            cmd.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                        }
                        else
                        {
                            cmd = con.CreateCommand();
                            cmd.CommandText = dataSql;
                            cmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                            if (cmbSubcategory.Text != "All Subcategory")
                            {
                                cmd.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                            }
                        }
                        // Runs the single category query and fills the grid with the same
                        // serial-plus-values layout as the other branches.
                        rdrx = cmd.ExecuteReader();
                        if (rdrx.HasRows)
                        {
                            DataTable dtOrder = new DataTable();
                            dtOrder.Load(rdrx);
                            foreach (DataRow ro in dtOrder.Rows)
                            {
                                string arr = (dgvReport.Rows.Count + 1) + "^" + string.Join("^", ro.ItemArray.Cast<string>().ToArray().ToArray());
                                string[] arrData = arr.Split('^');
                                dgvReport.Rows.Add(arrData);
                                Application.DoEvents();
                            }
                        }
                        rdrx.Close();
                    }
                }
            }
            // In "all" mode the date pickers are moved so they show the period the report covers.
            // dtpFrom takes the entryDate of the itemDetails row with the lowest id, and dtpTo
            // becomes today.
            if (rdbAll.Checked)
            {
                // This reuses whichever command the branch above left in cmd, replacing only its
                // text.
                cmd.CommandText = "select [entryDate] from itemDetails order by [id] asc limit 1";
                SQLiteDataReader rdrFromDate = cmd.ExecuteReader();
                if (rdrFromDate.HasRows)
                {
                    while (rdrFromDate.Read())
                    {
                        try
                        {
                            // If the stored text is not in dd/MM/yyyy form, the exception is
                            // swallowed and dtpFrom keeps its previous value.
                            dtpFrom.Value = DateTime.ParseExact(rdrFromDate["entryDate"].ToString(), "dd/MM/yyyy",
                                  CultureInfo.InvariantCulture);
                        }
                        catch
                        { }
                    }
                }
                rdrFromDate.Close();
                dtpTo.Value = DateTime.Now.Date;

            }

            con.Close();
            // Only the first info label is used for the item report; the other three are hidden.
            lblInfo1.Visible = true;
            lblInfo2.Visible = false;
            lblInfo3.Visible = false;
            lblInfo4.Visible = false;
            // The label names the most specific selection and gives the grid's row count. A chosen
            // subcategory takes precedence over its category, and "All Category" shows that phrase
            // itself.
            if (cmbCategory.Text == "All Category")
            {


                lblInfo1.Text = cmbCategory.Text + " : " + dgvReport.Rows.Count.ToString();
            }
            else
            {
                if (cmbSubcategory.Text != "All Subcategory")
                {
                    lblInfo1.Text = cmbSubcategory.Text + " : " + dgvReport.Rows.Count.ToString();
                }
                else
                {
                    lblInfo1.Text = cmbCategory.Text + " : " + dgvReport.Rows.Count.ToString();
                }
            }
            // Removes the default selection so that no report row appears highlighted after
            // loading.
            dgvReport.ClearSelection();
        }


        #endregion
        #region Borrower Data Filter

        /// <summary>
        /// Produces one grid row per lending event. The cells are: serial, event date as a
        /// DateTime, borrower id, borrower name, item accession, action word ("Issue", "Reissue" or
        /// "Return") and the staff value recorded for that action. The ttlIssued, ttlReissue and
        /// ttlReturned fields are reset here and counted per added row, so they always match the
        /// rows this call adds.
        /// </summary>
        private void AllBorrowerHistory()
        {
            SQLiteConnection con = ConnectionClass.sqliteConnection();
            if (con.State == ConnectionState.Closed)
            {
                con.Open();
            }
            SQLiteCommand cmd = con.CreateCommand();
            string brrName = "";
            ttlReturned = 0;
            ttlIssued = 0;
            ttlReissue = 0;
            // Only borrowers that appear in issuedItem are reported, each id once, whether or not
            // a borrowerDetails row exists for them.
            cmd.CommandText = "select distinct brrId from issuedItem";
            cmd.CommandType = CommandType.Text;
            SQLiteDataReader rdrBrrId = cmd.ExecuteReader();
            brrIdList.Clear();
            if (rdrBrrId.HasRows)
            {
                // The reader is enumerated as IDataRecord rows, and each brrId is cast to string,
                // so the column must hold text. When there are no rows, the list keeps the empty
                // state from the Clear above.
                brrIdList = rdrBrrId.Cast<IDataRecord>().Select(r => (string)r["brrId"]).ToList();
            }
            rdrBrrId.Close();

            // This starting value is never shown; dtAct is overwritten by each parsed event date
            // before a row is added.
            DateTime dtAct = DateTime.Now.Date;
            foreach (string x in brrIdList)
            {
                // Reset for each borrower so that an id with no borrowerDetails row shows a blank
                // name, not the previous borrower's name.
                brrName = "";
                cmd.CommandText = "select brrName from borrowerDetails where brrId=@brrId";
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@brrId", x);
                rdrBrrId = cmd.ExecuteReader();
                if (rdrBrrId.HasRows)
                {
                    while (rdrBrrId.Read())
                    {
                        brrName = rdrBrrId["brrName"].ToString();
                    }
                }
                rdrBrrId.Close();
                // In "all" mode each issuedItem row of this borrower is read once, and its three
                // date columns are examined separately.
                if (rdbAll.Checked)
                {
                    cmd = con.CreateCommand();
                    cmd.CommandText = "select itemAccession,issueDate,returnDate,reissuedDate,issuedBy,reissuedBy,returnedBy from issuedItem where brrId=@brrId";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@brrId", x);
                    rdrBrrId = cmd.ExecuteReader();
                    if (rdrBrrId.HasRows)
                    {
                        while (rdrBrrId.Read())
                        {
                            // Each non-empty date column yields its own grid row and counter
                            // increment. For example, a record with an issue date and a return
                            // date but an empty reissue date adds two rows, "Issue" and "Return",
                            // raising ttlIssued and ttlReturned by one each.
                            if (rdrBrrId["issueDate"].ToString() != "" && rdrBrrId["issueDate"].ToString() != null)
                            {
                                dtAct = DateTime.ParseExact(rdrBrrId["issueDate"].ToString(), "dd/MM/yyyy",
                                             CultureInfo.InvariantCulture);
                                // Adds the event date as a DateTime, not as text, which lets the
                                // final sort on column 1 order the rows by calendar date.
                                dgvReport.Rows.Add(new object[] { dgvReport.Rows.Count + 1, dtAct, x, brrName, rdrBrrId["itemAccession"].ToString(), "Issue", rdrBrrId["issuedBy"].ToString() });
                                ttlIssued++;
                            }
                            if (rdrBrrId["reissuedDate"].ToString() != "" && rdrBrrId["reissuedDate"].ToString() != null)
                            {

                                dtAct = DateTime.ParseExact(rdrBrrId["reissuedDate"].ToString(), "dd/MM/yyyy",
                                             CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(new object[] { dgvReport.Rows.Count + 1, dtAct, x, brrName, rdrBrrId["itemAccession"].ToString(), "Reissue", rdrBrrId["reissuedBy"].ToString() });
                                ttlReissue++;
                            }
                            if (rdrBrrId["returnDate"].ToString() != "" && rdrBrrId["returnDate"].ToString() != null)
                            {
                                dtAct = DateTime.ParseExact(rdrBrrId["returnDate"].ToString(), "dd/MM/yyyy",
                                CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(new object[] { dgvReport.Rows.Count + 1, dtAct, x, brrName, rdrBrrId["itemAccession"].ToString(), "Return", rdrBrrId["returnedBy"].ToString() });
                                ttlReturned++;
                            }
                            Application.DoEvents();
                        }
                    }
                    rdrBrrId.Close();

                }
                else
                {
                    // In date mode, for each day in the range, the borrower's records are queried
                    // three times, once per date column matched against that day's text. A
                    // two-borrower, seven-day range therefore runs 42 event queries. A record
                    // issued and returned inside the range shows up on two different days.
                    DateTime day = dtpFrom.Value.Date;
                    string fromDate = "";

                    while (day <= dtpTo.Value.Date)
                    {
                        fromDate = day.Day.ToString("00") + "/" + day.Month.ToString("00") + "/" + day.Year.ToString("0000");
                        cmd = con.CreateCommand();
                        // Matches records whose issue date is this day. The stored text must be
                        // exactly dd/MM/yyyy, because the parameter is built in that form.
                        cmd.CommandText = "select itemAccession,issueDate,returnDate,reissuedDate,issuedBy from issuedItem where brrId=@brrId and issueDate=@actionDate";
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@brrId", x);
                        cmd.Parameters.AddWithValue("@actionDate", fromDate);
                        rdrBrrId = cmd.ExecuteReader();
                        if (rdrBrrId.HasRows)

                        {
                            while (rdrBrrId.Read())
                            {
                                dtAct = DateTime.ParseExact(rdrBrrId["issueDate"].ToString(), "dd/MM/yyyy",
                                          CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(new object[] { dgvReport.Rows.Count + 1, dtAct, x, brrName, rdrBrrId["itemAccession"].ToString(), "Issue", rdrBrrId["issuedBy"].ToString() });
                                ttlIssued++;
                                Application.DoEvents();
                            }
                        }
                        rdrBrrId.Close();


                        cmd = con.CreateCommand();
                        // Matches records reissued on this day. The row's staff cell comes from
                        // reissuedBy, the column selected here.
                        cmd.CommandText = "select itemAccession,issueDate,returnDate,reissuedDate,reissuedBy from issuedItem where brrId=@brrId and reissuedDate=@actionDate";
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@brrId", x);
                        cmd.Parameters.AddWithValue("@actionDate", fromDate);
                        rdrBrrId = cmd.ExecuteReader();
                        if (rdrBrrId.HasRows)

                        {
                            while (rdrBrrId.Read())
                            {
                                dtAct = DateTime.ParseExact(rdrBrrId["reissuedDate"].ToString(), "dd/MM/yyyy",
                                          CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(new object[] { dgvReport.Rows.Count + 1, dtAct, x, brrName, rdrBrrId["itemAccession"].ToString(), "Reissue", rdrBrrId["reissuedBy"].ToString() });
                                ttlReissue++;
                                Application.DoEvents();
                            }
                        }
                        rdrBrrId.Close();

                        cmd = con.CreateCommand();
                        // Matches records returned on this day. The staff cell comes from
                        // returnedBy.
                        cmd.CommandText = "select itemAccession,issueDate,returnDate,reissuedDate,returnedBy from issuedItem where brrId=@brrId and returnDate=@actionDate";
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@brrId", x);
                        cmd.Parameters.AddWithValue("@actionDate", fromDate);
                        rdrBrrId = cmd.ExecuteReader();
                        if (rdrBrrId.HasRows)

                        {
                            while (rdrBrrId.Read())
                            {
                                dtAct = DateTime.ParseExact(rdrBrrId["returnDate"].ToString(), "dd/MM/yyyy",
                                          CultureInfo.InvariantCulture);
                                dgvReport.Rows.Add(new object[] { dgvReport.Rows.Count + 1, dtAct, x, brrName, rdrBrrId["itemAccession"].ToString(), "Return", rdrBrrId["returnedBy"].ToString() });
                                ttlReturned++;
                                Application.DoEvents();
                            }
                        }
                        rdrBrrId.Close();
                        // Advance to the next day. Rows for this borrower are appended day by day,
                        // and the sort at the end merges all borrowers into one date order.
                        day = day.AddDays(1);
                    }
                }

            }
            // Three labels show the event totals counted during this call; the fourth is hidden.
            lblInfo1.Visible = true;
            lblInfo2.Visible = true;
            lblInfo3.Visible = true;
            lblInfo4.Visible = false;
            lblInfo1.Text = "Total Issued : " + ttlIssued.ToString();
            lblInfo2.Text = "Total Reissue : " + ttlReissue.ToString();
            lblInfo3.Text = "Total Returned : " + ttlReturned.ToString();
            // In "all" mode, dtpFrom is moved to the issueDate of the issuedItem row with the
            // lowest id. A date that does not parse leaves the picker unchanged. Unlike the item
            // report, dtpTo is not changed here.
            if (rdbAll.Checked)
            {
                cmd.CommandText = "select [issueDate] from issuedItem order by [id] asc limit 1";
                cmd.CommandType = CommandType.Text;
                rdrBrrId = cmd.ExecuteReader();
                if (rdrBrrId.HasRows)
                {
                    while (rdrBrrId.Read())
                    {
                        try
                        {
                            dtpFrom.Value = DateTime.ParseExact(rdrBrrId["issueDate"].ToString(), "dd/MM/yyyy",
                                  CultureInfo.InvariantCulture);
                        }
                        catch
                        { }
                    }
                }
                rdrBrrId.Close();

            }
            // Sorting on column 1 orders all events by date, because those cells hold DateTime
            // values. The display format then shows them as dd/MM/yyyy without changing the stored
            // values.
            dgvReport.Sort(dgvReport.Columns[1], ListSortDirection.Ascending);
            dgvReport.Columns[1].DefaultCellStyle.Format = "dd/MM/yyyy";
            dgvReport.ClearSelection();
            // The connection is closed only after the dtpFrom lookup above, which still needs it
            // open.
            con.Close();
        }


        #endregion


    }
}
