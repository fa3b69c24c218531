namespace ZalleVo.Properties
{
    /// <summary>
    /// User settings of the program. databasePath names the folder of LMS.sl3; it is empty until
    /// the first start sets it to the program's data folder.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("")]
        public string databasePath
        {
            get { return (string)this["databasePath"]; }
            set { this["databasePath"] = value; }
        }
    }
}
