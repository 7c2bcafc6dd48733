/*
 * Runs a Windows Forms demo of the CryptoLogger library. Form1_Load creates one Logger, subscribes
 * to its Error event and sets the enable checkbox and the two level combo boxes from the logger's
 * current settings. The button handlers then send one kind of entry (message, typed variable,
 * exception, bitmap, collection or drive properties) through the logger's main session. The
 * session simulation instead opens a named session and nests method scopes inside it. The log
 * field stays null until Form1_Load runs, so every handler depends on the form having loaded, and
 * the logger is disposed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LogicNP.CryptoLogger;
using System.Diagnostics;
using System.IO;

namespace LoggingDemo
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before anything reads log; Form1_Load calls it first for that reason.
        /// </summary>
        private void InitLogger()
        {
            log = new Logger();
            log.Error += new ErrorHandler(log_Error);
        }

        void log_Error(Exception ex)
        {
            try
            {
                // BeginInvoke queues AddErrorToList onto the thread that owns lstErrors, so the
                // list is changed only there, whatever thread raises Error. Any exception from
                // posting, for example once the list's window handle is gone, is swallowed so that
                // error reporting never throws back into the logger.
                lstErrors.BeginInvoke(new ErrorHandler(AddErrorToList), ex);
            }
            catch
            { }
        }

        private void AddErrorToList(Exception ex)
        {
            lstErrors.Items.Add(ex.Message);
        }

        private void PopulateLevelComboBox(ComboBox cmb, LogEntryLevel selected)
        {
            // Clearing first keeps a second call from duplicating entries. The items are boxed
            // LogEntryLevel values, which is why the selection handlers can cast SelectedItem
            // straight back to the enum.
            cmb.Items.Clear();
            cmb.Items.Add(LogEntryLevel.Fatal);
            cmb.Items.Add(LogEntryLevel.Warning);
            cmb.Items.Add(LogEntryLevel.Normal);
            cmb.Items.Add(LogEntryLevel.Debug);
            cmb.Items.Add(LogEntryLevel.Detailed);
            cmb.Items.Add(LogEntryLevel.Error);

            // Setting SelectedItem raises SelectedIndexChanged, so during load the matching
            // handler writes the same level straight back into the logger.
            cmb.SelectedItem = selected;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            InitLogger();

            // Setting Checked raises CheckedChanged only when the value actually changes, which
            // leaves log.Enabled as it was.
            chkLoggerEnabled.Checked = log.Enabled;
            PopulateLevelComboBox(cmbSessionDefaultLevel, log.MainSession.DefaultLevel);
            PopulateLevelComboBox(cmbLoggerLevel, log.Level);
        }

        private void btnLogMessage_Click(object sender, EventArgs e)
        {
            log.MainSession.LogMessage(txtMessage.Text);
        }

        private void chkLoggerEnabled_CheckedChanged(object sender, EventArgs e)
        {
            log.Enabled = chkLoggerEnabled.Checked;
        }

        private void cmbLoggerLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            log.Level = (LogEntryLevel)cmbLoggerLevel.SelectedItem;
        }

        private void btnLogString_Click(object sender, EventArgs e)
        {
            log.MainSession.LogString(txtStringVarName.Text, txtStringVar.Text);
        }

        private void btnLogBool_Click(object sender, EventArgs e)
        {
            log.MainSession.LogBool(txtBoolVarName.Text, chkBoolVar.Checked);
        }

        private void btnLogInt_Click(object sender, EventArgs e)
        {
            // The designer leaves the spinner's default range and zero decimal places, so the
            // decimal converts to int exactly; the initial 5 logs as 5.
            log.MainSession.LogInt(txtIntVarName.Text, (int)spnIntVar.Value);
        }

        private void btnLogFloat_Click(object sender, EventArgs e)
        {
            float floatVal;
            // Text that fails to parse as a float logs nothing and gives the user no message.
            if (float.TryParse(txtFloatVar.Text, out floatVal))
            {
                log.MainSession.LogFloat(txtFloatVarName.Text, floatVal);
            }
        }

        private void btnLogDateTime_Click(object sender, EventArgs e)
        {
            log.MainSession.LogDateTime(txtDatetimeVarName.Text, dtpDateTimeVar.Value);
        }

        private void btnLogEnterLeaveMethods_Click(object sender, EventArgs e)
        {
            // Uses the main session's own name, so GetSession in AcceptClient resolves to the main
            // session's name.
            AcceptClient(log.MainSession.Name);
        }

        private void AcceptClient(string name)
        {
            // Each call reapplies the session level chosen in the combo box before logging
            // anything. The using block disposes what EnterMethod returns even if a nested step
            // throws. The three helpers each open their own scope inside it, in handshake, read,
            // disconnect order.
            Session s = log.GetSession(name);
            s.DefaultLevel = (LogEntryLevel)cmbSessionDefaultLevel.SelectedItem;
            using (s.EnterMethod("AcceptClient"))
            {
                s.LogMessage("Connection with client established");

                DoHandshake(s);
                ReadClientData(s);
                DisconnectClient(s);
            }
        }

        private void DoHandshake(Session s)
        {
            using (s.EnterMethod("DoHandshake"))
            {
                s.LogMessage("Handshake successful!");
            }
        }

        private void ReadClientData(Session s)
        {
            using (s.EnterMethod("ReadClientData"))
            {
                // Ten passes log packets #0 through #9, giving twenty messages in this scope.
                for (int i = 0; i < 10; i++)
                {
                    s.LogMessage("Reading packet #" + i.ToString());
                    s.LogMessage("Sent response.");
                }
            }
        }

        private void DisconnectClient(Session s)
        {
            using (s.EnterMethod("DisconnectClient"))
            {
                s.LogMessage("Disconnecting client...");
                s.LogMessage("Client disconnected.");
                s.LogMessage("Freed resources.");
            }
        }

        private void btnSimulateClientHandling_Click(object sender, EventArgs e)
        {
            AcceptClient(txtClientName.Text);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disposes the logger created in InitLogger once, as the form closes.
            log.Dispose();
        }

        private void logException_Click(object sender, EventArgs e)
        {
            try
            {
                // Throwing and catching gives the exception a real stack trace before it is
                // logged, which a newly constructed exception would not have.
                throw new InvalidOperationException(txtExceptionMessage.Text);
            }
            catch (Exception ex)
            {
                log.MainSession.LogException(ex);
            }
        }

        private void logCurrentThread_Click(object sender, EventArgs e)
        {
            log.MainSession.LogCurrentThread();
        }

        private void btnLogCurrentAppDomain_Click(object sender, EventArgs e)
        {
            log.MainSession.LogCurrentAppDomain();
        }

        private void btnLogSysInfo_Click(object sender, EventArgs e)
        {
            log.MainSession.LogSystemInformation();
        }

        private void btnLogtextFromFile_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectFile returns null when the dialog is cancelled, and then nothing is
                // logged. The empty catch also drops any failure while reading the chosen file.
                string file = SelectFile("Text Files(*.txt)|*.txt");
                if (file != null)
                {
                    log.MainSession.LogTextFromFile(file);
                }
            }
            catch
            { }
        }

        private string SelectFile(string filter)
        {
            // Create an instance of the OpenFileDialog class.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            // Single selection means FileName holds exactly one path.
            openFileDialog1.Multiselect = false;
            openFileDialog1.Filter = filter;

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                return openFileDialog1.FileName;
            }

            return null;
        }

        private void btnClearErrors_Click(object sender, EventArgs e)
        {
            lstErrors.Items.Clear();
        }

        private void btnLogBitmap_Click(object sender, EventArgs e)
        {
            // The cast requires Image to be a Bitmap; the designer loads it from the project
            // resources.
            log.MainSession.LogBitmap("Bitmap", (Bitmap)picBitmap.Image);
        }

        private void btnLogDrives_Click(object sender, EventArgs e)
        {
            try
            {
                // One PropertiesData collects a category for each drive and is logged once, after
                // the loop.
                PropertiesData pd = new PropertiesData();

                foreach (DriveInfo di in DriveInfo.GetDrives())
                {
                    LogDrive(di, pd);
                }

                log.MainSession.LogPropertiesData("Drive Info", pd);
            }
            catch
            { }
        }

        private void LogDrive(DriveInfo di, PropertiesData pd)
        {
            string volume = string.Empty;
            // VolumeLabel throws on a drive that is not ready, so the category becomes, for
            // example, "D:\ (Not ready)".
            try { volume = di.VolumeLabel; }
            catch { volume = "Not ready";  }

            pd.StartCategory(di.RootDirectory.FullName + " (" + volume + ")"); 
            
            // Each property has its own guard, so a property that throws, such as DriveFormat on a
            // drive that is not ready, is skipped without losing the rest of that drive's
            // category.
            try { pd.AddProperty("Drive Type", di.DriveType.ToString()); }
            catch { }
            try { pd.AddProperty("Drive Format", di.DriveFormat); }
            catch { }
            try { pd.AddProperty("Total Size", di.TotalSize.ToString()); }
            catch { }
            try { pd.AddProperty("Free Space", di.TotalFreeSpace.ToString()); }
            catch { }
        }

        private void btnLogArray_Click(object sender, EventArgs e)
        {
            int[] intnums = new int[10];
            // Fills the array with 0 through 9.
            for (int i = 0; i < intnums.Length; i++) intnums[i] = i;
            log.MainSession.LogArray("number sequence", intnums);

            // Logs five values of different types as a single array entry.
            log.MainSession.LogArray("Misc objects array", "A string", false, 1.0f, 100, DateTime.Now);
        }

        private void btnLogCollection_Click(object sender, EventArgs e)
        {
            List<string> items = new List<string>();
            for (int i = 0; i < 10; i++) items.Add("Item #" + i.ToString());

            log.MainSession.LogCollection("Collection", items);
        }

        private void btnLogDictionary_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> items = new Dictionary<string, string>();
            // Indexer assignment would overwrite a repeated key; the ten keys here are distinct,
            // so the dictionary ends with ten entries.
            for (int i = 0; i < 10; i++) items["Key #" + i.ToString()] = "Value #" + i.ToString();

            log.MainSession.LogDictionary("Dictionary", items);
        }

        private void btnLogAssert_Click(object sender, EventArgs e)
        {
            log.MainSession.LogAssert(chkAssert.Checked, txtAssertMessage.Text);
        }

        private void cmbSessionDefaultLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Updates the main session's level now and the default level for sessions the logger
            // creates later; AcceptClient still overrides each session's level when it runs.
            log.MainSession.DefaultLevel = (LogEntryLevel)cmbSessionDefaultLevel.SelectedItem;
            log.DefaultSessionDefaultLevel = (LogEntryLevel)cmbSessionDefaultLevel.SelectedItem;
        }

        private void btnLogSeparator_Click(object sender, EventArgs e)
        {
            log.MainSession.LogSeparator();
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            log.MainSession.ResetConsole();
        }
    }
}
