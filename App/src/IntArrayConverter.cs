/*
 * Converts between text and an int array for property editing. ConvertFrom splits the text on
 * commas and semicolons and keeps each piece that int.Parse accepts. ConvertTo joins the numbers
 * with text from the string table. Input that neither path handles, or that throws outside the
 * per-item guard, goes to the TypeConverter base class.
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
using System.Windows.Forms.VisualStyles;

namespace App
{
	public class IntArrayConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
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
					// Example: "4; 7,x" splits into "4", " 7" and "x"; int.Parse accepts the
					// leading space, "x" throws and is dropped, giving {4, 7}.
					string[] parts = text.Split(new char[] {',',';' }); //	comma or semicolon
					List<int> result = new List<int>();
					foreach (string part in parts)
					{
						// Pieces that fail to parse are skipped, including the empty piece from ""
						// or a trailing comma. So empty text yields an empty array, not an error.
						try
						{
							result.Add(int.Parse(part));	//	add int
						} 
						catch
						{
						}
					} 	//	foreach

					return result.ToArray(); 
				} 	//	if
			}
			catch
			{
			}

			// Reached for non-string values or if anything above throws; the base class decides
			// whether that is a conversion error.
			return base.ConvertFrom(context,culture,value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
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
					int[] values = value as int[];
					// A null or non-int[] value shows as empty text.
					if (values == null)
					{
						return string.Empty;
					} 	//	if

					StringBuilder builder = new StringBuilder();
					foreach (int item in values)
					{
						// The string-table text goes only between items, so {1, 2} becomes 1, that
						// text, then 2, with nothing trailing.
						if (builder.Length > 0)
						{
							builder.Append(StringTable.ReadString(18418));
						}	//	if

						builder.Append(item.ToString());
					} 
					//	return new string
					return builder.ToString();
				} 	//	if 
			}
			catch
			{
			}

			// Used for destination types other than string, or after an exception.
			return base.ConvertTo(context,culture,value,destinationType);
		}
	}
}
