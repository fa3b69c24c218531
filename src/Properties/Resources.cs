using System.Drawing;

namespace ZalleVo.Properties
{
    /// <summary>
    /// Images shipped inside the program. NoImageAvailable is the report header's logo when the
    /// institution has none.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap NoImageAvailable
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("ZalleVo.Properties.NoImageAvailable.png")); }
        }
    }
}
