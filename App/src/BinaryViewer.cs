/*
 * Shows a log entry's raw bytes in a ByteViewer hex dump, or a text label in place of the dump.
 * The host gets this control through HostControl and calls ShowItem for each entry. ShowItem hides
 * both children first, then makes exactly one of them visible. The ByteViewer is created with the
 * field but is only added to the control when it loads.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace App
{
    public class BinaryViewer : UserControl, IViewHost
    {
        System.ComponentModel.IContainer components;
        ByteViewer byteViewer = new ByteViewer();
        Label label1;

        public BinaryViewer()
        {
            InitializeComponent();
        }

        void BinaryViewer_Load(object sender, EventArgs e)
        {
            // The ByteViewer is added here rather than in InitializeComponent, so it stays out of
            // the designer layout and fills whatever space the control has at load time.
            Controls.Add(byteViewer);
            byteViewer.Dock = DockStyle.Fill;
        }

        void IViewHost.ShowItem(LogEntry entry)
        {
            try
            {
                // Both children are hidden first, so that whichever branch runs below leaves only
                // one of them showing.
                label1.Visible = false;
                byteViewer.Visible = false;

                byte[] data = entry.Data.GetBytes();

                // A null byte array gets a string-table message instead of the dump; an empty
                // array goes on to SetBytes.
                if (data == null)
                {
                    label1.Text = StringTable.ReadString(16439);
                    label1.Visible = true;
                }
                else
                {
                    byteViewer.SetBytes(data);
                    byteViewer.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as in GetBytes or SetBytes, leaves the viewer hidden and shows
                // the exception text.
                label1.Text = ex.Message;
                label1.Visible = true;
            }
          
        }

        Control IViewHost.HostControl
        {
            get { return this; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // ByteViewerAppenderUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Name = "ByteViewerAppenderUserControl";
            this.Size = new System.Drawing.Size(430, 322);
            this.Load += new System.EventHandler(BinaryViewer_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
