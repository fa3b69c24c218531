/*
 * Lets the user choose the fields of a report on FormReport and keeps three things in step: the
 * added-fields list box, the report grid's columns, and selctedColumnsList, which holds database
 * column names. The field panel offers fields for the selected report type, "Borrower Data" or
 * "Items Data", and the current category. The Add and Remove buttons change all three together.
 * The search-by combo loads autocomplete suggestions for the value box. Fixed fields map to named
 * columns. A category's extra fields come from a '$'-separated capInfo string in borrowerSettings
 * or itemSettings, where a numbered prefix such as "2_" selects an addInfoN column. Each handler
 * gets a connection from ConnectionClass, opens it if it is closed, and closes it before
 * returning.
 */
using PdfiumViewer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        /// <summary>
        /// Rebuilds the list of fields the user may add, then slides pnlField open. Fixed fields
        /// come first in a set order. A category's extra fields follow only when a specific
        /// category is chosen. Fields already added are still listed here; btnAdd_Click rejects
        /// duplicates when the user tries to add one.
        /// </summary>
        private void lnklblFieldAdd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The connection is opened only if it comes back closed. Every branch of this handler
            // ends at the single sqlCon.Close below.
            SQLiteConnection sqlCon = ConnectionClass.sqliteConnection();

            if (sqlCon.State == ConnectionState.Closed)
            {
                sqlCon.Open();
            }
            SQLiteCommand cmd = sqlCon.CreateCommand();

            // The list is cleared first so each click rebuilds it from the current report type and
            // category instead of appending to the previous list.
            lstbAvailableField.Items.Clear();

            // The report type is matched by its display text. Any other type leaves the list empty
            // but still opens the panel.
            if (lstbReportType.SelectedItem.ToString() == "Borrower Data")
            {
                lstbAvailableField.Items.Add("Borrower Id");
                lstbAvailableField.Items.Add("Name");

                // The Category field is offered only while the first entry of cmbCategory is
                // selected.
                if (cmbCategory.SelectedIndex == 0)
                {
                    lstbAvailableField.Items.Add("Category");
                }
                lstbAvailableField.Items.Add("Address");
                lstbAvailableField.Items.Add("Gender");
                lstbAvailableField.Items.Add("Email Id");
                lstbAvailableField.Items.Add("Contact");
                lstbAvailableField.Items.Add("Membership Duration");
                lstbAvailableField.Items.Add("Entry Date");

                // Extra fields are defined per category, so they are read only when a specific
                // category is chosen. With "All Category" only the fixed fields above are listed.
                if (cmbCategory.Text != "All Category")
                {
                    // capInfo is one string of '$'-separated pieces. Each piece is a slot number,
                    // '_' and a field label; btnAdd_Click matches prefixes "1_" to "5_" for
                    // borrowers. The category text is bound as @catName.
                    cmd.CommandText = "select capInfo from borrowerSettings where catName=@catName";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                    SQLiteDataReader sqlReader = cmd.ExecuteReader();
                    if (sqlReader.HasRows)
                    {
                        string[] capInfo = null;
                        // Each row overwrites capInfo, so if several settings rows share this
                        // catName only the last row's pieces are used. The HasRows test above
                        // ensures capInfo is assigned before the foreach below reads it.
                        while (sqlReader.Read())
                        {
                            capInfo = sqlReader["capInfo"].ToString().Split('$');
                        }

                        // Empty pieces come from a leading, trailing or doubled '$' and are
                        // skipped.
                        foreach (string s in capInfo)
                        {
                            if (s != "")
                            {
                                // With the filter checkbox on, the extra field currently chosen in
                                // cmbSearchBy is left out. Only extra fields are filtered this
                                // way; the fixed fields above are always listed.
                                if (chkbFilter.Checked)
                                {
                                    if (cmbSearchBy.Text != s.Substring(s.IndexOf("_") + 1))
                                    {
                                        // The label is the text after the first '_'. For "3_Roll
                                        // No", IndexOf returns 1 and Substring(2) gives "Roll No".
                                        // A piece with no '_' gives IndexOf -1, so Substring(0)
                                        // keeps the whole piece.
                                        lstbAvailableField.Items.Add(s.Substring(s.IndexOf("_") + 1));
                                    }
                                }
                                else
                                {
                                    lstbAvailableField.Items.Add(s.Substring(s.IndexOf("_") + 1));
                                }

                            }
                        }
                    }
                    // The reader is closed here, before the connection is closed at the end of the
                    // handler.
                    sqlReader.Close();
                }
            }
            else if (lstbReportType.SelectedItem.ToString() == "Items Data")
            {
                lstbAvailableField.Items.Add("Accession No");

                // With the first category entry selected, both Category and Subcategory are
                // offered. With a specific category, Subcategory is offered only while the first
                // subcategory entry is selected.
                if (cmbCategory.SelectedIndex == 0)
                {
                    lstbAvailableField.Items.Add("Category");
                    lstbAvailableField.Items.Add("Subcategory");
                }
                else
                {
                    if (cmbSubcategory.SelectedIndex == 0)
                    {
                        lstbAvailableField.Items.Add("Subcategory");
                    }
                }

                // These fixed item fields appear in this order whatever category is chosen. Their
                // display texts are the keys that btnAdd_Click and btnRemove_Click map to
                // itemDetails columns.
                lstbAvailableField.Items.Add("ISBN");
                lstbAvailableField.Items.Add("Title");
                lstbAvailableField.Items.Add("Subject");
                lstbAvailableField.Items.Add("Author");
                lstbAvailableField.Items.Add("Classification No");
                lstbAvailableField.Items.Add("Rack No./Location");
                lstbAvailableField.Items.Add("No of Pages");
                lstbAvailableField.Items.Add("Price");
                lstbAvailableField.Items.Add("Entry Date");

                // Works like the borrower branch but reads the category's definitions from
                // itemSettings. Item categories can use slots "1_" to "8_".
                if (cmbCategory.Text != "All Category")
                {
                    cmd.CommandText = "select capInfo from itemSettings where catName=@catName";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                    SQLiteDataReader sqlReader = cmd.ExecuteReader();
                    if (sqlReader.HasRows)
                    {
                        string[] capInfo = null;
                        // As for borrowers, only the last row's capInfo survives the loop. HasRows
                        // guarantees the array is set before it is iterated.
                        while (sqlReader.Read())
                        {
                            capInfo = sqlReader["capInfo"].ToString().Split('$');
                        }

                        foreach (string s in capInfo)
                        {
                            if (s != "")
                            {
                                // The same filter rule applies: only the extra field matching the
                                // current search-by text is hidden.
                                if (chkbFilter.Checked)
                                {
                                    if (cmbSearchBy.Text != s.Substring(s.IndexOf("_") + 1))
                                    {
                                        lstbAvailableField.Items.Add(s.Substring(s.IndexOf("_") + 1));
                                    }
                                }
                                else
                                {
                                    lstbAvailableField.Items.Add(s.Substring(s.IndexOf("_") + 1));
                                }
                            }
                        }
                    }
                    // The reader is closed before the shared sqlCon.Close that follows.
                    sqlReader.Close();
                }
            }
            sqlCon.Close();

            // The panel is shown first, then grown one pixel per iteration up to a height of 239.
            // The loop runs inside this handler, so the panel reaches 239 before the handler
            // returns. A panel that is already 239 or taller is left unchanged.
            pnlField.Visible = true;
            while (pnlField.Height < 239)
            {
                pnlField.Height = pnlField.Height + 1;
            }
        }

        /// <summary>
        /// Collapses pnlField one pixel at a time to height 0, then hides it. Nothing is written to
        /// the database here; the chosen fields stay in lstbAddedField, the grid and
        /// selctedColumnsList.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            while (pnlField.Height > 0)
            {
                pnlField.Height = pnlField.Height - 1;
            }
            pnlField.Visible = false;
        }

        /// <summary>
        /// Loads autocomplete suggestions for txtbValue: the distinct values stored in the column
        /// behind the chosen search field, limited to the current category. The -1 test skips the
        /// event raised when the selection is cleared.
        /// </summary>
        private void cmbSearchBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbSearchBy.SelectedIndex != -1)
            {
                if (lstbReportType.SelectedItem.ToString() == "Borrower Data")
                {
                    // This connection is opened if closed and closed at the end of the borrower
                    // branch, whether or not a query runs.
                    SQLiteConnection sqlCon = ConnectionClass.sqliteConnection();

                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }
                    SQLiteCommand cmd = sqlCon.CreateCommand();

                    // value holds the database column chosen below. If no branch matches it stays
                    // empty, so the query is skipped and txtbValue keeps its previous suggestions
                    // and enabled state.
                    string value = "";

                    if (cmbSearchBy.Text == "Gender")
                    {
                        value = "brrGender";
                        // Each query returns the distinct values of one borrowerDetails column for
                        // rows whose brrCategory equals the literal text shown in cmbCategory.
                        cmd.CommandText = "select distinct brrGender from borrowerDetails where brrCategory=@brrCategory";
                    }
                    else if (cmbSearchBy.Text == "Name")
                    {
                        value = "brrName";
                        cmd.CommandText = "select distinct brrName from borrowerDetails where brrCategory=@brrCategory";
                    }
                    else if (cmbSearchBy.Text == "Address")
                    {
                        value = "brrAddress";
                        cmd.CommandText = "select distinct brrAddress from borrowerDetails where brrCategory=@brrCategory";
                    }
                    else if (cmbSearchBy.Text == "Email Id")
                    {
                        value = "brrMailId";
                        cmd.CommandText = "select distinct brrMailId from borrowerDetails where brrCategory=@brrCategory";
                    }
                    else if (cmbSearchBy.Text == "Contact")
                    {
                        value = "brrContact";
                        cmd.CommandText = "select distinct brrContact from borrowerDetails where brrCategory=@brrCategory";
                    }
                    else if (cmbSearchBy.Text == "Membership Duration")
                    {
                        value = "mbershipDuration";
                        cmd.CommandText = "select distinct mbershipDuration from borrowerDetails where brrCategory=@brrCategory";
                    }
                    else
                    {
                        // An extra field is found by searching fieldList for "N_" plus the chosen
                        // label, trying slots 1 to 5 in order. The first match selects column
                        // addInfoN. For example, if fieldList holds "2_Roll No" and "Roll No" is
                        // chosen, the "1_" test fails and addInfo2 is queried.
                        List<string> lst = fieldList.ToList();
                        if (lst.IndexOf("1_" + cmbSearchBy.Text) != -1)
                        {
                            value = "addInfo1";
                            cmd.CommandText = "select distinct addInfo1 from borrowerDetails where brrCategory=@brrCategory";
                        }
                        else if (lst.IndexOf("2_" + cmbSearchBy.Text) != -1)
                        {
                            value = "addInfo2";
                            cmd.CommandText = "select distinct addInfo2 from borrowerDetails where brrCategory=@brrCategory";
                        }
                        else if (lst.IndexOf("3_" + cmbSearchBy.Text) != -1)
                        {
                            value = "addInfo3";
                            cmd.CommandText = "select distinct addInfo3 from borrowerDetails where brrCategory=@brrCategory";
                        }
                        else if (lst.IndexOf("4_" + cmbSearchBy.Text) != -1)
                        {
                            value = "addInfo4";
                            cmd.CommandText = "select distinct addInfo4 from borrowerDetails where brrCategory=@brrCategory";
                        }
                        else if (lst.IndexOf("5_" + cmbSearchBy.Text) != -1)
                        {
                            value = "addInfo5";
                            cmd.CommandText = "select distinct addInfo5 from borrowerDetails where brrCategory=@brrCategory";
                        }
                    }

                    if (value != "")
                    {
                        cmd.CommandType = CommandType.Text;
                        // The parameter is added only after a query was chosen. Every borrower
                        // query above uses the same @brrCategory name, so one binding serves all
                        // of them.
                        cmd.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);

                        SQLiteDataReader sqlReader = cmd.ExecuteReader();

                        if (sqlReader.HasRows)
                        {
                            // The reader is enumerated once. The first column of each row is cast
                            // to string to build the suggestion list, all before the reader is
                            // closed.
                            var list = sqlReader.Cast<IDataRecord>().Select(r => (string)r[0]).ToList();
                            // The shared autoCollData collection is cleared before it is refilled,
                            // so suggestions from an earlier search field do not mix with the new
                            // ones. If the query returns no rows, this block is skipped and the
                            // old suggestions remain.
                            autoCollData.Clear();
                            autoCollData.AddRange(list.ToArray());
                            txtbValue.AutoCompleteMode = AutoCompleteMode.Suggest;
                            txtbValue.AutoCompleteSource = AutoCompleteSource.CustomSource;
                            txtbValue.AutoCompleteCustomSource = autoCollData;
                            // txtbValue is enabled only once suggestions have been loaded. Nothing
                            // in this method disables it again.
                            txtbValue.Enabled = true;
                        }

                        sqlReader.Close();
                    }
                    sqlCon.Close();
                }
                else if (lstbReportType.SelectedItem.ToString() == "Items Data")
                {
                    SQLiteConnection sqlCon = ConnectionClass.sqliteConnection();

                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }
                    SQLiteCommand cmd = sqlCon.CreateCommand();

                    // For items, suggestions are loaded only while the subcategory box reads "All
                    // Subcategory". With a specific subcategory no query runs, although the
                    // connection is still opened and closed. The filter uses the category only.
                    if (cmbSubcategory.Text == "All Subcategory")
                    {
                        string value = "";

                        if (cmbSearchBy.Text == "ISBN")
                        {
                            value = "itemIsbn";
                            // Each item query returns the distinct values of one itemDetails
                            // column for rows whose itemCat equals the text shown in cmbCategory.
                            cmd.CommandText = "select distinct itemIsbn from itemDetails where itemCat=@itemCat";
                        }
                        else if (cmbSearchBy.Text == "Title")
                        {
                            value = "itemTitle";
                            cmd.CommandText = "select distinct itemTitle from itemDetails where itemCat=@itemCat";
                        }
                        else if (cmbSearchBy.Text == "Subject")
                        {
                            value = "itemSubject";
                            cmd.CommandText = "select distinct itemSubject from itemDetails where itemCat=@itemCat";
                        }
                        else if (cmbSearchBy.Text == "Author")
                        {
                            value = "itemAuthor";
                            cmd.CommandText = "select distinct itemAuthor from itemDetails where itemCat=@itemCat";
                        }
                        else if (cmbSearchBy.Text == "Classification No")
                        {
                            value = "itemClassification";
                            cmd.CommandText = "select distinct itemClassification from itemDetails where itemCat=@itemCat";
                        }
                        else if (cmbSearchBy.Text == "Rack No./Location")
                        {
                            value = "rackNo";
                            cmd.CommandText = "select distinct rackNo from itemDetails where itemCat=@itemCat";
                        }
                        else if (cmbSearchBy.Text == "No of Pages")
                        {
                            value = "totalPages";
                            cmd.CommandText = "select distinct totalPages from itemDetails where itemCat=@itemCat";
                        }
                        else if (cmbSearchBy.Text == "Price")
                        {
                            value = "itemPrice";
                            cmd.CommandText = "select distinct itemPrice from itemDetails where itemCat=@itemCat";
                        }
                        else
                        {
                            // Item extra fields use eight slots, addInfo1 to addInfo8. As for
                            // borrowers, they are tried in order and the first "N_" match in
                            // fieldList wins.
                            List<string> lst = fieldList.ToList();
                            if (lst.IndexOf("1_" + cmbSearchBy.Text) != -1)
                            {
                                value = "addInfo1";
                                cmd.CommandText = "select distinct addInfo1 from itemDetails where itemCat=@itemCat";
                            }
                            else if (lst.IndexOf("2_" + cmbSearchBy.Text) != -1)
                            {
                                value = "addInfo2";
                                cmd.CommandText = "select distinct addInfo2 from itemDetails where itemCat=@itemCat";
                            }
                            else if (lst.IndexOf("3_" + cmbSearchBy.Text) != -1)
                            {
                                value = "addInfo3";
                                cmd.CommandText = "select distinct addInfo3 from itemDetails where itemCat=@itemCat";
                            }
                            else if (lst.IndexOf("4_" + cmbSearchBy.Text) != -1)
                            {
                                value = "addInfo4";
                                cmd.CommandText = "select distinct addInfo4 from itemDetails where itemCat=@itemCat";
                            }
                            else if (lst.IndexOf("5_" + cmbSearchBy.Text) != -1)
                            {
                                value = "addInfo5";
                                cmd.CommandText = "select distinct addInfo5 from itemDetails where itemCat=@itemCat";
                            }
                            else if (lst.IndexOf("6_" + cmbSearchBy.Text) != -1)
                            {
                                value = "addInfo6";
                                cmd.CommandText = "select distinct addInfo6 from itemDetails where itemCat=@itemCat";
                            }
                            else if (lst.IndexOf("7_" + cmbSearchBy.Text) != -1)
                            {
                                value = "addInfo7";
                                cmd.CommandText = "select distinct addInfo7 from itemDetails where itemCat=@itemCat";
                            }
                            else if (lst.IndexOf("8_" + cmbSearchBy.Text) != -1)
                            {
                                value = "addInfo8";
                                cmd.CommandText = "select distinct addInfo8 from itemDetails where itemCat=@itemCat";
                            }
                        }

                        if (value != "")
                        {
                            cmd.CommandType = CommandType.Text;
                            // One @itemCat binding serves whichever item query was chosen. It is
                            // added only when value is not empty.
                            cmd.Parameters.AddWithValue("@itemCat", cmbCategory.Text);

                            SQLiteDataReader sqlReader = cmd.ExecuteReader();

                            if (sqlReader.HasRows)
                            {
                                // The results are cast and loaded the same way as in the borrower
                                // branch. autoCollData is replaced only when rows are returned.
                                var list = sqlReader.Cast<IDataRecord>().Select(r => (string)r[0]).ToList();
                                autoCollData.Clear();
                                autoCollData.AddRange(list.ToArray());
                                txtbValue.AutoCompleteMode = AutoCompleteMode.Suggest;
                                txtbValue.AutoCompleteSource = AutoCompleteSource.CustomSource;
                                txtbValue.AutoCompleteCustomSource = autoCollData;
                                txtbValue.Enabled = true;
                            }

                            sqlReader.Close();
                        }
                    }
                    sqlCon.Close();
                }
            }
        }

        /// <summary>
        /// Adds the selected available field as a grid column and appends its database column name
        /// to selctedColumnsList. A selection is required. A field already in lstbAddedField is
        /// refused with a message, compared by item.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (lstbAvailableField.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a field name from the list.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                if (lstbAddedField.Items.IndexOf(lstbAvailableField.SelectedItem) != -1)
                {
                    MessageBox.Show("Field already added.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // The display text is kept for the mapping below, which turns it into a
                    // database column name.
                    string field = lstbAvailableField.SelectedItem.ToString();

                    // The same item goes into lstbAddedField, so the duplicate check above catches
                    // it if the user adds it again.
                    lstbAddedField.Items.Add(lstbAvailableField.SelectedItem);

                    // "Sl No." is created only when the grid has no columns, so it is always the
                    // first column and exists at most once. btnRemove_Click clears the grid when
                    // "Sl No." is the only column left.
                    if (dgvReport.Columns.Count == 0)
                    {
                        DataGridViewTextBoxColumn slno = new DataGridViewTextBoxColumn();
                        slno.HeaderText = "Sl No.";
                        slno.ValueType = typeof(int);
                        slno.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        slno.SortMode = DataGridViewColumnSortMode.NotSortable;
                        slno.Width = 80;
                        dgvReport.Columns.Add(slno);
                    }
                    // The field's display text is used as both the column name and its header.
                    // btnRemove_Click removes the column by this same name.
                    dgvReport.Columns.Add(lstbAvailableField.SelectedItem.ToString(), lstbAvailableField.SelectedItem.ToString());

                    // Remove is enabled once at least one field has been added. btnRemove_Click
                    // disables it again when the list empties.
                    btnRemove.Enabled = true;

                    // Each fixed borrower label maps to one borrowerDetails column name. Names are
                    // appended in the order fields are added, after the columns already chosen.
                    if (lstbReportType.SelectedItem.ToString() == "Borrower Data")
                    {
                        if (field == "Borrower Id")
                        {
                            selctedColumnsList.Add("brrId");
                        }
                        else if(field == "Name")
                        {
                            selctedColumnsList.Add("brrName");
                        }
                        else if (field == "Category")
                        {
                            selctedColumnsList.Add("brrCategory");
                        }
                        else if (field == "Address")
                        {
                            selctedColumnsList.Add("brrAddress");
                        }
                        else if (field == "Gender")
                        {
                            selctedColumnsList.Add("brrGender");
                        }
                        else if (field == "Email Id")
                        {
                            selctedColumnsList.Add("brrMailId");
                        }
                        else if (field == "Contact")
                        {
                            selctedColumnsList.Add("brrContact");
                        }
                        else if (field == "Membership Duration")
                        {
                            selctedColumnsList.Add("mbershipDuration");
                        }
                        else if (field == "Entry Date")
                        {
                            selctedColumnsList.Add("entryDate");
                        }
                        else
                        {
                            // Any other label is an extra field, and its slot is looked up in the
                            // category's capInfo. Extra fields are listed only when a specific
                            // category is chosen, which matches this check.
                            if (cmbCategory.Text != "All Category")
                            {
                                SQLiteConnection sqlCon1 = ConnectionClass.sqliteConnection();

                                if (sqlCon1.State == ConnectionState.Closed)
                                {
                                    sqlCon1.Open();
                                }
                                SQLiteCommand cmd = sqlCon1.CreateCommand();
                                string[] capInfo = null;
                                cmd.CommandText = "select capInfo from borrowerSettings where catName=@catName";
                                cmd.CommandType = CommandType.Text;
                                cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                                // A second connection is opened only for this lookup and is closed
                                // at the end of the block, after its reader.
                                SQLiteDataReader sqlReader = cmd.ExecuteReader();
                                if (sqlReader.HasRows)
                                {
                                    // Unlike the field-list builder, this loop scans the pieces of
                                    // every returned row, not just the last row's.
                                    while (sqlReader.Read())
                                    {
                                        capInfo = sqlReader["capInfo"].ToString().Split('$');

                                        // All pieces are checked, and each matching piece appends
                                        // one column name. The loop does not stop at the first
                                        // match.
                                        foreach (string s in capInfo)
                                        {
                                            if (s != "")
                                            {
                                                // Replace removes every "1_" in the piece and
                                                // compares what is left with the label, trying slots
                                                // 1 to 5 in turn. For "2_Roll No" with the field
                                                // "Roll No": removing "1_" leaves "2_Roll No", which
                                                // does not match; removing "2_" leaves "Roll No",
                                                // which matches, so addInfo2 is appended.
                                                if (field == s.Replace("1_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo1");
                                                }
                                                else if (field == s.Replace("2_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo2");
                                                }
                                                else if (field == s.Replace("3_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo3");
                                                }
                                                else if (field == s.Replace("4_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo4");
                                                }
                                                else if (field == s.Replace("5_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo5");
                                                }
                                            }
                                        }
                                    }
                                }

                                // The reader is closed before its connection, and both are local
                                // to this lookup.
                                sqlReader.Close();
                                sqlCon1.Close();
                            }
                        }
                    }
                    else if (lstbReportType.SelectedItem.ToString() == "Items Data")
                    {
                        // Each fixed item label maps to an itemDetails column. Most are the same
                        // columns that cmbSearchBy_SelectedIndexChanged queries for suggestions.
                        if (field == "Accession No")
                        {
                            selctedColumnsList.Add("itemAccession");
                        }
                        else if (field == "Category")
                        {
                            selctedColumnsList.Add("itemCat");
                        }
                        else if (field == "Subcategory")
                        {
                            selctedColumnsList.Add("itemSubCat");
                        }
                        else if (field == "ISBN")
                        {
                            selctedColumnsList.Add("itemIsbn");
                        }
                        else if (field == "Title")
                        {
                            selctedColumnsList.Add("itemTitle");
                        }
                        else if (field == "Subject")
                        {
                            selctedColumnsList.Add("itemSubject");
                        }
                        else if (field == "Author")
                        {
                            selctedColumnsList.Add("itemAuthor");
                        }
                        else if (field == "Classification No")
                        {
                            selctedColumnsList.Add("itemClassification");
                        }
                        else if (field == "Rack No./Location")
                        {
                            selctedColumnsList.Add("rackNo");
                        }
                        else if (field == "No of Pages")
                        {
                            selctedColumnsList.Add("totalPages");
                        }
                        else if (field == "Price")
                        {
                            selctedColumnsList.Add("itemPrice");
                        }
                        else if (field == "Entry Date")
                        {
                            selctedColumnsList.Add("entryDate");
                        }
                        else
                        {
                            // Item extra fields are resolved the same way as borrower ones, but
                            // from itemSettings.
                            if (cmbCategory.Text != "All Category")
                            {
                                SQLiteConnection sqlCon1 = ConnectionClass.sqliteConnection();

                                if (sqlCon1.State == ConnectionState.Closed)
                                {
                                    sqlCon1.Open();
                                }
                                SQLiteCommand cmd = sqlCon1.CreateCommand();
                                string[] capInfo = null;
                                cmd.CommandText = "select capInfo from itemSettings where catName=@catName";
                                cmd.CommandType = CommandType.Text;
                                cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                                SQLiteDataReader sqlReader = cmd.ExecuteReader();

                                if (sqlReader.HasRows)
                                {
                                    while (sqlReader.Read())
                                    {
                                        // Every row's pieces are scanned here too, so the mapping
                                        // does not depend on which settings row comes last.
                                        capInfo = sqlReader["capInfo"].ToString().Split('$');

                                        foreach (string s in capInfo)
                                        {
                                            if (s != "")
                                            {
                                                // The same Replace comparison is used, with slots 1
                                                // to 8 tried in order. A piece "8_Edition" matches
                                                // the field "Edition" only at the last test, giving
                                                // addInfo8.
                                                if (field == s.Replace("1_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo1");
                                                }
                                                else if (field == s.Replace("2_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo2");
                                                }
                                                else if (field == s.Replace("3_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo3");
                                                }
                                                else if (field == s.Replace("4_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo4");
                                                }
                                                else if (field == s.Replace("5_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo5");
                                                }
                                                else if (field == s.Replace("6_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo6");
                                                }
                                                else if (field == s.Replace("7_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo7");
                                                }
                                                else if (field == s.Replace("8_", ""))
                                                {
                                                    selctedColumnsList.Add("addInfo8");
                                                }
                                            }
                                        }
                                    }
                                }

                                // The reader is closed first, then the lookup's own connection.
                                sqlReader.Close();
                                sqlCon1.Close();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes btnAdd_Click for the selected added field. It drops the field's grid column,
        /// removes its database column name from selctedColumnsList, and then removes the field
        /// from lstbAddedField.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lstbAddedField.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a field name from the list.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // The column is removed by name. btnAdd_Click set that name to the field's display
                // text.
                dgvReport.Columns.Remove(lstbAddedField.SelectedItem.ToString());
                // When one column remains it is "Sl No.", so the grid is cleared completely. The
                // next add recreates "Sl No.".
                if (dgvReport.Columns.Count == 1)
                {
                    dgvReport.Columns.Clear();
                }

                // List.Remove deletes only the first matching name. It returns false rather than
                // failing when the name is absent.
                if (lstbReportType.SelectedItem.ToString() == "Borrower Data")
                {
                    if (lstbAddedField.SelectedItem.ToString() == "Borrower Id")
                    {
                        selctedColumnsList.Remove("brrId");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Name")
                    {
                        selctedColumnsList.Remove("brrName");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Category")
                    {
                        selctedColumnsList.Remove("brrCategory");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Address")
                    {
                        selctedColumnsList.Remove("brrAddress");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Gender")
                    {
                        selctedColumnsList.Remove("brrGender");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Email Id")
                    {
                        selctedColumnsList.Remove("brrMailId");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Contact")
                    {
                        selctedColumnsList.Remove("brrContact");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Membership Duration")
                    {
                        selctedColumnsList.Remove("mbershipDuration");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Entry Date")
                    {
                        selctedColumnsList.Remove("entryDate");
                    }
                    else
                    {
                        // The extra-field lookup uses whatever category cmbCategory currently
                        // shows.
                        SQLiteConnection sqlCon1 = ConnectionClass.sqliteConnection();
                        if (sqlCon1.State == ConnectionState.Closed)
                        {
                            sqlCon1.Open();
                        }
                        SQLiteCommand cmd = sqlCon1.CreateCommand();
                        cmd.CommandText = "select capInfo from borrowerSettings where catName=@catName";
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                        SQLiteDataReader sqlReader = cmd.ExecuteReader();
                        if (sqlReader.HasRows)
                        {
                            string[] capInfo = null;
                            // As in the field-list builder, only the last row's capInfo is kept.
                            // HasRows ensures the array is set before the foreach reads it.
                            while (sqlReader.Read())
                            {
                                capInfo = sqlReader["capInfo"].ToString().Split('$');
                            }

                            foreach (string s in capInfo)
                            {
                                if (s != "")
                                {
                                    // The piece's label, the text after the first '_', must equal
                                    // the selected field. The slot is then chosen by Contains
                                    // tests in order 1 to 5. For example, "3_Roll No" fails "1_"
                                    // and "2_", matches "3_", and addInfo3 is removed.
                                    if (lstbAddedField.SelectedItem.ToString() == s.Substring(s.IndexOf("_") + 1))
                                    {
                                        if (s.Contains("1_"))
                                        {
                                            selctedColumnsList.Remove("addInfo1");
                                        }
                                        else if (s.Contains("2_"))
                                        {
                                            selctedColumnsList.Remove("addInfo2");
                                        }
                                        else if (s.Contains("3_"))
                                        {
                                            selctedColumnsList.Remove("addInfo3");
                                        }
                                        else if (s.Contains("4_"))
                                        {
                                            selctedColumnsList.Remove("addInfo4");
                                        }
                                        else if (s.Contains("5_"))
                                        {
                                            selctedColumnsList.Remove("addInfo5");
                                        }
                                    }
                                }
                            }
                        }

                        // The reader is closed before its connection, and both belong to this
                        // lookup only.
                        sqlReader.Close();
                        sqlCon1.Close();
                    }
                }
                else if (lstbReportType.SelectedItem.ToString() == "Items Data")
                {
                    // Each fixed item label is turned back into the itemDetails column name that
                    // btnAdd_Click appended for it.
                    if (lstbAddedField.SelectedItem.ToString() == "Accession No")
                    {
                        selctedColumnsList.Remove("itemAccession");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Category")
                    {
                        selctedColumnsList.Remove("itemCat");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Subcategory")
                    {
                        selctedColumnsList.Remove("itemSubCat");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "ISBN")
                    {
                        selctedColumnsList.Remove("itemIsbn");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Title")
                    {
                        selctedColumnsList.Remove("itemTitle");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Subject")
                    {
                        selctedColumnsList.Remove("itemSubject");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Author")
                    {
                        selctedColumnsList.Remove("itemAuthor");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Classification No")
                    {
                        selctedColumnsList.Remove("itemClassification");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Rack No./Location")
                    {
                        selctedColumnsList.Remove("rackNo");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "No of Pages")
                    {
                        selctedColumnsList.Remove("totalPages");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Price")
                    {
                        selctedColumnsList.Remove("itemPrice");
                    }
                    else if (lstbAddedField.SelectedItem.ToString() == "Entry Date")
                    {
                        selctedColumnsList.Remove("entryDate");
                    }
                    else
                    {
                        // Item extra fields are removed using itemSettings for the category
                        // currently shown.
                        SQLiteConnection sqlCon1 = ConnectionClass.sqliteConnection();
                        if (sqlCon1.State == ConnectionState.Closed)
                        {
                            sqlCon1.Open();
                        }
                        SQLiteCommand cmd = sqlCon1.CreateCommand();
                        cmd.CommandText = "select capInfo from itemSettings where catName=@catName";
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                        SQLiteDataReader sqlReader = cmd.ExecuteReader();
                        if (sqlReader.HasRows)
                        {
                            string[] capInfo = null;
                            while (sqlReader.Read())
                            {
                                capInfo = sqlReader["capInfo"].ToString().Split('$');
                            }

                            foreach (string s in capInfo)
                            {
                                if (s != "")
                                {
                                    // The matching works as in the borrower branch, but the
                                    // Contains tests run through slots 1 to 8.
                                    if (lstbAddedField.SelectedItem.ToString() == s.Substring(s.IndexOf("_") + 1))
                                    {
                                        if (s.Contains("1_"))
                                        {
                                            selctedColumnsList.Remove("addInfo1");
                                        }
                                        else if (s.Contains("2_"))
                                        {
                                            selctedColumnsList.Remove("addInfo2");
                                        }
                                        else if (s.Contains("3_"))
                                        {
                                            selctedColumnsList.Remove("addInfo3");
                                        }
                                        else if (s.Contains("4_"))
                                        {
                                            selctedColumnsList.Remove("addInfo4");
                                        }
                                        else if (s.Contains("5_"))
                                        {
                                            selctedColumnsList.Remove("addInfo5");
                                        }
                                        else if (s.Contains("6_"))
                                        {
                                            selctedColumnsList.Remove("addInfo6");
                                        }
                                        else if (s.Contains("7_"))
                                        {
                                            selctedColumnsList.Remove("addInfo7");
                                        }
                                        else if (s.Contains("8_"))
                                        {
                                            selctedColumnsList.Remove("addInfo8");
                                        }
                                    }
                                }
                            }
                        }

                        // The reader and the lookup connection are closed before the list box is
                        // updated.
                        sqlReader.Close();
                        sqlCon1.Close();
                    }
                }

                // The field is removed from lstbAddedField last because every step above reads
                // lstbAddedField.SelectedItem. Removing it earlier would change or clear that
                // selection.
                lstbAddedField.Items.Remove(lstbAddedField.SelectedItem);

                // Remove stays enabled while any added field remains. btnAdd_Click enables it
                // again after the next add.
                if (lstbAddedField.Items.Count == 0)
                {
                    btnRemove.Enabled = false;
                }
            }
        }
    }
}
