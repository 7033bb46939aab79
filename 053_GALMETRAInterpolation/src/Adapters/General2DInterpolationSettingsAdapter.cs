/*
 * Exposes the general options of an interpolation settings object as grid-editable properties,
 * reading and writing straight through to the one settings instance given to the constructor.
 * Boolean options are presented as strings and converted by Util on every access, while the
 * numeric limits and trimming values pass through unchanged. Nothing is cached, so a change made
 * to the settings elsewhere shows up on the next read.
 */
using System;
using System.ComponentModel;

using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{
	internal class General2DInterpolationSettingsAdapter
	{

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the General2DInterpolationSettingsAdapter class.
		/// </summary>
		public General2DInterpolationSettingsAdapter( InterpolationSettings settings ){
			this.settings = settings;
		}
		#endregion
		
		#region Poperties
		#region RestrictToMin
		/// <summary>
		/// Read converts the stored bool with Util.GetStringValue; write parses with
		/// Util.GetBoolValue and overwrites the flag at once, with BoolRelationConverter attached
		/// as the grid's type converter.
		/// </summary>
		[TypeConverter( typeof( BoolRelationConverter ) )]
		public String RestrictToMin{
			get{ return Util.GetStringValue( settings.RestrictToMin ); }
			set{ settings.RestrictToMin = Util.GetBoolValue( value ); }
		}
		#endregion
		#region RestrictToMax
		[TypeConverter( typeof( BoolRelationConverter ) )]
		public String RestrictToMax{
			get{ return Util.GetStringValue( settings.RestrictToMax ); }
			set{ settings.RestrictToMax = Util.GetBoolValue( value );}
		}
		#endregion

		#region MinValue
		/// <summary>
		/// Stored without checks; nothing here keeps MinValue at or below MaxValue.
		/// </summary>
		public Single MinValue{
			get{ return settings.MinValue; }
			set{ settings.MinValue = value;}
		}
		#endregion
		#region MaxValue
		public Single MaxValue{
			get{ return settings.MaxValue; }
			set{ settings.MaxValue = value;}
		}
		#endregion
		#region RealMinValue
		[ComponentProperty(false)]
		public Single RealMin{
			get{ return settings.RealMin; }
			set{ settings.RealMin = value;}
		}
		#endregion
		#region RealMaxValue
		[ComponentProperty(false)]
		public Single RealMax{
			get{ return settings.RealMax; }
			set{ settings.RealMax = value;}
		}
		#endregion

		#region UseLogInterpolation
		[TypeConverter( typeof( BoolRelationConverter ) )]
		public String UseLogInterpolation{
			get{ return Util.GetStringValue( settings.UseLogInterpolation ); }
			set{ settings.UseLogInterpolation = Util.GetBoolValue( value );}
		}
		#endregion

		#region MinTrimming
		[ComponentProperty(false)]
		public Single MinTrimming{
			get{ return settings.MinTrimming; }
			set{ settings.MinTrimming = value;}
		}
		#endregion
		#region MaxTrimming
		[ComponentProperty(false)]
		public Single MaxTrimming{
			get{ return settings.MaxTrimming; }
			set{ settings.MaxTrimming = value; }
		}
		#endregion

		#endregion

		#region Fields
		/// <summary>
		/// Same object the constructor received, so other adapters built over it see these writes
		/// immediately.
		/// </summary>
		InterpolationSettings settings;
		#endregion
	}
}
