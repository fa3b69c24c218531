using System;

namespace ZalleVo
{
    /// <summary>
    /// Values shared across the program's windows. This program holds no licence, so it runs as
    /// the trial: licenseType stays "Demo".
    /// </summary>
    static class globalVarLms
    {
        public static string licenseType = "Demo";
        public static DateTime currentDate = DateTime.Now.Date;
        public static DateTime expiryDate;
        public static string currentUserName = "";
        public static string instName = "";
    }
}
