/*
 * Starts the program. It makes sure the data folder exists and databasePath is set. When the
 * database has no tables, it runs LMS.sql. It then reads the institution name into globalVarLms
 * and runs FormReport as the main window.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace ZalleVo
{
    static class Program
    {
        /// <summary>
        /// Prepares the data folder and the database, then opens the report window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // ConnectionClass keeps LMS.config in this folder, and the database lives there too
            // until the setting names another folder.
            var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + Application.ProductName;
            // CreateDirectory does nothing when the folder already exists, so every start can call
            // it.
            Directory.CreateDirectory(appDataPath);
            // An empty setting is filled once and saved, so later starts keep the stored path.
            if (Properties.Settings.Default.databasePath == "")
            {
                Properties.Settings.Default.databasePath = appDataPath;
                Properties.Settings.Default.Save();
            }

            SQLiteConnection sqliteConnection = ConnectionClass.sqliteConnection();
            if (sqliteConnection.State == ConnectionState.Closed)
            {
                sqliteConnection.Open();
            }
            SQLiteCommand sqliteCommand = sqliteConnection.CreateCommand();
            sqliteCommand.CommandText = "select count(*) from sqlite_master where type='table'";
            // A database with no tables of any name is taken as new, and the text of LMS.sql, read
            // from the program's own folder, runs as one command.
            if (Convert.ToInt32(sqliteCommand.ExecuteScalar()) == 0)
            {
                sqliteCommand.CommandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "LMS.sql"));
                sqliteCommand.ExecuteNonQuery();
            }

            sqliteCommand.CommandText = "select instName from generalSettings";
            SQLiteDataReader rdr = sqliteCommand.ExecuteReader();
            while (rdr.Read())
            {
                // If generalSettings holds several rows, the name from the last one is kept.
                globalVarLms.instName = rdr["instName"].ToString();
            }
            rdr.Close();
            sqliteConnection.Close();
            globalVarLms.currentUserName = Environment.UserName;

            Application.Run(new FormReport());
        }
    }
}
