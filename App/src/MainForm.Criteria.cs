/*
 * These handlers back the main form's menus and context menus. The three right-click list handlers
 * store a row's text in ClipboardText and show copyContextMenu, and the copy command later reads
 * that text and clears it. The "add criteria" handlers each build a new LogConfig holding one
 * filter for a single value of clickedEntry's record and open it as a new document.
 * OnPopupOpeningRefreshItems fills the tab picker and menu captions when the popup opens, and
 * OnEditValueChangedSelectNode switches to the picked tab and tries to focus the same record
 * there. The remaining handlers toggle columns and options, close tab pages whose settings report
 * a summary, and open license, readme and web pages, mostly ignoring any errors.
 */
namespace App {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using LogicNP.CryptoLicensing;

    public partial class MainForm : DevExpress.XtraEditors.XtraForm {
        /// <summary>
        /// Shows or hides the Options.Option3 column on the active tab, following the pressed state
        /// of the toggle button.
        /// </summary>
        private void OnProductColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            activeTab.SetColumnVisibility(Options.Option3, productColumnItem.Down);
        }

        /// <summary>
        /// Same as the product column toggle, but for Options.Option4 and its own button.
        /// </summary>
        private void OnAssemblyColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            activeTab.SetColumnVisibility(Options.Option4, assemblyColumnItem.Down);
        }

        /// <summary>
        /// Copies the text stored by the most recent right-click handler to the system clipboard.
        /// </summary>
        private void OnCopySelectedTextClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                string text = this.ClipboardText;
                // ClipboardText is null until a right-click lands on a row, and it is reset after
                // each copy, so a second copy without a new right-click does nothing.
                if (text != null) 
                {
                    // Clipboard.SetText throws on an empty string or a busy clipboard; the empty
                    // catch swallows that, and ClipboardText then stays set because the reset
                    // below is skipped.
                    Clipboard.SetText(this.ClipboardText);
                    this.ClipboardText = null;
                }

            }
            catch {
            }

        }

        /// <summary>
        /// Right-click on pageListView: stores the clicked row's first-column text for copying and
        /// opens the copy menu at the pointer.
        /// </summary>
        private void OnListViewMouseUpShowText(object sender, MouseEventArgs e) {
            try {
                MouseButtons button = e.Button;
                // Only the right button is handled; left and middle clicks fall through with no
                // effect.
                if ((button == MouseButtons.Right)) 
                {
                    // HitTest takes client coordinates from the mouse event, while ShowPopup needs
                    // screen coordinates, so the same point is converted with PointToScreen before
                    // the menu is shown.
                    ListViewHitTestInfo hit = this.pageListView.HitTest(new Point(e.X, e.Y));
                    ListViewItem item = hit.Item;
                    // A click on empty space yields no item, so no text is stored and no menu
                    // appears.
                    if ((item != null)) 
                    {
                        this.ClipboardText = hit.Item.Text;
                        this.copyContextMenu.ShowPopup(this.barManager, this.pageListView.PointToScreen(new Point(e.X, e.Y)));
                    }

                }

            }
            catch {
            }

        }

        /// <summary>
        /// Same right-click flow for propertiesList, but it copies the second column (SubItems[1])
        /// instead of the row text.
        /// </summary>
        private void OnListViewMouseUpShowSecondColumn(object sender, MouseEventArgs e) {
            try {
                MouseButtons button = e.Button;
                if ((button == MouseButtons.Right)) 
                {
                    ListViewHitTestInfo hit = this.propertiesList.HitTest(new Point(e.X, e.Y));
                    ListViewItem item = hit.Item;
                    if ((item != null)) 
                    {
                        // A row with fewer than two sub-items makes this index throw; the catch
                        // then drops the click, so no menu is shown and the previous ClipboardText
                        // is kept.
                        this.ClipboardText = hit.Item.SubItems[1].Text;
                        this.copyContextMenu.ShowPopup(this.barManager, this.propertiesList.PointToScreen(new Point(e.X, e.Y)));
                    }

                }

            }
            catch {
            }

        }

        /// <summary>
        /// Same right-click flow for mainTabListView, copying the first and second columns joined
        /// into one string.
        /// </summary>
        private void OnListViewMouseUpShowBothColumns(object sender, MouseEventArgs e) {
            try {
                MouseButtons button = e.Button;
                if ((button == MouseButtons.Right)) 
                {
                    ListViewHitTestInfo hit = this.mainTabListView.HitTest(new Point(e.X, e.Y));
                    ListViewItem item = hit.Item;
                    if ((item != null)) 
                    {
                        // The result is the first column's text, then a string read from
                        // StringTable, then the second column's text.
                        this.ClipboardText = ((hit.Item.SubItems[0].Text + StringTable.ReadString(13655)) 
                                        + hit.Item.SubItems[1].Text);
                        this.copyContextMenu.ShowPopup(this.barManager, this.mainTabListView.PointToScreen(new Point(e.X, e.Y)));
                    }

                }

            }
            catch {
            }

        }

        /// <summary>
        /// Opens the options dialog on a copy of the active tab's settings and, if it is confirmed,
        /// adds the result as a new tab.
        /// </summary>
        private void OnCopyTabClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                if ((this.activeTab == null)) 
                {
                    return;
                }

                // The dialog edits this new LogConfig, which is seeded from the active tab's
                // settings through CopyFrom, rather than the active tab's settings object itself.
                LogConfig config = new LogConfig();
                config.CopyFrom(this.activeTab.settings);
                // The new tab's name is the original name with a suffix from StringTable appended.
                config.Name = (this.activeTab.settings.Name 
                            + StringTable.ReadString(13662));
                using (OptionsForm form = new OptionsForm(config))
                {
                    // Cancelling the dialog adds no tab and does not mark the project dirty.
                    if ((form.ShowDialog() == DialogResult.OK)) 
                    {
                        LogTreeView view = this.AddDocument(config, true);
                        this.MarkDirty();
                    }
                }

            }
            catch (Exception ex) {
                // Any failure, whether copying, in the dialog or while adding the document, is
                // reported with its message after a prefix from StringTable.
                DialogResult result = MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Resizes the active tab's tree columns to fit their content; it does nothing when no tab
        /// is active.
        /// </summary>
        private void OnBestFitColumnsClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                if ((this.activeTab == null)) 
                {
                    return;
                }

                this.activeTab.logTree.BestFitColumns(false);
            }
            catch {
            }

        }

        /// <summary>
        /// Opens a new tab that shows only records from the right-clicked record's session.
        /// </summary>
        private void OnAddSessionCriteriaClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                if ((this.clickedEntry == null)) 
                {
                    return;
                }

                LogConfig config = new LogConfig();
                // Each quick-criteria handler follows the same pattern: build a fresh LogConfig
                // holding one filter for the selected record's value, name the tab after that
                // value, and open it as a new document. These handlers do not call MarkDirty,
                // unlike OnCopyTabClick.
                SessionFilter filter = (config.Filter.AddFilter(typeof(SessionFilter)) as SessionFilter);
                // Enabled is set on every quick filter the same way, so this and the other
                // handlers must change together to keep their behavior the same.
                filter.Enabled = true;
                // A one-element pattern array, so the filter matches just this session name.
                filter.Patterns = new string[1] {
                        this.clickedEntry.Record.SessionName};
                config.Name = (StringTable.ReadString(13677) + this.clickedEntry.Record.SessionName);
                LogTreeView view = this.AddDocument(config, true);
            }
            catch (Exception ex) {
                MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Same flow as the session criteria, filtering on the record's application name; the null
        /// check wraps the body instead of returning early, with the same effect.
        /// </summary>
        private void OnAddAppNameCriteriaClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                if ((this.clickedEntry != null)) 
                {
                    LogConfig config = new LogConfig();
                    AppNameFilter filter = (config.Filter.AddFilter(typeof(AppNameFilter)) as AppNameFilter);
                    filter.Enabled = true;
                    filter.Patterns = new string[1] {
                            this.clickedEntry.Record.AppName};
                    config.Name = (StringTable.ReadString(13696) + this.clickedEntry.Record.AppName);
                    LogTreeView view = this.AddDocument(config, true);
                }

            }
            catch (Exception ex) {
                DialogResult result = MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Same flow, filtering on the record's host name.
        /// </summary>
        private void OnAddHostNameCriteriaClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                if ((this.clickedEntry == null)) 
                {
                    return;
                }

                LogConfig config = new LogConfig();
                HostNameFilter filter = (config.Filter.AddFilter(typeof(HostNameFilter)) as HostNameFilter);
                filter.Enabled = true;
                filter.Patterns = new string[1] {
                        this.clickedEntry.Record.HostName};
                config.Name = (StringTable.ReadString(13717) + this.clickedEntry.Record.HostName);
                LogTreeView view = this.AddDocument(config, true);
            }
            catch (Exception ex) {
                DialogResult result = MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Same flow, filtering on the record's numeric thread ID; the tab name uses the ID's
        /// decimal text.
        /// </summary>
        private void OnAddThreadCriteriaClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                if ((this.clickedEntry == null)) 
                {
                    return;
                }

                LogConfig config = new LogConfig();
                ThreadFilter filter = (config.Filter.AddFilter(typeof(ThreadFilter)) as ThreadFilter);
                filter.Enabled = true;
                filter.ThreadIDs = new int[1] {
                        this.clickedEntry.Record.ThreadId};
                config.Name = (StringTable.ReadString(13740) + this.clickedEntry.Record.ThreadId.ToString());
                LogTreeView view = this.AddDocument(config, true);
            }
            catch (Exception ex) {
                MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Same flow, filtering on the record's numeric process ID.
        /// </summary>
        private void OnAddProcessCriteriaClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                if ((this.clickedEntry == null)) 
                {
                    return;
                }

                LogConfig config = new LogConfig();
                ProcessFilter filter = (config.Filter.AddFilter(typeof(ProcessFilter)) as ProcessFilter);
                filter.Enabled = true;
                filter.ProcessIDs = new int[1] {
                        this.clickedEntry.Record.ProcessId};
                config.Name = (StringTable.ReadString(13763) + this.clickedEntry.Record.ProcessId.ToString());
                LogTreeView view = this.AddDocument(config, true);
            }
            catch (Exception ex) {
                DialogResult result = MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Rebuilds the popup contents just before it opens, so they follow the current tabs and
        /// the currently clicked record.
        /// </summary>
        private void OnPopupOpeningRefreshItems(object sender, CancelEventArgs e) {
            try {
                ((CollectionBase)(this.criteriaComboBox.Items)).Clear();
                // Every loaded page except the active one becomes a picker entry, so the list
                // never offers the tab already shown. Image index 5 marks pages whose settings
                // report a summary and 4 marks the rest.
                foreach (LogTreeView view in this.loadedPages) {
                    if ((this.activeTab != view)) 
                    {
                        int index = this.criteriaComboBox.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(view, (!view.settings.HasSummary() ? 4 : 5)));
                    }

                }

                // Clearing the edit value makes the picker open with no tab chosen.
                this.criteriaEditItem.EditValue = null;
                if ((this.clickedEntry != null)) 
                {
                    // Each menu caption is a StringTable prefix plus the value its handler will
                    // filter on, so the user sees the value before clicking.
                    this.addCriteriaMenuItem.Enabled = true;
                    this.addAppNameCriteriaItem.Caption = (StringTable.ReadString(13788) + this.clickedEntry.Record.AppName);
                    this.addSessionCriteriaItem.Caption = (StringTable.ReadString(13811) + this.clickedEntry.Record.SessionName);
                    this.addHostNameCriteriaItem.Caption = (StringTable.ReadString(13832) + this.clickedEntry.Record.HostName);
                    this.addThreadCriteriaItem.Caption = (StringTable.ReadString(13857) + this.clickedEntry.Record.ThreadId.ToString());
                    this.addProcessCriteriaItem.Caption = (StringTable.ReadString(13882) + this.clickedEntry.Record.ProcessId.ToString());
                    this.addLevelCriteriaItem.Caption = (StringTable.ReadString(13909) 
                                + this.clickedEntry.Record.Level.ToString());
                }
                else 
                {
                    // With no clicked record the whole criteria submenu is disabled, and its item
                    // captions keep whatever text they were last given.
                    this.addCriteriaMenuItem.Enabled = false;
                }

            }
            catch {
            }

        }

        /// <summary>
        /// Shows or hides hidden items in the data store, following the checked state of the menu
        /// item.
        /// </summary>
        private void OnShowHiddenItemsToggled(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            this.dataStore.ShowHiddenItems = this.showHiddenItemsItem.Checked;
        }

        /// <summary>
        /// Opens a new tab limited to the right-clicked record's level.
        /// </summary>
        private void OnAddLevelCriteriaClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                if ((this.clickedEntry == null)) 
                {
                    return;
                }

                LogConfig config = new LogConfig();
                LevelFilter filter = (config.Filter.AddFilter(typeof(LevelFilter)) as LevelFilter);
                filter.Enabled = true;
                // From and To are both set to the record's GetLevel() value, which gives a range
                // holding exactly one level. The tab name below is built from the Level property
                // instead.
                filter.From = (filter.To = this.clickedEntry.Record.GetLevel());
                config.Name = (StringTable.ReadString(13926) 
                            + this.clickedEntry.Record.Level.ToString());
                LogTreeView view = this.AddDocument(config, true);
            }
            catch (Exception ex) {
                DialogResult result = MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// When a tab is picked in the criteria combo box, selects the document tab whose page Tag
        /// is that view.
        /// </summary>
        private void OnEditValueChangedSelectNode(object sender, EventArgs e) {
            try {
                LogTreeView view = (this.criteriaEditItem.EditValue as LogTreeView);
                if ((view != null)) 
                {
                    // A linear scan that stops at the first page whose Tag is the picked view; if
                    // none matches, the selected tab is left as it is, but the record search below
                    // still runs.
                    IEnumerator pages = ((CollectionBase)(this.documentTabs.TabPages)).GetEnumerator();
                    try {
                        while (pages.MoveNext()) {
                            DevExpress.XtraTab.XtraTabPage page = ((DevExpress.XtraTab.XtraTabPage)(pages.Current));
                            if ((page.Tag == view)) 
                            {
                                this.documentTabs.SelectedTabPage = page;
                                break;
                            }

                        }
                    }
                    finally {
                        // Disposes the enumerator when it supports IDisposable, the same clean-up
                        // a foreach loop would do.
                        IDisposable disposable = (pages as IDisposable);
                        if ((disposable != null)) 
                        {
                            disposable.Dispose();
                        }

                    }

                    // After switching tabs, tries to focus the record that was selected before,
                    // matched by its Id. clickedEntry is read without a null check here, so with no
                    // selected record the exception ends in the error dialog.
                    LogFilter filter = new LogFilter();
                    IdFilter idFilter = (filter.AddFilter(typeof(IdFilter)) as IdFilter);
                    idFilter.Enabled = true;
                    idFilter.ID = this.clickedEntry.Record.Id;
                    // The search uses a filter that matches only the clicked record's Id.
                    bool found = view.FindNext(filter, null);
                    if (!found) 
                    {
                        // If that record is not in the chosen view, focus is cleared so the view
                        // has no focused node.
                        view.logTree.FocusedNode = null;
                    }

                }

            }
            catch (Exception ex) {
                DialogResult result = MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Turns the project's AutoViewsEnabled setting on or off, following the checked state of
        /// the menu item.
        /// </summary>
        private void OnStartupOptionToggled(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            this.project.AutoViewsEnabled = this.startupOptionItem.Checked;
        }

        /// <summary>
        /// Runs CloseAllTabPages and reports any exception from it in an error dialog.
        /// </summary>
        private void OnCloseAllTabsClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                this.CloseAllTabPages();
            }
            catch (Exception ex) {
                DialogResult result = MessageBox.Show((StringTable.ReadString(13499) + ex.Message), StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Despite its name, removes only the pages whose LogTreeView settings report HasSummary();
        /// other pages stay open.
        /// </summary>
        private void CloseAllTabPages() {
            // The loop runs backward because RemoveTab takes pages out of this same collection.
            // With pages [A, B, C], removing C at index 2 leaves indexes 0 and 1 still pointing at
            // A and B, while a forward loop would skip the page that moves down into each removed
            // slot.
            for (int index = (this.documentTabs.TabPages.Count - 1); (index >= 0); index--) {
                DevExpress.XtraTab.XtraTabPage page = this.documentTabs.TabPages[index];
                LogTreeView view = (page.Tag as LogTreeView);
                if (view.settings.HasSummary()) 
                {
                    this.RemoveTab(page);
                }

            }

            // The logger view is refreshed once, after all removals, not once for each removed
            // page.
            this.logger.UpdateView();
        }

        /// <summary>
        /// Shows the license's evaluation information dialog, using two strings from StringTable
        /// and a pane value, and ignores both the result and any exception.
        /// </summary>
        private void OnShowEvaluationInfoClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                // Resource 12602 is also the address that OnOpenPurchasePageClick opens.
                bool shown = LicenseState.license.ShowEvaluationInfoDialog(StringTable.ReadString(12545), StringTable.ReadString(12602), (EvaluationDialogPane)1);
            }
            catch {
            }

        }

        /// <summary>
        /// Builds the readme path from the install folder and a file name from StringTable, then
        /// opens it; failures such as a missing file are ignored.
        /// </summary>
        private void OnOpenReadmeClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                string path = Path.Combine(LogHelper.GetInstallFolder(), StringTable.ReadString(13941));
                LogHelper.OpenFile(path);
            }
            catch {
            }

        }

        /// <summary>
        /// Opens the address stored in StringTable through LogHelper.OpenFile and ignores any
        /// error.
        /// </summary>
        private void OnOpenSupportPageClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                LogHelper.OpenFile(StringTable.ReadString(13990));
            }
            catch {
            }

        }

        /// <summary>
        /// Shows the license information form modally; its result is not used.
        /// </summary>
        private void OnShowAboutDialogClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                LicenseInfoForm form = new LicenseInfoForm();
                DialogResult result = form.ShowDialog();
            }
            catch {
            }

        }

        /// <summary>
        /// Opens the address stored in StringTable through LogHelper.OpenFile and ignores any
        /// error.
        /// </summary>
        private void OnOpenFeedbackPageClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                LogHelper.OpenFile(StringTable.ReadString(14089));
            }
            catch {
            }

        }

        /// <summary>
        /// Opens the same StringTable entry passed to the evaluation dialog and ignores any error.
        /// </summary>
        private void OnOpenPurchasePageClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            try {
                LogHelper.OpenFile(StringTable.ReadString(12602));
            }
            catch {
            }

        }
    }
}
