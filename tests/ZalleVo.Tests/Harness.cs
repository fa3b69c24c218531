/*
 * Lets the tests drive FormReport and FormReportSetting through their private members.
 * EmptyDatabase points the program's settings at a data folder under the tests' home, runs the
 * schema script found next to the program's assembly, and clears the tables. Library then fills
 * them with a small fixed data set that the report and export tests rely on. The other helpers
 * reach controls and methods by field or method name through reflection, press buttons, and read
 * back the grid, the info labels and message box texts as strings. Dates near today are kept as
 * dd/MM/yyyy strings, so loans can be set relative to the day of the run.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ZalleVo.Tests
{
    /// <summary>
    /// Drives the program's own classes as a user would: a database filled by the test, the
    /// report window shown, its private controls found by field name.
    /// </summary>
    static class Harness
    {
        /// <summary>
        /// InvariantCulture keeps the slashes, which "/" in a format would otherwise turn into the
        /// current culture's date separator. A loan issued yesterday and due next week is open but
        /// not overdue.
        /// </summary>
        public static readonly string Yesterday = DateTime.Now.Date.AddDays(-1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        public static readonly string NextWeek = DateTime.Now.Date.AddDays(7).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        /// <summary>The program's data folder, under the tests' own home.</summary>
        public static string DataFolder
        {
            get
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // The run stops unless the home folder is the tests' own, because EmptyDatabase
                // deletes every row of the database found there.
                Assert.Equal("/tmp/ZalleVo.Tests.home", home);
                return Path.Combine(home, Application.ProductName);
            }
        }

        /// <summary>Empty tables in the data folder, as the start leaves them.</summary>
        public static void EmptyDatabase()
        {
            Directory.CreateDirectory(DataFolder);
            // Exec connects through ConnectionClass, so the path is set before the first
            // statement.
            ZalleVo.Properties.Settings.Default.databasePath = DataFolder;
            // The whole script goes through Exec as one command text; the tables it leaves are
            // then emptied below.
            Exec(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(FormReport).Assembly.Location), "LMS.sql")));
            // Any table a test reads must be in this list, or rows from the script or an earlier
            // test carry over.
            foreach (string table in new[] { "borrowerDetails", "borrowerSettings", "itemSettings", "itemDetails", "itemSubCategory", "issuedItem", "paymentDetails", "lostDamage", "userDetails", "reportSetting", "generalSettings" })
            {
                Exec("delete from " + table);
            }
        }

        public static void Exec(string sql, params object[] values)
        {
            SQLiteConnection con = ConnectionClass.sqliteConnection();
            con.Open();
            SQLiteCommand cmd = con.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            cmd.ExecuteNonQuery();
            con.Close();
        }

        /// <summary>
        /// A small library: three borrowers in two categories, four items (two copies of one
        /// title), three loans (one reissued and returned, one overdue, one on loan), three
        /// payments, a lost item and two librarians.
        /// </summary>
        public static void Library()
        {
            EmptyDatabase();
            Exec("insert into borrowerSettings (catName,capInfo) values ('Student','1_Roll No$2_Class$'),('Staff','1_Department$')");
            // The comma in Asha's address, the double quotes in Meera's and her NULL addInfo2 give
            // the grid and exports awkward values. Roll No, a Student caption, reads from addInfo1
            // in the borrower test.
            Exec("insert into borrowerDetails (brrId,brrName,brrCategory,brrAddress,brrGender,brrMailId,brrContact,mbershipDuration,entryDate,addInfo1,addInfo2) values " +
                "('B1','Asha','Student','12 Hill Road, Pune','Female','asha@mail','111','1 Year','01/03/2026','R-11','10A')," +
                "('B2','Ravi','Student','4 Lake View','Male','ravi@mail','222','1 Year','05/03/2026','R-12','10B')," +
                "('B3','Meera','Staff','9 \"Old\" Lane','Female','meera@mail','333','2 Years','10/03/2026','Physics',NULL)");
            Exec("insert into itemSettings (catName,capInfo) values ('Book','1_Edition$'),('Journal','')");
            Exec("insert into itemSubCategory (catName,subCatName) values ('Book','Fiction'),('Book','Science')");
            // A1 and A3 share a title, so the per-title ranking shows three rows for these four
            // items.
            Exec("insert into itemDetails (itemAccession,itemCat,itemSubCat,itemIsbn,itemTitle,itemSubject,itemAuthor,itemClassification,rackNo,totalPages,itemPrice,entryDate,addInfo1) values " +
                "('A1','Book','Fiction','978-1','Red Sky','Novel','Rao','823','R1','200','300','01/02/2026','2nd')," +
                "('A2','Book','Science','978-2','Atoms','Physics','Bose','530','R2','150','250','02/02/2026','1st')," +
                "('A3','Book','Fiction','978-1','Red Sky','Novel','Rao','823','R1','200','300','03/02/2026','2nd')," +
                "('J1','Journal','','','Nature Weekly','Science','Various','505','R9','60','80','04/02/2026',NULL)");
            // B1's loan goes through issue, reissue and return. B2's was due on 16/04/2026 and is
            // still out, so it is overdue. B3's runs from yesterday to next week.
            Exec("insert into issuedItem (brrId,itemAccession,issueDate,expectedReturnDate,reissuedDate,returnDate,issuedBy,reissuedBy,returnedBy,itemReturned) values " +
                "('B1','A1','01/04/2026','15/04/2026','15/04/2026','20/04/2026','lib1@x','lib2@x','lib1@x','True')," +
                "('B2','A2','02/04/2026','16/04/2026',NULL,NULL,'lib1@x',NULL,NULL,'False')," +
                "('B3','J1',@p0,@p1,NULL,NULL,'lib2@x',NULL,NULL,'False')", Yesterday, NextWeek);
            // B2's fee is unpaid, with an empty payDate and collector, so it gives no librarian
            // activity; the last description holds a comma.
            Exec("insert into paymentDetails (memberId,feesDate,payDate,dueAmount,discountAmnt,isPaid,isRemited,feesDesc,collctedBy) values " +
                "('B1','01/04/2026','01/04/2026','100','10','True','False','Late fee','lib1@x')," +
                "('B2','05/04/2026','','50','0','False','False','Late fee','')," +
                "('B1','10/04/2026','10/04/2026','30','0','True','True','Membership, yearly','lib2@x')");
            Exec("insert into lostDamage (itemAccn,itemStatus,statusComment,brrId,entryDate) values ('A2','Lost','Left on the bus','B2','20/04/2026')");
            Exec("insert into userDetails (userName,userMail) values ('Librarian One','lib1@x'),('Librarian Two','lib2@x')");
            // instLogo is empty, which the PDF test expects to yield the 64x64 placeholder image.
            Exec("insert into generalSettings (instName,instShortName,instAddress,instContact,instWebsite,instMail,instLogo) values ('City Public Library','CPL','1 Main Street','555-1234','www.cpl.example','info@cpl.example','')");
        }

        /// <summary>
        /// Closing leftovers first leaves Application.OpenForms holding only this test's windows.
        /// DoEvents then handles the messages that showing the window queued before controls are
        /// read.
        /// </summary>
        public static FormReport ShowForm()
        {
            CloseWindows();
            var form = new FormReport();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Closes the windows that a failed test left open.</summary>
        public static void CloseWindows()
        {
            // OpenForms is copied first, because closing a form removes it from the live
            // collection during the loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                open.Close();
            }
        }

        public static T Get<T>(object form, string name)
        {
            // The field is looked up by exact name, public or not. A wrong name gives a null
            // FieldInfo and a NullReferenceException; a wrong T gives an InvalidCastException.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static object Call(object form, string method, params object[] args)
        {
            try
            {
                // Only non-public instance methods are searched. Unwrapping
                // TargetInvocationException lets a failure inside the method show with its own
                // exception type and message.
                return form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Chooses the report type and its category as a user clicks them.</summary>
        public static void Choose(FormReport form, string reportType, string category = null)
        {
            // The report type is set first, so the category is picked from the list that choice
            // leaves in cmbCategory. Setting SelectedItem raises the same selection events as a
            // click.
            Get<ListBox>(form, "lstbReportType").SelectedItem = reportType;
            if (category != null)
            {
                Get<ComboBox>(form, "cmbCategory").SelectedItem = category;
            }
        }

        public static void DateRange(FormReport form, string from, string to)
        {
            // The strings are read as dd/MM/yyyy, so "02/03/2026" is 2 March.
            Get<RadioButton>(form, "rdbDate").Checked = true;
            Get<DateTimePicker>(form, "dtpFrom").Value = DateTime.ParseExact(from, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            Get<DateTimePicker>(form, "dtpTo").Value = DateTime.ParseExact(to, "dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        public static void Apply(FormReport form)
        {
            Get<Button>(form, "btnApply").PerformClick();
        }

        /// <summary>The grid as it shows, one string array a row.</summary>
        public static List<string[]> Grid(FormReport form)
        {
            // FormattedValue is the text a cell shows, so dates and flags compare as the user sees
            // them. Convert.ToString turns a null into an empty string.
            var grid = Get<DataGridView>(form, "dgvReport");
            return grid.Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.FormattedValue)).ToArray())
                .ToList();
        }

        public static string[] Headers(FormReport form)
        {
            return Get<DataGridView>(form, "dgvReport").Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
        }

        public static string Info(FormReport form, int number)
        {
            // A hidden label reads as null, so a test can tell it apart from one showing empty
            // text.
            var label = Get<Label>(form, "lblInfo" + number);
            return label.Visible ? label.Text : null;
        }

        /// <summary>Adds report fields through the field panel, as a user picks them.</summary>
        public static void AddFields(FormReport form, params string[] fields)
        {
            // The field panel is opened through its link handler. Fields are then picked by their
            // shown names and added one by one, and btnSave closes the panel.
            Call(form, "lnklblFieldAdd_LinkClicked", form, new LinkLabelLinkClickedEventArgs(null));
            var available = Get<ListBox>(form, "lstbAvailableField");
            foreach (string field in fields)
            {
                available.SelectedItem = field;
                Get<Button>(form, "btnAdd").PerformClick();
            }
            Get<Button>(form, "btnSave").PerformClick();
        }

        /// <summary>
        /// Runs action and closes each message box it shows, returning their texts.
        /// </summary>
        public static List<string> Messages(Action action)
        {
            // Mono's message box is a form of type MessageBoxForm, with its text in a private
            // msgbox_text field; when that field is absent, the window caption is recorded
            // instead. The timer ticks while the box's own loop runs.
            var texts = new List<string>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open.GetType().Name == "MessageBoxForm")
                    {
                        FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        texts.Add(text != null ? (string)text.GetValue(open) : open.Text);
                        open.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                // An action that shows no box returns an empty list. The finally block stops the
                // timer even when the action throws, so it cannot close boxes of a later test.
                action();
            }
            finally
            {
                timer.Stop();
            }
            return texts;
        }
    }
}
