/*
 * Shows a modal single-line text prompt and returns what the user typed. Prompt builds the dialog,
 * fills in the title and text, and sets allowEmpty. The TextChanged handler reads allowEmpty to
 * keep OK disabled while the box is empty, unless empty input is allowed. After ShowDialog, OK
 * returns the text. Cancel, closing the window, a disallowed empty result, or any exception
 * returns null.
 */
namespace App {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    internal class InputDialog : Form {
        private IContainer components;
        private TextBox textBox1;
        private Button buttonCancel;
        private Button buttonOK;
        private bool allowEmpty;

        internal InputDialog() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            textBox1 = new TextBox();
            buttonCancel = new Button();
            buttonOK = new Button();
            SuspendLayout();
            textBox1.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            textBox1.Location = new Point(12, 12);
            textBox1.Name = StringTable.ReadString(30230);
            textBox1.Size = new Size(358, 20);
            textBox1.TabIndex = 0;
            textBox1.TextChanged += new EventHandler(textBox1_TextChanged);
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(289, 38);
            buttonCancel.Name = StringTable.ReadString(14261);
            buttonCancel.Size = new Size(81, 25);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = StringTable.ReadString(14280);
            buttonCancel.UseVisualStyleBackColor = true;
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(202, 38);
            buttonOK.Name = StringTable.ReadString(14245);
            buttonOK.Size = new Size(81, 25);
            buttonOK.TabIndex = 1;
            buttonOK.Text = StringTable.ReadString(14256);
            buttonOK.UseVisualStyleBackColor = true;
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(380, 71);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Controls.Add(textBox1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = StringTable.ReadString(30247);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.ReadString(30247);
            Load += new EventHandler(InputDialog_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        internal static string Prompt(string title, string defaultText) {
            // This overload does not allow empty input.
            return Prompt(title, defaultText, false);
        }

        internal static string Prompt(string title, string defaultText, bool allowEmpty) {
            try {
                if (null == defaultText) {
                    defaultText = string.Empty;
                }
                using (InputDialog dialog = new InputDialog()) {
                    dialog.Text = title;
                    dialog.textBox1.Text = defaultText;
                    // Setting an empty default raises no TextChanged event, so the starting OK
                    // state is set directly here. For example, an empty default with allowEmpty
                    // false starts disabled.
                    dialog.buttonOK.Enabled = ((defaultText.Length > 0) ? true : allowEmpty);
                    dialog.allowEmpty = allowEmpty;
                    DialogResult result = dialog.ShowDialog();
                    if (DialogResult.OK == result) {
                        // Empty text is rejected again after the dialog closes unless allowEmpty
                        // is set.
                        if (dialog.allowEmpty || 0 != dialog.textBox1.Text.Length) {
                            return dialog.textBox1.Text;
                        }
                        else {
                            return null;
                        }
                    }
                }
            }
            catch (Exception) {
            }
            // This point is reached on Cancel and after any exception, which is swallowed.
            return null;
        }

        private void textBox1_TextChanged(object sender, EventArgs e) {
            buttonOK.Enabled = allowEmpty || textBox1.Text.Length > 0;
        }

        private void InputDialog_Load(object sender, EventArgs e) {
            Icon = LogHelper.BitmapToIcon(ImageResources.Control_TextBox);
        }
    }
}
