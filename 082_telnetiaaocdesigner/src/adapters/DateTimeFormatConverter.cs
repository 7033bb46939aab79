using System;
using System.ComponentModel;
using System.Collections;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// This class implements a converter class that is used to convert DateTime Formats to a selection list.
	/// </summary>
	public class DateTimeFormatConverter : StringConverter
	{
		/// <summary>
		///DateTimeFormatConverter constructor
		/// </summary>
		public DateTimeFormatConverter() { }

		/// <summary>
		/// The list is static and shared by every instance. GetBools clears it before refilling, so
		/// it always holds the seven formats below, in this order.
		/// </summary>
		private static IList formatList = new ArrayList();

		/// <summary>
		/// Built once when the class is first used. Every call to GetStandardValues returns this
		/// same collection.
		/// </summary>
		private static StandardValuesCollection BoolRelations = new StandardValuesCollection(GetBools());

		/// <summary>
		/// Despite its name, this returns the date and time format strings offered in the dropdown,
		/// not boolean values.
		/// </summary>
		private static IList GetBools()
		{
			formatList.Clear();
			formatList.Add("hh:mm:ss");
			formatList.Add("hh:mm:ss tt");
			formatList.Add("MMM");
			formatList.Add("yyyy");
			formatList.Add("MM/yyyy");
			formatList.Add("MMM/yyyy");
			formatList.Add("M/d/yyyy");
			return formatList;
		}

		/// <summary>
		/// Determines whether the context supports a standard list of values.
		/// </summary>
		/// <param name="context">the ITypeDescriptorContext the requests the list of standard values.</param>
		///<returns>Returns true</returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Always true, so the property grid shows a dropdown for this property.
			return true;
		}

		/// <summary>
		/// Determines whether the list of standard values returned from GetStandardValues is an exclusive list.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that specifies the context this object is being called from.</param>
		/// <returns> false, indicating that the list of standard values returned is an exclusive list. If the method returns false, 
		/// then the PropertyGrid displays a dropdown and a textbox, otherwise the PropertyGrid displays a dropdown</returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// False leaves the list open. A user may type a format string that is not in the
			// dropdown, and it is passed on unchanged.
			return false;
		}

		/// <summary>
		/// Returns the available boolean values that are valid in the context. 
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <returns>A TypeConverter.StandardValuesCollection containing a list of possible standard values.
		///This method should not return null.</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Returns the shared collection built at type load, with no new allocation per call.
			return BoolRelations;
		}
	}
}
