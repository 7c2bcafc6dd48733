/*
 * Renders a Dictionary<LogEntryType, object> as text for display. Only the keys are listed, each
 * by its enum name, in the dictionary's enumeration order; the values are ignored. Only the
 * to-string direction is overridden here.
 */
using System;
using System.Collections.Generic;
using System.Text;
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
	public class LogTypeDictionaryConverter : TypeConverter
	{
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo(context,destinationType);
		} 

		public override object ConvertTo(ITypeDescriptorContext context,System.Globalization.CultureInfo culture,object value,Type destinationType)
		{
			try
			{
				if (destinationType == typeof(string))
				{
					Dictionary<LogEntryType, object> types = value as Dictionary<LogEntryType, object>;
					// A null value or any other type shows as empty text.
					if (types == null)
					{
						return string.Empty;
					} 	//	if

					StringBuilder builder = new StringBuilder();
					foreach (LogEntryType type in types.Keys)
					{
						if (builder.Length > 0)
						{
							builder.Append(StringTable.ReadString(18418));
						} 	//	if

						builder.Append(type.ToString());
					} 
					// An empty dictionary would otherwise give empty text, so string-table entry
					// 34673 is shown instead.
					if (builder.Length == 0)
					{
						builder.Append(StringTable.ReadString(34673));
					} 	//	if 
					//	return new string
					return builder.ToString();
				} //	if 
			}
			catch
			{
			}

			// Used for other destination types or when building the text throws.
			return base.ConvertTo(context,culture,value,destinationType);   
		}
	}
}
