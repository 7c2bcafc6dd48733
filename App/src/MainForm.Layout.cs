/*
 * Two bar-item handlers: one copies pending text to the clipboard, the other restores the docking
 * layout from a saved stream.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraBars.Docking;

namespace App
{
    public partial class MainForm : XtraForm
    {
        private void CopyTextToClipboard(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (ClipboardText != null)
                {
                    Clipboard.SetText(ClipboardText);
                    // Cleared after copying, so further clicks do nothing until new text is set.
                    ClipboardText = null;
                }
            }
            catch
            {
            }
        }

        private void RestoreLayout(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (layoutStream != null)
                {
                    // Reading the stream moves its position, so rewinding lets the same layout be
                    // restored more than once.
                    layoutStream.Position = 0;
                    DockManager.RestoreLayoutFromStream(layoutStream);
                }
            }
            catch
            { 
            }
        }
        internal delegate void ErrorReportHandler(Exception ex, string AdditionalMessage);
    }
}
