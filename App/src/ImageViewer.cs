/*
 * Shows a log entry's bytes as an image, or a text message when there is no image to show.
 * ShowItem resets the state, frees the old bitmap, decodes the new bytes into a Bitmap or sets a
 * message, then requests a repaint. The paint handler draws the message if there is one. Otherwise
 * it draws the bitmap: centred at its natural size when it fits, else scaled to fit and keeping
 * its aspect ratio. The bitmap is also freed when the window handle goes away.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace App
{
    public class ImageViewer : UserControl, IViewHost
    {
        Bitmap bitmap;
        string message;
        System.ComponentModel.IContainer components;

        PictureBox pictureBox1;

        public ImageViewer()
        {
            InitializeComponent();
        }

        void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // The whole client area is cleared first, so no earlier image shows around a
                // smaller one or behind the message.
                e.Graphics.FillRectangle(SystemBrushes.Window, this.ClientRectangle);

                // A message always takes priority over the bitmap.
                if (!string.IsNullOrEmpty(message))
                {
                    e.Graphics.DrawString(message, Font, SystemBrushes.ControlText, 3, 3);
                    return;
                }

                // Only when the bitmap is smaller than the control in both dimensions is it drawn
                // unscaled. For example, a 100x50 bitmap in a 384x329 control is drawn at x=142,
                // y=139.
                if (bitmap.Width < this.Width && bitmap.Height < this.Height)
                {
                    int x = (this.Width - bitmap.Width) / 2;
                    int y = (this.Height - bitmap.Height) / 2;
                    e.Graphics.DrawImage(bitmap, x, y, bitmap.Width, bitmap.Height);
                }
                else if (bitmap.Width * this.Height > bitmap.Height * this.Width)
                {
                    int w = this.Width;
                    int h = bitmap.Height * w / bitmap.Width;

                    int y = (this.Height - h) / 2;
                    int x = 0;

                    e.Graphics.DrawImage(bitmap, x, y, w, h);
                }
                else
                {
                    // Otherwise the bitmap is relatively taller, so it fills the height and is
                    // centred horizontally. For example, 200x800 in 400x300 gives h=300, w=75,
                    // x=162.
                    int h = this.Height;
                    int w = bitmap.Width * h / bitmap.Height;

                    int x = (this.Width - w) / 2;
                    int y = 0;

                    e.Graphics.DrawImage(bitmap, x, y, w, h);
                }
            }
            catch { }
        }

        void DisposeBitmap()
        {
            try
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                    bitmap = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// The bitmap is released as soon as the handle is destroyed, so its GDI+ resources are not
        /// held until finalization.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            DisposeBitmap();
            base.OnHandleDestroyed(e);
        }

        void IViewHost.ShowItem(LogEntry entry)
        {
            try
            {
                // The message is cleared and the previous bitmap is freed before decoding, so
                // neither can show with the new entry.
                message = null;

                DisposeBitmap();

                byte[] data = entry.Data.GetBytes();
                // A null array and an empty array get different string-table messages; only
                // non-empty data is decoded.
                if (data == null)
                    message = StringTable.ReadString(16439);
                else if (data.Length == 0)
                    message = StringTable.ReadString(16526);
                else
                {
                    // The read-only stream is not disposed here, because GDI+ needs the source
                    // stream for as long as the Bitmap lives.
                    MemoryStream stream = new MemoryStream(data, false);
                    bitmap = new Bitmap(stream);
                }
            }
            catch (Exception ex)
            {
                // A decode failure shows a string-table prefix followed by the exception text, in
                // place of an image.
                message = StringTable.ReadString(16633) + ex.Message;
            }

            Invalidate();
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(384, 329);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(pictureBox1_Paint);
            // 
            // ImageAppenderUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Name = "ImageAppenderUserControl";
            this.Size = new System.Drawing.Size(384, 329);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
