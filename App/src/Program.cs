/*
 * Program entry point. It sets up Windows Forms rendering, parses the command-line arguments into
 * the shared Options, and runs MainForm's message loop. Any exception that escapes startup or the
 * loop is shown in an error message box.
 */
using System;
using System.Windows.Forms;

namespace App
{
    internal static class Program
    {
        internal static ConfigParser Options;

        static Program()
        {

        }

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                // Windows Forms requires this call before the first window is created.
                Application.SetCompatibleTextRenderingDefault(false);
                // Options is filled in before MainForm is constructed, so the form can read it.
                Options = ConfigParser.Parse(args);
                Application.Run(new MainForm());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
