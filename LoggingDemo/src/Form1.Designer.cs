namespace LoggingDemo
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tbCategories = new System.Windows.Forms.TabControl();
            this.pageBasic = new System.Windows.Forms.TabPage();
            this.chkAssert = new System.Windows.Forms.CheckBox();
            this.btnLogAssert = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.btnLogSeparator = new System.Windows.Forms.Button();
            this.btnLogMessage = new System.Windows.Forms.Button();
            this.txtAssertMessage = new System.Windows.Forms.TextBox();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.pageVariables = new System.Windows.Forms.TabPage();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtDatetimeVarName = new System.Windows.Forms.TextBox();
            this.txtFloatVarName = new System.Windows.Forms.TextBox();
            this.txtIntVarName = new System.Windows.Forms.TextBox();
            this.txtBoolVarName = new System.Windows.Forms.TextBox();
            this.txtStringVarName = new System.Windows.Forms.TextBox();
            this.dtpDateTimeVar = new System.Windows.Forms.DateTimePicker();
            this.txtFloatVar = new System.Windows.Forms.TextBox();
            this.spnIntVar = new System.Windows.Forms.NumericUpDown();
            this.chkBoolVar = new System.Windows.Forms.CheckBox();
            this.btnLogDateTime = new System.Windows.Forms.Button();
            this.btnLogFloat = new System.Windows.Forms.Button();
            this.btnLogInt = new System.Windows.Forms.Button();
            this.btnLogBool = new System.Windows.Forms.Button();
            this.btnLogString = new System.Windows.Forms.Button();
            this.txtStringVar = new System.Windows.Forms.TextBox();
            this.pageSessions = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnSimulateClientHandling = new System.Windows.Forms.Button();
            this.txtClientName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pageComplexObjects = new System.Windows.Forms.TabPage();
            this.btnLogBitmap = new System.Windows.Forms.Button();
            this.picBitmap = new System.Windows.Forms.PictureBox();
            this.btnLogtextFromFile = new System.Windows.Forms.Button();
            this.btnLogSysInfo = new System.Windows.Forms.Button();
            this.btnLogCurrentAppDomain = new System.Windows.Forms.Button();
            this.logCurrentThread = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtExceptionMessage = new System.Windows.Forms.TextBox();
            this.logException = new System.Windows.Forms.Button();
            this.pageCollections = new System.Windows.Forms.TabPage();
            this.btnLogDictionary = new System.Windows.Forms.Button();
            this.btnLogCollection = new System.Windows.Forms.Button();
            this.btnLogArray = new System.Windows.Forms.Button();
            this.btnLogDrives = new System.Windows.Forms.Button();
            this.cmbSessionDefaultLevel = new System.Windows.Forms.ComboBox();
            this.chkLoggerEnabled = new System.Windows.Forms.CheckBox();
            this.cmbLoggerLevel = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lstErrors = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnClearErrors = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbCategories.SuspendLayout();
            this.pageBasic.SuspendLayout();
            this.pageVariables.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnIntVar)).BeginInit();
            this.pageSessions.SuspendLayout();
            this.pageComplexObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBitmap)).BeginInit();
            this.pageCollections.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbCategories
            // 
            this.tbCategories.Controls.Add(this.pageBasic);
            this.tbCategories.Controls.Add(this.pageVariables);
            this.tbCategories.Controls.Add(this.pageSessions);
            this.tbCategories.Controls.Add(this.pageComplexObjects);
            this.tbCategories.Controls.Add(this.pageCollections);
            this.tbCategories.Location = new System.Drawing.Point(31, 111);
            this.tbCategories.Name = "tbCategories";
            this.tbCategories.SelectedIndex = 0;
            this.tbCategories.Size = new System.Drawing.Size(801, 287);
            this.tbCategories.TabIndex = 0;
            // 
            // pageBasic
            // 
            this.pageBasic.Controls.Add(this.chkAssert);
            this.pageBasic.Controls.Add(this.btnLogAssert);
            this.pageBasic.Controls.Add(this.btnClearLog);
            this.pageBasic.Controls.Add(this.btnLogSeparator);
            this.pageBasic.Controls.Add(this.btnLogMessage);
            this.pageBasic.Controls.Add(this.txtAssertMessage);
            this.pageBasic.Controls.Add(this.txtMessage);
            this.pageBasic.Location = new System.Drawing.Point(4, 25);
            this.pageBasic.Name = "pageBasic";
            this.pageBasic.Padding = new System.Windows.Forms.Padding(3);
            this.pageBasic.Size = new System.Drawing.Size(793, 258);
            this.pageBasic.TabIndex = 0;
            this.pageBasic.Text = "Basic";
            this.pageBasic.UseVisualStyleBackColor = true;
            // 
            // chkAssert
            // 
            this.chkAssert.AutoSize = true;
            this.chkAssert.Location = new System.Drawing.Point(633, 69);
            this.chkAssert.Name = "chkAssert";
            this.chkAssert.Size = new System.Drawing.Size(133, 21);
            this.chkAssert.TabIndex = 5;
            this.chkAssert.Text = "Assert Condition";
            this.chkAssert.UseVisualStyleBackColor = true;
            // 
            // btnLogAssert
            // 
            this.btnLogAssert.Location = new System.Drawing.Point(18, 67);
            this.btnLogAssert.Name = "btnLogAssert";
            this.btnLogAssert.Size = new System.Drawing.Size(128, 28);
            this.btnLogAssert.TabIndex = 4;
            this.btnLogAssert.Text = "Log Assert";
            this.btnLogAssert.UseVisualStyleBackColor = true;
            this.btnLogAssert.Click += new System.EventHandler(this.btnLogAssert_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Location = new System.Drawing.Point(18, 159);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(128, 28);
            this.btnClearLog.TabIndex = 2;
            this.btnClearLog.Text = "Clear Log";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // btnLogSeparator
            // 
            this.btnLogSeparator.Location = new System.Drawing.Point(18, 115);
            this.btnLogSeparator.Name = "btnLogSeparator";
            this.btnLogSeparator.Size = new System.Drawing.Size(128, 28);
            this.btnLogSeparator.TabIndex = 2;
            this.btnLogSeparator.Text = "Log Separator";
            this.btnLogSeparator.UseVisualStyleBackColor = true;
            this.btnLogSeparator.Click += new System.EventHandler(this.btnLogSeparator_Click);
            // 
            // btnLogMessage
            // 
            this.btnLogMessage.Location = new System.Drawing.Point(18, 22);
            this.btnLogMessage.Name = "btnLogMessage";
            this.btnLogMessage.Size = new System.Drawing.Size(128, 28);
            this.btnLogMessage.TabIndex = 2;
            this.btnLogMessage.Text = "Log Message";
            this.btnLogMessage.UseVisualStyleBackColor = true;
            this.btnLogMessage.Click += new System.EventHandler(this.btnLogMessage_Click);
            // 
            // txtAssertMessage
            // 
            this.txtAssertMessage.Location = new System.Drawing.Point(152, 67);
            this.txtAssertMessage.Name = "txtAssertMessage";
            this.txtAssertMessage.Size = new System.Drawing.Size(464, 22);
            this.txtAssertMessage.TabIndex = 0;
            this.txtAssertMessage.Text = "Server settings file not found!";
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(152, 26);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(614, 22);
            this.txtMessage.TabIndex = 0;
            this.txtMessage.Text = "Server app started.";
            // 
            // pageVariables
            // 
            this.pageVariables.Controls.Add(this.label11);
            this.pageVariables.Controls.Add(this.label8);
            this.pageVariables.Controls.Add(this.label7);
            this.pageVariables.Controls.Add(this.label6);
            this.pageVariables.Controls.Add(this.txtDatetimeVarName);
            this.pageVariables.Controls.Add(this.txtFloatVarName);
            this.pageVariables.Controls.Add(this.txtIntVarName);
            this.pageVariables.Controls.Add(this.txtBoolVarName);
            this.pageVariables.Controls.Add(this.txtStringVarName);
            this.pageVariables.Controls.Add(this.dtpDateTimeVar);
            this.pageVariables.Controls.Add(this.txtFloatVar);
            this.pageVariables.Controls.Add(this.spnIntVar);
            this.pageVariables.Controls.Add(this.chkBoolVar);
            this.pageVariables.Controls.Add(this.btnLogDateTime);
            this.pageVariables.Controls.Add(this.btnLogFloat);
            this.pageVariables.Controls.Add(this.btnLogInt);
            this.pageVariables.Controls.Add(this.btnLogBool);
            this.pageVariables.Controls.Add(this.btnLogString);
            this.pageVariables.Controls.Add(this.txtStringVar);
            this.pageVariables.Location = new System.Drawing.Point(4, 25);
            this.pageVariables.Name = "pageVariables";
            this.pageVariables.Padding = new System.Windows.Forms.Padding(3);
            this.pageVariables.Size = new System.Drawing.Size(793, 258);
            this.pageVariables.TabIndex = 1;
            this.pageVariables.Text = "Variables";
            this.pageVariables.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(17, 11);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(764, 52);
            this.label11.TabIndex = 10;
            this.label11.Text = "The Crypto Logger console can keep track of all variable values at each point in " +
                "the log - the values of logged variables are displayed in the Logged Variables W" +
                "indow.";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(26, 63);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(109, 17);
            this.label8.TabIndex = 9;
            this.label8.Text = "Variable Type";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(312, 63);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 17);
            this.label7.TabIndex = 9;
            this.label7.Text = "Value";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(193, 63);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 17);
            this.label6.TabIndex = 9;
            this.label6.Text = "Name";
            // 
            // txtDatetimeVarName
            // 
            this.txtDatetimeVarName.Location = new System.Drawing.Point(196, 222);
            this.txtDatetimeVarName.Name = "txtDatetimeVarName";
            this.txtDatetimeVarName.Size = new System.Drawing.Size(115, 22);
            this.txtDatetimeVarName.TabIndex = 8;
            this.txtDatetimeVarName.Text = "lastConnection";
            // 
            // txtFloatVarName
            // 
            this.txtFloatVarName.Location = new System.Drawing.Point(196, 188);
            this.txtFloatVarName.Name = "txtFloatVarName";
            this.txtFloatVarName.Size = new System.Drawing.Size(115, 22);
            this.txtFloatVarName.TabIndex = 8;
            this.txtFloatVarName.Text = "speed";
            // 
            // txtIntVarName
            // 
            this.txtIntVarName.Location = new System.Drawing.Point(196, 154);
            this.txtIntVarName.Name = "txtIntVarName";
            this.txtIntVarName.Size = new System.Drawing.Size(115, 22);
            this.txtIntVarName.TabIndex = 8;
            this.txtIntVarName.Text = "numClients";
            // 
            // txtBoolVarName
            // 
            this.txtBoolVarName.Location = new System.Drawing.Point(196, 120);
            this.txtBoolVarName.Name = "txtBoolVarName";
            this.txtBoolVarName.Size = new System.Drawing.Size(115, 22);
            this.txtBoolVarName.TabIndex = 8;
            this.txtBoolVarName.Text = "serverRunning";
            // 
            // txtStringVarName
            // 
            this.txtStringVarName.Location = new System.Drawing.Point(196, 83);
            this.txtStringVarName.Name = "txtStringVarName";
            this.txtStringVarName.Size = new System.Drawing.Size(115, 22);
            this.txtStringVarName.TabIndex = 8;
            this.txtStringVarName.Text = "cmdLine";
            // 
            // dtpDateTimeVar
            // 
            this.dtpDateTimeVar.Location = new System.Drawing.Point(329, 222);
            this.dtpDateTimeVar.Name = "dtpDateTimeVar";
            this.dtpDateTimeVar.Size = new System.Drawing.Size(236, 22);
            this.dtpDateTimeVar.TabIndex = 7;
            // 
            // txtFloatVar
            // 
            this.txtFloatVar.Location = new System.Drawing.Point(329, 188);
            this.txtFloatVar.Name = "txtFloatVar";
            this.txtFloatVar.Size = new System.Drawing.Size(89, 22);
            this.txtFloatVar.TabIndex = 6;
            this.txtFloatVar.Text = "1.5";
            // 
            // spnIntVar
            // 
            this.spnIntVar.Location = new System.Drawing.Point(329, 155);
            this.spnIntVar.Name = "spnIntVar";
            this.spnIntVar.Size = new System.Drawing.Size(52, 22);
            this.spnIntVar.TabIndex = 5;
            this.spnIntVar.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // chkBoolVar
            // 
            this.chkBoolVar.AutoSize = true;
            this.chkBoolVar.Checked = true;
            this.chkBoolVar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoolVar.Location = new System.Drawing.Point(329, 124);
            this.chkBoolVar.Name = "chkBoolVar";
            this.chkBoolVar.Size = new System.Drawing.Size(18, 17);
            this.chkBoolVar.TabIndex = 4;
            this.chkBoolVar.UseVisualStyleBackColor = true;
            // 
            // btnLogDateTime
            // 
            this.btnLogDateTime.Location = new System.Drawing.Point(20, 219);
            this.btnLogDateTime.Name = "btnLogDateTime";
            this.btnLogDateTime.Size = new System.Drawing.Size(161, 28);
            this.btnLogDateTime.TabIndex = 3;
            this.btnLogDateTime.Text = "Log Datetime Variable";
            this.btnLogDateTime.UseVisualStyleBackColor = true;
            this.btnLogDateTime.Click += new System.EventHandler(this.btnLogDateTime_Click);
            // 
            // btnLogFloat
            // 
            this.btnLogFloat.Location = new System.Drawing.Point(20, 185);
            this.btnLogFloat.Name = "btnLogFloat";
            this.btnLogFloat.Size = new System.Drawing.Size(161, 28);
            this.btnLogFloat.TabIndex = 3;
            this.btnLogFloat.Text = "Log Float Variable";
            this.btnLogFloat.UseVisualStyleBackColor = true;
            this.btnLogFloat.Click += new System.EventHandler(this.btnLogFloat_Click);
            // 
            // btnLogInt
            // 
            this.btnLogInt.Location = new System.Drawing.Point(20, 151);
            this.btnLogInt.Name = "btnLogInt";
            this.btnLogInt.Size = new System.Drawing.Size(161, 28);
            this.btnLogInt.TabIndex = 3;
            this.btnLogInt.Text = "Log Integer Variable";
            this.btnLogInt.UseVisualStyleBackColor = true;
            this.btnLogInt.Click += new System.EventHandler(this.btnLogInt_Click);
            // 
            // btnLogBool
            // 
            this.btnLogBool.Location = new System.Drawing.Point(20, 117);
            this.btnLogBool.Name = "btnLogBool";
            this.btnLogBool.Size = new System.Drawing.Size(161, 28);
            this.btnLogBool.TabIndex = 3;
            this.btnLogBool.Text = "Log Bool Variable";
            this.btnLogBool.UseVisualStyleBackColor = true;
            this.btnLogBool.Click += new System.EventHandler(this.btnLogBool_Click);
            // 
            // btnLogString
            // 
            this.btnLogString.Location = new System.Drawing.Point(20, 83);
            this.btnLogString.Name = "btnLogString";
            this.btnLogString.Size = new System.Drawing.Size(161, 28);
            this.btnLogString.TabIndex = 3;
            this.btnLogString.Text = "Log String Variable";
            this.btnLogString.UseVisualStyleBackColor = true;
            this.btnLogString.Click += new System.EventHandler(this.btnLogString_Click);
            // 
            // txtStringVar
            // 
            this.txtStringVar.Location = new System.Drawing.Point(329, 83);
            this.txtStringVar.Name = "txtStringVar";
            this.txtStringVar.Size = new System.Drawing.Size(423, 22);
            this.txtStringVar.TabIndex = 2;
            this.txtStringVar.Text = "port=1199";
            // 
            // pageSessions
            // 
            this.pageSessions.Controls.Add(this.label12);
            this.pageSessions.Controls.Add(this.label9);
            this.pageSessions.Controls.Add(this.btnSimulateClientHandling);
            this.pageSessions.Controls.Add(this.txtClientName);
            this.pageSessions.Controls.Add(this.label3);
            this.pageSessions.Location = new System.Drawing.Point(4, 25);
            this.pageSessions.Name = "pageSessions";
            this.pageSessions.Padding = new System.Windows.Forms.Padding(3);
            this.pageSessions.Size = new System.Drawing.Size(793, 258);
            this.pageSessions.TabIndex = 2;
            this.pageSessions.Text = "Sessions";
            this.pageSessions.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(19, 169);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(748, 65);
            this.label12.TabIndex = 7;
            this.label12.Text = resources.GetString("label12.Text");
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(19, 17);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(754, 90);
            this.label9.TabIndex = 3;
            this.label9.Text = resources.GetString("label9.Text");
            // 
            // btnSimulateClientHandling
            // 
            this.btnSimulateClientHandling.Location = new System.Drawing.Point(22, 123);
            this.btnSimulateClientHandling.Name = "btnSimulateClientHandling";
            this.btnSimulateClientHandling.Size = new System.Drawing.Size(261, 30);
            this.btnSimulateClientHandling.TabIndex = 2;
            this.btnSimulateClientHandling.Text = "Simulate Client Handling With Logging";
            this.btnSimulateClientHandling.UseVisualStyleBackColor = true;
            this.btnSimulateClientHandling.Click += new System.EventHandler(this.btnSimulateClientHandling_Click);
            // 
            // txtClientName
            // 
            this.txtClientName.Location = new System.Drawing.Point(611, 127);
            this.txtClientName.Name = "txtClientName";
            this.txtClientName.Size = new System.Drawing.Size(95, 22);
            this.txtClientName.TabIndex = 1;
            this.txtClientName.Text = "Client #1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(305, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(288, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "Client Name (Also the name of the session) :";
            // 
            // pageComplexObjects
            // 
            this.pageComplexObjects.Controls.Add(this.btnLogBitmap);
            this.pageComplexObjects.Controls.Add(this.picBitmap);
            this.pageComplexObjects.Controls.Add(this.btnLogtextFromFile);
            this.pageComplexObjects.Controls.Add(this.btnLogSysInfo);
            this.pageComplexObjects.Controls.Add(this.btnLogCurrentAppDomain);
            this.pageComplexObjects.Controls.Add(this.logCurrentThread);
            this.pageComplexObjects.Controls.Add(this.label4);
            this.pageComplexObjects.Controls.Add(this.txtExceptionMessage);
            this.pageComplexObjects.Controls.Add(this.logException);
            this.pageComplexObjects.Location = new System.Drawing.Point(4, 25);
            this.pageComplexObjects.Name = "pageComplexObjects";
            this.pageComplexObjects.Size = new System.Drawing.Size(793, 258);
            this.pageComplexObjects.TabIndex = 3;
            this.pageComplexObjects.Text = "Complex Objects";
            this.pageComplexObjects.UseVisualStyleBackColor = true;
            // 
            // btnLogBitmap
            // 
            this.btnLogBitmap.Location = new System.Drawing.Point(406, 95);
            this.btnLogBitmap.Name = "btnLogBitmap";
            this.btnLogBitmap.Size = new System.Drawing.Size(161, 28);
            this.btnLogBitmap.TabIndex = 6;
            this.btnLogBitmap.Text = "Log Bitmap -->";
            this.btnLogBitmap.UseVisualStyleBackColor = true;
            this.btnLogBitmap.Click += new System.EventHandler(this.btnLogBitmap_Click);
            // 
            // picBitmap
            // 
            this.picBitmap.Image = global::LoggingDemo.Properties.Resources.logger_large;
            this.picBitmap.Location = new System.Drawing.Point(583, 97);
            this.picBitmap.Name = "picBitmap";
            this.picBitmap.Size = new System.Drawing.Size(128, 128);
            this.picBitmap.TabIndex = 5;
            this.picBitmap.TabStop = false;
            // 
            // btnLogtextFromFile
            // 
            this.btnLogtextFromFile.Location = new System.Drawing.Point(17, 197);
            this.btnLogtextFromFile.Name = "btnLogtextFromFile";
            this.btnLogtextFromFile.Size = new System.Drawing.Size(199, 28);
            this.btnLogtextFromFile.TabIndex = 4;
            this.btnLogtextFromFile.Text = "Log Text From File...";
            this.btnLogtextFromFile.UseVisualStyleBackColor = true;
            this.btnLogtextFromFile.Click += new System.EventHandler(this.btnLogtextFromFile_Click);
            // 
            // btnLogSysInfo
            // 
            this.btnLogSysInfo.Location = new System.Drawing.Point(17, 129);
            this.btnLogSysInfo.Name = "btnLogSysInfo";
            this.btnLogSysInfo.Size = new System.Drawing.Size(199, 28);
            this.btnLogSysInfo.TabIndex = 3;
            this.btnLogSysInfo.Text = "Log System Information";
            this.btnLogSysInfo.UseVisualStyleBackColor = true;
            this.btnLogSysInfo.Click += new System.EventHandler(this.btnLogSysInfo_Click);
            // 
            // btnLogCurrentAppDomain
            // 
            this.btnLogCurrentAppDomain.Location = new System.Drawing.Point(17, 163);
            this.btnLogCurrentAppDomain.Name = "btnLogCurrentAppDomain";
            this.btnLogCurrentAppDomain.Size = new System.Drawing.Size(199, 28);
            this.btnLogCurrentAppDomain.TabIndex = 3;
            this.btnLogCurrentAppDomain.Text = "Log Current AppDomain";
            this.btnLogCurrentAppDomain.UseVisualStyleBackColor = true;
            this.btnLogCurrentAppDomain.Click += new System.EventHandler(this.btnLogCurrentAppDomain_Click);
            // 
            // logCurrentThread
            // 
            this.logCurrentThread.Location = new System.Drawing.Point(17, 95);
            this.logCurrentThread.Name = "logCurrentThread";
            this.logCurrentThread.Size = new System.Drawing.Size(199, 28);
            this.logCurrentThread.TabIndex = 3;
            this.logCurrentThread.Text = "Log Current Thread";
            this.logCurrentThread.UseVisualStyleBackColor = true;
            this.logCurrentThread.Click += new System.EventHandler(this.logCurrentThread_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(228, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(134, 17);
            this.label4.TabIndex = 2;
            this.label4.Text = "Exception Message:";
            // 
            // txtExceptionMessage
            // 
            this.txtExceptionMessage.Location = new System.Drawing.Point(368, 24);
            this.txtExceptionMessage.Name = "txtExceptionMessage";
            this.txtExceptionMessage.Size = new System.Drawing.Size(410, 22);
            this.txtExceptionMessage.TabIndex = 1;
            this.txtExceptionMessage.Text = "Failed to communicate with client.";
            // 
            // logException
            // 
            this.logException.Location = new System.Drawing.Point(17, 21);
            this.logException.Name = "logException";
            this.logException.Size = new System.Drawing.Size(199, 28);
            this.logException.TabIndex = 0;
            this.logException.Text = "Log Exception";
            this.logException.UseVisualStyleBackColor = true;
            this.logException.Click += new System.EventHandler(this.logException_Click);
            // 
            // pageCollections
            // 
            this.pageCollections.Controls.Add(this.btnLogDictionary);
            this.pageCollections.Controls.Add(this.btnLogCollection);
            this.pageCollections.Controls.Add(this.btnLogArray);
            this.pageCollections.Controls.Add(this.btnLogDrives);
            this.pageCollections.Location = new System.Drawing.Point(4, 25);
            this.pageCollections.Name = "pageCollections";
            this.pageCollections.Padding = new System.Windows.Forms.Padding(3);
            this.pageCollections.Size = new System.Drawing.Size(793, 258);
            this.pageCollections.TabIndex = 4;
            this.pageCollections.Text = "Collections";
            this.pageCollections.UseVisualStyleBackColor = true;
            // 
            // btnLogDictionary
            // 
            this.btnLogDictionary.Location = new System.Drawing.Point(251, 66);
            this.btnLogDictionary.Name = "btnLogDictionary";
            this.btnLogDictionary.Size = new System.Drawing.Size(208, 28);
            this.btnLogDictionary.TabIndex = 1;
            this.btnLogDictionary.Text = "Log Dictionary / Hashtable";
            this.btnLogDictionary.UseVisualStyleBackColor = true;
            this.btnLogDictionary.Click += new System.EventHandler(this.btnLogDictionary_Click);
            // 
            // btnLogCollection
            // 
            this.btnLogCollection.Location = new System.Drawing.Point(251, 21);
            this.btnLogCollection.Name = "btnLogCollection";
            this.btnLogCollection.Size = new System.Drawing.Size(208, 28);
            this.btnLogCollection.TabIndex = 1;
            this.btnLogCollection.Text = "Log Collection/List";
            this.btnLogCollection.UseVisualStyleBackColor = true;
            this.btnLogCollection.Click += new System.EventHandler(this.btnLogCollection_Click);
            // 
            // btnLogArray
            // 
            this.btnLogArray.Location = new System.Drawing.Point(21, 66);
            this.btnLogArray.Name = "btnLogArray";
            this.btnLogArray.Size = new System.Drawing.Size(208, 28);
            this.btnLogArray.TabIndex = 1;
            this.btnLogArray.Text = "Log Array";
            this.btnLogArray.UseVisualStyleBackColor = true;
            this.btnLogArray.Click += new System.EventHandler(this.btnLogArray_Click);
            // 
            // btnLogDrives
            // 
            this.btnLogDrives.Location = new System.Drawing.Point(21, 21);
            this.btnLogDrives.Name = "btnLogDrives";
            this.btnLogDrives.Size = new System.Drawing.Size(208, 28);
            this.btnLogDrives.TabIndex = 0;
            this.btnLogDrives.Text = "Log Local Drive Properties";
            this.btnLogDrives.UseVisualStyleBackColor = true;
            this.btnLogDrives.Click += new System.EventHandler(this.btnLogDrives_Click);
            // 
            // cmbSessionDefaultLevel
            // 
            this.cmbSessionDefaultLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSessionDefaultLevel.FormattingEnabled = true;
            this.cmbSessionDefaultLevel.Location = new System.Drawing.Point(31, 72);
            this.cmbSessionDefaultLevel.Name = "cmbSessionDefaultLevel";
            this.cmbSessionDefaultLevel.Size = new System.Drawing.Size(122, 24);
            this.cmbSessionDefaultLevel.TabIndex = 1;
            this.cmbSessionDefaultLevel.SelectedIndexChanged += new System.EventHandler(this.cmbSessionDefaultLevel_SelectedIndexChanged);
            // 
            // chkLoggerEnabled
            // 
            this.chkLoggerEnabled.AutoSize = true;
            this.chkLoggerEnabled.Location = new System.Drawing.Point(31, 12);
            this.chkLoggerEnabled.Name = "chkLoggerEnabled";
            this.chkLoggerEnabled.Size = new System.Drawing.Size(524, 21);
            this.chkLoggerEnabled.TabIndex = 1;
            this.chkLoggerEnabled.Text = "   Logger Enabled (Log methods generate log entries only if logger is enable" +
                "d)";
            this.chkLoggerEnabled.UseVisualStyleBackColor = true;
            this.chkLoggerEnabled.CheckedChanged += new System.EventHandler(this.chkLoggerEnabled_CheckedChanged);
            // 
            // cmbLoggerLevel
            // 
            this.cmbLoggerLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLoggerLevel.FormattingEnabled = true;
            this.cmbLoggerLevel.Location = new System.Drawing.Point(31, 42);
            this.cmbLoggerLevel.Name = "cmbLoggerLevel";
            this.cmbLoggerLevel.Size = new System.Drawing.Size(122, 24);
            this.cmbLoggerLevel.TabIndex = 2;
            this.cmbLoggerLevel.SelectedIndexChanged += new System.EventHandler(this.cmbLoggerLevel_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(159, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(462, 17);
            this.label1.TabIndex = 3;
            this.label1.Text = "- Logger Level (Logger only allows log entries with equal or higher level)";
            // 
            // lstErrors
            // 
            this.lstErrors.FormattingEnabled = true;
            this.lstErrors.ItemHeight = 16;
            this.lstErrors.Location = new System.Drawing.Point(31, 441);
            this.lstErrors.Name = "lstErrors";
            this.lstErrors.Size = new System.Drawing.Size(801, 132);
            this.lstErrors.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(32, 418);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(255, 17);
            this.label5.TabIndex = 5;
            this.label5.Text = "Errors (Notified via Logger.Error event)";
            // 
            // btnClearErrors
            // 
            this.btnClearErrors.Location = new System.Drawing.Point(747, 407);
            this.btnClearErrors.Name = "btnClearErrors";
            this.btnClearErrors.Size = new System.Drawing.Size(85, 28);
            this.btnClearErrors.TabIndex = 6;
            this.btnClearErrors.Text = "Clear";
            this.btnClearErrors.UseVisualStyleBackColor = true;
            this.btnClearErrors.Click += new System.EventHandler(this.btnClearErrors_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(159, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(357, 17);
            this.label2.TabIndex = 7;
            this.label2.Text = "- Session Default Level (Level of generated log entries)";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(848, 593);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnClearErrors);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lstErrors);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbSessionDefaultLevel);
            this.Controls.Add(this.cmbLoggerLevel);
            this.Controls.Add(this.chkLoggerEnabled);
            this.Controls.Add(this.tbCategories);
            this.Name = "Form1";
            this.Text = "Crypto Logger Demo";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.tbCategories.ResumeLayout(false);
            this.pageBasic.ResumeLayout(false);
            this.pageBasic.PerformLayout();
            this.pageVariables.ResumeLayout(false);
            this.pageVariables.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnIntVar)).EndInit();
            this.pageSessions.ResumeLayout(false);
            this.pageSessions.PerformLayout();
            this.pageComplexObjects.ResumeLayout(false);
            this.pageComplexObjects.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBitmap)).EndInit();
            this.pageCollections.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tbCategories;
        private System.Windows.Forms.TabPage pageBasic;
        private System.Windows.Forms.ComboBox cmbSessionDefaultLevel;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.TabPage pageVariables;
        private System.Windows.Forms.Button btnLogMessage;
        private System.Windows.Forms.CheckBox chkLoggerEnabled;
        private System.Windows.Forms.ComboBox cmbLoggerLevel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpDateTimeVar;
        private System.Windows.Forms.TextBox txtFloatVar;
        private System.Windows.Forms.NumericUpDown spnIntVar;
        private System.Windows.Forms.CheckBox chkBoolVar;
        private System.Windows.Forms.Button btnLogDateTime;
        private System.Windows.Forms.Button btnLogFloat;
        private System.Windows.Forms.Button btnLogInt;
        private System.Windows.Forms.Button btnLogBool;
        private System.Windows.Forms.Button btnLogString;
        private System.Windows.Forms.TextBox txtStringVar;
        private System.Windows.Forms.TextBox txtDatetimeVarName;
        private System.Windows.Forms.TextBox txtFloatVarName;
        private System.Windows.Forms.TextBox txtIntVarName;
        private System.Windows.Forms.TextBox txtBoolVarName;
        private System.Windows.Forms.TextBox txtStringVarName;
        private System.Windows.Forms.TabPage pageSessions;
        private System.Windows.Forms.Button btnSimulateClientHandling;
        private System.Windows.Forms.TextBox txtClientName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabPage pageComplexObjects;
        private System.Windows.Forms.Button logException;
        private System.Windows.Forms.TextBox txtExceptionMessage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button logCurrentThread;
        private System.Windows.Forms.Button btnLogSysInfo;
        private System.Windows.Forms.Button btnLogCurrentAppDomain;
        private System.Windows.Forms.Button btnLogtextFromFile;
        private System.Windows.Forms.ListBox lstErrors;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnClearErrors;
        private System.Windows.Forms.PictureBox picBitmap;
        private System.Windows.Forms.Button btnLogBitmap;
        private System.Windows.Forms.TabPage pageCollections;
        private System.Windows.Forms.Button btnLogDrives;
        private System.Windows.Forms.Button btnLogArray;
        private System.Windows.Forms.Button btnLogCollection;
        private System.Windows.Forms.Button btnLogDictionary;
        private System.Windows.Forms.CheckBox chkAssert;
        private System.Windows.Forms.Button btnLogAssert;
        private System.Windows.Forms.TextBox txtAssertMessage;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.Button btnLogSeparator;
        private System.Windows.Forms.Label label12;

        private LogicNP.CryptoLogger.Logger log;
    }
}
