using System.Drawing;

namespace App
{
    internal static class ImageResources
    {
        // The art is not part of the source: each image is a blank 16x16 placeholder.
        static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap AppWindow { get { return Blank(); } }
        internal static Bitmap AppWindow_auto { get { return Blank(); } }
        internal static Bitmap AppWindow_reapply { get { return Blank(); } }
        internal static Bitmap AppWindow_scroll { get { return Blank(); } }
        internal static Bitmap Control_TextBox { get { return Blank(); } }
        internal static Bitmap CopyHS { get { return Blank(); } }
        internal static Bitmap DeleteHS { get { return Blank(); } }
        internal static Bitmap Filter2HS { get { return Blank(); } }
        internal static Bitmap FindHS { get { return Blank(); } }
        internal static Bitmap FindNext_VS { get { return Blank(); } }
        internal static Bitmap FindPrevious_VS { get { return Blank(); } }
        internal static Bitmap HighlightHS { get { return Blank(); } }
        internal static Bitmap HomeHS { get { return Blank(); } }
        internal static Bitmap Move_Back_Next { get { return Blank(); } }
        internal static Bitmap NewDocumentHS { get { return Blank(); } }
        internal static Bitmap PropertiesHS { get { return Blank(); } }
        internal static Bitmap Web { get { return Blank(); } }
        internal static Bitmap buffer { get { return Blank(); } }
        internal static Bitmap cart { get { return Blank(); } }
        internal static Bitmap clear { get { return Blank(); } }
        internal static Bitmap connect { get { return Blank(); } }
        internal static Bitmap help { get { return Blank(); } }
        internal static Bitmap information { get { return Blank(); } }
        internal static Bitmap key { get { return Blank(); } }
        internal static Bitmap logger_small { get { return Blank(); } }
        internal static Bitmap method { get { return Blank(); } }
        internal static Bitmap openfolderHS { get { return Blank(); } }
        internal static Bitmap refresh_reset { get { return Blank(); } }
        internal static Bitmap saveHS { get { return Blank(); } }
        internal static Bitmap search_glyph { get { return Blank(); } }
        internal static Bitmap view { get { return Blank(); } }

        /// <summary>
        /// The socket policy document the policy server sends in answer to a policy request: any
        /// domain may connect to the ports such clients are allowed to use.
        /// </summary>
        internal static string clientaccesspolicy
        {
            get
            {
                return "<?xml version=\"1.0\" encoding=\"utf-8\"?><access-policy><cross-domain-access><policy>"
                    + "<allow-from><domain uri=\"*\" /></allow-from>"
                    + "<grant-to><socket-resource port=\"4502-4534\" protocol=\"tcp\" /></grant-to>"
                    + "</policy></cross-domain-access></access-policy>";
            }
        }
    }
}
