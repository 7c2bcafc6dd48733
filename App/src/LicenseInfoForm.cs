using System.Drawing;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// The About box: the product tag (with the licence status) and the build.
    /// </summary>
    internal class LicenseInfoForm : Form
    {
        internal LicenseInfoForm()
        {
            Label label = new Label();
            Button ok = new Button();
            Text = LogHelper.GetProductTag();
            ClientSize = new Size(320, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            label.Text = LogHelper.GetProductTag() + "\n" + AppInfo.BuildVersion;
            label.SetBounds(12, 12, 296, 50);
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(233, 75, 75, 23);
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
