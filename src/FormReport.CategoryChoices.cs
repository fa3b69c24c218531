/*
 * These methods reconfigure the report form whenever a category is chosen: they rebuild
 * dgvReport's column layout, refill cmbSearchBy and cmbSubcategory, and load autocomplete
 * suggestions for txtbValue from the SQLite database. Each method compares cmbCategory.Text with a
 * fixed caption ("All Category", "Particular Borrower", "Particular Item", "All Data", "All
 * Librarian") to choose between a broad report and one that asks for a single value. Suggestions
 * go through the shared autoCollData collection, which is cleared and refilled only when a query
 * returns rows, so the last method that found rows decides what txtbValue offers. Connections come
 * from ConnectionClass.sqliteConnection and are opened only when their State is Closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        /// <summary>
        /// Fills the search-field and subcategory lists for an item category; for the "All
        /// Category" caption it clears and disables the filter controls instead.
        /// </summary>
        private void ItemData()
        {
            if (cmbCategory.Text != "All Category")
            {
                // The connection is opened only if it is closed, and it is closed again after both
                // readers finish.
                var cn = ConnectionClass.sqliteConnection();
                if (cn.State == ConnectionState.Closed)
                    cn.Open();

                SQLiteCommand cmd = cn.CreateCommand();
                // capInfo holds the category's custom field captions in one '$'-separated string,
                // which is split further down.
                var cmdText = @"select capInfo from itemSettings where catName=@catName";
                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                var dr = cmd.ExecuteReader();
                // The list is rebuilt from scratch: a prompt at index 0, then eight fixed fields,
                // then any custom fields from capInfo appended after them.
                cmbSearchBy.Items.Clear();
                cmbSearchBy.Items.Add("Please select a type...");
                cmbSearchBy.Items.Add("ISBN");
                cmbSearchBy.Items.Add("Title");
                cmbSearchBy.Items.Add("Subject");
                cmbSearchBy.Items.Add("Author");
                cmbSearchBy.Items.Add("Classification No");
                cmbSearchBy.Items.Add("Rack No./Location");
                cmbSearchBy.Items.Add("No of Pages");
                cmbSearchBy.Items.Add("Price");

                if (dr.HasRows)
                {
                    // If several itemSettings rows share the category name, each Read overwrites
                    // fieldList, so only the last row's captions are used; with no rows fieldList
                    // keeps whatever value it held before.
                    while (dr.Read())
                        fieldList = dr["capInfo"].ToString().Split('$');
                    // Example: capInfo "1_Edition$2_Volume$" splits into "1_Edition", "2_Volume"
                    // and "", the empty tail is skipped, and the text after the first underscore
                    // is added, giving "Edition" and "Volume". An entry with no underscore has
                    // IndexOf -1, so Substring(0) adds it whole.
                    foreach (string str in fieldList)
                    {
                        if (str != "")
                            cmbSearchBy.Items.Add(str.Substring(str.IndexOf("_") + 1));
                    }
                }
                // The reader is closed before the same command object is given new text and
                // executed again.
                dr.Close();

                cmdText = @"select subCatName from itemSubCategory where catName=@catName";
                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);

                dr = cmd.ExecuteReader();
                // The subcategory list is cleared first, so a category with no subcategories
                // leaves it empty, with its Enabled state as before.
                cmbSubcategory.Items.Clear();
                if (dr.HasRows)
                {
                    // "All Subcategory" sits at index 0 and is selected, so real subcategory names
                    // start at index 1.
                    cmbSubcategory.Items.Add("All Subcategory");
                    // Cast<IDataRecord> walks the open reader row by row; the (string) cast throws
                    // InvalidCastException if subCatName is NULL, because the reader returns
                    // DBNull.
                    var items = dr.Cast<IDataRecord>().Select(r => (string)r["subCatName"]).ToList();
                    cmbSubcategory.Items.AddRange(items.ToArray());
                    cmbSubcategory.SelectedIndex = 0;
                    cmbSubcategory.Enabled = true;
                }
                dr.Close();
                cn.Close();
            }
            else
            {
                // With every category selected, the filter checkbox is unchecked and every search
                // control is emptied and disabled, so no stale value or field from an earlier
                // category remains.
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
        /// Builds the borrower history grid: "Particular Borrower" gets item-centred columns and
        /// borrower ID suggestions in txtbValue, while any other choice gets columns that name the
        /// borrower on each row.
        /// </summary>
        private void BorrowerHistory()
        {
            // Old columns are removed and grid-wide autosizing is turned off so the fixed Width
            // values below take effect.
            dgvReport.Columns.Clear();
            dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            if (cmbCategory.Text == "Particular Borrower")
            {
                // Only the "Sl No." column is centred, fixed in width and unsortable; the later
                // columns keep the grid's default alignment and sorting. The six widths add up to
                // 70+80+140+406+90+200 = 986 pixels.
                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Sl No.";
                colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                colSlno1.Width = 70;
                dgvReport.Columns.Add(colSlno1);

                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Date";
                colSlno1.Width = 80;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Accession No";
                colSlno1.Width = 140;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Item Title";
                colSlno1.Width = 406;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Action";
                colSlno1.Width = 90;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Librarian Id";
                colSlno1.Width = 200;
                dgvReport.Columns.Add(colSlno1);

                var cn = ConnectionClass.sqliteConnection();
                if (cn.State == ConnectionState.Closed)
                    cn.Open();
                SQLiteCommand cmd = cn.CreateCommand();
                // Every borrower ID in borrowerDetails becomes an autocomplete suggestion.
                var cmdText = @"select brrId from borrowerDetails";

                cmd.CommandText = cmdText;
                cmd.CommandType = CommandType.Text;
                var dr = cmd.ExecuteReader();
                // brrIdList is cleared and then replaced by a new list when rows exist, so with no
                // borrowers it stays empty.
                brrIdList.Clear();

                if (dr.HasRows)
                {
                    brrIdList = dr.Cast<IDataRecord>().Select(r => (string)r["brrId"]).ToList();
                    autoCollData.Clear();
                    autoCollData.AddRange(brrIdList.ToArray());

                    // txtbValue is enabled and focused only when at least one borrower exists;
                    // otherwise its Enabled state is left unchanged.
                    txtbValue.AutoCompleteMode = AutoCompleteMode.Suggest;
                    txtbValue.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    txtbValue.AutoCompleteCustomSource = autoCollData;
                    txtbValue.Enabled = true;
                    txtbValue.Select();
                }
                dr.Close();
            }
            else
            {
                // No single borrower is needed here, so the value box is emptied and disabled.
                txtbValue.Clear();
                txtbValue.Enabled = false;
                // This layout adds Borrower ID and Borrower Name in place of Item Title and still
                // totals 70+80+130+286+130+90+200 = 986 pixels.
                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Sl No.";
                colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                colSlno1.Width = 70;
                dgvReport.Columns.Add(colSlno1);

                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Date";
                colSlno1.Width = 80;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Borrower ID";
                colSlno1.Width = 130;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Borrower Name";
                colSlno1.Width = 286;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Accession No";
                colSlno1.Width = 130;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Action";
                colSlno1.Width = 90;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Librarian Id";
                colSlno1.Width = 200;
                dgvReport.Columns.Add(colSlno1);
                // Refresh followed by Application.DoEvents processes pending window messages so
                // the new headers paint at once instead of after the caller returns.
                dgvReport.Refresh();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Builds the item history grid: "Particular Item" gets borrower-centred columns and
        /// accession number suggestions, while other choices get item columns and, unless "All
        /// Items" was chosen, the category's subcategory list.
        /// </summary>
        private void ItemHistory()
        {
            dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dgvReport.Columns.Clear();
            if (cmbCategory.Text == "Particular Item")
            {
                // The same 986-pixel total as the borrower layouts: 70+80+140+406+90+200.
                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Sl No.";
                colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                colSlno1.Width = 70;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Date";
                colSlno1.Width = 80;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Borrower Id";
                colSlno1.Width = 140;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Borrower Name";
                colSlno1.Width = 406;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Action";
                colSlno1.Width = 90;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Librarian Id";
                colSlno1.Width = 200;
                dgvReport.Columns.Add(colSlno1);

                var cn = ConnectionClass.sqliteConnection();

                if (cn.State == ConnectionState.Closed)
                    cn.Open();
                SQLiteCommand cmd = cn.CreateCommand();
                // Every accession number in itemDetails becomes an autocomplete suggestion; the
                // (string) cast throws if a value is NULL.
                var cmdText = @"select itemAccession from itemDetails";

                cmd.CommandText = cmdText;
                cmd.CommandType = CommandType.Text;
                var dr = cmd.ExecuteReader();
                brrIdList.Clear();
                if (dr.HasRows)
                {
                    var acessNos = dr.Cast<IDataRecord>().Select(r => (string)r["itemAccession"]).ToList();
                    autoCollData.Clear();
                    autoCollData.AddRange(acessNos.ToArray());

                    // As in BorrowerHistory, txtbValue is enabled and focused only when rows were
                    // found.
                    txtbValue.AutoCompleteMode = AutoCompleteMode.Suggest;
                    txtbValue.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    txtbValue.AutoCompleteCustomSource = autoCollData;
                    txtbValue.Enabled = true;
                    txtbValue.Select();
                }
                dr.Close();
                // A single item needs no subcategory filter, so the list is emptied and disabled
                // here.
                cmbSubcategory.Items.Clear();
                cmbSubcategory.Enabled = false;
            }
            else
            {
                txtbValue.Clear();
                txtbValue.Enabled = false;
                // Seven columns totalling 70+80+130+286+130+90+200 = 986 pixels, with both the
                // item and the borrower on each row.
                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Sl No.";
                colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                colSlno1.Width = 70;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Date";
                colSlno1.Width = 80;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Accession No";
                colSlno1.Width = 130;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Item Title";
                colSlno1.Width = 286;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Borrower Id";
                colSlno1.Width = 130;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Action";
                colSlno1.Width = 90;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Librarian Id";
                colSlno1.Width = 200;
                dgvReport.Columns.Add(colSlno1);

                // Any caption other than "All Items" is treated as a category name and used to
                // load its subcategories.
                if (cmbCategory.Text != "All Items")
                {
                    var cn = ConnectionClass.sqliteConnection();
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    SQLiteCommand cmd = cn.CreateCommand();
                    var cmdText = @"select subCatName from itemSubCategory where catName=@catName";

                    cmd.CommandText = cmdText;
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@catName", cmbCategory.Text);
                    var dr = cmd.ExecuteReader();
                    // With no rows the list stays empty and its Enabled state is not changed here.
                    cmbSubcategory.Items.Clear();
                    if (dr.HasRows)
                    {
                        // As in ItemData, the "All Subcategory" entry at index 0 is selected by
                        // default.
                        cmbSubcategory.Items.Add("All Subcategory");
                        var items = dr.Cast<IDataRecord>().Select(r => (string)r["subCatName"]).ToList();
                        cmbSubcategory.Items.AddRange(items.ToArray());
                        cmbSubcategory.SelectedIndex = 0;
                        cmbSubcategory.Enabled = true;
                    }
                    dr.Close();
                    cn.Close();
                }
                else
                {
                    // "All Items" spans every category, so no subcategory choice is offered.
                    cmbSubcategory.Items.Clear();
                    cmbSubcategory.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sets up the payment report: "All Data" shows every payment with borrower columns and
        /// disables txtbValue, while any other choice loads member suggestions and drops the
        /// borrower columns.
        /// </summary>
        private void PaymentData()
        {
            if (cmbCategory.Text == "All Data")
            {
                txtbValue.Clear();
                txtbValue.Enabled = false;
                // Ten columns totalling 60+80+120+180+60+60+60+60+150+156 = 986 pixels, the same
                // width as the history layouts.
                dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                dgvReport.Columns.Clear();

                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Sl No.";
                colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                colSlno1.Width = 60;
                dgvReport.Columns.Add(colSlno1);

                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Date";
                colSlno1.Width = 80;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Borrower Id";
                colSlno1.Width = 120;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Borrower Name";
                colSlno1.Width = 180;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Total";
                colSlno1.Width = 60;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Discount";
                colSlno1.Width = 60;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Status";
                colSlno1.Width = 60;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Remitted";
                colSlno1.Width = 60;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Description";
                colSlno1.Width = 150;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Librarian Id";
                colSlno1.Width = 156;
                dgvReport.Columns.Add(colSlno1);
            }
            else
            {
                var cn = ConnectionClass.sqliteConnection();
                if (cn.State == ConnectionState.Closed)
                    cn.Open();
                SQLiteCommand cmd = cn.CreateCommand();
                // The boolean true is concatenated into the SQL text as "True", so the query
                // compares isPaid with the text 'True'.
                var cmdText = @"select memberId from paymentDetails where isPaid='" + true + "'";

                cmd.CommandText = cmdText;
                // Each matching payment row adds its memberId, so a member with several paid rows
                // is listed once per row.
                var dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {
                    autoCollData.Clear();
                    var memberId = dr.Cast<IDataRecord>().Select(r => (string)r["memberId"]).ToList();
                    autoCollData.AddRange(memberId.ToArray());

                    txtbValue.AutoCompleteMode = AutoCompleteMode.Suggest;
                    txtbValue.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    txtbValue.AutoCompleteCustomSource = autoCollData;
                    txtbValue.Enabled = true;
                    // SelectAll highlights any text already in the box; unlike the Select call in
                    // the history methods, it does not move focus.
                    txtbValue.SelectAll();
                }
                dr.Close();

                // The grid is rebuilt after the reader closes, with eight columns totalling
                // 60+80+100+100+100+100+223+223 = 986 pixels.
                dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                dgvReport.Columns.Clear();

                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Sl No.";
                colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                colSlno1.Width = 60;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Date";
                colSlno1.Width = 80;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Total";
                colSlno1.Width = 100;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Discount";
                colSlno1.Width = 100;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Status";
                colSlno1.Width = 100;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Remited";
                colSlno1.Width = 100;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Description";
                colSlno1.Width = 223;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Librarian Id";
                colSlno1.Width = 223;
                dgvReport.Columns.Add(colSlno1);
            }
        }

        /// <summary>
        /// Sets up the librarian activity report: "All Librarian" shows a Librarian Id column and
        /// disables txtbValue, while any other choice offers librarian mail addresses as
        /// suggestions and omits that column.
        /// </summary>
        private void LibrarianActivity()
        {
            if (cmbCategory.Text == "All Librarian")
            {
                txtbValue.Clear();
                txtbValue.Enabled = false;
                // Four columns totalling 60+150+200+200 = 610 pixels, narrower than the other
                // reports.
                dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                dgvReport.Columns.Clear();

                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Sl No.";
                colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                colSlno1.Width = 60;
                dgvReport.Columns.Add(colSlno1);

                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Date";
                colSlno1.Width = 150;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Librarian Id";
                colSlno1.Width = 200;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Task Description";
                colSlno1.Width = 200;
                dgvReport.Columns.Add(colSlno1);
            }
            else
            {
                var cn = ConnectionClass.sqliteConnection();
                if (cn.State == ConnectionState.Closed)
                    cn.Open();
                SQLiteCommand cmd = cn.CreateCommand();
                // Every userMail in userDetails becomes a suggestion; the local list is named
                // memberId but holds these mail values.
                var cmdText = @"select userMail from userDetails";

                cmd.CommandText = cmdText;
                var dr = cmd.ExecuteReader();
                if (dr.HasRows)
                {
                    autoCollData.Clear();
                    var memberId = dr.Cast<IDataRecord>().Select(r => (string)r["userMail"]).ToList();
                    autoCollData.AddRange(memberId.ToArray());

                    // txtbValue is enabled only when at least one user row exists.
                    txtbValue.AutoCompleteMode = AutoCompleteMode.Suggest;
                    txtbValue.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    txtbValue.AutoCompleteCustomSource = autoCollData;
                    txtbValue.Enabled = true;
                    txtbValue.SelectAll();
                }
                dr.Close();

                // The grid is cleared and rebuilt with three columns totalling 60+150+200 = 410
                // pixels.
                dgvReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                dgvReport.Columns.Clear();
                DataGridViewTextBoxColumn colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Sl No.";
                colSlno1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                colSlno1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                colSlno1.SortMode = DataGridViewColumnSortMode.NotSortable;
                colSlno1.Width = 60;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Date";
                colSlno1.Width = 150;
                dgvReport.Columns.Add(colSlno1);
                colSlno1 = new DataGridViewTextBoxColumn();
                colSlno1.HeaderText = "Task Description";
                colSlno1.Width = 200;
                dgvReport.Columns.Add(colSlno1);
            }
        }
    }
}
