/*
 * Top-level object for a 2D interpolation property grid: it holds the chosen interpolation method
 * and groups the settings into expandable sections, each a PropertyGridAdapter over a smaller
 * adapter. Every section wraps the same settings instance, so a change in one is visible to the
 * others and to the caller. The advanced section depends on the runtime type of the settings:
 * inverse distance, kriging, or otherwise natural neighbor. The method itself is kept only in this
 * adapter and is not written to the settings.
 */
using System;
using System.ComponentModel;

using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{

	#region InterpolationSettings2DAdapter Class
	internal class InterpolationSettings2DAdapter
	{

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the InterpolationSettings2DAdapter class.
		/// </summary>
		public InterpolationSettings2DAdapter( InterpolationSettings settings, InterpolationMethods interpolationMethod){
			this.settings = settings;
			this.interpolationMethod = interpolationMethod;
			m_GeneralSettings = new PropertyGridAdapter( new General2DInterpolationSettingsAdapter( settings ) );
			m_GridSettings = new PropertyGridAdapter ( new GridSettings2DAdapter (settings) );
			m_InterpolationDomain = new PropertyGridAdapter( new InterpolationDomain2DAdapter( settings ) );
			// Only the advanced adapter matching the settings type is built; the other two fields
			// stay null. Any type other than the first two is cast to
			// NaturalNeighborInterpolationSettings, so a settings object of yet another type makes
			// the cast throw InvalidCastException.
			if ( settings is InverseDistanceInterpolationSettings ){
				m_InverseDistanceInterpolationSettingsAdapter = new PropertyGridAdapter( new InverseDistanceInterpolationSettingsAdapter( (InverseDistanceInterpolationSettings)settings ) );
				return;
			}
			if ( settings is KrigingInterpolationSettings ){
				m_KrigingInterpolationSettingsAdapter = new PropertyGridAdapter( new KrigingInterpolationSettingsAdapter( (KrigingInterpolationSettings) settings ) );
				return;
			}
			m_NaturalNeighborInterpolationSettingsAdapter = new PropertyGridAdapter( new NaturalNeighborInterpolationSettingsAdapter( (NaturalNeighborInterpolationSettings) settings ) );
		}
		#endregion
		
		#region Poperties
		#region InterpolationMethod
		[TypeConverter( typeof( StringRelationConverter) )]
		[Category ("Details")]
		public string InterpolationMethod{
			get{
				// An enum value outside the four handled ones yields an empty string.
				String cod = "";
				if ( interpolationMethod == InterpolationMethods.inverseDistance )
					cod = MessageKeys.get("InverseDistanceMethod");
				else if ( interpolationMethod == InterpolationMethods.kriging )
					cod = MessageKeys.get("KrigingMethod");
				else if ( interpolationMethod == InterpolationMethods.naturalNeighbor )
					cod = MessageKeys.get("NaturalNeighborMethod");
				else if ( interpolationMethod == InterpolationMethods.bilinear ){
					cod = MessageKeys.get("BilinearMethod");
				}
				return cod;
			}
			set{
				// Compared against the localized names current at the time of the call; text
				// matching none of the first three, including the bilinear name or free text typed
				// into the grid, selects bilinear. A null value throws NullReferenceException at
				// Equals.
				if ( value.Equals(MessageKeys.get("InverseDistanceMethod")))
					this.interpolationMethod = InterpolationMethods.inverseDistance;
				else if ( value.Equals(MessageKeys.get("KrigingMethod")))
					this.interpolationMethod = InterpolationMethods.kriging;
				else if ( value.Equals(MessageKeys.get("NaturalNeighborMethod")))
					this.interpolationMethod = InterpolationMethods.naturalNeighbor;
				else
					this.interpolationMethod = InterpolationMethods.bilinear;
			}
		}
		#endregion

		#region GeneralSettings
		/// <summary>
		/// ExpandOptionsConverter makes the section expandable with a blank summary; the same
		/// instance is returned on every read.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter GeneralSettings{
			get{ return m_GeneralSettings; }
		}
		#endregion

		#region GridSettings
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter GridSettings
		{
			get
			{
				return m_GridSettings;
			}
		}
		#endregion
		#region InterpolationDomain
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter InterpolationDomain
		{
			get
			{
				return m_InterpolationDomain;
			}
		}
		#endregion
		#region AdvancedSettings
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public PropertyGridAdapter AdvancedSettings
		{
			get
			{
				// Builds the adapter if it is missing, though the constructor has normally already
				// built the one matching the settings type; later reads return that same instance.
				if ( settings is InverseDistanceInterpolationSettings ){
					if ( m_InverseDistanceInterpolationSettingsAdapter == null )
						m_InverseDistanceInterpolationSettingsAdapter = new PropertyGridAdapter( new InverseDistanceInterpolationSettingsAdapter( (InverseDistanceInterpolationSettings)settings ) );
					return m_InverseDistanceInterpolationSettingsAdapter;
				}
				if ( settings is KrigingInterpolationSettings ){
					if ( m_KrigingInterpolationSettingsAdapter == null )
						m_KrigingInterpolationSettingsAdapter = new PropertyGridAdapter( new KrigingInterpolationSettingsAdapter( (KrigingInterpolationSettings)settings ) );
					return m_KrigingInterpolationSettingsAdapter;
				}
				if ( m_NaturalNeighborInterpolationSettingsAdapter == null )
					m_NaturalNeighborInterpolationSettingsAdapter = new PropertyGridAdapter( new NaturalNeighborInterpolationSettingsAdapter( (NaturalNeighborInterpolationSettings) settings ) );
				return m_NaturalNeighborInterpolationSettingsAdapter;
			}
		}
		#endregion
		#endregion

		#region Fields
		private InterpolationSettings settings;
		private InterpolationMethods interpolationMethod;
		
		private PropertyGridAdapter m_GeneralSettings;
		private PropertyGridAdapter m_GridSettings;
		private PropertyGridAdapter m_InterpolationDomain;
		private PropertyGridAdapter m_InverseDistanceInterpolationSettingsAdapter;
		private PropertyGridAdapter m_KrigingInterpolationSettingsAdapter;
		private PropertyGridAdapter m_NaturalNeighborInterpolationSettingsAdapter;
		#endregion
	}
	#endregion
}
