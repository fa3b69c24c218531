using System;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;

namespace ZalleVo
{
    /// <summary>
    /// Chooses what the PDF report header shows: the full or the short institution name, and
    /// each of address, contact, e-mail and website. The choice is the one reportSetting row that
    /// GenerateReportHeader reads.
    /// </summary>
    public partial class FormReportSetting : Form
    {
        public FormReportSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the stored row, or the header's own defaults (full name, everything on) when none
        /// is stored yet.
        /// </summary>
        private void FormReportSetting_Load(object sender, EventArgs e)
        {
            rdbFullName.Checked = true;
            chkbAddress.Checked = true;
            chkbContact.Checked = true;
            chkbMail.Checked = true;
            chkbWebsite.Checked = true;

            SQLiteConnection sqliteConnection = ConnectionClass.sqliteConnection();
            if (sqliteConnection.State == ConnectionState.Closed)
            {
                sqliteConnection.Open();
            }
            SQLiteCommand sqliteCommand = sqliteConnection.CreateCommand();
            sqliteCommand.CommandText = "select * from reportSetting";
            SQLiteDataReader rdr = sqliteCommand.ExecuteReader();
            while (rdr.Read())
            {
                rdbFullName.Checked = rdr["isFullname"].ToString() == "True";
                rdbShortName.Checked = !rdbFullName.Checked;
                chkbAddress.Checked = rdr["isAddress"].ToString() == "True";
                chkbContact.Checked = rdr["isContact"].ToString() == "True";
                chkbMail.Checked = rdr["isMail"].ToString() == "True";
                chkbWebsite.Checked = rdr["isWebsite"].ToString() == "True";
            }
            rdr.Close();
            sqliteConnection.Close();
        }

        /// <summary>
        /// Replaces the stored choice with one row of "True"/"False" texts and closes the dialog.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SQLiteConnection sqliteConnection = ConnectionClass.sqliteConnection();
            if (sqliteConnection.State == ConnectionState.Closed)
            {
                sqliteConnection.Open();
            }
            SQLiteCommand sqliteCommand = sqliteConnection.CreateCommand();
            sqliteCommand.CommandText = "delete from reportSetting";
            sqliteCommand.ExecuteNonQuery();

            sqliteCommand.CommandText = "insert into reportSetting (isFullname,isShortName,isAddress,isContact,isMail,isWebsite) values (@isFullname,@isShortName,@isAddress,@isContact,@isMail,@isWebsite)";
            sqliteCommand.Parameters.AddWithValue("@isFullname", rdbFullName.Checked.ToString());
            sqliteCommand.Parameters.AddWithValue("@isShortName", rdbShortName.Checked.ToString());
            sqliteCommand.Parameters.AddWithValue("@isAddress", chkbAddress.Checked.ToString());
            sqliteCommand.Parameters.AddWithValue("@isContact", chkbContact.Checked.ToString());
            sqliteCommand.Parameters.AddWithValue("@isMail", chkbMail.Checked.ToString());
            sqliteCommand.Parameters.AddWithValue("@isWebsite", chkbWebsite.Checked.ToString());
            sqliteCommand.ExecuteNonQuery();
            sqliteConnection.Close();
            Close();
        }
    }
}
