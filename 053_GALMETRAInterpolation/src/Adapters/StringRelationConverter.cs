/*
 * Supplies the interpolation method names offered in a property grid drop-down, localized through
 * MessageKeys at the time the list is requested. The list is not exclusive, so the grid also
 * accepts typed text.
 */
using System.Collections;
using System.ComponentModel;

using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Internacionalization;
namespace GALMETRA.Interpolation.Adapters
{
	#region StringRelationConverter class
    internal class StringRelationConverter : StringConverter
	{

		#region Constructor
		public StringRelationConverter() : base(){
		}
		#endregion

		#region Methods
		private static IList GetInterpolationMethods(){
			// Clears and refills one shared static list on each call, so the names follow the
			// current language; only three names are added, and the bilinear name is not among
			// them.
			InterpolationMethodList.Clear();
			InterpolationMethodList.Add(MessageKeys.get("InverseDistanceMethod"));
			InterpolationMethodList.Add(MessageKeys.get("KrigingMethod"));
			InterpolationMethodList.Add(MessageKeys.get("NaturalNeighborMethod"));
			return InterpolationMethodList;
		}
		#endregion

		#region Overrided
		public override bool GetStandardValuesSupported (ITypeDescriptorContext context)
		{
			return true;
		}
		public override bool GetStandardValuesExclusive (ITypeDescriptorContext context)
		{
			return false;
		}
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues (ITypeDescriptorContext context)
		{
			return InterpolationMethodRelations = new System.ComponentModel.TypeConverter.StandardValuesCollection(GetInterpolationMethods());
		}
		#endregion

		#region Variables
		/// <summary>
		/// Must stay above InterpolationMethodRelations: static initializers run in textual order,
		/// and that initializer calls GetInterpolationMethods, which uses this list.
		/// </summary>
		private static IList InterpolationMethodList = new ArrayList();
		private static System.ComponentModel.TypeConverter.StandardValuesCollection InterpolationMethodRelations 
			= new System.ComponentModel.TypeConverter.StandardValuesCollection( GetInterpolationMethods() );
		#endregion
	}
	#endregion
}
