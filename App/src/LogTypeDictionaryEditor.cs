/*
 * Lets a property grid edit a Dictionary<LogEntryType, object> through a drop-down
 * LogEntryTypeSelector. EditValue opens the selector over the current dictionary and blocks until
 * the drop-down closes. It then returns the selector's selectedTypes. Any other value type, a
 * missing editor service or an exception leaves the value unchanged.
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
using LogicNP.CryptoLogger;

namespace App
{
	public class LogTypeDictionaryEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider, object value)
		{
			try
			{
				Dictionary<LogEntryType, object> current = value as Dictionary<LogEntryType, object>;
				// Non-dictionary values, null included, are handed back untouched without opening
				// any UI.
				if (current == null)
				{
					return value;
				}	//	if

				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					// The using block disposes the selector only after selectedTypes has been read
					// for the return.
					using (LogEntryTypeSelector selector = new LogEntryTypeSelector(current))
					{
						editorService.DropDownControl(selector);	//	this will "block" the call util the DropDownManager is closed

						// Returned with no confirm or cancel check, so any way of closing the
						// drop-down yields the selector's current selectedTypes.
						return selector.selectedTypes; 
					}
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
				// The user may resize this drop-down, unlike the int and string array editors.
				return true;
			}
		}
	}
}
