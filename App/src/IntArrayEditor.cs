using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using DevExpress.Utils;
using System.Collections.Generic;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraBars;
using DevExpress.XtraVerticalGrid;
using System.IO.Pipes;
using System.Security.Principal;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace App
{
	/// <summary>
	/// Drop-down editor for int arrays; the choices are thread or process ids from the
	/// TraceCollector indexes.
	/// </summary>
	public class IntArrayEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider, object value)
		{
			try
			{
				int[] current = value as int[];
				if (current == null)
				{
					return value;
				}	//	if

				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					int[] available = null;
					System.Type instanceType = context.Instance.GetType();
					// Any other instance type leaves available null and still opens the picker.
					if (instanceType.Equals(typeof(ThreadFilter)))
					{
						available = new int[TraceCollector.ThreadIndex.Count];
						TraceCollector.ThreadIndex.Keys.CopyTo(available,0);	//	copy keys to array
					} 
					else if (instanceType.Equals(typeof(ProcessFilter)))
					{
						available = new int[TraceCollector.ProcessIndex.Count];
						TraceCollector.ProcessIndex.Keys.CopyTo(available,0);	//	copy keys to array
					}	//	if

					CheckedNumberPicker picker = new CheckedNumberPicker(current,available,editorService);

					editorService.DropDownControl(picker);	//	this will "block" the call util the DropDownManager is closed

					//	OK pressed --> set value, else return the old value
					if (picker.Confirmed)
					{
						// Returned only when Confirmed is true; otherwise the old value is
						// returned below.
						return picker.SelectedNumbers.ToArray(); 
					} 	//	if
				} 	//	if
			} 
			catch
			{
			}

			return value;
		}

		public override bool IsDropDownResizable
		{
			get
			{
				return false;
			}
		}
	}
}
