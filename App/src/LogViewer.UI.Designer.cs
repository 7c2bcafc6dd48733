using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using LogicNP.CryptoLogger;

namespace App
{
    partial class LogTreeView : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.IContainer components;
        internal DevExpress.XtraTreeList.TreeList logTree;
        private TreeListColumn m_colEntry;
        private TreeListColumn m_colDetail;
        private TreeListColumn m_colMachine;
        private TreeListColumn m_colCompany;
        private TreeListColumn m_colProduct;
        private TreeListColumn m_colAssembly;
        private TreeListColumn m_colProcess;
        private TreeListColumn m_colThreadID;
        private TreeListColumn m_colUser;
        private TreeListColumn m_colGroup;
        private TreeListColumn m_colSourceFile;

		// Methods
		public override string ToString ()
		{
            String str = this.settings.Name;

            return str;
		}

        private void InitializeComponent ()
        {
            this.logTree            = new DevExpress.XtraTreeList.TreeList();
            this.m_colEntry         = new TreeListColumn();
            this.m_colDetail        = new TreeListColumn();
            this.m_colMachine       = new TreeListColumn();
            this.m_colCompany       = new TreeListColumn();
            this.m_colProduct       = new TreeListColumn();
            this.m_colAssembly      = new TreeListColumn();
            this.m_colProcess       = new TreeListColumn();
            this.m_colThreadID      = new TreeListColumn();
            this.m_colUser          = new TreeListColumn();
            this.m_colGroup         = new TreeListColumn();
            this.m_colSourceFile    = new TreeListColumn();

            ((System.ComponentModel.ISupportInitialize)this.logTree).BeginInit();
            this.SuspendLayout();

            this.logTree.Appearance.FocusedCell.BackColor	        = System.Drawing.SystemColors.Highlight;
            this.logTree.Appearance.FocusedCell.ForeColor	        = System.Drawing.SystemColors.HighlightText;
            this.logTree.Appearance.FocusedCell.Options.UseBackColor = true;
            this.logTree.Appearance.FocusedCell.Options.UseForeColor = true;
            this.logTree.Appearance.FocusedRow.BackColor             = System.Drawing.SystemColors.Highlight;
            this.logTree.Appearance.FocusedRow.ForeColor             = System.Drawing.SystemColors.HighlightText;
            this.logTree.Appearance.FocusedRow.Options.UseBackColor  = true;
            this.logTree.Appearance.FocusedRow.Options.UseForeColor  = true;

            this.logTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                
                this.m_colEntry,
                this.m_colDetail,
                this.m_colMachine,
                this.m_colCompany,
                this.m_colProduct,
                this.m_colAssembly,
                this.m_colProcess,
                this.m_colThreadID,
                this.m_colUser,
                this.m_colGroup,
                this.m_colSourceFile
            } );

            this.logTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logTree.Location = new System.Drawing.Point (0, 0);
            this.logTree.Name     = "m_ctlTreeList";

            this.logTree.OptionsBehavior.AutoMoveRowFocus                 = true;
            this.logTree.OptionsBehavior.Editable                         = false;
            this.logTree.OptionsBehavior.ImmediateEditor                  = false;
            this.logTree.OptionsBehavior.PopulateServiceColumns           = true;
            this.logTree.OptionsBehavior.ResizeNodes                      = false;
            this.logTree.OptionsMenu.EnableColumnMenu                     = false;
            this.logTree.OptionsMenu.EnableFooterMenu                     = false;
            this.logTree.OptionsView.AutoWidth                            = false;

            this.logTree.OptionsView.EnableAppearanceEvenRow              = true;
            this.logTree.OptionsView.ShowIndicator                        = false;
            this.logTree.OptionsView.ShowVertLines                        = false;

            this.logTree.Size                                             = new System.Drawing.Size (1249, 316);
            this.logTree.TabIndex                                         = 5;

            this.logTree.CalcNodeHeight += ( new CalcNodeHeightEventHandler( m_ctlTreeList_CalcNodeHeight ));
            this.logTree.NodeCellStyle  += ( new GetCustomNodeCellStyleEventHandler( m_ctlTreeList_NodeCellStyle ));
            this.logTree.MouseUp        += ( new MouseEventHandler( m_ctlTreeList_MouseUp ));
            this.logTree.CustomDrawNodeCell += ( new CustomDrawNodeCellEventHandler( m_ctlTreeList_CustomDrawNodeCell ));
            this.logTree.KeyDown        += ( new KeyEventHandler( m_ctlTreeList_KeyDown ));
            this.logTree.FocusedNodeChanged += ( new FocusedNodeChangedEventHandler( this.TreeList_FocusedNodeChanged ));

            this.logTree.GetStateImage  += ( new GetStateImageEventHandler( this.m_ctlTreeList_GetStateImage ));
            this.logTree.GetNodeDisplayValue += ( new GetNodeDisplayValueEventHandler( this.m_ctlTreeList_GetNodeDisplayValue ));
            this.logTree.ShowTreeListMenu += ( new TreeListMenuEventHandler( this.m_ctlTreeList_ShowTreeListMenu ));
            this.logTree.GetSelectImage += ( new GetSelectImageEventHandler( this.m_ctlTreeList_GetSelectImage ));

            this.m_colEntry.Caption         = "Entry";
            this.m_colEntry.FieldName       = "Entry";
            this.m_colEntry.Name            = "m_colEntry";
            this.m_colEntry.OptionsColumn.AllowMoveToCustomizationForm  = false;
            this.m_colEntry.OptionsColumn.ShowInCustomizationForm       = false;

            this.m_colDetail.Caption            = "Detail";
            this.m_colDetail.FieldName          = "Detail";
            this.m_colDetail.MinWidth           = 35;
            this.m_colDetail.Name               = "m_colDetail";
            this.m_colDetail.OptionsColumn.AllowEdit                    = false;
            this.m_colDetail.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.m_colDetail.OptionsColumn.AllowSort                    = false;
            this.m_colDetail.OptionsColumn.ReadOnly                     = true;
            this.m_colDetail.OptionsColumn.ShowInCustomizationForm      = false;
            this.m_colDetail.Visible                                    = true;
            this.m_colDetail.VisibleIndex                               = 0;
            this.m_colDetail.Width                                      = 300;

            this.m_colMachine.Caption       = "Machine";
            this.m_colMachine.FieldName     = "Machine";
            this.m_colMachine.Name          = "m_colMachine";
            this.m_colMachine.OptionsColumn.AllowEdit                   = false;
            this.m_colMachine.OptionsColumn.AllowSort                   = false;
            this.m_colMachine.OptionsColumn.ReadOnly                    = true;
            this.m_colMachine.Visible                                   = true;
            this.m_colMachine.VisibleIndex                              = 1;
            this.m_colMachine.Width                                     = 50;

            this.m_colCompany.Caption       = "Company";
            this.m_colCompany.FieldName     = "Company";
            this.m_colCompany.Name          = "m_colCompany";
            this.m_colCompany.OptionsColumn.AllowEdit                   = false;
            this.m_colCompany.OptionsColumn.AllowSort                   = false;
            this.m_colCompany.OptionsColumn.ReadOnly                    = true;
            this.m_colCompany.Visible                                   = true;
            this.m_colCompany.VisibleIndex                              = 2;
            this.m_colCompany.Width                                     = 150;

            this.m_colProduct.Caption         = "Product";
            this.m_colProduct.FieldName       = "Product";
            this.m_colProduct.Name            = "m_colProduct";
            this.m_colProduct.OptionsColumn.AllowEdit                   = false;
            this.m_colProduct.OptionsColumn.AllowSort                   = false;
            this.m_colProduct.OptionsColumn.ReadOnly                    = true;
            this.m_colProduct.Visible                                   = true;
            this.m_colProduct.VisibleIndex                              = 3;
            this.m_colProduct.Width                                     = 125;

            this.m_colAssembly.Caption         = "Assembly";
            this.m_colAssembly.FieldName       = "Assembly";
            this.m_colAssembly.Name            = "m_colAssembly";
            this.m_colAssembly.OptionsColumn.AllowEdit                  = false;
            this.m_colAssembly.OptionsColumn.AllowSort                  = false;
            this.m_colAssembly.OptionsColumn.ReadOnly                   = true;
            this.m_colAssembly.Visible                                  = true;
            this.m_colAssembly.VisibleIndex                             = 4;
            this.m_colAssembly.Width                                    = 125;

            this.m_colProcess.Caption       = "Process";
			this.m_colProcess.FieldName     = "Process";
            this.m_colProcess.Name          = "m_colProcess";
            this.m_colProcess.OptionsColumn.AllowEdit                   = false;
            this.m_colProcess.OptionsColumn.AllowSort                   = false;
            this.m_colProcess.OptionsColumn.ReadOnly                    = true;
            this.m_colProcess.Visible                                   = true;
            this.m_colProcess.VisibleIndex                              = 5;
            this.m_colProcess.Width                                     = 100;

            this.m_colThreadID.Caption      = "Thread ID";
            this.m_colThreadID.FieldName    = "ThreadID";
            this.m_colThreadID.Name         = "m_colThreadID";
            this.m_colThreadID.OptionsColumn.AllowEdit                  = false;
            this.m_colThreadID.OptionsColumn.AllowSort                  = false;
            this.m_colThreadID.OptionsColumn.ReadOnly                   = true;
            this.m_colThreadID.Visible                                  = true;
            this.m_colThreadID.VisibleIndex                             = 6;
            this.m_colThreadID.Width                                    = 100;

            this.m_colUser.Caption          = "User";
            this.m_colUser.FieldName        = "User";
            this.m_colUser.Name             = "m_colUser";
            this.m_colUser.OptionsColumn.AllowEdit                      = false;
            this.m_colUser.OptionsColumn.AllowSort                      = false;
            this.m_colUser.OptionsColumn.ReadOnly                       = true;
            this.m_colUser.Visible                                      = true;
            this.m_colUser.VisibleIndex                                 = 7;
            this.m_colUser.Width                                        = 100;

            this.m_colGroup.Caption         = "Group";
            this.m_colGroup.FieldName       = "Group";
            this.m_colGroup.Name            = "m_colGroup";
            this.m_colGroup.OptionsColumn.AllowEdit                     = false;
            this.m_colGroup.OptionsColumn.AllowSort                     = false;
            this.m_colGroup.OptionsColumn.ReadOnly                      = true;
            this.m_colGroup.Visible                                     = true;
            this.m_colGroup.VisibleIndex                                = 8;

            this.m_colSourceFile.Caption    = "Source File";
            this.m_colSourceFile.FieldName  = "SourceFile";
            this.m_colSourceFile.Name       = "m_colSourceFile";
            this.m_colSourceFile.OptionsColumn.AllowEdit                   = false;
            this.m_colSourceFile.OptionsColumn.AllowSort                   = false;
            this.m_colSourceFile.OptionsColumn.ReadOnly                    = true;
            this.m_colSourceFile.Visible                                   = true;
            this.m_colSourceFile.VisibleIndex                              = 9;
        
            this.AutoScaleDimensions = new System.Drawing.SizeF (8F, 16F);
			this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
            
            this.Controls.Add(this.logTree);
			this.Name = "LogViewer";
            this.Size = new System.Drawing.Size(1249, 316);

            this.Load += new System.EventHandler (this.LogViewer_Load);
            ((System.ComponentModel.ISupportInitialize)this.logTree).EndInit();
			this.ResumeLayout (false);
        }

        private void m_ctlTreeList_CalcNodeHeight( object sender, CalcNodeHeightEventArgs e )
        {
            try
            {
                TreeNodeData logEntry = e.Node.GetValue( 0 ) as TreeNodeData;

                if ( logEntry.Record.LogEntryType == LogEntryType.Separator )
                {
                    e.NodeHeight = 3;
                }
            }
            catch { }
        }

        private void m_ctlTreeList_CustomDrawNodeCell( object sender, CustomDrawNodeCellEventArgs e )
        {
            try
            {
                TreeNodeData logEntry = e.Node.GetValue( 0 ) as TreeNodeData;

                if ( logEntry.Record.LogEntryType == LogEntryType.Separator )
                {
                    // Draw ANY HORIZONTAL LINE in the center of this Node to which this Cell belongs
                    
                    int iLoc = ( e.Bounds.Top + e.Bounds.Bottom ) / 2;

                    e.Graphics.DrawLine
                        (
                            System.Drawing.SystemPens.WindowText,
                            e.Bounds.Left, 
                            iLoc, 
                            e.Bounds.Right, 
                            iLoc
                        );

                    e.Handled = true;
                }
            }
            catch { }
        }

        private void m_ctlTreeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            try
            {
                TreeNodeData logEntry = e.Node.GetValue (0) as TreeNodeData;
                Color    color = Color.Black;
               
                switch ( logEntry.Record.LogEntryType )
                {
                    case LogEntryType.Separator:

                        e.Appearance.BackColor = System.Drawing.SystemColors.WindowText;
                        e.Appearance.ForeColor = System.Drawing.SystemColors.WindowText;

                        break;

                    default:

                        if ( settings.TryGetColor (logEntry.Record, ref color) )
                        {
                            e.Appearance.BackColor = color;
                            e.Appearance.ForeColor = Color.White;
                        }

                break;
                }
            }
            catch  {}
        }

        private void m_ctlTreeList_ShowTreeListMenu (object sender, TreeListMenuEventArgs e)
        {
            try
            {
                TreeListHitInfo hitInfo = logTree.CalcHitInfo( e.Point );

                switch ( hitInfo.HitInfoType )
                {
					case HitInfoType.Empty:
					{
						e.Allow = false;

						break;
					}
                }
            }
            catch {}
        }

        private void m_ctlTreeList_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if ( e.Button == MouseButtons.Right )
                {
                    TreeListHitInfo hitInfo = logTree.CalcHitInfo( new Point( e.X, e.Y ) );

                    switch ( hitInfo.HitInfoType )
                    {
                        case HitInfoType.Empty:
                        {
                            context.pageContextMenu.ShowPopup( context.barManager, logTree.PointToScreen( new Point( e.X, e.Y ) ));
                            
                            break;
                        }
                        
                        case HitInfoType.Cell:
                        {
                            logTree.FocusedNode = hitInfo.Node;

                            // An empty cell leaves nothing to copy, not the text of a cell clicked earlier.
                            context.ClipboardText = null;

                            if ( hitInfo.Column.AbsoluteIndex == SinceLastColumnIndex
                              || hitInfo.Column.AbsoluteIndex == SinceStartColumnIndex )
                            {
                                GetNodeDisplayValueEventArgs ea = new GetNodeDisplayValueEventArgs( hitInfo.Column, hitInfo.Node );

                                m_ctlTreeList_GetNodeDisplayValue( logTree, ea );

                                if ( ea.Value != null )
                                {
                                    context.ClipboardText = ea.Value.ToString();
                                }
                            }
                            else
                            {
                                object oValue = hitInfo.Node.GetValue( hitInfo.Column );
                            
                                if ( oValue != null )
                                {
                                    context.ClipboardText = oValue.ToString();
                                }
                            }

                            context.clickedEntry = hitInfo.Node.GetValue( 0 ) as TreeNodeData;

                            context.copySelectedTextItem.Caption = "Copy \"" + hitInfo.Column.Caption + "\"";

                            context.listContextMenu.ShowPopup( context.barManager, logTree.PointToScreen( new Point( e.X, e.Y ) ));
                            
                            break;
                        }
                    }
                }
            }
            catch {}
        }
    }
}
