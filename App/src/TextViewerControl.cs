/*
 * Shows one log entry as text in a read-only, multiline text box that fills the control. The
 * entry's own logger formats the text, and a null entry clears the box.
 */
using System.Windows.Forms;

namespace App
{
    public class TextViewerControl : UserControl, IViewHost
    {
        private System.ComponentModel.IContainer components;
        TextBox _txtEvent;

        public TextViewerControl()
        {
            this.InitializeComponent();
        }
        #region IViewHost Members

        void IViewHost.ShowItem(LogEntry e)
        {
            // If formatting throws, the exception is dropped and the box keeps its previous text.
            try
            {
            _txtEvent.Text = e == null ? string.Empty : e.Logger.ToString(e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The view hands out the control itself for the host to place.
        /// </summary>
        Control IViewHost.HostControl
        {
            get
            {
                return this;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._txtEvent = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _txtEvent
            // 
            this._txtEvent.BackColor = System.Drawing.Color.White;
            this._txtEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtEvent.Location = new System.Drawing.Point(0, 0);
            this._txtEvent.Multiline = true;
            this._txtEvent.Name = "_txtEvent";
            this._txtEvent.ReadOnly = true;
            this._txtEvent.Size = new System.Drawing.Size(352, 339);
            this._txtEvent.TabIndex = 0;
            // 
            // TextBoxLogListener
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._txtEvent);
            this.Name = "TextBoxLogListener";
            this.Size = new System.Drawing.Size(352, 339);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
