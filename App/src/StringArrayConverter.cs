/*
 * Converts between text and a string array for property editing. ConvertFrom splits the text on
 * commas and semicolons and keeps every piece exactly as written. ConvertTo joins the items with
 * text from the string table. Other inputs and destination types go to the TypeConverter base
 * class.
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

namespace App
{
	public class StringArrayConverter : TypeConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context,sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,System.Globalization.CultureInfo culture,object value)
		{
			try
			{
				string text = value as string;
				if (text != null)
				{
					// Pieces keep their spaces and empties: "a, b;;c" becomes "a", " b", "", "c",
					// and empty text becomes one empty string.
					string[] parts = text.Split(new char[] {',',';' }); //	comma or semicolon
					List<string> result = new List<string>();
					foreach (string part in parts)
					{
						try
						{
							result.Add(part);
						} 
						catch
						{
						}
					} 	//	foreach

					return result.ToArray(); 
				} //	if
			}
			catch
			{
			}

			// Reached for non-string input or if the split throws.
			return base.ConvertFrom(context,culture,value);
		}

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
					string[] values = value as string[];
					// A null or non-string[] value shows as empty text.
					if (values == null)
					{
						return string.Empty;
					} 	//	if

					StringBuilder builder = new StringBuilder();
					foreach (string item in values)
					{
						// The separator text is added only once the builder holds text, so a
						// leading empty or null item adds neither text nor separator: {"", "b"}
						// gives just "b".
						if (builder.Length > 0)
						{
							builder.Append(StringTable.ReadString(18418));
						} 	//	if

						builder.Append(item);
					} 

					return builder.ToString();
				} //	if 
			}
			catch
			{
			}

			// Used for destination types other than string, or after an exception.
			return base.ConvertTo(context,culture,value,destinationType);
		}
	}
}
