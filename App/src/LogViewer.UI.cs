/*
 * Shows one tab's log entries in a DevExpress tree list bound to data held by LogConfig
 * (settings), while MainForm (context) supplies the logger, image lists, shared focus state and
 * the status line. RefreshLogs pulls new entries from the logger into settings and redraws the
 * tree only when settings reports changes; ReloadLogs replaces the entries first and then goes
 * through the same path. Tree events read the TreeNodeData stored in each node's first value to
 * pick icons, compute elapsed-time text and drive arrow-key navigation. FindNext and FindPrevious
 * store the filter in activeFilter, then walk nodes in display order from a start node and focus
 * the first match. Most members swallow exceptions, so a failure leaves the view as it was instead
 * of propagating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using LogicNP.CryptoLogger;

namespace App
{
	internal partial class LogTreeView : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// These are compared with TreeListColumn.AbsoluteIndex in GetNodeDisplayValue and in the
		/// right-click copy path; for the two Since indexes the shown text is computed from tick
		/// values rather than taken from the bound field.
		/// </summary>
		private const int DetailColumnIndex     = 1;
		private const int SinceLastColumnIndex  = 4;
		private const int SinceStartColumnIndex = 5;

		/// <summary>
		/// Indexed by the record's Level cast to int in GetSelectImage, and the picked value is an
		/// image index into context.sharedImages; for example, level 2 gives image 5. A level of 6
		/// or more falls outside the table, and the exception is swallowed by the handler.
		/// </summary>
		private static int[] imageIndexLookup = new int[] {0, 1, 5, 2, 3, 4};

		/// <summary>
		/// Indexed by the entry's LogEntryType cast to int in GetStateImage, and the picked value
		/// is passed as the node's state image index into context.toolImages. A type value past the
		/// end of the table throws inside the handler and is swallowed.
		/// </summary>
		private static int[] stateImageLookup = new int[] {0, 1, 2, 0, 3, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 5, 0, 0, 0, 0, 6, 7, 13, 8, 8, 9, -1, 10, 11, 12, 14};

        /// <summary>
        /// Holds the entries, colors and column flags; the constructor hands this view to it
        /// through SetView.
        /// </summary>
        internal LogConfig settings;
        internal MainForm  context;
        /// <summary>
        /// Set by FindNext and FindPrevious before any search and read only by MatchesFilter.
        /// </summary>
        internal LogFilter activeFilter;
        /// <summary>
        /// True only while RefreshLogs rebinds the tree, so the focus handler can ignore a null
        /// focused node produced by the refresh.
        /// </summary>
        private  bool      m_bDisableLogViewerUI;

        internal LogTreeView( MainForm context, LogConfig settings )
        {
            this.context  = context;
            this.settings = settings;

            InitializeComponent();

            // Called after InitializeComponent, so settings receives a view whose tree and columns
            // already exist.
            settings.SetView( this );
        }
        
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
				if (components != null) 
				{
					components.Dispose();
				}
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Image lists come from context, and column visibility is taken from the saved flags in
        /// settings once the control loads.
        /// </summary>
        private void LogViewer_Load( object sender, EventArgs e )
        {
            try
            {
                logTree.SelectImageList = context.sharedImages;
                logTree.StateImageList  = context.toolImages;

                logTree.OptionsView.ShowIndicator                   = false;
                logTree.OptionsView.ShowVertLines                   = false;
                logTree.OptionsView.ShowHorzLines                   = false;
                logTree.OptionsBehavior.Editable                    = false;
                logTree.OptionsBehavior.EnableFiltering             = true;
                logTree.TreeLineStyle                               = DevExpress.XtraTreeList.LineStyle.Percent50;
                logTree.OptionsView.ShowFocusedFrame                = false;
                logTree.OptionsSelection.EnableAppearanceFocusedRow = true;
                logTree.Appearance.FocusedRow.BackColor             = System.Drawing.SystemColors.Highlight;
                logTree.OptionsSelection.MultiSelect                = false;

                UpdateColumnVisibility();
            }
            catch {}
        }

        /// <summary>
        /// Maps each flag bit in settings.VisibleColumns to one optional column; the Entry and
        /// Detail columns are never changed here. Option8 drives Group and Option9 drives Source
        /// File.
        /// </summary>
        private void UpdateColumnVisibility()
        {
            try
            {
                m_colMachine.Visible    = ( settings.VisibleColumns & Options.Option1 ) != 0;
                m_colCompany.Visible    = ( settings.VisibleColumns & Options.Option2 ) != 0;
                m_colProduct.Visible    = ( settings.VisibleColumns & Options.Option3 ) != 0;
                m_colAssembly.Visible   = ( settings.VisibleColumns & Options.Option4 ) != 0;
                m_colProcess.Visible    = ( settings.VisibleColumns & Options.Option5 ) != 0;
                m_colThreadID.Visible   = ( settings.VisibleColumns & Options.Option6 ) != 0;
                m_colUser.Visible       = ( settings.VisibleColumns & Options.Option7 ) != 0;
                m_colSourceFile.Visible = ( settings.VisibleColumns & Options.Option9 ) != 0;
                m_colGroup.Visible      = ( settings.VisibleColumns & Options.Option8 ) != 0;
            }
            catch {}
        }

		/// <summary>
		/// Shared refresh path for the timer-free and reload cases: new logger entries go into
		/// settings, and the tree is refreshed only if that set HasChanges.
		/// </summary>
		internal void RefreshLogs()
		{
            try
            {
                settings.AppendNewEntries( context.logger );

                if ( settings.HasChanges == false )
                {
                    return;
                }

                // Cleared before the refresh, so entries appended later raise the flag again for
                // the next call.
                settings.HasChanges = false;

                // The focus handler reads this flag; while it is true, a focus change to no node
                // during the rebind is not passed on to context.
                m_bDisableLogViewerUI = true;
							
                    logTree.RefreshDataSource();

                m_bDisableLogViewerUI = false;

                if ( context.dataStore.AutoScroll == true )
                {
                    // Uses the total node count as the top index to ask the tree to scroll to its
                    // end when auto-scroll is on in context.dataStore.
                    logTree.TopVisibleNodeIndex = logTree.AllNodesCount;
                }
			}
			catch {}
        }

		internal void ReloadLogs()
		{
            try
            {
                // The redraw happens in RefreshLogs, which still returns early unless settings
                // reports changes.
                settings.ReplaceEntries( context.logger );

                RefreshLogs();
            }
            catch {}
        }
		
		internal void BindData()
		{
            try
            {
                // The tree is bound to settings.BaseNode; RefreshLogs later refreshes this same
                // source.
                logTree.DataSource = settings.BaseNode;
            }
            catch {}
        }

		private void TreeList_FocusedNodeChanged (object sender, FocusedNodeChangedEventArgs e)
		{
			try
			{
                // Only the active tab writes the shared focus state in context, so background tabs
                // cannot overwrite it.
                if ( this != context.activeTab )
                    return;
                    
				TreeListNode currentNode = logTree.FocusedNode;
                
                if ( currentNode == null && m_bDisableLogViewerUI == true )
                    return;

				// Compares data objects, not tree nodes, so a rebind that recreates nodes for the
				// same entry does not count as a change.
				TreeNodeData newFocusedEntry = (e.Node == null) ? null: e.Node.GetValue( 0 ) as TreeNodeData;

				TreeNodeData currentFocusedEntry = context.focusedEntry;
                
                if ( newFocusedEntry == currentFocusedEntry )
                    return;

                // ShowTabDetails runs before focusedEntry is updated, so during that call
                // context.focusedEntry still holds the previous entry.
                context.ShowTabDetails( this );
				context.focusedEntry = newFocusedEntry;
			}
			catch {}
        }
	
		private void m_ctlTreeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
		{
            try
            {
                // LogEntryType.Separator does not have an image.

                TreeNodeData logEntry = e.Node.GetValue(0) as TreeNodeData;
                
                if ( logEntry.Record.LogEntryType == LogEntryType.Separator )
                {
                    e.NodeImageIndex = -1;
                    return;
                }

                // For example, a record whose Level is 0 gets image 0 and Level 3 gets image 2.
                e.NodeImageIndex = imageIndexLookup[(int)logEntry.GetRecord().Level];
            }
			catch {}
        }

		private void m_ctlTreeList_GetStateImage(object sender, GetStateImageEventArgs e)
		{
            try
            {
                TreeNodeData logEntry = e.Node.GetValue( 0 ) as TreeNodeData;

                e.NodeImageIndex = stateImageLookup[(int)logEntry.GetRecord().LogEntryType];
            }
            catch {}
        }

        /// <summary>
        /// Also called directly by the right-click handler to get the text to copy for the two
        /// elapsed-time columns, so both paths show the same value.
        /// </summary>
        private void m_ctlTreeList_GetNodeDisplayValue( object sender, GetNodeDisplayValueEventArgs e )
        {
            try
            {
                switch (e.Column.AbsoluteIndex)
                {
                    case DetailColumnIndex:
                    {
                        TreeNodeData logEntry  = logTree.GetDataRecordByNode (e.Node) as TreeNodeData;
                        int          childCount = logEntry.ChildCount();

                        if ( childCount > 0 )
                        {
                            // For example, a detail of "Starting" with 3 children is shown as
                            // "Starting { 3 }".
                            e.Value = e.Value + " { " + childCount + " }";
                        }
                    
                        // In evaluation mode LogHelper.EscapeMarker is appended after the child
                        // count.
                        if ( LicenseState.IsEvaluation() == true )
                        {
                            e.Value = string.Concat( e.Value, LogHelper.EscapeMarker );
                        }
                    }
                    break;
                    
                    case SinceLastColumnIndex:
                    {
                        TreeNodeData logEntry           = logTree.GetDataRecordByNode (e.Node) as TreeNodeData;

                        // The root shows its raw tick value; every other node shows the time since
                        // the node drawn above it.
                        if ( logEntry != settings.RootNode )
                        {
                            // The node above depends on which nodes are expanded, so this value
                            // changes when nodes above are collapsed or expanded.
                            TreeNodeData prevVisibleLogEntry = logTree.GetDataRecordByNode( e.Node.PrevVisibleNode ) as TreeNodeData;

                            // This Tick - Previous Tick = Elapsed

                            TimeSpan tsElapsed = logEntry.Record.LogicalTimeTicks - prevVisibleLogEntry.Record.LogicalTimeTicks;

                            // For example, entries 1.5 seconds apart are shown as
                            // "00:00:01.5000000".
                            e.Value = tsElapsed.ToString();
                        }
                        else
                        {
                            e.Value = logEntry.Record.LogicalTimeTicks.ToString();
                        }
                    }

                    break;
                    
                    case SinceStartColumnIndex:
                    {
                        TreeNodeData logEntry         = logTree.GetDataRecordByNode (e.Node) as TreeNodeData;

                        // Unlike the previous column, this measures from the root node's record,
                        // so it does not depend on what is expanded.
                        if ( logEntry != settings.RootNode )
                        {
                            // This Tick - Start Tick == Elapsed

                            TimeSpan tsElapsed = logEntry.Record.LogicalTimeTicks - settings.RootNode.Record.LogicalTimeTicks;

                            e.Value = tsElapsed.ToString();
                        }
                        else
                        {
                            e.Value = logEntry.Record.LogicalTimeTicks.ToString();
                        }
                    }

                    break;
                }    
            }
            catch {}
        }

        /// <summary>
        /// With Ctrl, Left and Right move the focused column among the visible columns; without it
        /// they collapse, expand or move between parent and child nodes. Other keys are left to the
        /// tree's default handling.
        /// </summary>
        private void m_ctlTreeList_KeyDown (object sender, KeyEventArgs e)
        {
            try
            {
                TreeList tl = sender as TreeList;

                if ( tl.FocusedNode == null )
                {
                    return;
                }

                if ( e.Control )
                {
                    if ( tl.FocusedColumn == null )
                    {
                        return;
                    }

                    int visibleIndex = tl.FocusedColumn.VisibleIndex;

                    switch (e.KeyCode)
                    {
                        case Keys.Left:

                            // At the first visible column the focus stays put, but the key is
                            // still marked handled so the tree does not act on it.
                            if ( visibleIndex > 0 )
                            {
                                tl.FocusedColumn = tl.GetColumnByVisibleIndex(visibleIndex - 1);
                            }

                            e.Handled = true;

                            break;

                        case Keys.Right:

                            TreeListColumn column = tl.GetColumnByVisibleIndex(visibleIndex + 1);

                            // When no column has the next visible index, the focus stays on the
                            // last column.
                            if ( column != null)
                            {
                                tl.FocusedColumn = column;
                            }

                            e.Handled = true;

                            break;
                    }
                }
                else
                {
                    switch ( e.KeyCode )
                    {
                        case Keys.Left:
    
                            TreeNodeData logEntry = tl.FocusedNode.GetValue(0) as TreeNodeData;

                            // A leaf or a collapsed node moves focus to its parent, and a root
                            // leaves focus where it is; an expanded node is collapsed instead.
                            if ( logEntry.ChildCount() == 0 || tl.FocusedNode.Expanded == false )
                            {
                                TreeListNode parent = tl.FocusedNode.ParentNode;

                                if ( parent != null )
                                {
                                    tl.FocusedNode = parent;
                                }
                            }
                            else
                            {
                                tl.FocusedNode.Expanded = false;
                            }
                        
                            e.Handled = true;

                            break;

                        case Keys.Right:

                            logEntry = tl.FocusedNode.GetValue(0) as TreeNodeData;

                            // On a leaf nothing changes; on a collapsed node the first press
                            // expands it and a second press moves to its first child.
                            if ( logEntry.ChildCount() > 0 )
                            {
                                if ( tl.FocusedNode.Expanded )
                                {
                                    tl.FocusedNode = tl.FocusedNode.FirstNode;
                                }
                                else
                                {
                                    tl.FocusedNode.Expanded = true;
                                }
                            }

                            e.Handled = true;
                        
                            break;
                    }
                }
            }
            catch {}
        }

        internal void SetColumnVisibility( Options option, bool visible )
        {
            try
            {
                // Each test checks equality, so only a single flag shows or hides a column; a
                // value combining several flags matches none of these branches.
                if ( option == Options.Option1 )
                {
                    m_colMachine.Visible = visible;
                }

                if ( option == Options.Option2 )
                {
                    m_colCompany.Visible = visible;
                }

                if ( option == Options.Option3 )
                {
                    m_colProduct.Visible = visible;
                }

                if ( option == Options.Option4 )
                {
                    m_colAssembly.Visible = visible;
                }

                if ( option == Options.Option5 )
                {
                    m_colProcess.Visible = visible;
                }

                if ( option == Options.Option7 )
                {
                    m_colUser.Visible = visible;
                }

                if ( option == Options.Option6 )
                {
                    m_colThreadID.Visible = visible;
                }

                if ( option == Options.Option8 )
                {
                    m_colGroup.Visible = visible;
                }

                if ( option == Options.Option9 )
                {
                    m_colSourceFile.Visible = visible;
                }

                // The flag is kept in settings.VisibleColumns, so UpdateColumnVisibility restores the
                // same set of columns later. An option that matches no column still changes the
                // flags.
                if ( visible )
                {
                    settings.VisibleColumns |= option;
                }
                else
                {
                    settings.VisibleColumns &= ~option;
                }
            }
            catch {}
        }

        /// <summary>
        /// Returns the node after this one in pre-order, the order in which nodes appear when fully
        /// expanded, whether or not they are expanded now.
        /// </summary>
        internal TreeListNode GetNextNode( TreeListNode node )
        {
            try
            {
                if ( node.HasChildren )
                {
                    if ( !node.Expanded )
                    {
                        // Toggles Expanded on and back off before reading Nodes, so the children
                        // are read while the node keeps its collapsed look.
                        node.Expanded = true;
                        node.Expanded = false;
                    }

                    return node.Nodes.FirstNode;
                }

                TreeListNode next = node.NextNode;

                if ( next != null )
                {
                    return next;
                }

                // Climbs past parents that are last children themselves, up to the first one
                // with a next sibling; the walk ends with null only at the end of the tree.
                while ( node.ParentNode != null && node.ParentNode.NextNode == null )
                {
                    node = node.ParentNode;
                }

                // For example, if root A has last child B whose last child is C, and A is followed
                // by D, then starting at C the loop climbs to B and returns D.
                return ( node.ParentNode != null ) ? node.ParentNode.NextNode : null;
            }
            catch {}

            // Reached when an exception is swallowed, such as a null node, and the search treats
            // it as the end of the tree.
            return null;
        }

        /// <summary>
        /// Reverse of GetNextNode: the deepest last descendant of the previous sibling, or else the
        /// parent; for the first root the result is null.
        /// </summary>
        internal TreeListNode GetPreviousNode( TreeListNode node )
        {
            TreeListNode previous = null;

            try
            {
                previous = node.PrevNode;

                if ( previous == null )
                {
                    previous = node.ParentNode;
                }
                else
                {
                    previous = GetLastDescendant( previous );
                }
            }
            catch {}

            return previous;
        }

        /// <summary>
        /// Follows the last child down to a leaf, expanding and collapsing a collapsed node the
        /// same way GetNextNode does, so its children are read while it keeps its collapsed look.
        /// </summary>
        private TreeListNode GetLastDescendant( TreeListNode node )
        {
            while ( node.HasChildren )
            {
                if ( !node.Expanded )
                {
                    node.Expanded = true;
                    node.Expanded = false;
                }

                node = node.Nodes.LastNode;
            }

            return node;
        }

        /// <summary>
        /// The dialog edits a copy, so Cancel leaves settings untouched; on OK the copy is written
        /// back, context is marked dirty, columns are reapplied and the entries are reloaded.
        /// </summary>
        internal bool ShowSettingsDialog()
        {
            try
            {
                LogConfig config = new LogConfig();

                config.CopyFrom( settings );

                using ( OptionsForm dialog = new OptionsForm( config ) )
                {
                    if ( dialog.ShowDialog() == DialogResult.OK )
                    {
                        settings.CopyFrom( config );

                        context.MarkDirty();

                        UpdateColumnVisibility();
                        ReloadLogs();

                        return true;
                    }
                }
            }
            catch {}

            // False on Cancel and also when an exception is swallowed.
            return false;
        }

        internal bool FindNext( LogFilter filter )
        {
            // With no focused node, the search starts at the first root and includes it.
            return FindNext( filter, logTree.FocusedNode );
        }

        internal bool FindNext( LogFilter filter, TreeListNode startNode )
        {
            bool found = false;

            activeFilter = filter;

            // EndUpdate in the finally block ends the update batch even if the walk throws, and
            // the tree redraws once after the focus and scroll change.
            logTree.BeginUpdate();

            try
            {
                TreeListNode node = FindNextMatch( startNode );

                if ( node != null )
                {
                    logTree.FocusedNode = node;
                    logTree.MakeNodeVisible( node );

                    found = true;
                }
            }
            finally
            {
                logTree.EndUpdate();
            }

            // Clears the status line on a match; otherwise it shows a message from the string
            // table.
            context.SetStatus( found ? string.Empty : StringTable.ReadString( 23591 ) );

            return found;
        }

        internal bool FindPrevious( LogFilter filter )
        {
            // With no focused node, the search starts from the last node in pre-order and includes
            // it.
            return FindPrevious( filter, logTree.FocusedNode );
        }

        internal bool FindPrevious( LogFilter filter, TreeListNode startNode )
        {
            bool found = false;

            activeFilter = filter;

            logTree.BeginUpdate();

            try
            {
                TreeListNode node = FindPreviousMatch( startNode );

                if ( node != null )
                {
                    logTree.FocusedNode = node;
                    logTree.MakeNodeVisible( node );

                    found = true;
                }
            }
            finally
            {
                logTree.EndUpdate();
            }

            // Clears the status line on a match; otherwise it shows a message from the string
            // table, just as FindNext does.
            context.SetStatus( found ? string.Empty : StringTable.ReadString( 23710 ) );

            return found;
        }

        /// <summary>
        /// A null start includes the first root; any other start node is skipped, so repeated calls
        /// step from match to match.
        /// </summary>
        private TreeListNode FindNextMatch( TreeListNode node )
        {
            if ( node == null )
            {
                node = logTree.Nodes.FirstNode;
            }
            else
            {
                node = GetNextNode( node );
            }

            while ( node != null )
            {
                if ( MatchesFilter( node ) )
                {
                    return node;
                }

                node = GetNextNode( node );
            }

            return null;
        }

        /// <summary>
        /// A null start searches backwards from the last node of the tree. Otherwise the search
        /// begins before the start node.
        /// </summary>
        private TreeListNode FindPreviousMatch( TreeListNode node )
        {
            if ( node == null )
            {
                node = logTree.Nodes.LastNode;

                // The last root's descendants come after it, so the walk back starts at its
                // deepest last descendant.
                if ( node != null )
                {
                    node = GetLastDescendant( node );
                }
            }
            else
            {
                node = GetPreviousNode( node );
            }

            while ( node != null )
            {
                if ( MatchesFilter( node ) )
                {
                    return node;
                }

                node = GetPreviousNode( node );
            }

            return null;
        }

        /// <summary>
        /// Only reached through FindNext and FindPrevious, which set activeFilter first.
        /// </summary>
        private bool MatchesFilter( TreeListNode node )
        {
            TreeNodeData logEntry = node.GetValue( 0 ) as TreeNodeData;

            return activeFilter.IsMatch( logEntry.Record );
        }
   }
}
