/*
 * Checks what each report of FormReport shows in its grid and info labels, against the fixed data
 * of Harness.Library. Each test rebuilds the database and shows the window, then repeats choosing,
 * setting filters or dates, Apply and comparing. Each step's expectation therefore depends on the
 * controls left by the steps before it. Rows are compared as cell texts joined with "|", the first
 * cell being the serial number; where order is not fixed, the test sorts first. The last tests
 * cover the field panel, which turns picked fields into grid columns, and the switch between full
 * and normal view.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static ZalleVo.Tests.Harness;

namespace ZalleVo.Tests
{
    public class ReportTests
    {
        [Fact]
        public void BorrowerDataListsTheChosenFieldsForAllOrOneCategoryFilteredAndInADateRange()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Borrower Data", "All Category");
            AddFields(form, "Borrower Id", "Name");
            Apply(form);
            // Sl No. is expected as the first column, ahead of the picked fields, with rows
            // numbered from 1.
            Assert.Equal(new[] { "Sl No.", "Borrower Id", "Name" }, Headers(form));
            Assert.Equal(new[] { "1|B1|Asha", "2|B2|Ravi", "3|B3|Meera" }, Grid(form).Select(r => string.Join("|", r)));
            // The first info label names the category and counts its rows: all three borrowers.
            Assert.Equal("All Category : 3", Info(form, 1));

            Choose(form, "Borrower Data", "Student");
            // Roll No is a caption of the Student category only. It is appended after the two
            // fields already picked, which stay.
            AddFields(form, "Roll No");
            Get<CheckBox>(form, "chkbFilter").Checked = true;
            Get<ComboBox>(form, "cmbSearchBy").SelectedItem = "Gender";
            // Choosing a field fills the value box's suggestions; Male comes from Ravi's record.
            Assert.Contains("Male", Get<TextBox>(form, "txtbValue").AutoCompleteCustomSource.Cast<string>());
            // "male" in lowercase finds Ravi alone. The match ignores case but is not a substring
            // search, or Asha, who is Female, would match too.
            Get<TextBox>(form, "txtbValue").Text = "male";
            Apply(form);
            Assert.Equal(new[] { "1|B2|Ravi|R-12" }, Grid(form).Select(r => string.Join("|", r)));
            // The count follows the filter: one of the two students.
            Assert.Equal("Student : 1", Info(form, 1));

            Get<ComboBox>(form, "cmbSearchBy").SelectedItem = "Roll No";
            Get<TextBox>(form, "txtbValue").Text = "R-11";
            Apply(form);
            Assert.Equal(new[] { "1|B1|Asha|R-11" }, Grid(form).Select(r => string.Join("|", r)));
            // The pie sets the filtered value against the rest of Student: Asha's R-11, and Ravi
            // as the one other.
            var pie = Get<System.Windows.Forms.DataVisualization.Charting.Chart>(form, "pieChart").Series["Series1"].Points;
            Assert.Equal(new[] { "R-11 - 1", "Others - 1" }, pie.Select(p => p.LegendText));

            // Unchecking the filter disables the search controls, and their values no longer
            // narrow the rows.
            Get<CheckBox>(form, "chkbFilter").Checked = false;
            Assert.False(Get<ComboBox>(form, "cmbSearchBy").Enabled);
            Assert.False(Get<TextBox>(form, "txtbValue").Enabled);
            // Entry dates are 01/03 for Asha and 05/03 for Ravi, so a range starting 02/03 keeps
            // Ravi only.
            DateRange(form, "02/03/2026", "31/03/2026");
            Apply(form);
            Assert.Equal(new[] { "1|B2|Ravi|R-12" }, Grid(form).Select(r => string.Join("|", r)));
            form.Close();
        }

        [Fact]
        public void ItemsDataListsACategoryItsSubcategoryAndAFilteredValue()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Items Data", "Book");
            // Book has subcategories, so the subcategory list is enabled once it is chosen.
            Assert.True(Get<ComboBox>(form, "cmbSubcategory").Enabled);
            AddFields(form, "Accession No", "Title");
            Apply(form);
            Assert.Equal(new[] { "1|A1|Red Sky", "2|A2|Atoms", "3|A3|Red Sky" }, Grid(form).Select(r => string.Join("|", r)));
            // The label names the narrowest choice: first the category, then, below, the
            // subcategory.
            Assert.Equal("Book : 3", Info(form, 1));

            Get<ComboBox>(form, "cmbSubcategory").SelectedItem = "Fiction";
            Apply(form);
            Assert.Equal(new[] { "1|A1|Red Sky", "2|A3|Red Sky" }, Grid(form).Select(r => string.Join("|", r)));
            Assert.Equal("Fiction : 2", Info(form, 1));

            Get<ComboBox>(form, "cmbSubcategory").SelectedItem = "All Subcategory";
            Get<CheckBox>(form, "chkbFilter").Checked = true;
            Get<ComboBox>(form, "cmbSearchBy").SelectedItem = "Author";
            Get<TextBox>(form, "txtbValue").Text = "Bose";
            Apply(form);
            Assert.Equal(new[] { "1|A2|Atoms" }, Grid(form).Select(r => string.Join("|", r)));
            // Each Apply draws the chart anew: the value against the rest of the category.
            Apply(form);
            var pie = Get<System.Windows.Forms.DataVisualization.Charting.Chart>(form, "pieChart").Series["Series1"].Points;
            // Book has three items and one of them is by Bose, so Others counts the remaining two.
            Assert.Equal(new[] { "Bose - 1", "Others - 2" }, pie.Select(p => p.LegendText));
            form.Close();
        }

        [Fact]
        public void BorrowerCirculationHistoryCountsEveryEventForAllACategoryOrOneBorrower()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Borrower Circulation History", "All Category");
            Apply(form);
            // Sorted by date, and numbered again from the top after the sort.
            Assert.Equal(new[] { "1|01/04/2026|B1|Asha|A1|Issue|lib1@x", "2|02/04/2026|B2|Ravi|A2|Issue|lib1@x", "3|15/04/2026|B1|Asha|A1|Reissue|lib2@x", "4|20/04/2026|B1|Asha|A1|Return|lib1@x", "5|" + Yesterday + "|B3|Meera|J1|Issue|lib2@x" },
                Grid(form).Select(r => string.Join("|", r)));
            // The counts cover every category: three issues (A1, A2, J1), one reissue and one
            // return.
            Assert.Equal(new[] { "Total Issued : 3", "Total Reissue : 1", "Total Returned : 1" }, new[] { Info(form, 1), Info(form, 2), Info(form, 3) });

            // The range keeps the two issues and the 15/04/2026 reissue. The 20/04/2026 return
            // falls outside, and so does yesterday's issue, as long as the run day is later than
            // the range.
            DateRange(form, "01/04/2026", "16/04/2026");
            Apply(form);
            Assert.Equal(new[] { "Issue", "Issue", "Reissue" }, Grid(form).Select(r => r[5]));

            // The date range is still set, and Meera's only loan is from yesterday, so Staff shows
            // nothing until rdbAll drops the range.
            Choose(form, "Borrower Circulation History", "Staff");
            Apply(form);
            Assert.Empty(Grid(form));
            Get<RadioButton>(form, "rdbAll").Checked = true;
            Apply(form);
            Assert.Equal(new[] { "1|" + Yesterday + "|B3|Meera|J1|Issue|lib2@x" }, Grid(form).Select(r => string.Join("|", r)));

            Choose(form, "Borrower Circulation History", "Particular Borrower");
            // The id is matched regardless of case. With one borrower, the columns show the item
            // and its title instead of the borrower.
            Get<TextBox>(form, "txtbValue").Text = "b1";
            Apply(form);
            var b1History = new[] { "1|01/04/2026|A1|Red Sky|Issue|lib1@x", "2|15/04/2026|A1|Red Sky|Reissue|lib2@x", "3|20/04/2026|A1|Red Sky|Return|lib1@x" };
            Assert.Equal(b1History, Grid(form).Select(r => string.Join("|", r)));
            // The range runs exactly from B1's issue to the return and still gives all three rows,
            // so both ends are inclusive.
            DateRange(form, "01/04/2026", "20/04/2026");
            Apply(form);
            Assert.Equal(b1History, Grid(form).Select(r => string.Join("|", r)));

            // A loan of a borrower whose record is gone shows no name, not the previous one's.
            Exec("insert into issuedItem (brrId,itemAccession,issueDate,issuedBy,itemReturned) values ('B9','A3','03/04/2026','lib1@x','False')");
            Choose(form, "Borrower Circulation History", "All Category");
            Apply(form);
            // B9's loan sorts third by its 03/04/2026 date, between the 02/04 and 15/04 rows, with
            // an empty name cell.
            Assert.Contains("3|03/04/2026|B9||A3|Issue|lib1@x", Grid(form).Select(r => string.Join("|", r)));

            // With no loans at all, a category report is empty.
            Exec("delete from issuedItem");
            Choose(form, "Borrower Circulation History", "Student");
            Apply(form);
            Assert.Empty(Grid(form));
            form.Close();
        }

        [Fact]
        public void ItemCirculationHistoryCoversAllItemsACategoryOrOneItem()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Item Circulation History", "All Items");
            Apply(form);
            // Five events in all: three issues, one reissue and one return.
            Assert.Equal(5, Grid(form).Count);
            Assert.Equal("Total Returned : 1", Info(form, 3));

            Choose(form, "Item Circulation History", "Book");
            // Only A2 is a Science book, so its single issue is the one row.
            Get<ComboBox>(form, "cmbSubcategory").SelectedItem = "Science";
            Apply(form);
            Assert.Equal(new[] { "1|02/04/2026|A2|Atoms|B2|Issue|lib1@x" }, Grid(form).Select(r => string.Join("|", r)));

            Choose(form, "Item Circulation History", "Particular Item");
            // The accession is matched regardless of case, and the rows show the borrower instead
            // of the item.
            Get<TextBox>(form, "txtbValue").Text = "a1";
            Apply(form);
            var a1History = new[] { "1|01/04/2026|B1|Asha|Issue|lib1@x", "2|15/04/2026|B1|Asha|Reissue|lib2@x", "3|20/04/2026|B1|Asha|Return|lib1@x" };
            Assert.Equal(a1History, Grid(form).Select(r => string.Join("|", r)));
            DateRange(form, "01/04/2026", "20/04/2026");
            Apply(form);
            Assert.Equal(a1History, Grid(form).Select(r => string.Join("|", r)));

            Exec("delete from issuedItem");
            // rdbAll is set before the report is chosen again, so the earlier range no longer
            // applies; with the loans deleted, the Book report must come out empty.
            Get<RadioButton>(form, "rdbAll").Checked = true;
            Choose(form, "Item Circulation History", "Book");
            Apply(form);
            Assert.Empty(Grid(form));
            form.Close();
        }

        [Fact]
        public void IssuedOverdueAndLostReportsListTheirItems()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Issued Items");
            // Issued Items takes no category, so the list is disabled.
            Assert.False(Get<ComboBox>(form, "cmbCategory").Enabled);
            Apply(form);
            // Only loans not yet returned are listed, with the borrower as name and bracketed id,
            // and the due date last.
            Assert.Equal(new[] { "1|02/04/2026|Ravi(B2)|A2|Atoms|16/04/2026", "2|" + Yesterday + "|Meera(B3)|J1|Nature Weekly|" + NextWeek }, Grid(form).Select(r => string.Join("|", r)));
            // Total Items counts all four accessions, and Total Issued the two open loans.
            Assert.Equal(new[] { "Total Items : 4", "Total Issued : 2" }, new[] { Info(form, 1), Info(form, 2) });

            Choose(form, "Overdue Items");
            Apply(form);
            // Days overdue are today minus the due date 16/04/2026. B3's loan, due next week, is
            // left out.
            int days = (DateTime.Now.Date - new DateTime(2026, 4, 16)).Days;
            Assert.Equal(new[] { "1|Ravi(B2)|A2|Atoms|16/04/2026|" + days }, Grid(form).Select(r => string.Join("|", r)));
            Assert.Equal("Total Overdue : 1", Info(form, 2));

            Choose(form, "Lost/Damage Report");
            Apply(form);
            // Sl No. comes first here as well, followed by the four lost/damage columns.
            Assert.Equal(new[] { "Sl No.", "Accession No", "Item Title", "Status", "Comment" }, Headers(form));
            Assert.Equal(new[] { "1|A2|Atoms|Lost|Left on the bus" }, Grid(form).Select(r => string.Join("|", r)));
            Assert.Equal("Total Lost/Damage : 1", Info(form, 2));
            form.Close();
        }

        [Fact]
        public void ActiveBorrowersAreRankedByTheChosenTransactionUpToTheCap()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Most Active Borrower", "All Category");
            // The ranking panel shows for this report.
            Assert.True(Get<Panel>(form, "panelMostLeast").Visible);
            Apply(form);
            // Asha's count of 3 is her issue, reissue and return, so before a transaction is
            // chosen, all kinds are counted.
            Assert.Equal("1|Asha|B1|3", string.Join("|", Grid(form)[0]));
            Assert.Equal(3, Grid(form).Count);

            // numUpto caps the rows, so 1 leaves the top borrower only.
            Get<NumericUpDown>(form, "numUpto").Value = 1;
            Apply(form);
            Assert.Single(Grid(form));

            // A cap of 0 is expected to mean no limit: the least-active step below, still at 0,
            // lists all three borrowers.
            Get<NumericUpDown>(form, "numUpto").Value = 0;
            Get<ComboBox>(form, "cmbTransaction").SelectedItem = "Return";
            Apply(form);
            Assert.Equal("Total Return", Headers(form)[3]);
            Assert.Equal(new[] { "1|Asha|B1|1" }, Grid(form).Select(r => string.Join("|", r)));

            Choose(form, "Least Active Borrower", "All Category");
            Get<ComboBox>(form, "cmbTransaction").SelectedItem = "All Transactions";
            Apply(form);
            // Least active sorts ascending: Ravi and Meera with one transaction each, then Asha
            // with three.
            Assert.Equal(new[] { "1", "1", "3" }, Grid(form).Select(r => r[3]));

            // Within a category the rank counts every transaction, not only the issues.
            Get<ComboBox>(form, "cmbCategory").SelectedItem = "Student";
            Get<NumericUpDown>(form, "numUpto").Value = 1;
            Apply(form);
            // With a cap of 1, Ravi's single issue ranks below Asha's three. Counting issues alone
            // would tie them at one.
            Assert.Equal(new[] { "1|Ravi|B2|1" }, Grid(form).Select(r => string.Join("|", r)));
            Get<NumericUpDown>(form, "numUpto").Value = 0;

            Choose(form, "Most Active Borrower", "Staff");
            Apply(form);
            Assert.Equal(new[] { "1|Meera|B3|1" }, Grid(form).Select(r => string.Join("|", r)));

            Get<ComboBox>(form, "cmbCategory").SelectedItem = "All Category";
            // Only the 01/04 and 02/04 issues fall in the range, so B1 and B2 appear; their order
            // is not asserted.
            DateRange(form, "01/04/2026", "02/04/2026");
            Apply(form);
            Assert.Equal(new[] { "B1", "B2" }, Grid(form).Select(r => r[2]).OrderBy(x => x));
            form.Close();
        }

        [Fact]
        public void CirculatedItemsAreRankedByTitle()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Most Circulated Items", "All Category");
            Apply(form);
            // Red Sky's three transactions are all on A1. Grouping by title gives three rows: Red
            // Sky, Atoms and Nature Weekly.
            Assert.Equal("1|Red Sky|3", string.Join("|", Grid(form)[0]));
            Assert.Equal(3, Grid(form).Count);

            Get<ComboBox>(form, "cmbTransaction").SelectedItem = "Reissue";
            Apply(form);
            // Only A1 was reissued, so only Red Sky remains.
            Assert.Equal(new[] { "1|Red Sky|1" }, Grid(form).Select(r => string.Join("|", r)));
            form.Close();
        }

        [Fact]
        public void PaymentDataTotalsAllMembersOrOne()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Payment Data", "All Data");
            Apply(form);
            Assert.Equal(new[] { "1|01/04/2026|B1|Asha|100|10|Paid|False|Late fee|lib1@x", "2|05/04/2026|B2|Ravi|50|0|Due|False|Late fee|", "3|10/04/2026|B1|Asha|30|0|Paid|True|Membership, yearly|lib2@x" }, Grid(form).Select(r => string.Join("|", r)));
            // With this data the expected figures are the unremitted paid 100, the discount 10,
            // the remitted 30 and the unpaid 50.
            Assert.Equal(new[] { "Total Paid : 100", "Total Discount : 10", "Total Remited : 30", "Total Due : 50" }, Enumerable.Range(1, 4).Select(i => Info(form, i)));

            Choose(form, "Payment Data", "Particular Member");
            Get<TextBox>(form, "txtbValue").Text = "b1";
            // From 01/04 to 05/04 keeps B1's first payment only; the remitted one on 10/04 falls
            // outside, so Total Remited drops to 0. The member columns are left out for one
            // member.
            DateRange(form, "01/04/2026", "05/04/2026");
            Apply(form);
            Assert.Equal(new[] { "1|01/04/2026|100|10|Paid|False|Late fee|lib1@x" }, Grid(form).Select(r => string.Join("|", r)));
            Assert.Equal("Total Remited : 0", Info(form, 3));
            form.Close();
        }

        [Fact]
        public void LibrarianActivityListsEveryActionOfAllOrOneLibrarian()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Librarian Activity", "All Librarian");
            Apply(form);
            // The serial number is skipped and rows are sorted by date, then text, since
            // activities of different kinds have no asserted order. B2's unpaid fee has no
            // collector and gives no row.
            Assert.Equal(new[] { "01/04/2026|lib1@x|Item Issue", "01/04/2026|lib1@x|Payment Collection", "02/04/2026|lib1@x|Item Issue", "10/04/2026|lib2@x|Payment Collection", "15/04/2026|lib2@x|Item Reissue", "20/04/2026|lib1@x|Item Return", Yesterday + "|lib2@x|Item Issue" },
                Grid(form).Select(r => string.Join("|", r.Skip(1))).OrderBy(x => DateTime.ParseExact(x.Substring(0, 10), "dd/MM/yyyy", null)).ThenBy(x => x));

            DateRange(form, "01/04/2026", "01/04/2026");
            Apply(form);
            Assert.Equal(new[] { "01/04/2026|lib1@x|Item Issue", "01/04/2026|lib1@x|Payment Collection" }, Grid(form).Select(r => string.Join("|", r.Skip(1))).OrderBy(x => x));

            Choose(form, "Librarian Activity", "Particular Librarian");
            Get<TextBox>(form, "txtbValue").Text = "lib1@x";
            // rdbAll drops the one-day range, so lib1@x shows two issues, one return and one
            // payment.
            Get<RadioButton>(form, "rdbAll").Checked = true;
            Apply(form);
            Assert.Equal(new[] { "Item Issue", "Item Issue", "Item Return", "Payment Collection" }, Grid(form).Select(r => r[2]).OrderBy(x => x));
            form.Close();
        }

        [Fact]
        public void FieldsAreAddedAndRemovedAsGridColumns()
        {
            Library();
            var form = ShowForm();
            Choose(form, "Borrower Data", "All Category");
            Call(form, "lnklblFieldAdd_LinkClicked", form, new LinkLabelLinkClickedEventArgs(null));
            // Add with nothing selected in the available list only shows this prompt.
            Assert.Equal(new[] { "Please select a field name from the list." }, Messages(() => Get<Button>(form, "btnAdd").PerformClick()));

            AddFields(form, "Borrower Id", "Name", "Category");
            // selctedColumnsList holds database column names, in the order the fields were added.
            Assert.Equal(new[] { "brrId", "brrName", "brrCategory" }, Get<System.Collections.Generic.List<string>>(form, "selctedColumnsList"));
            Call(form, "lnklblFieldAdd_LinkClicked", form, new LinkLabelLinkClickedEventArgs(null));
            var added = Get<ListBox>(form, "lstbAddedField");
            added.SelectedItem = "Name";
            // Removing a field drops its grid column at once, before any Apply, and its name from
            // the list.
            Get<Button>(form, "btnRemove").PerformClick();
            Assert.Equal(new[] { "Sl No.", "Borrower Id", "Category" }, Headers(form));
            Assert.Equal(new[] { "brrId", "brrCategory" }, Get<System.Collections.Generic.List<string>>(form, "selctedColumnsList"));
            Apply(form);
            // Row 3 is Meera, the only Staff borrower.
            Assert.Equal("3|B3|Staff", string.Join("|", Grid(form)[2]));

            added.SelectedItem = "Borrower Id";
            Get<Button>(form, "btnRemove").PerformClick();
            added.SelectedItem = "Category";
            Get<Button>(form, "btnRemove").PerformClick();
            // With every field removed, the grid has no columns, not even Sl No., and Remove is
            // disabled.
            Assert.Empty(Headers(form));
            Assert.False(Get<Button>(form, "btnRemove").Enabled);
            form.Close();
        }

        [Fact]
        public void FullViewGivesTheChartsRoomToTheGridAndNormalViewBringsThemBack()
        {
            Library();
            var form = ShowForm();
            var grid = Get<DataGridView>(form, "dgvReport");
            int width = grid.Width;
            // The click handlers are called directly. Full view hides the chart panel and widens
            // the grid, and normal view brings back the exact earlier width.
            Call(form, "pcbFullView_Click", form, EventArgs.Empty);
            Assert.False(Get<Panel>(form, "pnlView").Visible);
            Assert.True(grid.Width > width);
            Assert.True(Get<PictureBox>(form, "pcbNormalView").Visible);
            Call(form, "pcbNormalView_Click", form, EventArgs.Empty);
            Assert.True(Get<Panel>(form, "pnlView").Visible);
            Assert.Equal(width, grid.Width);
            form.Close();
        }
    }
}
