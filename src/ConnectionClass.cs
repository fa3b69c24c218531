/*
 * Builds the SQLite connection for the LMS database, first keeping the saved database folder
 * setting and a config file in the user's Personal folder in step.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace ZalleVo
{
    class ConnectionClass
    {
        public static SQLiteConnection sqliteConnection()
        {
            var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + Application.ProductName;
            // If the config file exists, its text replaces the saved setting; if not, the current
            // setting is written out to create it.
            if (File.Exists(appDataPath + "\\LMS.config"))
            {
                Properties.Settings.Default.databasePath = File.ReadAllText(appDataPath + "\\LMS.config");
                Properties.Settings.Default.Save();
            }
            else
            {
                File.WriteAllText(appDataPath + "\\LMS.config", Properties.Settings.Default.databasePath);
            }
            // The database file LMS.sl3 must sit inside the configured folder.
            var conString = "Data Source=" + Properties.Settings.Default.databasePath + "\\LMS.sl3;Version=3;Password=DB_PASSWORD_PLACEHOLDER;";
            var con = new SQLiteConnection(conString, true);
            return con;
        }
    }
}
