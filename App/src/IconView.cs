/*
 * Shows a log entry's image bytes as an icon, or shows a message when there are no bytes or they
 * cannot be read. ShowItem replaces the held icon and message and then requests a repaint. The
 * picture box's Paint handler draws either the message or the icon, scaled to fit. The icon is
 * disposed when it is replaced and when the handle is destroyed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App
{
	public partial class IconView : UserControl, IViewHost
	{
		private string error=null;
		private Icon icoImage;

		public IconView()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		void  IViewHost.ShowItem(LogEntry entry)
		{
			try
			{
				error = null;
				// The old icon is released first, so a failed load leaves icoImage null and Paint
				// shows the error text.
				DisposeIcon();
				byte[] imageBytes = entry.StringData.GetImage();
				if (imageBytes == null)
				{
					error = StringTable.ReadString(16439);
				}
				else if (imageBytes.Length == 0)
				{
					error = StringTable.ReadString(16526);
				}
				else
				{
					MemoryStream ms = new MemoryStream(imageBytes,false);
					icoImage = new Icon(ms);
				}
			}
			catch (System.Exception exp)
			{
				error = StringTable.ReadString(24904) + exp.Message;
			}
			Invalidate();
		}

		Control IViewHost.HostControl
		{
			get { return this; }
		}

		private void DisposeIcon()
		{
			try
			{
				if (icoImage!=null)icoImage.Dispose();
				icoImage = null; 
			}
			catch {}
		}
		protected override void OnHandleDestroyed(EventArgs e)
		{
			DisposeIcon();
			base.OnHandleDestroyed(e);
		}

		private void picBoxImage_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				e.Graphics.FillRectangle(SystemBrushes.Window, this.ClientRectangle);
				if (icoImage==null)
				{
					e.Graphics.DrawString(this.error, this.Font, SystemBrushes.ControlText, 3, 3);
				} 
				else
				if (icoImage.Width < this.Width && icoImage.Height < this.Height)
				{
					// An icon smaller than the control in both directions is drawn at its own
					// size, centered.
					int x = (this.Width - icoImage.Width)/2;
					int y = (this.Height - icoImage.Height)/2;
					e.Graphics.DrawIcon(icoImage, new Rectangle(x, y, icoImage.Width, icoImage.Height ));
				}
				else
				if (icoImage.Width * this.Height > icoImage.Height * this.Width)
				{
					// When the icon is larger and relatively wider, it is fitted to the width and
					// centered vertically. For example, 64x32 in 40x40 gives width 40, height
					// 32*40/64=20 and top (40-20)/2=10.
					int x = this.Width;
					int y = icoImage.Height*x/icoImage.Width;
					int j = (this.Height - y)/2;
					int i = 0;
					e.Graphics.DrawIcon(icoImage, new Rectangle(i,j , x, y)  );
				}
				else
				{
					int y = this.Height;
					int x = icoImage.Width*y/icoImage.Height;
					int i = (this.Width - x)/2;
					int j = 0;
					e.Graphics.DrawIcon(icoImage, new Rectangle(i,j,x,y ) );
				}
			}
			catch
			{
			}
		}

	}
}
