/*
 * Handles the main form's toolbar, menu and tab-page events for a tabbed view of logs: closing
 * pages, turning per-page filtering and highlighting on or off, choosing visible columns,
 * switching connections and dock panels, and stepping through matches. Each page's LogTreeView is
 * reached through the tab page's Tag, while column and search actions go through activeTab and the
 * shared findFilter field. Click handlers treat a button's Down or Checked state as the requested
 * setting. Separate refresh handlers copy the current state back onto those buttons. Many handlers
 * show exceptions in a message box whose text and caption come from string-table entries, while
 * others swallow exceptions or do not catch them.
 */
using App;
using System;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.Utils;
using DevExpress.XtraTab;
using DevExpress.Data;
using DevExpress.XtraEditors;
using Microsoft.CSharp;
using LogicNP.CryptoLicensing;
using System.ComponentModel;
using System.Resources;

namespace App
{
    public partial class MainForm : XtraForm
    {
        void OnClosePageButtonClick(object sender, EventArgs e)
        {
            try
            {
                // The event arguments are cast rather than typed in the signature. If they are not
                // ClosePageButtonEventArgs, args is null and the next line throws, which ends in
                // the error box.
                var args = e as DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs;
                RemoveTab(args.Page as XtraTabPage);
            }
            catch (Exception ex)
            {
                // The message box text is a string-table entry followed by the exception message,
                // with another entry as the caption; the same pattern repeats in the other
                // handlers.
                DialogResult rs = MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnCloseOtherPagesClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CloseOtherPages(documentTabs.SelectedTabPage);
        }

        private void CloseOtherPages(XtraTabPage theTab)
        {
            try
            {
                // Walking from the last index down means a page removed at index i never shifts
                // the indices still to be visited. If RemoveTab throws, the loop stops and the
                // pages not yet reached stay open.
                for (int i = documentTabs.TabPages.Count - 1; i >= 0; i--)
                {
                    var tab = documentTabs.TabPages[i];
                    // The comparison is by reference, so only that exact page object survives. If
                    // theTab is null because nothing is selected, every page is removed.
                    if (!Object.ReferenceEquals(tab, theTab))
                    {
                        RemoveTab(tab);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult rs = MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnPageFilterItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                var button = e.Item as DevExpress.XtraBars.BarButtonItem;
                // The button's Down state after the click is taken as the new filter state. A
                // non-BarButtonItem sender gives null here and ends in the error box.
                SetPageFiltered(documentTabs.SelectedTabPage, button.Down);
            }
            catch (Exception ex)
            {
                DialogResult rs = MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetPageFiltered(XtraTabPage page, bool filtered)
        {
            try
            {
                // The page's Tag is expected to hold its LogTreeView. A missing or differently
                // typed Tag yields null, and the overload below then fails silently inside its own
                // catch.
                var theData = page.Tag as LogTreeView;
                SetPageFiltered(theData, filtered);
            }
            catch
            {
            }
        }

        private void SetPageFiltered(LogTreeView theData, bool filtered)
        {
            try
            {
                // Work happens only when the state actually changes, so repeated clicks with the
                // same state don't reload the logs. The flag is written before ReloadLogs, and the
                // tab details and count caption are refreshed after the reload.
                if (theData.settings.FilterEnabled != filtered)
                {
                    theData.settings.FilterEnabled = filtered;
                    theData.ReloadLogs();
                    ShowTabDetails(theData);
                    UpdateCountCaption(theData);
                }
            }
            catch
            {
            }
        }

        private void SetPageHighlighted(XtraTabPage page, bool highlighted)
        {
            try
            {
                var theData = page.Tag as LogTreeView;
                SetPageHighlighted(theData, highlighted);
            }
            catch
            {
            }
        }

        private void SetPageHighlighted(LogTreeView theData, bool highlighted)
        {
            try
            {
                // Unlike filtering, highlighting only repaints the tree and does not reload the
                // logs.
                if (theData.settings.HighlightEnabled != highlighted)
                {
                    theData.settings.HighlightEnabled = highlighted;
                    theData.logTree.Refresh();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each column handler pairs one toggle button with one Options flag. The pairing is not in
        /// numeric order: thread id uses Option6 and user uses Option7. RefreshViewOptionItems must
        /// keep the same pairing, or buttons will show the wrong columns.
        /// </summary>
        void OnMachineColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            activeTab.SetColumnVisibility(Options.Option1, machineColumnItem.Down);
        }

        void OnCompanyColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            activeTab.SetColumnVisibility(Options.Option2, companyColumnItem.Down);
        }

        void OnUserColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            activeTab.SetColumnVisibility(Options.Option7, userColumnItem.Down);
        }

        void OnThreadIdColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            activeTab.SetColumnVisibility(Options.Option6, threadIdColumnItem.Down);
        }

        void OnProcessColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            activeTab.SetColumnVisibility(Options.Option5, processColumnItem.Down);
        }

        void OnGroupColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            activeTab.SetColumnVisibility(Options.Option8, groupColumnItem.Down);
        }

        void OnSourceFileColumnClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            activeTab.SetColumnVisibility(Options.Option9, sourceFileColumnItem.Down);
        }

        /// <summary>
        /// Mirrors the active tab's VisibleColumns bit flags onto the toggle buttons, including
        /// Option3 and Option4, which no click handler shown here sets. If there is no active tab
        /// the exception is swallowed and the buttons keep their previous state.
        /// </summary>
        private void RefreshViewOptionItems(object sender, CancelEventArgs e)
        {
            try
            {
                // Each button is down when its flag's bit is set. For example, if VisibleColumns
                // holds only Option1 and Option5, only the machine and process buttons end up
                // down.
                machineColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option1) != 0;
                companyColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option2) != 0;
                productColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option3) != 0;
                assemblyColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option4) != 0;
                processColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option5) != 0;
                userColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option7) != 0;
                threadIdColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option6) != 0;
                groupColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option8) != 0;
                sourceFileColumnItem.Down = (activeTab.settings.VisibleColumns & Options.Option9) != 0;
            }
            catch
            {
            }
        }

        void OnLiveRefreshClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The button state decides whether the primary connection is added or removed. The
                // project flag is written only afterwards, so if the connection call throws, the
                // flag and the dirty mark stay unchanged.
                if (liveRefreshItem.Down)
                {
                    AddPrimaryConnection();
                }
                else
                {
                    RemovePrimaryConnection();
                }
                project.LiveRefreshEnabled = liveRefreshItem.Down;
                MarkDirty();
            }
            catch (Exception ex)
            {
                DialogResult rs = MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnAutoPreviewClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Same sequence as live refresh, applied to the host connections and the
                // AutoPreviewEnabled flag.
                if (autoPreviewItem.Down)
                {
                    ConnectToHosts();
                }
                else
                {
                    DisconnectHosts();
                }
                project.AutoPreviewEnabled = autoPreviewItem.Down;
                MarkDirty();
            }
            catch (Exception ex)
            {
                DialogResult rs = MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnEditOptionsClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                using (ConnectionSettingsForm dlg = new ConnectionSettingsForm(this))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // CopyFrom returns bit flags that say which groups of options changed, and
                        // each group restarts only its own connection. For example, if changes is
                        // only ReadCreate, the primary connection is removed and re-added if live
                        // refresh is on, the host connections are left alone, and the project is
                        // marked dirty.
                        FileOpenFlags changes = project.CopyFrom(dlg.Options);

                        if ((changes & FileOpenFlags.ReadCreate) != 0)
                        {
                            RemovePrimaryConnection();
                            // The connection is always dropped after a ReadCreate change, but it
                            // comes back only while live refresh is enabled, so a disabled setting
                            // stays disconnected.
                            if (project.LiveRefreshEnabled)
                            {
                                AddPrimaryConnection();
                            }
                        }

                        if ((changes & FileOpenFlags.WriteAll) != 0)
                        {
                            DisconnectHosts();
                            if (project.AutoPreviewEnabled)
                            {
                                ConnectToHosts();
                            }
                        }

                        // Any nonzero set of changes marks the project dirty. Pressing OK without
                        // changing anything leaves it clean.
                        if (changes != FileOpenFlags.None)
                        {
                            MarkDirty();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult rs = MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnChoosePageClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // This handler has no try/catch, so an exception from ShowPageSelector propagates out
            // of the click handler.
            ShowPageSelector();
        }

        void OnAdvanceClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                LogTreeView theData = activeTab;
                if (theData == null)
                {
                    return;
                }

                // When there is no usable find filter, a step opens the selector instead of
                // searching, so the first click with no filter in place picks one.
                if (AllPagesProcessed())
                {
                    ShowPageSelector();
                }
                else
                {
                    activeTab.FindNext(findFilter);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnRetreatClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (activeTab == null)
                {
                    return;
                }

                if (AllPagesProcessed())
                {
                    ShowPageSelector();
                }
                else
                {
                    // Mirrors OnAdvanceClick but searches backwards with the same shared
                    // findFilter.
                    activeTab.FindPrevious(findFilter);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns false only when findFilter has at least one enabled entry. A null filter, an
        /// empty Filters list, a list with every entry disabled, or an exception during the scan
        /// all return true.
        /// </summary>
        private bool AllPagesProcessed()
        {
            try
            {
                LogFilter theFilter = findFilter;
                if (theFilter == null)
                {
                    return true;
                }

                // The loop reads findFilter again rather than the local copy, which refers to the
                // same object unless the field changes between the two lines.
                foreach (LogFilter2 item in findFilter.Filters)
                {
                    if (item.Enabled)
                    {
                        return false;
                    }
                }
            }
            catch
            {
            }
            return true;
        }

        internal void ShowPageSelector()
        {
            LogTreeView theData = activeTab;
            if (theData == null)
            {
                return;
            }

            // Cancelling the dialog leaves findFilter untouched. On OK, findFilter is replaced before
            // the search so FindNext and FindPrevious use the chosen page.
            using (PageEditorForm dlg = new PageEditorForm(this))
            {
                DialogResult result = dlg.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return;
                }

                findFilter = dlg.ChosenFilter;

                // A Result of None searches forward and a Result of First searches backward. For
                // any other Result value, the new filter is stored but no search runs.
                if (dlg.Result == Choice.None)
                {
                    activeTab.FindNext(findFilter);
                }
                else if (dlg.Result == Choice.First)
                {
                    activeTab.FindPrevious(findFilter);
                }
            }
        }

        void OnPageHighlightItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The highlight button's Down state is passed straight through. SetPageHighlighted
                // skips the repaint when it matches the page's current setting.
                SetPageHighlighted(documentTabs.SelectedTabPage, pageHighlightItem.Down);
            }
            catch (Exception ex)
            {
                DialogResult rs = MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void OnToggleLeftPanelClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DevExpress.XtraBars.Docking.DockPanel p = this.pageListDockPanel;
                // Checked maps to Visible and unchecked maps to Hidden. Unchecking a panel that
                // was in auto-hide therefore hides it completely.
                p.Visibility = toggleLeftPanelItem.Checked ? DevExpress.XtraBars.Docking.DockVisibility.Visible : DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            }
            catch
            {
            }
        }

        void OnToggleRightPanelClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DevExpress.XtraBars.Docking.DockPanel p = this.propertiesDockPanel;
                p.Visibility = toggleRightPanelItem.Checked ? DevExpress.XtraBars.Docking.DockVisibility.Visible : DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            }
            catch
            {
            }
        }

        void OnToggleBottomPanelClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DevExpress.XtraBars.Docking.DockPanel p = this.detailsDockPanel;
                p.Visibility = toggleBottomPanelItem.Checked ? DevExpress.XtraBars.Docking.DockVisibility.Visible : DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            }
            catch
            {
            }
        }

        void OnToggleTopPanelClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DevExpress.XtraBars.Docking.DockPanel p = this.tabsDockPanel;
                p.Visibility = toggleTopPanelItem.Checked ? DevExpress.XtraBars.Docking.DockVisibility.Visible : DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            }
            catch
            {
            }
        }

        private void SyncPanelCheckStates(object sender, EventArgs e)
        {
            try
            {
                // Auto-hidden panels count as shown, so their toggle stays checked even though the
                // panel is collapsed. The four lines here must match the panel each toggle handler
                // drives.
                toggleLeftPanelItem.Checked = pageListDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible || pageListDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
                toggleRightPanelItem.Checked = propertiesDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible || propertiesDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
                toggleBottomPanelItem.Checked = detailsDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible || detailsDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
                toggleTopPanelItem.Checked = tabsDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible || tabsDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            }
            catch
            {
            }
        }

        void OnCloseFormClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Any exception raised during Close is swallowed, leaving the form as it was.
                Close();
            }
            catch
            {
            }
        }

        void UpdateItemStates(object sender, EventArgs e)
        {
            try
            {
                // The buttons reflect whether the connection objects exist, not the saved project
                // flags. A connection that was never created shows its button up even if the
                // project has it enabled.
                autoPreviewItem.Down = hostConnections != null;
                liveRefreshItem.Down = primaryConnection != null;
            }
            catch
            {
            }
        }

        void OnPageMenuPopup(object sender, EventArgs e)
        {
            try
            {
                // activeTab may be null when no page is active, and UpdateMenuState receives that
                // null as is.
                UpdateMenuState(activeTab);
            }
            catch
            {
            }
        }

        void OnRunCommandClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                ReloadTabs();
            }
            catch (Exception ex)
            {
                DialogResult rs = MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void AutoSizeFirstColumn(object sender, EventArgs e)
        {
            try
            {
                // If the list has no columns, the indexer throws and the exception is swallowed,
                // so the width is left unchanged.
                pageListView.Columns[0].Width = -2;
            }
            catch
            {
            }
        }

        void OnEditSettingsClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Without a loaded project the dialog is never shown and the click does nothing.
                if (project != null)
                {
                    using (SettingsForm dlg = new SettingsForm(this))
                    {
                        DialogResult result = dlg.ShowDialog(this);
                        if (result == DialogResult.OK)
                        {
                            // The host list is saved only on OK and only while project exists.
                            // Existing host connections are not restarted here.
                            project.Hosts = Setting.Parse(dlg.HostList);
                            MarkDirty();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.ReadString(13499) + ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
