namespace App
{
    partial class IconView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.picBoxImage = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picBoxImage)).BeginInit();
			this.SuspendLayout();
			// 
			// picBoxImage
			// 
			this.picBoxImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picBoxImage.Location = new System.Drawing.Point(0, 0);
			this.picBoxImage.Name = StringTable.ReadString(16708);
			this.picBoxImage.Size = new System.Drawing.Size(150, 150);
			this.picBoxImage.TabIndex = 0;
			this.picBoxImage.TabStop = false;
			this.picBoxImage.Paint += new System.Windows.Forms.PaintEventHandler(this.picBoxImage_Paint);
			// 
			// IconView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.picBoxImage);
			this.Name = StringTable.ReadString(24875);
			((System.ComponentModel.ISupportInitialize)(this.picBoxImage)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

		private System.Windows.Forms.PictureBox picBoxImage;
    }
}
