/*
 * Top-level object for a 3D interpolation property grid, with the same method selection and
 * section layout as the 2D version but 3D grid and domain adapters. The general section reuses
 * General2DInterpolationSettingsAdapter. Unlike the advanced section, the general, grid and domain
 * sections are rebuilt on every read, so each read returns a new wrapper over the same settings
 * instance. The method choice lives only in this adapter and is not written to the settings.
 */
using System;
using System.ComponentModel;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{

	#region InterpolationSettings3DAdapter Class
	internal class InterpolationSettings3DAdapter
	{

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the InterpolationSettings3DAdapter class.
		/// </summary>
		public InterpolationSettings3DAdapter( InterpolationSettings settings, InterpolationMethods interpolationMethod){
			this.settings = settings;
			this.interpolationMethod = interpolationMethod;
			m_GeneralSettings = new PropertyGridAdapter( new General2DInterpolationSettingsAdapter( settings ) );
			m_GridSettings = new PropertyGridAdapter ( new GridSettings3DAdapter (settings) );
			m_InterpolationDomain = new PropertyGridAdapter( new InterpolationDomain3DAdapter( settings ) );
			// Only the advanced adapter matching the settings type is created; a type other than
			// the first two is cast to NaturalNeighborInterpolationSettings and throws
			// InvalidCastException if it is not one.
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
				// Returns an empty string when the stored enum is none of the four handled values.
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
				// Matching uses the localized names current at call time; text matching none of
				// the first three, such as the bilinear name or free text, selects bilinear, and a
				// null value throws at Equals.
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
		/// A new wrapper is built on each read, so two reads give different objects over the same
		/// settings.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
        public ICustomTypeDescriptor GeneralSettings{
			get{ 
                return new PropertyGridAdapter(new General2DInterpolationSettingsAdapter(settings)); 
			}
		}
		#endregion

		#region GridSettings
		[TypeConverter(typeof(ExpandOptionsConverter))]
        public ICustomTypeDescriptor GridSettings
		{
			get
			{
                return new PropertyGridAdapter(new GridSettings3DAdapter(settings));
			}
		}
		#endregion
		#region InterpolationDomain
		[TypeConverter(typeof(ExpandOptionsConverter))]
        public ICustomTypeDescriptor InterpolationDomain
		{
			get
			{
                return new PropertyGridAdapter(new InterpolationDomain3DAdapter(settings));
			}
		}
		#endregion
		#region AdvancedSettings
		[TypeConverter(typeof(ExpandOptionsConverter))]
        public ICustomTypeDescriptor AdvancedSettings
		{
			get
			{
				// Built on first need if the constructor did not build it, then cached, so
				// repeated reads return the same instance, unlike the other sections.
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
					m_NaturalNeighborInterpolationSettingsAdapter = new PropertyGridAdapter( new NaturalNeighborInterpolationSettingsAdapter( (NaturalNeighborInterpolationSettings)settings ) );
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
