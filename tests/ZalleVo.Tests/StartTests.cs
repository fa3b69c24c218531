/*
 * Runs the program's entry point on a clean first start, then checks the report window's initial
 * state, the written config file, the encrypted database file and the tables it holds. A WinForms
 * timer inspects and closes the window, since Main returns only after it closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static ZalleVo.Tests.Harness;

namespace ZalleVo.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartMakesTheDataFolderAndEncryptedDatabaseAndOpensTheWindow()
        {
            // The folder is deleted recursively so no earlier config or database survives into
            // this run.
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
            ZalleVo.Properties.Settings.Default.databasePath = "";
            CloseWindows();

            FormReport shown = null;
            bool loadState = false;
            string[] reportTypes = null;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // Stopped first so the checks run only once.
                timer.Stop();
                // Single throws unless exactly one report window is open.
                shown = Application.OpenForms.OfType<FormReport>().Single();
                // The expected start state has "All" selected, every filter control disabled or
                // hidden, and the status panel hidden.
                loadState = !Get<Panel>(shown, "panelMostLeast").Visible && !Get<Panel>(shown, "pnlField").Visible
                    && Get<RadioButton>(shown, "rdbAll").Checked && !Get<DateTimePicker>(shown, "dtpFrom").Enabled && !Get<DateTimePicker>(shown, "dtpTo").Enabled
                    && !Get<ComboBox>(shown, "cmbCategory").Enabled && !Get<ComboBox>(shown, "cmbSubcategory").Enabled && !Get<ComboBox>(shown, "cmbSearchBy").Enabled
                    && !Get<TextBox>(shown, "txtbValue").Enabled && !Get<LinkLabel>(shown, "lnklblFieldAdd").Visible && !Get<CheckBox>(shown, "chkbFilter").Enabled
                    && Enumerable.Range(1, 4).All(i => Info(shown, i) == null) && !Get<Panel>(shown, "panelStatus").Visible;
                reportTypes = Get<ListBox>(shown, "lstbReportType").Items.Cast<string>().ToArray();
                shown.Close();
            };
            timer.Start();

            // Main is static and non-public, hence these binding flags; it is invoked with no
            // instance and no arguments.
            typeof(FormReport).Assembly.GetType("ZalleVo.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

            Assert.NotNull(shown);
            Assert.True(loadState);
            Assert.Equal(13, reportTypes.Length);
            Assert.Contains("Librarian Activity", reportTypes);
            // Backslashes are turned into forward slashes before the stored path is compared.
            Assert.Equal(DataFolder, File.ReadAllText(Path.Combine(DataFolder, "LMS.config")).Replace('\\', '/'));
            byte[] header = File.ReadAllBytes(Path.Combine(DataFolder, "LMS.sl3")).Take(15).ToArray();
            // A plain SQLite file begins with these 15 ASCII bytes, so their absence shows the
            // file is encrypted.
            Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(header));

            var con = ConnectionClass.sqliteConnection();
            con.Open();
            var cmd = con.CreateCommand();
            cmd.CommandText = "select count(*) from sqlite_master where type='table' and name in ('borrowerDetails','itemDetails','issuedItem','paymentDetails','lostDamage','reportSetting','generalSettings')";
            // count(*) comes back as a long, hence 7L.
            Assert.Equal(7L, cmd.ExecuteScalar());
            con.Close();
        }
    }
}
