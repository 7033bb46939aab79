/*
 * Offers "Yes" and "No" as drop-down choices for a string property in a property grid, while still
 * letting the user type any other text.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using telnetia.aoc.business;
using telnetia.aoc.Shared;
using telnetia.aoc.designer;

namespace telnetia.aoc.designer.adapters
{
	public class BoolRelationConverter : StringConverter
	{
		/// <summary>
		/// Must be declared before BoolRelations: static fields initialise in order, and GetBools
		/// fills this list while BoolRelations is built.
		/// </summary>
		private static IList BoolConvertList = new ArrayList ();
		private static TypeConverter.StandardValuesCollection BoolRelations = new TypeConverter.StandardValuesCollection(GetBools());

		public BoolRelationConverter() : base(){}
	
		/// <summary>
		/// Returns a list with the options to Ao's parameter.
		/// </summary>
		/// <returns></returns>
		private static IList GetBools()
		{
			BoolConvertList.Clear();
			BoolConvertList.Add("Yes");
			BoolConvertList.Add("No");
			return BoolConvertList;
		}
	
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	
		/// <summary>
		/// Returning false lets the user enter values outside the "Yes"/"No" list.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
		{
			return false; 
		} 
	
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return BoolRelations;
		}
	}
}//BoolConverter class
