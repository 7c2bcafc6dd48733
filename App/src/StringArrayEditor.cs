/*
 * Drop-down property editor for string arrays on the session, application-name and host-name
 * filters. EditValue collects the names TraceCollector has recorded for the filter's type and
 * shows them with the current selection in a CheckedItemsEditor. It blocks until the drop-down
 * closes, then returns the new selection unless the editor was cancelled.
 */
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
	public class StringArrayEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider, object value)
		{
			try
			{
				string[] current = value as string[];
				// Null or non-string[] values return unchanged, with no UI shown.
				if (current == null)
				{
					return value;
				}	//	if

				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					// For any other instance type, available stays null and is still passed to the
					// editor.
					string[] available = null;
					// A null context or Instance throws here, and the catch below then returns the
					// old value.
					System.Type instanceType = context.Instance.GetType();
					if (instanceType.Equals(typeof(SessionFilter)))
					{
						available = new string[TraceCollector.SessionNames.Count];
						TraceCollector.SessionNames.Keys.CopyTo(available,0);
					} 
					else if (instanceType.Equals(typeof(AppNameFilter)))
					{
						available = new string[TraceCollector.AppNames.Count];
						TraceCollector.AppNames.Keys.CopyTo(available,0);
					} 
					else if (instanceType.Equals(typeof(HostNameFilter)))
					{
						available = new string[TraceCollector.HostNames.Count];
						TraceCollector.HostNames.Keys.CopyTo(available,0);
					} 	//	if

					CheckedItemsEditor editor = new CheckedItemsEditor(current,available,editorService);

					editorService.DropDownControl(editor);	//	this will "block" the call util the DropDownManager is closed

					// When cancelled is true, the original array falls through to the return at
					// the end.
					if (!editor.cancelled)
					{
						//	OK pressed --> set value, else return the old value
						return editor.selectedItems.ToArray();  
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
				// The drop-down keeps a fixed size.
				return false;
			}
		}
	}
}
