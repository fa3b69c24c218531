/*
 * Draws the pie chart and the bar chart on FormReport from the current state of its controls: the
 * report type list, the category and subcategory combos, the filter checkbox with filteredColumn
 * and txtbValue, the all-dates radio button and the two date pickers. A chain of exact-text tests
 * on the selected report picks one branch. The borrower and item branches turn these control
 * values into parameterised SQLite count queries, run either once per scope or once per day of the
 * picked range with the daily results summed. The remaining branches draw form fields that this
 * method only reads. Every branch adds pie point k and bar series k in the same order, so the
 * indexes match across the two charts, and one shared connection is closed after the final legend
 * and grid styling.
 */
#region

using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

#endregion

namespace ZalleVo
{
    public partial class FormReport : Form
    {
        /// <summary>
        /// Fills the pie and bar charts for the report chosen in lstbReportType. The pie always
        /// uses the single series "Series1" with one point per slice; the bar chart gets one series
        /// per bar. Borrower and item data reports query the database here; the other reports only
        /// draw values already held in fields.
        /// </summary>
        private void GeneratePieChart()
        {
            // Bar series are cleared first, so indexes such as Series[0] and Series[i] below refer
            // to the series just added.
            barChart.Series.Clear();
            // Open is called only when the connection is closed, because opening an already open
            // connection throws. The connection is closed at the end either way.
            var connection = ConnectionClass.sqliteConnection();
            if (connection.State == ConnectionState.Closed)
            {
                connection.Open();
            }
            // Each query below gets a new command, so parameters added for one query never carry
            // over to the next.
            var command = connection.CreateCommand();
            // count is declared without a value. Every path that reads it first assigns it, either
            // straight from ExecuteScalar or by setting it to 0 before a day-by-day sum, so the
            // compiler's definite-assignment rule is met.
            int count;

            // Report types are matched by their exact list text, so a renamed list entry matches
            // none of these branches. SelectedItem must not be null here.
            if (lstbReportType.SelectedItem.ToString() == "Borrower Data")
            {
                // "All Category" is a sentinel entry in the category list. It draws one slice per
                // real category instead of one category against the rest.
                if (cmbCategory.Text == "All Category")
                {
                    // Titles are cleared before the new one is added, so repeated runs leave one
                    // title per chart instead of stacking another title on each call.
                    barChart.Titles.Clear();
                    pieChart.Titles.Clear();
                    // One Title instance is shared by both charts.
                    var title = new Title("All " + lstbReportType.SelectedItem, Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                    // The title text comes from concatenating "All " with the selected item's
                    // ToString, so this path shows "All Borrower Data".
                    pieChart.Titles.Add(title);
                    barChart.Titles.Add(title);

                    // The pie points are cleared so that Points[i] below refers to the point added
                    // in the same pass.
                    pieChart.Series["Series1"].Points.Clear();
                    barChart.Series.Clear();

                    // i counts only real categories, so pie point i and bar series i always belong
                    // to the same item. It cannot be taken from the position in cmbCategory.Items,
                    // because the "All Category" entry is skipped.
                    var i = 0;
                    // The foreach casts each entry of cmbCategory.Items to string, so every entry
                    // must be a string, or InvalidCastException is thrown before its slice is
                    // drawn. Entries are visited in list order, which sets the order of the
                    // slices, the legend entries and the bars.
                    foreach (string item in cmbCategory.Items)
                    {
                        // C# string inequality compares contents ordinally and is case-sensitive,
                        // so only an entry that exactly equals the sentinel text is skipped.
                        if (item != "All Category")
                        {
                            // count starts at 0 for each category because the date branch adds to
                            // it day by day.
                            count = 0;
                            // rdbAll counts rows over all dates; otherwise only rows whose
                            // entryDate falls on a day between the two pickers are counted.
                            if (rdbAll.Checked)
                            {
                                command = connection.CreateCommand();
                                command.CommandText =
                                    "select count(id) from borrowerDetails where brrCategory = @brrCategory;";
                                command.CommandType = CommandType.Text;
                                // AddWithValue binds item as a value, so the category name is
                                // compared as a literal string and is never read as part of the
                                // SQL text.
                                command.Parameters.AddWithValue("@brrCategory", item);
                                // count(id) always returns exactly one row, so ExecuteScalar
                                // yields a number, 0 for an unknown category, never null.
                                count = Convert.ToInt32(command.ExecuteScalar().ToString());
                                // Points.Add with a single number appends one point whose Y value
                                // is count and leaves the X value to the chart. A category with no
                                // rows still adds a point with Y 0, so i stays aligned; its legend
                                // entry shows 0 and its slice takes no angle.
                                pieChart.Series["Series1"].Points.Add(count);
                                // With three real categories holding 5, 0 and 7 rows, pie points
                                // 0, 1 and 2 get the legends "<name> - 5", "<name> - 0" and
                                // "<name> - 7", and the bar chart gets three series with those
                                // same names.
                                pieChart.Series["Series1"].Points[i].LegendText = item + " - " + count;
                                // Each bar is its own series, so it gets its own legend entry and
                                // colour; the count is part of the series name. Series names must
                                // be unique within a chart, so two entries with the same label and
                                // count make Add throw.
                                barChart.Series.Add(item + " - " + count);
                                // barChart.Series[i] is the series added on the line above,
                                // because after each pass the number of bar series equals i. Each
                                // bar series holds exactly one point.
                                barChart.Series[i].Points.Add(count);
                            }
                            else
                            {
                                // .Date drops the time of day on both pickers. Without it, a From
                                // time later than the To time on the same day would make the loop
                                // stop before the To day.
                                var start = dtpFrom.Value.Date;
                                var value = "";
                                // entryDate is matched as dd/MM/yyyy text, and that text does not
                                // sort by date. So the range is walked one day at a time, with an
                                // exact match per day, and the counts are summed. Both ends are
                                // included: From equal to To runs one query, and To earlier than
                                // From runs none and leaves the slice at 0.
                                while (start <= dtpTo.Value.Date)
                                {
                                    // The date is built from zero-padded parts rather than
                                    // ToString("dd/MM/yyyy"). In a .NET format string "/" is
                                    // replaced by the culture's date separator, so building it by
                                    // hand keeps the text in dd/MM/yyyy form on every locale,
                                    // which the entryDate match needs.
                                    value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                            start.Year.ToString("0000");
                                    // Each day needs its own command carrying that day's
                                    // @entryDate. A three-day range with four real categories
                                    // therefore runs twelve count queries in this path.
                                    command = connection.CreateCommand();
                                    command.CommandText =
                                        "select count(id) from borrowerDetails where brrCategory = @brrCategory and entryDate=@entryDate;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@brrCategory", item);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                    // ExecuteScalar returns the count as an object, which is
                                    // turned into text and parsed back to int before it is added
                                    // to this category's running total.
                                    count += Convert.ToInt32(command.ExecuteScalar().ToString());
                                    // AddDays returns a new DateTime and leaves start unchanged,
                                    // so the result must be assigned back. Without the assignment
                                    // the loop condition never changes and the loop does not end.
                                    start = start.AddDays(1);
                                }
                                // After the loop, count holds the category's total for the whole
                                // range. For example, 2, 0 and 3 rows on three days give a slice
                                // of 5.
                                pieChart.Series["Series1"].Points.Add(count);
                                pieChart.Series["Series1"].Points[i].LegendText = item + " - " + count;
                                barChart.Series.Add(item + " - " + count);
                                barChart.Series[i].Points.Add(count);
                            }
                            i++;
                        }
                    }
                }
                else
                {
                    barChart.Series.Clear();
                    // pieChart must already hold a series named "Series1". This method only clears
                    // and fills its points and never creates it. Both subpaths below then add
                    // exactly two pie points and two bar series, at indexes 0 and 1.
                    pieChart.Series["Series1"].Points.Clear();
                    // With the filter on, the selected category is split into rows whose
                    // filteredColumn equals txtbValue and all other rows of the same category.
                    if (chkbFilter.Checked)
                    {
                        barChart.Titles.Clear();
                        pieChart.Titles.Clear();

                        // With the filter on, the title shows the chosen category's name instead
                        // of the report type.
                        var title = new Title(cmbCategory.Text, Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                        pieChart.Titles.Add(title);
                        barChart.Titles.Add(title);

                        if (rdbAll.Checked)
                        {
                            // This first query counts the rows of the chosen category whose
                            // filteredColumn equals txtbValue, across all dates.
                            command = connection.CreateCommand();
                            // A column name cannot be bound as a parameter, so filteredColumn goes
                            // into the SQL text and only the compared value, txtbValue, is bound.
                            command.CommandText =
                                "select count(id) from borrowerDetails where brrCategory = @brrCategory and " +
                                filteredColumn + "=@fieldName;";
                            command.CommandType = CommandType.Text;
                            command.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                            // The bound value is the raw text of txtbValue with nothing trimmed,
                            // so leading or trailing spaces become part of the compared value.
                            command.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                            count = Convert.ToInt32(command.ExecuteScalar().ToString());
                            pieChart.Series["Series1"].Points.Add(count);
                            // Points[0] is the matching slice because the points were cleared at
                            // the start of this category path. Its legend shows the filter value
                            // and not the column name, for example "<value> - 12".
                            pieChart.Series["Series1"].Points[0].LegendText = txtbValue.Text + " - " + count;
                            barChart.Series.Add(txtbValue.Text + " - " + count);
                            barChart.Series[0].Points.Add(count);

                            // A second command counts the whole category with no filter condition
                            // and no date condition. It binds @brrCategory to the same text as the
                            // first query, so both counts cover the same category.
                            command = connection.CreateCommand();
                            command.CommandText = "select count(id) from borrowerDetails where brrCategory = @brrCategory";
                            command.CommandType = CommandType.Text;
                            command.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                            // Others is the category total minus the matching count. For example,
                            // 40 borrowers in the category with 12 matching gives Others 28. Both
                            // queries cover all dates, so the two slices add up to the category
                            // total.
                            count = Convert.ToInt32(command.ExecuteScalar().ToString()) - count;
                            // Others takes pie index 1 and bar series 1, after the matching slice
                            // at index 0.
                            pieChart.Series["Series1"].Points.Add(count);
                            pieChart.Series["Series1"].Points[1].LegendText = "Others - " + count;
                            barChart.Series.Add("Others - " + count);
                            barChart.Series[1].Points.Add(count);
                        }
                        else
                        {
                            // c collects the matching rows summed day by day. The category total
                            // is summed separately in the second loop below.
                            var c = 0;
                            // Both range walks take their bounds from the same .Date values of the
                            // pickers, so the matching sum and the total sum cover the same days.
                            var start = dtpFrom.Value.Date;
                            var value = "";
                            // The range is walked twice, once for matching rows and once for the
                            // category total. A seven-day range therefore runs fourteen queries
                            // here.
                            while (start <= dtpTo.Value.Date)
                            {
                                value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                        start.Year.ToString("0000");
                                // filteredColumn is concatenated into each day's SQL text, so its
                                // value must be valid SQL in that place, normally a column of
                                // borrowerDetails. Otherwise ExecuteScalar throws on the first
                                // day.
                                command = connection.CreateCommand();
                                command.CommandText =
                                    "select count(id) from borrowerDetails where brrCategory = @brrCategory and " +
                                    filteredColumn + "=@fieldName and entryDate=@entryDate;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                                command.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                                command.Parameters.AddWithValue("@entryDate", value);
                                c += Convert.ToInt32(command.ExecuteScalar().ToString());
                                start = start.AddDays(1);
                            }
                            pieChart.Series["Series1"].Points.Add(c);
                            pieChart.Series["Series1"].Points[0].LegendText = txtbValue.Text + " - " + c;
                            barChart.Series.Add(txtbValue.Text + " - " + c);
                            barChart.Series[0].Points.Add(c);

                            // totalCount is the same category without the filter condition,
                            // counted over the same days as c.
                            var totalCount = 0;
                            // start is reset to the From day because the first loop left it one
                            // day past To. Without the reset, the second loop's condition is false
                            // at once, totalCount stays 0, and Others would come out as minus c.
                            start = dtpFrom.Value.Date;
                            while (start <= dtpTo.Value.Date)
                            {
                                value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                        start.Year.ToString("0000");
                                command = connection.CreateCommand();
                                command.CommandText =
                                    "select count(id) from borrowerDetails where brrCategory = @brrCategory and entryDate=@entryDate;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                                command.Parameters.AddWithValue("@entryDate", value);
                                totalCount += Convert.ToInt32(command.ExecuteScalar().ToString());
                                start = start.AddDays(1);
                            }
                            // totalCount sums the whole category over the same days, so
                            // totalCount - c is the rest of the category inside the range. For
                            // example, 15 borrowers in the category within the range, 4 of them
                            // matching, gives Others 11.
                            pieChart.Series["Series1"].Points.Add(totalCount - c);
                            pieChart.Series["Series1"].Points[1].LegendText = "Others - " + (totalCount - c);
                            barChart.Series.Add("Others - " + (totalCount - c));
                            barChart.Series[1].Points.Add(totalCount - c);
                        }
                    }
                    else
                    {
                        // Without the filter, the selected category is drawn against all other
                        // categories taken together.
                        barChart.Titles.Clear();
                        pieChart.Titles.Clear();
                        // Without the filter, the title is the report type text and not the
                        // category name.
                        var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                        pieChart.Titles.Add(title);
                        barChart.Titles.Add(title);
                        if (rdbAll.Checked)
                        {
                            command = connection.CreateCommand();
                            // This is the same all-dates category count that the "All Category"
                            // path runs for each entry, here run once for the chosen category.
                            command.CommandText = "select count(id) from borrowerDetails where brrCategory = @brrCategory;";
                            command.CommandType = CommandType.Text;
                            command.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                            count = Convert.ToInt32(command.ExecuteScalar().ToString());
                            pieChart.Series["Series1"].Points.Add(count);
                            pieChart.Series["Series1"].Points[0].LegendText = cmbCategory.Text + " - " + count;
                            barChart.Series.Add(cmbCategory.Text + " - " + count);
                            barChart.Series[0].Points.Add(count);

                            command = connection.CreateCommand();
                            // There is no where clause, so this counts every borrower row across
                            // all categories and dates, including the chosen category, which the
                            // next step subtracts.
                            command.CommandText = "select count(id) from borrowerDetails";
                            command.CommandType = CommandType.Text;
                            // Others category is the table total minus the selected category. For
                            // example, 100 borrowers with 30 in the category gives 70.
                            count = Convert.ToInt32(command.ExecuteScalar().ToString()) - count;
                            pieChart.Series["Series1"].Points.Add(count);
                            // In this path the second slice is labelled "Others category", while
                            // the filtered path above labels it "Others".
                            pieChart.Series["Series1"].Points[1].LegendText = "Others category - " + count;
                            barChart.Series.Add("Others category - " + count);
                            barChart.Series[1].Points.Add(count);
                        }
                        else
                        {
                            var c = 0;
                            var start = dtpFrom.Value.Date;
                            var value = "";
                            // The first walk counts the chosen category on each day of the range.
                            while (start <= dtpTo.Value.Date)
                            {
                                value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                        start.Year.ToString("0000");
                                command = connection.CreateCommand();
                                command.CommandText =
                                    "select count(id) from borrowerDetails where brrCategory = @brrCategory and entryDate=@entryDate;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@brrCategory", cmbCategory.Text);
                                command.Parameters.AddWithValue("@entryDate", value);
                                c += Convert.ToInt32(command.ExecuteScalar().ToString());
                                start = start.AddDays(1);
                            }
                            pieChart.Series["Series1"].Points.Add(c);
                            pieChart.Series["Series1"].Points[0].LegendText = cmbCategory.Text + " - " + c;
                            barChart.Series.Add(cmbCategory.Text + " - " + c);
                            barChart.Series[0].Points.Add(c);

                            var totalCount = 0;
                            // The second walk restarts from the From day. Its query has no
                            // category condition, so each day's count includes the chosen
                            // category, which the subtraction below removes.
                            start = dtpFrom.Value.Date;
                            while (start <= dtpTo.Value.Date)
                            {
                                value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                        start.Year.ToString("0000");
                                command = connection.CreateCommand();
                                command.CommandText =
                                    "select count(id) from borrowerDetails where entryDate=@entryDate;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@entryDate", value);
                                totalCount += Convert.ToInt32(command.ExecuteScalar().ToString());
                                start = start.AddDays(1);
                            }
                            // totalCount counts every category per day, so totalCount - c is the
                            // other categories within the same range.
                            pieChart.Series["Series1"].Points.Add(totalCount - c);
                            pieChart.Series["Series1"].Points[1].LegendText = "Others category - " + (totalCount - c);
                            barChart.Series.Add("Others category - " + (totalCount - c));
                            barChart.Series[1].Points.Add(totalCount - c);
                        }
                    }
                }
            }
            else if (lstbReportType.SelectedItem.ToString() == "Items Data")
            {
                // The item path follows the borrower path but counts itemDetails by itemCat.
                // Outside the all-categories path it also takes cmbSubcategory into account.
                if (cmbCategory.Text == "All Category")
                {
                    barChart.Titles.Clear();
                    pieChart.Titles.Clear();
                    var title = new Title("All " + lstbReportType.SelectedItem, Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                    pieChart.Titles.Add(title);
                    barChart.Titles.Add(title);

                    pieChart.Series["Series1"].Points.Clear();
                    barChart.Series.Clear();

                    var i = 0;
                    // The same cmbCategory control is read here, and its entries are treated as
                    // item categories. Each entry must again be a string, and the same sentinel
                    // text is skipped.
                    foreach (string item in cmbCategory.Items)
                    {
                        if (item != "All Category")
                        {
                            // count starts at 0 for each category because the date branch adds to
                            // it day by day.
                            count = 0;
                            if (rdbAll.Checked)
                            {
                                command = connection.CreateCommand();
                                // The all-categories path ignores cmbSubcategory, so each slice
                                // counts a whole category.
                                command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@itemCat", item);
                                count = Convert.ToInt32(command.ExecuteScalar().ToString());
                                pieChart.Series["Series1"].Points.Add(count);
                                pieChart.Series["Series1"].Points[i].LegendText = item + " - " + count;
                                barChart.Series.Add(item + " - " + count);
                                barChart.Series[i].Points.Add(count);
                            }
                            else
                            {
                                var start = dtpFrom.Value.Date;
                                var value = "";
                                // The range is walked day by day as in the borrower path. A
                                // two-day range over six categories runs twelve queries.
                                while (start <= dtpTo.Value.Date)
                                {
                                    value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                            start.Year.ToString("0000");
                                    command = connection.CreateCommand();
                                    command.CommandText =
                                        "select count(id) from itemDetails where itemCat = @itemCat and entryDate=@entryDate;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@itemCat", item);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                    count += Convert.ToInt32(command.ExecuteScalar().ToString());
                                    start = start.AddDays(1);
                                }
                                pieChart.Series["Series1"].Points.Add(count);
                                pieChart.Series["Series1"].Points[i].LegendText = item + " - " + count;
                                barChart.Series.Add(item + " - " + count);
                                barChart.Series[i].Points.Add(count);
                            }

                            i++;
                        }
                    }
                }
                else
                {
                    // Every subpath of this branch adds two pie points and two bar series, at
                    // indexes 0 and 1.
                    barChart.Series.Clear();
                    pieChart.Series["Series1"].Points.Clear();
                    if (chkbFilter.Checked)
                    {
                        barChart.Titles.Clear();
                        pieChart.Titles.Clear();
                        var title = new Title(cmbCategory.Text, Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                        pieChart.Titles.Add(title);
                        barChart.Titles.Add(title);
                        if (rdbAll.Checked)
                        {
                            // One command is created before the subcategory test. Both branches
                            // fill in its text and parameters, so exactly one of the two queries
                            // runs.
                            command = connection.CreateCommand();
                            // "All Subcategory" is the sentinel for no subcategory limit; any
                            // other text adds itemSubCat to the condition.
                            if (cmbSubcategory.Text == "All Subcategory")
                            {
                                // With no subcategory chosen, the matching count spans every
                                // subcategory of the chosen category.
                                command.CommandText =
                                    "select count(id) from itemDetails where itemCat = @itemCat and " +
                                    filteredColumn + "=@fieldName;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                command.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                            }
                            else
                            {
                                // With a subcategory chosen, the matching count is limited to it.
                                // For example, 30 items in the subcategory with 9 matching gives a
                                // matching slice of 9, and the second query then makes Others 21.
                                command.CommandText =
                                                                    "select count(id) from itemDetails where itemCat = @itemCat and itemSubCat=@itemSubCat and " +
                                                                    filteredColumn + "=@fieldName;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                command.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                                command.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                            }
                            count = Convert.ToInt32(command.ExecuteScalar().ToString());
                            pieChart.Series["Series1"].Points.Add(count);
                            pieChart.Series["Series1"].Points[0].LegendText = txtbValue.Text + " - " + count;
                            barChart.Series.Add(txtbValue.Text + " - " + count);
                            barChart.Series[0].Points.Add(count);

                            // The second query uses the same category and subcategory scope as the
                            // first, so Others is what remains of that scope after the matching
                            // value.
                            command = connection.CreateCommand();
                            if (cmbSubcategory.Text == "All Subcategory")
                            {
                                command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                            }
                            else
                            {
                                command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and itemSubCat=@itemSubCat";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                command.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                            }
                            // The right side reads count before the assignment replaces it, so
                            // count becomes the scope total minus the matching figure in one step.
                            // Both queries ignore dates, so the two slices add up to the scope
                            // total.
                            count = Convert.ToInt32(command.ExecuteScalar().ToString()) - count;
                            pieChart.Series["Series1"].Points.Add(count);
                            pieChart.Series["Series1"].Points[1].LegendText = "Others - " + count;
                            barChart.Series.Add("Others - " + count);
                            barChart.Series[1].Points.Add(count);
                        }
                        else
                        {
                            // c and totalCount are summed in two separate walks of the range, and
                            // each walk makes its own subcategory test per day.
                            var c = 0;
                            var start = dtpFrom.Value.Date;
                            var value = "";
                            while (start <= dtpTo.Value.Date)
                            {
                                value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                        start.Year.ToString("0000");
                                command = connection.CreateCommand();
                                // The subcategory test sits inside the loop, so
                                // cmbSubcategory.Text is read again every day. The loop never
                                // changes the control, so every day gives the same result.
                                if (cmbSubcategory.Text == "All Subcategory")
                                {
                                    command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and " + filteredColumn + "=@fieldName and entryDate=@entryDate;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                    command.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                }
                                else
                                {
                                    // The placeholders appear in a different order here than in
                                    // the other query. This has no effect, because each value is
                                    // bound to its placeholder by name and not by position.
                                    command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and " + filteredColumn + "=@fieldName and entryDate=@entryDate and itemSubCat=@itemSubCat;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                    command.Parameters.AddWithValue("@fieldName", txtbValue.Text);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                    command.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                                }
                                // Only the day's count within the chosen scope is added. For
                                // example, two days with 3 and 1 matching rows leave c at 4.
                                c += Convert.ToInt32(command.ExecuteScalar().ToString());
                                start = start.AddDays(1);
                            }
                            pieChart.Series["Series1"].Points.Add(c);
                            pieChart.Series["Series1"].Points[0].LegendText = txtbValue.Text + " - " + c;
                            barChart.Series.Add(txtbValue.Text + " - " + c);
                            barChart.Series[0].Points.Add(c);

                            var totalCount = 0;
                            // start is reset again before the second walk. Without the reset,
                            // totalCount would stay 0 and Others would show minus c.
                            start = dtpFrom.Value.Date;
                            while (start <= dtpTo.Value.Date)
                            {
                                value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                        start.Year.ToString("0000");
                                command = connection.CreateCommand();
                                if (cmbSubcategory.Text == "All Subcategory")
                                {
                                    command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and entryDate=@entryDate;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                }
                                else
                                {
                                    command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and entryDate=@entryDate and itemSubCat=@itemSubCat;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                    command.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                                }
                                totalCount += Convert.ToInt32(command.ExecuteScalar().ToString());
                                start = start.AddDays(1);
                            }
                            // totalCount covers the same category and subcategory scope as c over
                            // the same days, so totalCount - c is the rest of that scope within the
                            // range.
                            pieChart.Series["Series1"].Points.Add(totalCount - c);
                            pieChart.Series["Series1"].Points[1].LegendText = "Others - " + (totalCount - c);
                            barChart.Series.Add("Others - " + (totalCount - c));
                            barChart.Series[1].Points.Add(totalCount - c);
                        }
                    }
                    else
                    {
                        // Unfiltered item reports take the report type text as their title.
                        barChart.Titles.Clear();
                        pieChart.Titles.Clear();
                        var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                        pieChart.Titles.Add(title);
                        barChart.Titles.Add(title);
                        if (rdbAll.Checked)
                        {
                            command = connection.CreateCommand();
                            // Here the subcategory decides both the first query and what Others
                            // means, so each case is written out in full with its own second
                            // query.
                            if (cmbSubcategory.Text == "All Subcategory")
                            {
                                command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                count = Convert.ToInt32(command.ExecuteScalar().ToString());
                                pieChart.Series["Series1"].Points.Add(count);
                                // With no subcategory, the first slice is named after the
                                // category.
                                pieChart.Series["Series1"].Points[0].LegendText = cmbCategory.Text + " - " + count;
                                barChart.Series.Add(cmbCategory.Text + " - " + count);
                                barChart.Series[0].Points.Add(count);

                                // The total of all items minus the selected category gives the
                                // other categories together.
                                command = connection.CreateCommand();
                                // This counts every item row across all categories and dates. For
                                // example, 200 items with 50 in the chosen category gives Others
                                // 150.
                                command.CommandText = "select count(id) from itemDetails";
                                command.CommandType = CommandType.Text;
                                count = Convert.ToInt32(command.ExecuteScalar().ToString()) - count;
                                pieChart.Series["Series1"].Points.Add(count);
                                pieChart.Series["Series1"].Points[1].LegendText = "Others category - " + count;
                                barChart.Series.Add("Others Category - " + count);
                                barChart.Series[1].Points.Add(count);
                            }
                            else
                            {
                                // The first query narrows the count to the chosen subcategory
                                // within the chosen category.
                                command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and itemSubCat=@itemSubCat;";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                command.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                                count = Convert.ToInt32(command.ExecuteScalar().ToString());
                                pieChart.Series["Series1"].Points.Add(count);
                                // The first slice is named after the subcategory, not the
                                // category.
                                pieChart.Series["Series1"].Points[0].LegendText = cmbSubcategory.Text + " - " + count;
                                barChart.Series.Add(cmbSubcategory.Text + " - " + count);
                                barChart.Series[0].Points.Add(count);

                                // With a subcategory chosen, Others is measured within the
                                // category only: the category total minus the subcategory. For
                                // example, 50 items in the category with 20 in the subcategory
                                // gives 30.
                                command = connection.CreateCommand();
                                command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat";
                                command.CommandType = CommandType.Text;
                                command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                count = Convert.ToInt32(command.ExecuteScalar().ToString()) - count;
                                pieChart.Series["Series1"].Points.Add(count);
                                pieChart.Series["Series1"].Points[1].LegendText = "Others category - " + count;
                                barChart.Series.Add("Others Subcategory - " + count);
                                barChart.Series[1].Points.Add(count);
                            }
                        }
                        else
                        {
                            // c counts the chosen scope on each day: the category alone, or the
                            // category together with its subcategory, as decided inside the loop.
                            var c = 0;
                            var start = dtpFrom.Value.Date;
                            var value = "";
                            while (start <= dtpTo.Value.Date)
                            {
                                value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                        start.Year.ToString("0000");
                                command = connection.CreateCommand();
                                if (cmbSubcategory.Text == "All Subcategory")
                                {
                                    command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and entryDate=@entryDate;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                    // The add appears in both branches, so whichever branch runs,
                                    // exactly one day's count goes into c.
                                    c += Convert.ToInt32(command.ExecuteScalar().ToString());
                                }
                                else
                                {
                                    command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and entryDate=@entryDate and itemSubCat=@itemSubCat;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                    command.Parameters.AddWithValue("@itemSubCat", cmbSubcategory.Text);
                                    c += Convert.ToInt32(command.ExecuteScalar().ToString());
                                }
                                start = start.AddDays(1);
                            }
                            // The slice label uses the same subcategory test as the counts, so the
                            // label and the number describe the same scope.
                            if (cmbSubcategory.Text == "All Subcategory")
                            {
                                pieChart.Series["Series1"].Points.Add(c);
                                pieChart.Series["Series1"].Points[0].LegendText = cmbCategory.Text + " - " + c;
                                barChart.Series.Add(cmbCategory.Text + " - " + c);
                                barChart.Series[0].Points.Add(c);
                            }
                            else
                            {
                                pieChart.Series["Series1"].Points.Add(c);
                                pieChart.Series["Series1"].Points[0].LegendText = cmbSubcategory.Text + " - " + c;
                                barChart.Series.Add(cmbSubcategory.Text + " - " + c);
                                barChart.Series[0].Points.Add(c);
                            }

                            var totalCount = 0;
                            // The second walk starts again from the From day to build the
                            // comparison total over the same days as c.
                            start = dtpFrom.Value.Date;
                            while (start <= dtpTo.Value.Date)
                            {
                                value = start.Day.ToString("00") + "/" + start.Month.ToString("00") + "/" +
                                        start.Year.ToString("0000");
                                command = connection.CreateCommand();
                                // With no subcategory, totalCount counts every item per day, so
                                // Others is the other categories. With a subcategory, totalCount
                                // counts only the selected category, so Others is its other
                                // subcategories.
                                if (cmbSubcategory.Text == "All Subcategory")
                                {
                                    // There is no itemCat condition here, so the count covers
                                    // every item row entered that day, including those of the
                                    // chosen category.
                                    command.CommandText = "select count(id) from itemDetails where entryDate=@entryDate;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@entryDate", value);
                                    totalCount += Convert.ToInt32(command.ExecuteScalar().ToString());
                                }
                                else
                                {
                                    command.CommandText = "select count(id) from itemDetails where itemCat = @itemCat and entryDate=@entryDate;";
                                    command.CommandType = CommandType.Text;
                                    command.Parameters.AddWithValue("@itemCat", cmbCategory.Text);
                                    command.Parameters.AddWithValue("@entryDate", value);
                                    totalCount += Convert.ToInt32(command.ExecuteScalar().ToString());
                                }
                                start = start.AddDays(1);
                            }
                            // The Others label matches what totalCount covered: the other
                            // categories when no subcategory is chosen, or the other subcategories
                            // of the chosen category when one is.
                            if (cmbSubcategory.Text == "All Subcategory")
                            {
                                pieChart.Series["Series1"].Points.Add(totalCount - c);
                                pieChart.Series["Series1"].Points[1].LegendText = "Others category - " + (totalCount - c);
                                barChart.Series.Add("Others category - " + (totalCount - c));
                                barChart.Series[1].Points.Add(totalCount - c);
                            }
                            else
                            {
                                pieChart.Series["Series1"].Points.Add(totalCount - c);
                                pieChart.Series["Series1"].Points[1].LegendText = "Others Subcategory - " + (totalCount - c);
                                barChart.Series.Add("Others Subcategory - " + (totalCount - c));
                                barChart.Series[1].Points.Add(totalCount - c);
                            }
                        }
                    }
                }
            }
            else if (lstbReportType.SelectedItem.ToString() == "Borrower Circulation History" ||
                     lstbReportType.SelectedItem.ToString() == "Item Circulation History")
            {
                // Circulation reports run no query here; ttlIssued, ttlReissue and ttlReturned are
                // drawn as they stand.
                barChart.Titles.Clear();
                pieChart.Titles.Clear();
                // Both circulation report names share this branch, and the title shows whichever
                // one was selected.
                var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                pieChart.Titles.Add(title);
                barChart.Titles.Add(title);

                // Clearing first keeps Points[0], [1] and [2] aligned with the three totals added
                // below.
                pieChart.Series["Series1"].Points.Clear();
                pieChart.Series["Series1"].Points.Add(ttlIssued);
                pieChart.Series["Series1"].Points[0].LegendText = "Total Issued - " + ttlIssued;
                pieChart.Series["Series1"].Points.Add(ttlReissue);
                pieChart.Series["Series1"].Points[1].LegendText = "Total Reissued - " + ttlReissue;
                pieChart.Series["Series1"].Points.Add(ttlReturned);
                pieChart.Series["Series1"].Points[2].LegendText = "Total Returned - " + ttlReturned;

                // Each total becomes its own bar series with one point, in the same order as the
                // pie, so bar series 0, 1 and 2 match pie points 0, 1 and 2. The bar series name
                // is what the bar legend shows, so that legend reads "Total Reissue" while the pie
                // legend reads "Total Reissued".
                barChart.Series.Add("Total Issued - " + ttlIssued);
                barChart.Series[0].Points.Add(ttlIssued);

                barChart.Series.Add("Total Reissue - " + ttlReissue);
                barChart.Series[1].Points.Add(ttlReissue);

                barChart.Series.Add("Total Returned - " + ttlReturned);
                barChart.Series[2].Points.Add(ttlReturned);
            }
            else if (lstbReportType.SelectedItem.ToString() == "Most Active Borrower" ||
                     lstbReportType.SelectedItem.ToString() == "Least Active Borrower")
            {
                barChart.Titles.Clear();
                pieChart.Titles.Clear();
                var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                pieChart.Titles.Add(title);
                barChart.Titles.Add(title);

                // ttlIssued and notIssued carry a meaning that depends on the report; here they
                // are the active and inactive borrower counts.
                pieChart.Series["Series1"].Points.Clear();
                pieChart.Series["Series1"].Points.Add(ttlIssued);
                pieChart.Series["Series1"].Points[0].LegendText = "Total Active Borrower - " + ttlIssued;
                pieChart.Series["Series1"].Points.Add(notIssued);
                pieChart.Series["Series1"].Points[1].LegendText = "Total Inactive Borrower - " + notIssued;

                // The bar series follow the pie order: active first, inactive second.
                barChart.Series.Add("Total Active Borrower - " + ttlIssued);
                barChart.Series[0].Points.Add(ttlIssued);

                barChart.Series.Add("Total Inactive Borrower - " + notIssued);
                barChart.Series[1].Points.Add(notIssued);
            }
            else if (lstbReportType.SelectedItem.ToString() == "Most Circulated Items" ||
                     lstbReportType.SelectedItem.ToString() == "Least Circulated Items")
            {
                barChart.Titles.Clear();
                pieChart.Titles.Clear();
                var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                pieChart.Titles.Add(title);
                barChart.Titles.Add(title);

                // For item circulation, notIssued is the total of item types and ttlIssued the
                // issued types. The first slice is therefore notIssued, the reverse of the
                // borrower report above.
                pieChart.Series["Series1"].Points.Clear();
                pieChart.Series["Series1"].Points.Add(notIssued);
                pieChart.Series["Series1"].Points[0].LegendText = "Total Item Type - " + notIssued;
                pieChart.Series["Series1"].Points.Add(ttlIssued);
                pieChart.Series["Series1"].Points[1].LegendText = "Issued item Type - " + ttlIssued;

                // The bars follow the same reversed order as the pie points above them, with the
                // item type total first.
                barChart.Series.Add("Total Item Type - " + notIssued);
                barChart.Series[0].Points.Add(notIssued);

                barChart.Series.Add("Issued Item Type - " + ttlIssued);
                barChart.Series[1].Points.Add(ttlIssued);
            }
            else if (lstbReportType.SelectedItem.ToString() == "Payment Data")
            {
                barChart.Titles.Clear();
                pieChart.Titles.Clear();
                var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                pieChart.Titles.Add(title);
                barChart.Titles.Add(title);

                pieChart.Series["Series1"].Points.Clear();
                // Slice sizes are whole numbers, while the legends show each amount unchanged. For
                // a floating or decimal amount, Convert.ToInt32 rounds half to even, so 2.5 gives
                // 2 and 3.5 gives 4.
                pieChart.Series["Series1"].Points.Add(Convert.ToInt32(paidAmount));
                // The legend prints paidAmount through string concatenation, so its text follows
                // that value's own ToString. It can show a fraction that the slice size above has
                // rounded away.
                pieChart.Series["Series1"].Points[0].LegendText = "Total Paid - " + paidAmount;
                pieChart.Series["Series1"].Points.Add(Convert.ToInt32(discountAmount));
                pieChart.Series["Series1"].Points[1].LegendText = "Total Discount - " + discountAmount;
                pieChart.Series["Series1"].Points.Add(Convert.ToInt32(remitedAmount));
                pieChart.Series["Series1"].Points[2].LegendText = "Total Remited - " + remitedAmount;
                pieChart.Series["Series1"].Points.Add(Convert.ToInt32(dueAmount));
                pieChart.Series["Series1"].Points[3].LegendText = "Total Due - " + dueAmount;

                // Bar heights use the same Convert.ToInt32 results as the slices, so the two
                // charts agree. For example, amounts of 10.5, 0, 2.5 and 7.5 draw as 10, 0, 2 and
                // 8 on both charts, while the legends keep the original amounts.
                barChart.Series.Add("Total Paid - " + paidAmount);
                barChart.Series[0].Points.Add(Convert.ToInt32(paidAmount));

                barChart.Series.Add("Total Discount - " + discountAmount);
                barChart.Series[1].Points.Add(Convert.ToInt32(discountAmount));

                barChart.Series.Add("Total Remited - " + remitedAmount);
                barChart.Series[2].Points.Add(Convert.ToInt32(remitedAmount));

                barChart.Series.Add("Total Due - " + dueAmount);
                barChart.Series[3].Points.Add(Convert.ToInt32(dueAmount));
            }
            else if (lstbReportType.SelectedItem.ToString() == "Issued Items")
            {
                barChart.Titles.Clear();
                pieChart.Titles.Clear();
                var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                pieChart.Titles.Add(title);
                barChart.Titles.Add(title);

                // Here notIssued is the total item count and ttlIssued the issued count.
                pieChart.Series["Series1"].Points.Clear();
                pieChart.Series["Series1"].Points.Add(notIssued);
                pieChart.Series["Series1"].Points[0].LegendText = "Total Items - " + notIssued;
                pieChart.Series["Series1"].Points.Add(ttlIssued);
                pieChart.Series["Series1"].Points[1].LegendText = "Total Issued - " + ttlIssued;

                // The bars follow the pie order: total items first, issued second.
                barChart.Series.Add("Total Items - " + notIssued);
                barChart.Series[0].Points.Add(notIssued);

                barChart.Series.Add("Total Issued - " + ttlIssued);
                barChart.Series[1].Points.Add(ttlIssued);
            }
            else if (lstbReportType.SelectedItem.ToString() == "Overdue Items")
            {
                barChart.Titles.Clear();
                pieChart.Titles.Clear();
                var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                pieChart.Titles.Add(title);
                barChart.Titles.Add(title);

                // Here ttlIssued is the issued count and notIssued the overdue count.
                pieChart.Series["Series1"].Points.Clear();
                pieChart.Series["Series1"].Points.Add(ttlIssued);
                pieChart.Series["Series1"].Points[0].LegendText = "Total Issued - " + ttlIssued;
                pieChart.Series["Series1"].Points.Add(notIssued);
                pieChart.Series["Series1"].Points[1].LegendText = "Total Overdue - " + notIssued;

                // Issued comes first here, unlike the Issued Items branch, where the total comes
                // first.
                barChart.Series.Add("Total Issued - " + ttlIssued);
                barChart.Series[0].Points.Add(ttlIssued);

                barChart.Series.Add("Total Overdue - " + notIssued);
                barChart.Series[1].Points.Add(notIssued);
            }
            else if (lstbReportType.SelectedItem.ToString() == "Lost/Damage Report")
            {
                barChart.Titles.Clear();
                pieChart.Titles.Clear();
                var title = new Title(lstbReportType.SelectedItem.ToString(), Docking.Top, new Font("Segoe UI", 11, FontStyle.Bold), Color.Black);
                pieChart.Titles.Add(title);
                barChart.Titles.Add(title);

                // Here notIssued is the total item count and ttlIssued the lost or damaged count.
                pieChart.Series["Series1"].Points.Clear();
                pieChart.Series["Series1"].Points.Add(notIssued);
                pieChart.Series["Series1"].Points[0].LegendText = "Total Items - " + notIssued;
                pieChart.Series["Series1"].Points.Add(ttlIssued);
                pieChart.Series["Series1"].Points[1].LegendText = "Total Lost/Damage - " + ttlIssued;

                // The bars follow the pie order: total items first, lost or damaged second.
                barChart.Series.Add("Total Items - " + notIssued);
                barChart.Series[0].Points.Add(notIssued);

                barChart.Series.Add("Total Lost/Damage - " + ttlIssued);
                barChart.Series[1].Points.Add(ttlIssued);
            }

            // Styling is applied after every branch, so both charts always end with bottom-centred
            // legends.
            pieChart.BorderlineWidth = 0;
            // When no report text matches, the bar chart stays empty from the clear at the top,
            // while the pie keeps its previous points and both charts keep their previous titles.
            // The styling below still runs.
            pieChart.Legends[0].Docking = Docking.Bottom;
            pieChart.Legends[0].Alignment = StringAlignment.Center;

            // Legends[0] and ChartAreas[0] are indexed without checks, and this method creates
            // neither. Both charts need a legend, and the bar chart needs a chart area, before
            // this runs, or indexing the empty collection throws.
            barChart.Legends[0].Docking = Docking.Bottom;
            barChart.Legends[0].Alignment = StringAlignment.Center;
            // Horizontal grid lines are light grey; a width of 0 hides the vertical ones.
            barChart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.Gainsboro;
            barChart.ChartAreas[0].AxisX.MajorGrid.LineWidth = 0;
            // The connection is closed here even when it was already open on entry.
            connection.Close();
        }
    }
}
