using System.Drawing;

namespace LoggingDemo.Properties
{
    internal static class Resources
    {
        // A blank placeholder picture (logger_large.png, embedded), at the size of the picture box that shows it.
        internal static Bitmap logger_large
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("LoggingDemo.Properties.logger_large.png")); }
        }
    }
}
