/*
 * A drop-down editor control that lets the user build a list of integers. The constructor copies
 * the preselected numbers into SelectedNumbers. On load, a checked list is filled with those
 * numbers checked, followed by the available numbers not already chosen, unchecked. Checking or
 * unchecking a row adds or removes its number, and the header row pushes its state to every number
 * row. OK sets Confirmed and closes the drop-down through the editor service. Cancel only closes
 * it, so Confirmed stays false even though SelectedNumbers may already hold the user's edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using System.Drawing;

namespace App
{
    public class CheckedNumberPicker : XtraUserControl
    {
        private IContainer components;
        private CheckedListBoxControl cklb;
        private TextEdit tbId;
        private SimpleButton sbAdd;
        private SimpleButton sbOK;
        private SimpleButton sbCancel;
        /// <summary>
        /// May be null, in which case only the selected numbers are listed.
        /// </summary>
        private int[] availableNumbers;
        internal bool Confirmed = false;
        private System.Windows.Forms.Design.IWindowsFormsEditorService service;
        /// <summary>
        /// Edited in place by every check, uncheck and Add, not only when OK is pressed.
        /// </summary>
        internal List<int> SelectedNumbers = new List<int>();
        /// <summary>
        /// Row 0 is the "Previously Seen" header, so number rows start at index 1.
        /// </summary>
        private int firstItemIndex = 1;

        public CheckedNumberPicker(int[] selected, int[] available, System.Windows.Forms.Design.IWindowsFormsEditorService edService)
        {
            service = edService;

            // A null selection leaves the list empty; copying the values means later edits never
            // touch the caller's array.
            if (selected != null)
          {
              foreach (int ii in selected)
              {
                  SelectedNumbers.Add(ii);
              }
          }
            availableNumbers = available;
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

        private void InitializeComponent()
        {
            this.cklb = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.tbId = new DevExpress.XtraEditors.TextEdit();
            this.sbAdd = new DevExpress.XtraEditors.SimpleButton();
            this.sbOK = new DevExpress.XtraEditors.SimpleButton();
            this.sbCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.cklb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbId.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cklb
            // 
            this.cklb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cklb.Location = new System.Drawing.Point(3, 31);
            this.cklb.Name = "cklb";
            this.cklb.Size = new System.Drawing.Size(329, 203);
            this.cklb.TabIndex = 0;
            this.cklb.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.cklb_ItemCheck);
            // 
            // tbId
            // 
            this.tbId.Location = new System.Drawing.Point(3, 3);
            this.tbId.Name = "tbId";
            this.tbId.Properties.Mask.EditMask = "[0-9]+";
            this.tbId.Properties.Mask.MaskType = MaskType.Numeric;
            this.tbId.Size = new System.Drawing.Size(228, 22);
            this.tbId.TabIndex = 1;
            // 
            // sbAdd
            // 
            this.sbAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbAdd.Location = new System.Drawing.Point(243, 4);
            this.sbAdd.Name = "sbAdd";
            this.sbAdd.Size = new System.Drawing.Size(89, 21);
            this.sbAdd.TabIndex = 2;
            this.sbAdd.Text = "Add";
            this.sbAdd.Click += new System.EventHandler(this.sbAdd_Click);
            // 
            // sbOK
            // 
            this.sbOK.Location = new System.Drawing.Point(176, 240);
            this.sbOK.Name = "sbOK";
            this.sbOK.Size = new System.Drawing.Size(75, 23);
            this.sbOK.TabIndex = 3;
            this.sbOK.Text = "OK";
            this.sbOK.Click += new System.EventHandler(this.sbOK_Click);
            // 
            // sbCancel
            // 
            this.sbCancel.Location = new System.Drawing.Point(257, 240);
            this.sbCancel.Name = "sbCancel";
            this.sbCancel.Size = new System.Drawing.Size(75, 23);
            this.sbCancel.TabIndex = 3;
            this.sbCancel.Text = "Cancel";
            this.sbCancel.Click += new System.EventHandler(this.sbCancel_Click);
            // 
            // CheckedNumberPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sbCancel);
            this.Controls.Add(this.sbOK);
            this.Controls.Add(this.sbAdd);
            this.Controls.Add(this.tbId);
            this.Controls.Add(this.cklb);
            this.Name = "PickColumns";
            this.Size = new System.Drawing.Size(335, 271);
            this.Load += new System.EventHandler(this.PickColumns_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cklb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbId.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Rebuilds every row: header first, then the selected numbers checked in list order, then
        /// the unchecked available ones. For example, selected {5} and available {3,5,7} give:
        /// header, 5 checked, 3, 7.
        /// </summary>
        private void RefreshList()
        {
            try
            {
                this.cklb.Items.Clear();
                cklb.Items.Add("Previously Seen");
                foreach (int ii in SelectedNumbers)
                {
                    cklb.Items.Add(ii, CheckState.Checked );
                }
                if (availableNumbers != null)
                {
                    foreach (int ii in availableNumbers)
                    {
                        if (!SelectedNumbers.Contains(ii))
                        {
                            cklb.Items.Add(ii, CheckState.Unchecked );
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adding checks Contains first, so SelectedNumbers never holds a duplicate; removing an
        /// absent number does nothing.
        /// </summary>
        private void SetNumberSelected(int valId, bool add)
        {
            try
            {
                if (add)
                {
                    if (!SelectedNumbers.Contains(valId))
                    {
                        SelectedNumbers.Add(valId);
                    }
                }
                else
                {
                    SelectedNumbers.Remove(valId);
                }
            }
            catch
            {
            }
        }

        private void cklb_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            try
            {
                // The header row's value is a string, so it is handled here, before the int cast
                // below could throw on it.
                if (e.Index == 0)
                {
                    int cc;
                    // Applies the header's new state to every number row.
                    for (cc = firstItemIndex; cc < cklb.Items.Count; cc++)
                    {
                        cklb.SetItemCheckState(cc, e.State);
                    }
                }
                else
                {
                    int id = (int)(cklb.Items[e.Index].Value);
                    SetNumberSelected(id, e.State == CheckState.Checked);
                }
            }
            catch
            {
            }
        }

        private void sbAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Empty or overflowing text makes int.Parse throw; the catch then skips both the
                // add and the refresh.
                SetNumberSelected(int.Parse(tbId.Text), true);
                RefreshList();
            }
            catch
            {
            }
        }

        private void PickColumns_Load(object sender, EventArgs ee)
        {
            try
            {
                // The list is filled here rather than in the constructor, after
                // InitializeComponent has created the control.
                RefreshList();
            }
            catch
            {
            }
        }

        private void sbOK_Click(object sender, EventArgs ee)
        {
            try
            {
                // Set before closing, so the flag is already true when the drop-down goes away.
                Confirmed = true;
                service.CloseDropDown();
            }
            catch
            {
            }
        }

        private void sbCancel_Click(object sender, EventArgs ee)
        {
            try
            {
                service.CloseDropDown();
            }
            catch
            {
            }
        }
    }
}
