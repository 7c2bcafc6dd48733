/*
 * Manages the main form's project document and its log tabs: opening, creating and saving a
 * SettingsFile project, loading log files one at a time through PageLoader, and adding, renaming
 * and removing tabs built from the project's sections. Opening or creating a project first passes
 * through ConfirmSaveChanges, then RefreshView re-enables the UI, rebuilds the tabs and starts
 * connections according to the project's flags. The isDirty flag is shared state: MarkDirty sets
 * it, RefreshView and a successful save clear it, and UpdateTitle shows it in the window caption.
 * Project load failures show a StringTable message and then call ResetAfterError, which disables
 * the form but keeps the file and help menus usable. Many handlers wrap their body in a catch that
 * ignores errors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.Data;
using DevExpress.Utils.Drawing;

namespace App
{
	public partial class MainForm : DevExpress.XtraEditors.XtraForm
	{
		private void OpenFiles(string[] args)
		{
			try
			{
				// Only when a project is loaded and the current logger has counted at least one
				// sequence does the user get asked; Yes rebuilds every tab through ReloadTabs,
				// which also swaps in a new TraceCollector.
				if (project != null && logger != null && logger.SequenceCounter > 0)
					if (MessageBox.Show(StringTable.ReadString(12809), StringTable.ReadString(12449), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						ReloadTabs();

				// Sorts the caller's array in place with the default string comparer, so files
				// load in sorted name order rather than selection order.
				Array.Sort(args);

				// A single FileSource is reused for all files, with only FileName changing on each
				// pass.
				FileSource temp_source = new FileSource();
				for (int i = 0; i < args.Length; i++)
				{
                    try
                    {
                        temp_source.FileName = args[i];
                        PageLoader f_open_operation = new PageLoader(this, temp_source);
                        // Added once started, so a file that fails to start leaves no loader behind.
                        f_open_operation.Start();
                        connections.Add(f_open_operation);
                        // Each load is waited on before the next one starts, so files load
                        // strictly one after another and at most one loader from this loop sits in
                        // connections at a time.
                        f_open_operation.WaitForCompletion();
                        connections.Remove(f_open_operation);
                    }
                    catch (Exception e)
                    {
						// Ignores errors raised while showing these prompts, so the loop can move
						// on to the next file.
						try
						{
	                        DialogResult result = MessageBox.Show(StringTable.ReadString(12939) + e.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
	                        // Asks whether to continue only while files remain. For example, with
	                        // three files, a failure on the second (i = 1) asks, and No skips the
	                        // third; a failure on the last file only shows the error.
	                        if (i < (args.Length - 1))
							{
								if (MessageBox.Show(StringTable.ReadString(13032), StringTable.ReadString(12449), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
									break;	
							}
						}
						catch
						{
						}
                    }
				}
			}
			catch (Exception e)
			{
                DialogResult result = MessageBox.Show(StringTable.ReadString(12939) + e.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void OnListSelectionChanged(object sender, EventArgs e)
		{
			try
			{
				// Takes the first selected list item only; its Tag must hold a TreeListNode,
				// because the as-cast gives null for any other type.
				activeTab.logTree.FocusedNode = pageListView.SelectedItems[0].Tag as TreeListNode;
			}
			catch
			{
			}
		}
		
		private void OnTabPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
		{
			try
			{
                // A null page means no tab is selected, so the active tab is cleared.
                if (e.Page == null)
                {
                    ActivateTab(null);
                    return;
                }

                // A page whose Tag is not a LogTreeView also ends up as ActivateTab(null) through
                // the as-cast.
                LogTreeView temp_tab = e.Page.Tag as LogTreeView;

                ActivateTab(temp_tab);
            }
			catch
			{
			}
		}

		//** Menus

        private void OnOpenLogFilesClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Allows several files and sets no filter; every chosen path goes to OpenFiles,
                // which sorts them and loads each one.
                OpenFileDialog formOpen = new OpenFileDialog();
                formOpen.Multiselect = true;
                if (formOpen.ShowDialog() == DialogResult.OK)
                    OpenFiles(formOpen.FileNames);
            }
            catch (Exception p_ex)
            {
                DialogResult result = MessageBox.Show(StringTable.ReadString(12939) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void OnOpenDocumentClick(object sender, ItemClickEventArgs e)
        {
            PromptAndOpen();
        }

        private void PromptAndOpen()
        {
            // A Cancel from the save prompt, or from a save that failed, stops before any dialog
            // is shown, so unsaved changes are not lost.
            if (ConfirmSaveChanges() == DialogResult.Cancel)
                return;

            try
            {
                OpenFileDialog formOpen = new OpenFileDialog();

                formOpen.Multiselect = false;
                // Uses the same filter as SaveDocumentAs, built by inserting StringTable entry
                // 13246 into the 13137 format string.
                formOpen.Filter = string.Format(StringTable.ReadString(13137),
                    StringTable.ReadString(13246));
                if (formOpen.ShowDialog(this) == DialogResult.OK)
                    OpenDocument(formOpen.FileName);
            }
            catch (Exception p_ex)
            {
                DialogResult result = MessageBox.Show(StringTable.ReadString(13263) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
                ResetAfterError();
            }
        }

        private void OpenDocument(String p_filepath)
        {
            try
            {
                // The new SettingsFile replaces the current project before Load runs, so a load
                // failure leaves a half-built object that the catch below clears.
                project = new SettingsFile(this);
                project.Load(p_filepath);

                RefreshView();
            }
            catch (Exception p_ex)
            {
                // Clears project so that later code and UpdateTitle see no document; the caption
                // then shows only the product tag.
                project = null;
                DialogResult result = MessageBox.Show(StringTable.ReadString(13263) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
                ResetAfterError();
            }
        }

        private void OnNewClick(object sender, ItemClickEventArgs e)
        {
            CreateDocument(StringTable.ReadString(12494));
        }

        /// <summary>
        /// Cancel from ConfirmSaveChanges leaves the current project untouched; otherwise a
        /// default-filled project named p_project_name replaces it and the view is rebuilt.
        /// </summary>
        private void CreateDocument(String p_project_name)
        {
            if (ConfirmSaveChanges() == DialogResult.Cancel)
                return;

            try
            {
                project = new SettingsFile(this);
                project.Name = p_project_name;
                project.ResetDefaults();

                RefreshView();

                UpdateTitle();
            }
            catch (Exception p_ex)
            {
                DialogResult result = MessageBox.Show(StringTable.ReadString(13308) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
                ResetAfterError();
            }
        }

        private void ResetAfterError()
        {
            try
            {
                // Stops the connection and host links that RefreshView may have started, updates
                // the title, and disables the form so that only the menu items forced on in
                // SetBarItemsEnabled stay usable.
                RemovePrimaryConnection();
                DisconnectHosts();
                UpdateTitle();
                SetControlsEnabled(false);
            }
            catch
            {
            }
        }
		
        private void SetControlsEnabled(bool p_value)
        {
            try
            {
				// Walks only the form's direct child controls and skips BarDockControl instances,
				// which keeps the menu and tool bars themselves enabled.
				Control temp_control;
				System.Collections.IEnumerator enum_controls = this.Controls.GetEnumerator();
				while (enum_controls.MoveNext())
				{
					temp_control = (Control) enum_controls.Current;
					if (!(temp_control is BarDockControl))
						temp_control.Enabled = p_value;
				}
				
                SetBarItemsEnabled(p_value);
            }
            catch
            {
            }
        }
		
        private void SetBarItemsEnabled(bool p_value)
        {
            try
            {
				BarItem temp_item;
				System.Collections.IEnumerator enum_items = barManager.Items.GetEnumerator();
				while (enum_items.MoveNext())
				{
					temp_item = (BarItem) enum_items.Current;
					temp_item.Enabled = p_value;
				}
				// Runs after the loop, so even when p_value is false these menus and the open,
				// new, close and about items stay enabled, letting the user open or create a
				// document after a failure.
				fileMenuItem.Enabled = openDocumentItem.Enabled = newDocumentItem.Enabled = openLogFilesItem.Enabled
					= openItem.Enabled = openItem.Enabled = closeItem.Enabled
					= editMenuItem.Enabled = viewMenuItem.Enabled = helpMenuItem.Enabled = aboutItem.Enabled
					= true;
            }
            catch
            {
            }
        }
		
		/// <summary>
		/// Returns Yes when there are no unsaved changes, so callers only stop on an explicit
		/// Cancel; a save that is cancelled or fails returns Cancel, so the changes are kept.
		/// </summary>
		private DialogResult ConfirmSaveChanges()
		{
			DialogResult p_return_value = DialogResult.Yes;
			try
			{
				if (isDirty == true)	
				{
					// Yes saves and returns Yes only if the save works; No returns No, so callers
					// go ahead and drop the changes. If an exception escapes, the value reached so
					// far is returned after the error message.
					p_return_value = MessageBox.Show(StringTable.ReadString(13357), StringTable.ReadString(12449), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (p_return_value == DialogResult.Yes && !SaveDocument())
						p_return_value = DialogResult.Cancel;
				}
			}
			catch (Exception p_ex)
			{
				DialogResult result = MessageBox.Show(StringTable.ReadString(13499) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            return p_return_value;
		}
		
		
		
		private bool SaveDocument()
		{
			// With no project there is nothing to save; the false result makes ConfirmSaveChanges
			// return Cancel.
			if (project == null)
				return false;
			// An empty filePath means the project has never been saved, so the user is asked for a
			// path.
			if (project.filePath == string.Empty)
				return SaveDocumentAs();
			return SaveDocumentTo(project.filePath);
		}
		
		private bool SaveDocumentAs()
		{
			try
			{
				SaveFileDialog formSave = new SaveFileDialog();
				formSave.Filter = string.Format(StringTable.ReadString(13137),
					StringTable.ReadString(13246));
				// A cancelled dialog and a failed save both return false.
				if (formSave.ShowDialog(this) == DialogResult.OK)
				{
					if (SaveDocumentTo(formSave.FileName) == true)
						return true;
				}
			}
			catch (Exception p_ex)
			{
				DialogResult result = MessageBox.Show(StringTable.ReadString(13586) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}
		
		private bool SaveDocumentTo(String p_file_path)
		{
			try
			{
				if (project != null)
				{
					// Only a successful Save clears isDirty and refreshes the caption; a false
					// from Save returns false without any message.
					if (project.Save(p_file_path) == true)
					{
						isDirty = false;
						UpdateTitle();
						return true;				
					}
				}
			}
			catch (Exception p_ex)
			{
				DialogResult result = MessageBox.Show(StringTable.ReadString(13586) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}
		
		private void RefreshView()
		{
			try
			{
				// Controls are enabled and the dirty flag cleared before the tabs are rebuilt, and
				// the title is updated once the tabs exist.
				SetControlsEnabled(true);
				isDirty = false;

                ReloadTabs();
                UpdateTitle();

				// Needs at least one type filter. An empty list throws here, and the catch below
				// then skips starting the live refresh and preview connections.
				findFilter = project.typeFilters[0];
				if (project.LiveRefreshEnabled == true)
				{
					AddPrimaryConnection();
				}
				if (project.AutoPreviewEnabled == true)
				{
					ConnectToHosts();
				}
			}
			catch
			{
			}
		}
		
		internal void ReloadTabs()
		{
			// Replaces the logger, prunes the project's sections, then rebuilds loadedPages from
			// scratch; the first rebuilt page becomes active, or none when no pages exist.
			logger = new TraceCollector(this);
			project.PruneSections();
			loadedPages.Clear();
			RebuildTabs();

			LogTreeView temp_tab = null;
			if (loadedPages.Count > 0)
				temp_tab = loadedPages[0];
			ActivateTab(temp_tab);
		}
		
		internal void MarkDirty()
		{
			// While suppressDirtyMarking is set, changes do not mark the title.
			if (suppressDirtyMarking == true)
				return;
			try
			{
				// The title is redrawn only on the change from clean to dirty, so repeated calls
				// cost nothing extra.
				if (isDirty == false)
				{
					isDirty = true;
					UpdateTitle();
				}
			}
			catch
			{
			}
		}
		
		private void UpdateTitle()
		{
			try
			{
				// The caption is the project name, then the dirty marker when isDirty is set, then
				// the separator string, then the product tag. With no project it holds only the
				// product tag.
				string temp_title = string.Empty;
                if (project != null)
                {
                    temp_title = project.Name;
                    if (isDirty == true)
                        temp_title += StringTable.ReadString(13631);
                    temp_title += StringTable.ReadString(12442);
                }
				temp_title += LogHelper.GetProductTag();
				this.Text = temp_title;
			}
			catch
			{
			}
		}
		
		//******** FILE MENU OPERATIONS ********

		private void OnSaveClick(object sender, ItemClickEventArgs e)
		{
			SaveDocument();
		}

		private void OnSaveAsClick(object sender, ItemClickEventArgs e)
		{
			SaveDocumentAs();
		}
        //********  END FILE MENU OPERATIONS ********		
		
		internal LogTreeView AddDocument(LogConfig p_config, bool p_showTab)
		{
			try
			{
                // The section is added to the project before its tab is built. If CreateTab or
                // ReloadLogs throws, the section stays in the project and null is returned.
                project.sections.Add(p_config);
				LogTreeView tempFileTab = CreateTab(p_config);
				// p_showTab loads the tab's logs right away; otherwise the new tab starts without
				// its logs loaded.
				if (p_showTab)
					tempFileTab.ReloadLogs();
				return tempFileTab;
			}
			catch
			{
			}	
			return null;			
		}

		private void UpdateMenuState(LogTreeView p_tab)
		{
			try
			{
				// The check marks follow dataStore and the project whether or not a tab was hit.
				showHiddenItemsItem.Checked = dataStore.IsActive;
				startupOptionItem.Checked = project.AutoViewsEnabled;
				if (p_tab != null)
				{
					refreshItem.Enabled = true;
					renamePageItem.Enabled = copyPageItem.Enabled = pageFilterItem.Enabled = pageHighlightItem.Enabled = true;
					pageFilterItem.Down = p_tab.settings.FilterEnabled;
					pageHighlightItem.Down = p_tab.settings.HighlightEnabled;
					removeItem.Enabled = p_tab.settings.Removable;
					// Closing the other tabs is offered only while more than one section exists.
					closeOtherPagesItem.Enabled = project.sections.Count > 1;
					return;
				}
				// With no tab, only refresh stays enabled, and every page-specific item is turned
				// off.
				refreshItem.Enabled = true;
				renamePageItem.Enabled = copyPageItem.Enabled = removeItem.Enabled = closeOtherPagesItem.Enabled
					= pageFilterItem.Enabled = pageHighlightItem.Enabled = false;
			}
			catch
			{
			}
		}
		
        private void OnTabMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button.Equals(MouseButtons.Right) == false)
                    return;

                DevExpress.XtraTab.XtraTabControl tabcontrol = sender as DevExpress.XtraTab.XtraTabControl;
                // Reads the current screen cursor position instead of e.Location. It is converted
                // to client coordinates for the hit test, and the popup is shown at the screen
                // point.
                Point p = System.Windows.Forms.Control.MousePosition;
                DevExpress.XtraTab.ViewInfo.XtraTabHitInfo hitInfo = tabcontrol.CalcHitInfo(tabcontrol.PointToClient(p));
                
                if (hitInfo.HitTest == DevExpress.XtraTab.ViewInfo.XtraTabHitTest.PageHeader)
                {
                    // Selects the right-clicked page before building the menu, so the menu items
                    // then act on that tab.
                    documentTabs.SelectedTabPage = hitInfo.Page;
                    LogTreeView temp_tab = hitInfo.Page.Tag as LogTreeView;
                    UpdateMenuState(temp_tab);
                    contextMenu.ShowPopup(p);
                }
                else
                {
                    UpdateMenuState(null);
                    contextMenu.ShowPopup(p);
                }
            }
            catch
            {
            }
        }

        private void OnAddDocumentClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                LogConfig temp_config = new LogConfig();
                temp_config.AddDefaultRule();
                // The default name appends one more than the current section count; with two
                // sections, for example, the suffix is 3.
                temp_config.Name = StringTable.ReadString(13634) + (project.sections.Count + 1).ToString();

                OptionsForm tabView = new OptionsForm(temp_config);
                DialogResult result = tabView.ShowDialog();
                // Only OK adds the section and tab and marks the project dirty; any other result
                // drops the new config.
                if (result == DialogResult.OK)
                {
                    AddDocument(temp_config, true);
                    MarkDirty();
                }
            }
            catch (Exception p_ex)
            {
                MessageBox.Show(StringTable.ReadString(13499) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnRenameClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RenameSelectedTab();
        }

		private void RenameSelectedTab()
		{
			try
			{
                // Once the settings dialog confirms, the page header, the detail view and the
                // count caption are updated from the tab's new settings.
                if (activeTab.ShowSettingsDialog() == true)
                {
                    documentTabs.SelectedTabPage.Text = activeTab.settings.Name;
                    ShowTabDetails(activeTab);
                    UpdateCountCaption(activeTab);
                }
			}
			catch (Exception p_ex)
			{
				DialogResult result = MessageBox.Show(StringTable.ReadString(13499) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		private void RemoveSelectedTab()
		{
			RemoveTab(documentTabs.SelectedTabPage);			
		}

        

        private void RemoveTab(DevExpress.XtraTab.XtraTabPage p_passed_tabpage)
        {
            try
            {
                // A Tag that is not a LogTreeView, or a null page, throws inside the try and is
                // ignored, so nothing is removed.
                LogTreeView TempFileTab = p_passed_tabpage.Tag as LogTreeView;
                // A tab is removed only when its Removable setting is on; otherwise the call
                // does nothing.
                if (TempFileTab.settings.Removable == true)
                {
                    // The page is taken off the tab control and disposed first, then its section
                    // leaves the project, its view leaves loadedPages, and any summary key is
                    // dropped from the logger's SeenKeys.
                    documentTabs.TabPages.Remove(p_passed_tabpage);
                    p_passed_tabpage.Dispose();

                    project.sections.Remove(TempFileTab.settings);
                    loadedPages.Remove(TempFileTab);
                    if (TempFileTab.settings.HasSummary())
					{
						logger.SeenKeys.Remove(TempFileTab.settings.Summary);	
					}
                }
            }
            catch
            {
            }
        }

        private void OnRemoveClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // RemoveTab catches its own errors and ignores them, so this message appears only
                // for failures outside that call, such as reading the selected page.
                RemoveSelectedTab();
            }
            catch (Exception p_ex)
            {
                MessageBox.Show(StringTable.ReadString(13499) + p_ex.Message, StringTable.ReadString(12449), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
		
	}
}
