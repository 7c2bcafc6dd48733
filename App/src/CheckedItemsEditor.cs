/*
 * Provides a checked-list editor for picking strings inside a drop-down, two tables of fixed
 * strings, and a class that saves and restores layout settings in an XML file under the user's
 * application-data folder. The editor copies the incoming selection, fills its list on Load with a
 * leading toggle-all row, and updates selectedItems on every check change, so after the drop-down
 * closes its result is selectedItems plus cancelled. LayoutPersister writes two flags and the dock
 * layout, as Base64, into one XML document. Subscribers may add to that document before it is
 * saved, or read it after it loads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Xml;

namespace App {
    /// <summary>
    /// The control is shown through the editor service's drop-down, and the OK and Cancel buttons
    /// are the only places that close it.
    /// </summary>
    public class CheckedItemsEditor : DevExpress.XtraEditors.XtraUserControl {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton addButton;
        private DevExpress.XtraEditors.TextEdit itemEdit;
        private DevExpress.XtraEditors.CheckedListBoxControl itemsList;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private IWindowsFormsEditorService editorService;
        /// <summary>
        /// This array may be null, in which case RefreshList lists only the selected items.
        /// </summary>
        private string[] availableItems;
        /// <summary>
        /// Only Cancel sets this flag. Because selectedItems changes as boxes are toggled, it
        /// already holds the edits when Cancel is pressed, so this flag is what tells the two ways
        /// of closing apart.
        /// </summary>
        internal bool cancelled;
        internal List<string> selectedItems = new List<string>();
        /// <summary>
        /// Row 0 is the toggle-all entry added by RefreshList, so real items start at index 1.
        /// </summary>
        private int firstItemIndex = 1;

        /// <summary>
        /// The selection is copied into this control's own list, so edits never touch the caller's
        /// array, and a null array gives an empty list. The visible list is filled later, in
        /// OnEditorLoad.
        /// </summary>
        public CheckedItemsEditor(string[] selected, string[] available, IWindowsFormsEditorService service) {
            try {
                editorService = service;
                if (selected != null) {
                    foreach (var item in selected) {
                        selectedItems.Add(item);
                    }
                }
                availableItems = available;
            } catch {
            }

            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// This builds the controls and wires the Add, OK, Cancel, item-check and Load handlers.
        /// Control names, button texts and the input mask all come from the string table.
        /// </summary>
        private void InitializeComponent() {
            this.addButton = new DevExpress.XtraEditors.SimpleButton();
            this.itemEdit = new DevExpress.XtraEditors.TextEdit();
            this.itemsList = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.itemEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemsList)).BeginInit();
            this.SuspendLayout();
            // 
            // addButton
            // 
            this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.addButton.Location = new System.Drawing.Point(268, 6);
            this.addButton.Name = StringTable.ReadString(14225);
            this.addButton.Size = new System.Drawing.Size(89, 21);
            this.addButton.TabIndex = 5;
            this.addButton.Text = StringTable.ReadString(14238);
            this.addButton.Click += new EventHandler(OnAddClick);
            // 
            // itemEdit
            // 
            this.itemEdit.Location = new System.Drawing.Point(3, 5);
            this.itemEdit.Name = StringTable.ReadString(14201);
            this.itemEdit.Properties.Mask.EditMask = StringTable.ReadString(14220);
            this.itemEdit.Size = new System.Drawing.Size(259, 22);
            this.itemEdit.TabIndex = 4;
            // 
            // itemsList
            // 
            this.itemsList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.itemsList.Location = new System.Drawing.Point(3, 32);
            this.itemsList.Name = StringTable.ReadString(14156);
            this.itemsList.Size = new System.Drawing.Size(354, 208);
            this.itemsList.TabIndex = 3;
            this.itemsList.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(OnItemCheck);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(201, 245);
            this.okButton.Name = StringTable.ReadString(14245);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = StringTable.ReadString(14256);
            this.okButton.Click += new EventHandler(OnOkClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(282, 246);
            this.cancelButton.Name = StringTable.ReadString(14261);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = StringTable.ReadString(14280);
            this.cancelButton.Click += new EventHandler(OnCancelClick);
            // 
            // CheckedItemsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.itemEdit);
            this.Controls.Add(this.itemsList);
            this.Name = StringTable.ReadString(24496);
            this.Size = new System.Drawing.Size(360, 271);
            this.Load += new EventHandler(OnEditorLoad);
            ((System.ComponentModel.ISupportInitialize)(this.itemEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemsList)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The list is rebuilt from scratch: first the toggle-all row, then the selected items
        /// checked, then the available items that are not selected, unchecked. For example,
        /// selected {b} and available {a, b, c} give the rows [toggle, b✓, a, c].
        /// </summary>
        private void RefreshList() {
            try {
                itemsList.Items.Clear();
                itemsList.Items.Add(StringTable.ReadString(14332));
                foreach (var item in selectedItems) {
                    itemsList.Items.Add(item, System.Windows.Forms.CheckState.Checked);
                }
                if (availableItems != null) {
                    foreach (var item in availableItems) {
                        if (!selectedItems.Contains(item))
                            itemsList.Items.Add(item, System.Windows.Forms.CheckState.Unchecked);
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// An item is added only if it is absent, so there are no duplicates. Removal drops one
        /// occurrence, and an item that is not in the list is ignored.
        /// </summary>
        private void SetItemSelected(string item, bool selected) {
            try {
                if (selected) {
                    if (!selectedItems.Contains(item))
                        selectedItems.Add(item);
                } else {
                    selectedItems.Remove(item);
                }
            } catch {
            }
        }

        /// <summary>
        /// Row 0 stands for no item and never enters selectedItems. Its new state is copied to
        /// every row from firstItemIndex on.
        /// </summary>
        private void OnItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
            try {
                if (e.Index == 0) {
                    for (int i = firstItemIndex; (i < itemsList.Items.Count); i++) {
                        itemsList.SetItemCheckState(i, e.State);
                    }
                    return;
                }
                // The cast holds because RefreshList adds only strings.
                string item = (string)(itemsList.Items[e.Index].Value);
                SetItemSelected(item, e.State == System.Windows.Forms.CheckState.Checked);
            } catch {
            }
        }

        /// <summary>
        /// Whatever the text box holds, even empty text, is added once as selected. The rebuild
        /// then shows it among the checked rows.
        /// </summary>
        private void OnAddClick(object sender, EventArgs e) {
            try {
                SetItemSelected(itemEdit.Text, true);
                RefreshList();
            } catch {
            }
        }

        /// <summary>
        /// The list is filled here rather than in the constructor because the controls exist by
        /// this point.
        /// </summary>
        private void OnEditorLoad(object sender, EventArgs e) {
            try {
                RefreshList();
            } catch {
            }
        }

        /// <summary>
        /// Nothing needs to be copied here, because selectedItems already reflects every check
        /// change.
        /// </summary>
        private void OnOkClick(object sender, EventArgs e) {
            try {
                editorService.CloseDropDown();
            } catch {
            }
        }

        private void OnCancelClick(object sender, EventArgs e) {
            try {
                // The flag is set before the drop-down closes, so it is already true once the
                // drop-down returns.
                cancelled = true;
                editorService.CloseDropDown();
            } catch {
            }
        }
    }

    /// <summary>
    /// These are fixed names, paths, extensions and links shared by the rest of the application.
    /// </summary>
    internal class AppInfo {
        internal const string BuildVersion = "Build : 611718";
        internal const string HelpFileName = "LogicNP.CryptoLogger.chm";
        internal const string SupportUrl = "http://www.vendor.example/support.htm";
        internal const string TrialExtensionMailto = "mailto:sales@vendor.example?Subject=Request For Trial Extension";
        internal const string InstallDir = "InstallDir";
        internal const string ProjectExtension = ".logproj";
        internal const string ProjectFileType = "CryptoLogger.ProjectFile";
        internal const string RegistryKeyPath = "Software\\LogicNPSoftware\\CryptoLogger";
        internal const string OrderUrl = "http://www.vendor.example/cryptologger/order.htm";
        internal const string ProductName = "Crypto Logger For .Net";
        internal const string NewProjectTitle = "New Crypto Logger Project";
        internal const string ProductNameV2010 = "Crypto Logger For .Net v2010";
        internal const string ProductInfoUrl = "http://www.vendor.example/cryptologger/logger-net.htm";
        internal const string SettingsFileName = "CryptoLogger.settings";
    }

    /// <summary>
    /// These are user-facing texts. InvalidLogFileMessage and PasswordPrompt each carry a {0}
    /// placeholder for a name.
    /// </summary>
    internal class Messages {
        internal const string TargetSettingsLockedMessage = "Cannot change settings once the target has been used. Remove target from logger, change settings as desired and then re-insert the target using Logger.Targets.Add method.";
        internal const string MainSessionRemoveError = "Cannot remove the main session.";
        internal const string VariableNameRequired = "The variable name cannot be null or empty string.";
        internal const string PipeNameRequired = "Pipe name cannot be null or empty.";
        internal const string TcpAsyncOnlyMessage = "The TcpLogTarget can only be used in Async mode.";
        internal const string CreateProjectError = "Cannot create project";
        internal const string TitleSeparator = " - ";
        internal const string AppTitle = "Crypto Logger For .Net";
        internal const string SaveProjectPrompt = "You have made changes to the project. Do you want to save the project?";
        internal const string RunApplicationError = "Error occurred while running application";
        internal const string SaveProjectError = "Cannot save project";
        internal const string OpenProjectError = "Cannot open project";
        internal const string DeleteMarkerPrompt = "Delete marker ?";
        internal const string DeleteRulePrompt = "Delete rule ?";
        internal const string DeleteFindFilterPrompt = "Delete find filter ?";
        internal const string PasswordIncorrectPrompt = "Password incorrect! Do you want to enter the password again?";
        internal const string OpenLogFilesError = "An error occurred while opening log file(s)";
        internal const string InvalidLogFileMessage = "'{0}' is not a valid log file";
        internal const string ContinueOpeningPrompt = "Do you want to continue opening the remaining files?";
        internal const string PasswordPrompt = "Enter password for '{0}'";
        internal const string ClearViewsPrompt = "Clear all views and log entries before loading new log file(s) ?";
        internal const string CommandLineError = "Cannot process command-line arguments";
    }

    internal class LayoutPersister {
        private MainForm mainForm;
        private XmlDocumentHandler layoutSaving;
        private XmlDocumentHandler layoutLoaded;
        /// <summary>
        /// This defaults to true until a layout file overrides it. Because the three properties
        /// below share this field, setting any one of them changes what the others return.
        /// </summary>
        internal bool restoreEnabled = true;
        internal bool saveEnabled = true;

        // The auto-scroll item's flag, under the names the view and the menus read it by.
        internal bool AutoScroll { get { return restoreEnabled; } set { restoreEnabled = value; } }
        internal bool IsActive { get { return restoreEnabled; } }
        internal bool ShowHiddenItems { set { restoreEnabled = value; } }

        internal LayoutPersister(MainForm form) {
            mainForm = form;
        }

        /// <summary>
        /// Only restoreEnabled is copied; saveEnabled and the handlers are left as they are.
        /// </summary>
        internal void CopySettingsFrom(LayoutPersister other) {
            restoreEnabled = other.restoreEnabled;
        }

        /// <summary>
        /// The file is read from the same folder and file name that SaveLayoutFile writes. If the
        /// file is missing or unreadable, an exception ends the method before anything changes, and
        /// the loaded handlers are not called. Each flag falls back to its current value when its
        /// attribute is absent.
        /// </summary>
        internal void LoadLayoutFile() {
            try {
                var folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringTable.ReadString(12545));
                var path = System.IO.Path.Combine(folder, StringTable.ReadString(24541));
                var document = new XmlDocument();
                document.Load(path);
                var node = document.SelectSingleNode(StringTable.ReadString(24584));
                if (node != null) {
                    restoreEnabled = LogHelper.ReadAttribute(node, StringTable.ReadString(6838), restoreEnabled);
                    saveEnabled = LogHelper.ReadAttribute(node, StringTable.ReadString(24629), saveEnabled);
                    RestoreVisualSettings(node);
                }
                XmlDocumentHandler handler;
                // Copying the delegate to a local first means a handler removed on another thread
                // cannot leave it null between the check and the call.
                if ((handler = layoutLoaded) != null) {
                    handler(document);
                }
            } catch {
            }
        }

        /// <summary>
        /// The Base64 text is decoded and handed to the dock manager. If the node or attribute is
        /// missing or empty, the current layout stays as it is.
        /// </summary>
        private void RestoreVisualSettings(XmlNode parent) {
            try {
                var node = parent.SelectSingleNode(StringTable.ReadString(24660));
                if (node != null) {
                    var value = LogHelper.ReadAttribute(node, StringTable.ReadString(6838), (string)null);
                    if (!string.IsNullOrEmpty(value)) {
                        var data = Convert.FromBase64String(value);
                        var stream = new System.IO.MemoryStream(data, false);
                        mainForm.DockManager.RestoreLayoutFromStream(stream);
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// This is the inverse of RestoreVisualSettings: the dock layout goes into a memory stream,
        /// and its bytes are stored as Base64 on a child element.
        /// </summary>
        private void SaveVisualSettings(XmlNode parent) {
            try {
                var node = LogHelper.AppendElement(parent, StringTable.ReadString(24660));
                var stream = new System.IO.MemoryStream();
                mainForm.DockManager.SaveLayoutToStream(stream);
                var data = stream.ToArray();
                string value = Convert.ToBase64String(data);
                LogHelper.AppendAttribute(node, StringTable.ReadString(6838), value);
            } catch {
            }
        }

        /// <summary>
        /// The flags are written as bool.ToString text ("True" or "False"). The visual node is
        /// nested under the settings element, which is the same parent RestoreVisualSettings
        /// searches. The saving handlers run before the write so that anything they add reaches
        /// disk. The folder is created first because XmlDocument.Save does not create directories.
        /// </summary>
        internal void SaveLayoutFile() {
            try {
                var document = new XmlDocument();
                var root = document.CreateElement(StringTable.ReadString(24673));
                document.AppendChild(root);
                var settings = document.CreateElement(StringTable.ReadString(24698));
                LogHelper.AppendAttribute(settings, StringTable.ReadString(6838), restoreEnabled.ToString());
                LogHelper.AppendAttribute(settings, StringTable.ReadString(24629), saveEnabled.ToString());
                root.AppendChild(settings);
                SaveVisualSettings(settings);
                var saving = layoutSaving;
                if (saving != null) {
                    saving(document);
                }
                var folder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringTable.ReadString(12545));
                if (!System.IO.Directory.Exists(folder)) {
                    System.IO.Directory.CreateDirectory(folder);
                }
                var path = System.IO.Path.Combine(folder, StringTable.ReadString(24541));
                document.Save(path);
            } catch {
            }
        }

        /// <summary>
        /// Synchronized locks on the instance, so handlers added or removed at the same time from
        /// different threads are not lost. The same holds for the three methods below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void AddLayoutSavingHandler(XmlDocumentHandler handler) {
            layoutSaving += handler;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void RemoveLayoutSavingHandler(XmlDocumentHandler handler) {
            layoutSaving -= handler;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void AddLayoutLoadedHandler(XmlDocumentHandler handler) {
            layoutLoaded += handler;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void RemoveLayoutLoadedHandler(XmlDocumentHandler handler) {
            layoutLoaded -= handler;
        }
    }
}
