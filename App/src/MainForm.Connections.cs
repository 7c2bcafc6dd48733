/*
 * Handles the log window's connections and the detail panes for the selected log entry. Incoming
 * entries go through AddLogEntry to the logger and set refreshPending. OnIdle then clears the flag
 * and refreshes the active tab, so a burst of entries causes one redraw instead of one per entry.
 * Every connection worker is added to the shared connections list: the primary session, one
 * HostConnection for each non-empty configured or discovered address, and one LocalConnection.
 * StopAllConnections closes them all when the form closes. Activating a tab runs ShowTabDetails,
 * which picks a cached viewer for the entry type and fills the path, properties and value lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using LogicNP.CryptoLicensing;
using LogicNP.CryptoLogger;

namespace App
{
    public partial class MainForm : XtraForm
    {
        internal void ShowError(Exception ex, string text)
        {
            // The message box text is the caller's text, then a separator string from the table,
            // then the exception message.
            MessageBox.Show(this, text + StringTable.ReadString(12442) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Creates a default document first if no project is open, so a project exists before the
        /// entry is registered. The view is not redrawn here; the method only marks it for the next
        /// idle pass.
        /// </summary>
        internal void AddLogEntry(LogEntry entry)
        {
            if (project == null) {
                CreateDocument(StringTable.ReadString(12494));
            }
            logger.Register(entry);
            refreshPending = true;
        }

        private void OnIdle(object sender, EventArgs e)
        {
            try {
                if (refreshPending == true) {
                    // The flag is cleared before the refresh, so an entry added during
                    // RefreshActiveTab sets it again and causes another refresh on the next idle
                    // pass.
                    refreshPending = false;
                    RefreshActiveTab();
                }
            } catch {
            }
        }

        private void RefreshActiveTab()
        {
            try {
                if (activeTab != null) {
                    activeTab.RefreshLogs();
                }
                // Runs even when activeTab is null, and UpdateCountCaption then empties the
                // caption.
                UpdateCountCaption(activeTab);
            } catch {
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            try {
                // If the user cancels the save prompt, the close is aborted and the connections
                // and layout are left as they are. Otherwise every worker is closed before the
                // layout file is written.
                DialogResult res = ConfirmSaveChanges();
                if (res == System.Windows.Forms.DialogResult.Cancel) {
                    e.Cancel = true;
                    return;
                }

                StopAllConnections();
                dataStore.SaveLayoutFile();
            } catch {
            }
        }

        // Form Handlers
        private void OnFormLoad(object sender, EventArgs e)
        {
            try {
                this.Text = StringTable.ReadString(12545);
                this.Icon = LogHelper.BitmapToIcon(ImageResources.logger_small);

                // Check trial
                if (LicenseState.IsEvaluation() == true && LicenseState.license.ShowEvaluationInfoDialog(StringTable.ReadString(12545), StringTable.ReadString(12602)) == false) {
                    Application.Exit();
                    return;
                }

                DockManager.ForceInitialize();
                // Captures the docking layout as initialized into layoutStream before the saved
                // layout file is applied over it.
                DockManager.SaveLayoutToStream(layoutStream);
                SetStatus(String.Empty);
                try {
                    // Any failure while loading the layout file is ignored, and the docking layout
                    // stays as initialized.
                    dataStore.LoadLayoutFile();
                } catch {
                }

                DockManager.DockingOptions.ShowCaptionImage = true;
                // A document path in the program options opens that document; otherwise a new
                // default document is created.
                if (string.IsNullOrEmpty(Program.Options.DocumentPath) == false) {
                    OpenDocument(Program.Options.DocumentPath);
                } else {
                    CreateDocument(StringTable.ReadString(12494));
                }
            } catch {
            }
        }

        private void AddPrimaryConnection()
        {
            try {
                // Creates the worker only when none exists, so repeated calls do nothing. The
                // worker is added to connections before Start, so StopAllConnections can reach it.
                if (primaryConnection == null) {
                    ServerOptions serverOptions = new ServerOptions();
                    serverOptions.SetPipeName(project.PipeName);
                    serverOptions.Server = StringTable.ReadString(12691);
                    primaryConnection = new SessionWorker(this, serverOptions);
                    connections.Add(primaryConnection);
                    primaryConnection.Start();
                }
            } catch {
            }
        }
        private void RemovePrimaryConnection()
        {
            try {
                if (primaryConnection != null) {
                    primaryConnection.Close();
                    connections.Remove(primaryConnection);
                    // Clearing the field lets a later AddPrimaryConnection create a new worker.
                    primaryConnection = null;
                }
            } catch {
            }
        }
        private void ConnectToHosts()
        {
            try {
                // Runs only while hostConnections is null, so calls after the first do nothing
                // until DisconnectHosts resets it.
                if (hostConnections == null) {
                    hostConnections = new List<HostConnection>();
                    string[] addresses = GetHostAddresses(project.Hosts);
                    HostOptions hostOptions;
                    HostConnection hostConnection;
                    foreach (string addressStr in addresses) {
                        // Empty items are skipped. For example, "a##b" splits into "a", "", "b",
                        // and only two connections are made. Every host uses the same
                        // project.Port.
                        if (string.IsNullOrEmpty(addressStr) == false) {
                            hostOptions = new HostOptions();
                            hostOptions.HostName = addressStr;
                            hostOptions.Port = project.Port;
                            hostConnection = new HostConnection(this, hostOptions);
                            connections.Add(hostConnection);
                            hostConnection.Start();
                            hostConnections.Add(hostConnection);
                        }
                    }
                    // The local connection is created only inside this branch, once, together with
                    // the host connections.
                    if (localConnection == null) {
                        localConnection = new LocalConnection(this, new TcpLogReceiver());
                        connections.Add(localConnection);
                        localConnection.Start();
                    }
                }

            } catch {
            }
        }
        /// <summary>
        /// Returns the host list used by ConnectToHosts, either parsed from the project setting or
        /// discovered from the machine's network interfaces.
        /// </summary>
        private string[] GetHostAddresses(string localAddressesStr)
        {
            if (localAddressesStr != StringTable.ReadString(12694)) {
                return localAddressesStr.Split('#');
            }
            List<string> ipAddresses = new List<string>();
            // For the table string, the addresses are discovered: each IPv4 unicast address on
            // every interface that is up and not a tunnel. The result can be empty.
            foreach (System.Net.NetworkInformation.NetworkInterface networkInterface in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
                if (networkInterface.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up && networkInterface.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Tunnel) {
                    foreach (var ip in networkInterface.GetIPProperties().UnicastAddresses) {
                        if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
                            ipAddresses.Add(ip.Address.ToString());
                        }
                    }
                }
            }
            return ipAddresses.ToArray();
        }
        private void DisconnectHosts()
        {
            try {
                if (hostConnections != null) {
                    // Each host is closed and removed from connections, so StopAllConnections does
                    // not close it a second time later.
                    foreach (HostConnection hostConnection in hostConnections) {
                        hostConnection.Close();
                        connections.Remove(hostConnection);
                    }
                    hostConnections = null;
                    // The local connection is closed only when host connections existed, matching
                    // ConnectToHosts, which creates it only in that case.
                    if (localConnection != null) {
                        localConnection.Close();
                        connections.Remove(localConnection);
                        localConnection = null;
                    }
                }
            } catch {
            }
        }
        private void StopAllConnections()
        {
            try {
                // Closes each worker but leaves it in connections and leaves the worker fields
                // set.
                foreach (WorkerBase worker in connections) {
                    worker.Close();
                }
            } catch {
            }
        }

        /// <summary>
        /// Puts a new tree view in a tab page. The page's Tag points back to the view, and the icon
        /// depends on HasSummary. Returns the view, or null if building the page fails.
        /// </summary>
        private LogTreeView CreateTab(LogConfig config)
        {
            try {
                LogTreeView treeView = new LogTreeView(this, config);
                treeView.Dock = DockStyle.Fill;
                XtraTabPage tabPage = new XtraTabPage();
                tabPage.Tag = treeView;
                tabPage.Image = config.HasSummary() ? ImageResources.AppWindow_auto : ImageResources.AppWindow;
                tabPage.Text = config.Name;
                tabPage.Controls.Add(treeView);
                documentTabs.TabPages.Add(tabPage);
                loadedPages.Add(treeView);
                return treeView;
            } catch {
            }
            return null;
        }
        private void RebuildTabs()
        {
            try {
                documentTabs.TabPages.Clear();
                // Only sections without a summary get a tab.
                foreach (LogConfig config in project.sections) {
                    if (config.HasSummary() == false) {
                        CreateTab(config);
                    }
                }
            } catch {
            }
        }

        private IViewHost GetView(LogEntry entry)
        {
            return GetView(entry.entryType);
        }
        /// <summary>
        /// Creates at most one viewer for each entry type and caches it in viewsByEntryType, so
        /// later selections of that type reuse the same control. Types not listed here, such as
        /// Message, get a text viewer.
        /// </summary>
        private IViewHost GetView(LogEntryType entryType)
        {
            IViewHost view;
            if (viewsByEntryType.TryGetValue(entryType, out view) == false) {
                switch (entryType) {
                    case LogEntryType.Buffer:
                        view = new BinaryViewer();
                        break;
                    case LogEntryType.Bitmap:
                        view = new ImageViewer();
                        break;
                    case LogEntryType.Icon:
                        view = new IconView();
                        break;
                    case LogEntryType.Properties:
                        view = new SettingsEditor();
                        break;
                    case LogEntryType.List:
                        view = new ItemListView();
                        break;
                    case LogEntryType.Table:
                        view = new TableView();
                        break;
                    default:
                        view = new TextViewerControl();
                        break;
                }
                viewsByEntryType[entryType] = view;
            }
            return view;
        }
        private void ShowView(IViewHost view, LogEntry entry)
        {
            try {
                // Only one view is hosted in listPanel at a time. The previous one is detached and
                // hidden but stays cached in viewsByEntryType.
                if (activeView != null) {
                    listPanel.Controls.Remove(activeView.HostControl);
                    activeView.HostControl.Visible = false;
                }
                activeView = view;
                listPanel.Controls.Add(view.HostControl);
                view.HostControl.Dock = DockStyle.Fill;
                view.HostControl.Visible = true;
                // The entry is null when ShowNodeView has no selected node.
                view.ShowItem(entry);
            } catch {
            }
        }

        internal void ShowTabDetails(LogTreeView tab)
        {
            try {
                // A null tab or no focused node leaves nodeData null. Every filler still runs, so
                // each pane is rebuilt from an empty selection.
                TreeNodeData nodeData = null;
                TreeListNode node = null;
                if (tab != null) {
                    node = tab.logTree.FocusedNode;
                    if (node != null) {
                        // The record data is stored in column 0 of the tree node.
                        nodeData = node.GetValue(0) as TreeNodeData;
                    }
                }
                ShowNodeView(nodeData);
                FillPath(node);
                FillProperties(nodeData);
                FillList(detailsList, tab, nodeData);
                // The main tab list always shows the tab's newest node, whatever node has focus.
                FillList(mainTabListView, tab, tab == null ? null : tab.settings.NewestNode);
            } catch {
            }
        }
        private void ActivateTab(LogTreeView tab)
        {
            try {
                // activeTab is set first, so later idle refreshes and count captions follow this
                // tab.
                activeTab = tab;
                if (activeTab != null) {
                    activeTab.RefreshLogs();
                }
                ShowTabDetails(tab);
                UpdateCountCaption(tab);
            } catch {
            }
        }
        private void UpdateCountCaption(LogTreeView tab)
        {
            try {
                if (tab != null) {
                    // Shows the tab's own entry count next to the logger's global sequence
                    // counter.
                    countItem.Caption = string.Format(StringTable.ReadString(12711), tab.settings.EntryCount, logger.SequenceCounter);
                } else {
                    countItem.Caption = string.Empty;
                }
            } catch {
            }
        }
        internal void SetStatus(string text)
        {
            try {
                statusItem.Caption = text;
            } catch {
            }
        }

        private void ShowNodeView(TreeNodeData nodeData)
        {
            try {
                if (nodeData != null) {
                    IViewHost view = GetView(nodeData.GetRecord());
                    ShowView(view, nodeData.GetRecord());
                } else {
                    // With no selection, the Message viewer (the text viewer) is shown and given a
                    // null entry.
                    IViewHost view = GetView(LogEntryType.Message);
                    ShowView(view, null);
                }
            } catch {
            }
        }
        private void FillList(ListView listView, LogTreeView tab, TreeNodeData nodeData)
        {
            // BeginUpdate and EndUpdate sit outside the try, so EndUpdate still runs if filling
            // the list throws.
            listView.BeginUpdate();
            try {
                listView.Items.Clear();
                if (nodeData != null) {
                    // In ShowTabDetails, nodeData is non-null only when tab is non-null, so
                    // tab.settings is reached only with a tab present.
                    foreach (KeyValuePair<string, string> pair in tab.settings.BuildValueMap(nodeData)) {
                        ListViewItem item = listView.Items.Add(pair.Key, 1);
                        item.SubItems.Add(pair.Value);
                    }
                }
                listView.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                // The key column fits its content but is never narrower than 100 pixels.
                if (listView.Columns[0].Width < 100) {
                    listView.Columns[0].Width = 100;
                }
                // A width of -2 makes the last column fill the remaining width of the list.
                listView.Columns[1].Width = -2;
            } catch {
            }
            listView.EndUpdate();
        }
        private void FillPath(TreeListNode node)
        {
            try {
                pageListView.Items.Clear();
                if (node != null) {
                    // Lists only the ancestors, not the node itself, nearest first. For a node
                    // under parent P under root R, the items are P then R, and only P (index 0)
                    // gets image 0.
                    while (node.ParentNode != null) {
                        node = node.ParentNode;
                        ListViewItem item = pageListView.Items.Add(node.GetValue(0).ToString());
                        item.Tag = node;
                        if (item.Index == 0) {
                            item.ImageIndex = 0;
                        }
                    }
                }
            } catch {
            }
        }
        private void FillProperties(TreeNodeData nodeData)
        {
            try {
                // Without a selected node the properties list stays empty and its columns keep
                // their widths.
                propertiesList.Items.Clear();
                if (nodeData != null) {
                    AddProperty(StringTable.ReadString(12764), nodeData.Record.message);
                    AddProperty(StringTable.ReadString(4551), nodeData.Record.level);
                    AddProperty(StringTable.ReadString(4292), nodeData.Record.entryType);
                    AddProperty(StringTable.ReadString(10471), nodeData.Record.source);
                    AddProperty(StringTable.ReadString(10411), nodeData.Record.category);
                    AddProperty(StringTable.ReadString(10347), nodeData.Record.context);
                    AddProperty(StringTable.ReadString(12775), nodeData.Record.timestamp);
                    AddProperty(StringTable.ReadString(10529), nodeData.Record.sequence);
                    AddProperty(StringTable.ReadString(10593), nodeData.Record.depth);
                    propertiesList.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    propertiesList.Columns[1].Width = -2;
                }
            } catch {
            }
        }
        private void AddProperty(string name, object value)
        {
            ListViewItem item = propertiesList.Items.Add(name);
            // A null value is shown as a placeholder string from the table instead of being passed
            // to ToString.
            item.SubItems.Add(value != null ? value.ToString() : StringTable.ReadString(12796));
        }
    }
}
