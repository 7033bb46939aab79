/*
 * Adapts interpolation settings so a property grid can show and edit them.
 * ComponentPropertyAttribute tags an adapter property as recursive or not and can name the
 * property it belongs to. BoolRelationConverter offers "Yes" and "No" as suggested values but does
 * not restrict input to them. The 2D and 3D bilinear adapters each hold one
 * BilinearInterpolationSettings object and pass that same object to three sub-adapters, each
 * wrapped in a PropertyGridAdapter. The chosen interpolation method is kept only in the adapter
 * and moves to and from localized text through MessageKeys.
 */
using System;
using System.ComponentModel;

using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;

using GALMETRA.Interpolation.Internacionalization;
using InterpolationMethods = GALMETRA.Interpolation.InterpolatorType;


namespace GALMETRA.Interpolation.Adapters
{
	#region ComponentPropertyAttribute Implementation

		/// <summary>
		/// A custom attribute to indicate that the accessed property in a generic property mananger is a property of a component
		/// and whats its parent property.
		/// It's needed when you want to access a public property of an object in an adapter.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	internal class ComponentPropertyAttribute : Attribute
	{
		/// <summary>
		/// Stays null unless the two-argument constructor ran, so read it only when
		/// HasParentProperty is true.
		/// </summary>
		private string parentProperty;
		private bool hasParentProperty;
		private bool recursiveProperty;

		public string ParentProperty
		{
			get {return parentProperty;}
		}

		public bool HasParentProperty
		{
			get {return hasParentProperty;}
		}

		public bool RecursiveProperty
		{
			get {return recursiveProperty;}
		}

		/// <summary>
		/// Records the parent name and sets HasParentProperty to true even when the given name is
		/// null or empty.
		/// </summary>
		public ComponentPropertyAttribute(bool recursiveProperty, string parentProperty)
		{	
			this.recursiveProperty	= recursiveProperty;
			this.parentProperty		= parentProperty;
			this.hasParentProperty	= true;
		}

		/// <summary>
		/// Leaves ParentProperty null and HasParentProperty false, for properties that have no
		/// parent.
		/// </summary>
		public ComponentPropertyAttribute(bool recursiveProperty)
		{	
			this.recursiveProperty	= recursiveProperty;
			this.hasParentProperty	= false;	
		}
	}

	#endregion //ComponentPropertyAttribute Implementation

	#region Declaration of converters which use the relations between objects

	/// <summary>
	/// Converter class used to populate relation between objects with a StringRelation.
	/// </summary>
	internal class BoolRelationConverter : StringConverter
	{
		#region Declaration of fields used for the translation of the strings

		/// <summary>
		/// Must stay declared above BoolRelations. Static initializers run in textual order, and
		/// GetBools calls Clear on this list, so swapping the two would fail the type initializer
		/// on a null list.
		/// </summary>
		private static System.Collections.IList BoolConvertList = new System.Collections.ArrayList();
		/// <summary>
		/// Built once for the type and returned to every caller of GetStandardValues.
		/// </summary>
		private static TypeConverter.StandardValuesCollection BoolRelations = new TypeConverter.StandardValuesCollection(GetBools());
			
		#endregion

		public BoolRelationConverter() : base(){}

		#region Functions to create the relations of string values to be used in the converter

		private static System.Collections.IList GetBools() 
		{
			// Clearing first keeps the list at exactly two entries if GetBools runs again. The
			// texts are fixed English words and are not looked up through MessageKeys.
			BoolConvertList.Clear();
			BoolConvertList.Add("Yes");
			BoolConvertList.Add("No");
					
			return BoolConvertList;
		}

		#endregion

		#region TypeConverter methods overridden

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			return true; 
		}

		/// <summary>
		/// False lets the grid accept typed text that is outside the Yes/No list.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
		{
			return false; 
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			return BoolRelations; 
		}
		#endregion

	}

	#endregion

	/// <summary>
	/// Grid-facing view of bilinear settings for the 2D case.
	/// </summary>
	internal class BilinearInterpolationSettings2DAdapter
	{
		private BilinearInterpolationSettings	settings;
		private PropertyGridAdapter				m_GeneralSettings;
		private PropertyGridAdapter				m_GridSettings;
		private PropertyGridAdapter				m_InterpolationDomain;
		private InterpolationMethods			interpolationMethod;
		/// <summary>
		/// Each sub-adapter gets the same settings reference and is built only once, here.
		/// </summary>
		public BilinearInterpolationSettings2DAdapter(BilinearInterpolationSettings settings , InterpolationMethods interpolationMethod)
		{
			this.settings					= settings;
			this.interpolationMethod		= interpolationMethod;

			m_GeneralSettings				= new PropertyGridAdapter(new General2DInterpolationSettingsAdapter(settings));
			m_GridSettings					= new PropertyGridAdapter(new GridSettings2DAdapter(settings));
			m_InterpolationDomain			= new PropertyGridAdapter(new InterpolationDomain2DAdapter(settings));
		}

		/// <summary>
		/// The getter maps the stored enum to localized text and returns an empty string for any
		/// value outside the four handled. The setter compares the text with the same localized
		/// names. Unmatched text, such as a typo or a name in another language, becomes bilinear,
		/// and a null value throws at the first Equals call. Only this adapter's field changes, and
		/// settings is not touched.
		/// </summary>
		[TypeConverter(typeof(StringRelationConverter))]
		public String InterpolationMethod
		{
			get
			{
				string method = "";

				if (interpolationMethod == InterpolationMethods.inverseDistance)
					method = MessageKeys.get("InverseDistanceMethod");
				else if (interpolationMethod == InterpolationMethods.kriging)
					method = MessageKeys.get("KrigingMethod");
				else if (interpolationMethod == InterpolationMethods.naturalNeighbor)
					method = MessageKeys.get("NaturalNeighborMethod");
				else if (interpolationMethod == InterpolationMethods.bilinear)
					method = MessageKeys.get("BilinearMethod");
				

				return method;
			}
			set
			{
				string method = value;

				if (method.Equals(MessageKeys.get("InverseDistanceMethod")))
					interpolationMethod = InterpolationMethods.inverseDistance;
				else if (method.Equals(MessageKeys.get("KrigingMethod")))
					interpolationMethod = InterpolationMethods.kriging;
				else if	(method.Equals(MessageKeys.get("NaturalNeighborMethod")))
					interpolationMethod = InterpolationMethods.naturalNeighbor;
				else
					interpolationMethod = InterpolationMethods.bilinear;
			}
		}

		/// <summary>
		/// Returns the wrapper built in the constructor, so repeated reads give the same instance.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter GeneralSettings
		{
			get {return m_GeneralSettings;}
		}

		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter GridSettings
		{
			get{return m_GridSettings;}
		}

		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter InterpolationDomain
		{
			get{return m_InterpolationDomain;}
		}
	}

	/// <summary>
	/// Same shape as the 2D adapter, but its grid and domain use the 3D sub-adapters. Its general
	/// settings still use General2DInterpolationSettingsAdapter.
	/// </summary>
	internal class BilinearInterpolationSettings3DAdapter
	{
		private BilinearInterpolationSettings	settings;
		private InterpolationMethods			interpolationMethod;

		private PropertyGridAdapter				m_GeneralSettings;
		private PropertyGridAdapter				m_GridSettings;
		private PropertyGridAdapter				m_InterpolationDomain;

		public BilinearInterpolationSettings3DAdapter(BilinearInterpolationSettings settings , InterpolationMethods interpolationMethod)
		{
			this.settings					= settings;
			this.interpolationMethod		= interpolationMethod;

			m_GeneralSettings				= new PropertyGridAdapter(new General2DInterpolationSettingsAdapter(settings));
			m_GridSettings					= new PropertyGridAdapter(new GridSettings3DAdapter(settings));
			m_InterpolationDomain			= new PropertyGridAdapter(new InterpolationDomain3DAdapter(settings));
		}

		/// <summary>
		/// Uses the same mapping as the 2D adapter: unknown enum values read as an empty string and
		/// unmatched text is stored as bilinear. The Details category groups this property in the
		/// grid.
		/// </summary>
		[TypeConverter(typeof(StringRelationConverter))]
		[Category("Details")]
		public String InterpolationMethod
		{
			get
			{
				string method = "";

				if (interpolationMethod == InterpolationMethods.inverseDistance)
					method = MessageKeys.get("InverseDistanceMethod");
				else if (interpolationMethod == InterpolationMethods.kriging)
					method = MessageKeys.get("KrigingMethod");
				else if (interpolationMethod == InterpolationMethods.naturalNeighbor)
					method = MessageKeys.get("NaturalNeighborMethod");
				else if (interpolationMethod == InterpolationMethods.bilinear)
					method = MessageKeys.get("BilinearMethod");

				return method;
			}
			set
			{
				string method = value;

				if (method.Equals(MessageKeys.get("InverseDistanceMethod")))
					interpolationMethod = InterpolationMethods.inverseDistance;
				else if (method.Equals(MessageKeys.get("KrigingMethod")))
					interpolationMethod = InterpolationMethods.kriging;
				else if	(method.Equals(MessageKeys.get("NaturalNeighborMethod")))
					interpolationMethod = InterpolationMethods.naturalNeighbor;
				else
					interpolationMethod = InterpolationMethods.bilinear;
			}
		}

		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter GeneralSettings
		{
			get {return m_GeneralSettings;}
		}

		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter GridSettings
		{
			get{return m_GridSettings;}
		}

		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter InterpolationDomain
		{
			get{return m_InterpolationDomain;}
		}
	}
}
