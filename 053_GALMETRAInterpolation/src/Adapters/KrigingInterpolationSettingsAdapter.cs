using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;

using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{
	#region KrigingInterpolationSettingsAdapter class
	/// <summary>
	/// Kriging options. Most setters pass values straight to the settings with no range or
	/// consistency checks.
	/// </summary>
	internal class KrigingInterpolationSettingsAdapter
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the KrigingInterpolationSettingsAdapter class.
		/// </summary>
		public KrigingInterpolationSettingsAdapter( KrigingInterpolationSettings Kriggingsettings  ){
			this.Kriggingsettings = Kriggingsettings;
		}
		#endregion

		#region Poperties
		/// <summary>
		/// Hidden from the grid; it gives code access to the wrapped settings object.
		/// </summary>
		[Browsable(false)]
		public KrigingInterpolationSettings KrigingInterpolationSettings{
			get{ return Kriggingsettings; }
		}
		#region PointsPerBlockX
        [ComponentProperty(false)]
		public int PointsPerBlockX{
			get{ return Kriggingsettings.PointsPerBlockX; }
			// Not validated here, so zero or negative counts reach the settings unchanged.
			set{ Kriggingsettings.PointsPerBlockX = value; }
		}
		#endregion
		#region PointsPerBlockY
        [ComponentProperty(false)]
		public int PointsPerBlockY{
			get{ return Kriggingsettings.PointsPerBlockY; }
			set{ Kriggingsettings.PointsPerBlockY = value; }
		}
		#endregion
		#region MinPointsForBlockingKrig
        [ComponentProperty(false)]
		public int MinPointsForBlockingKrig{
			get{ return Kriggingsettings.MinPointsForBlockingKrig; }
			set{ Kriggingsettings.MinPointsForBlockingKrig = value; }
		}
		#endregion
		#region MaxPointsForBlockingKrig
        /// <summary>
        /// No check that the max is at least MinPointsForBlockingKrig.
        /// </summary>
        [ComponentProperty(false)]
		public int MaxPointsForBlockingKrig{
			get{ return Kriggingsettings.MaxPointsForBlockingKrig; }
			set{ Kriggingsettings.MaxPointsForBlockingKrig = value; }
		}
		#endregion
		#region MinRadius
        [ComponentProperty(false)]
		public Double MinRadius{
			get{ return Kriggingsettings.MinRadius; }
			set{ Kriggingsettings.MinRadius = value; }
		}
		#endregion
		#region MaxRadius
        [ComponentProperty(false)]
		public Double MaxRadius{
			get{ return Kriggingsettings.MaxRadius; }
			set{ Kriggingsettings.MaxRadius = value; }
		}
		#endregion

		#region AngleOne
        [ComponentProperty(false)]
		public float AngleOne{
			get{ return Kriggingsettings.AngleOne; }
			set{ Kriggingsettings.AngleOne = value; }
		}
		#endregion
		#region AngleTwo
        [ComponentProperty(false)]
		public float AngleTwo{
			get{ return Kriggingsettings.AngleTwo; }
			set{ Kriggingsettings.AngleTwo = value; }
		}
		#endregion

		#region KrigingType
        [ComponentProperty(false)]
		public KrigingTypes KrigingType{
			get{ return Kriggingsettings.KrigingType; }
			set{ Kriggingsettings.KrigingType = value; }
		}
		#endregion
		#region SKMean
        [ComponentProperty(false)]
		public float SKMean{
			get{ return Kriggingsettings.SKMean; }
			set{ Kriggingsettings.SKMean = value; }
		}
		#endregion

		#region XDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string XDrift{
			// Uses bool.ToString, giving "True" or "False". This differs from the Util conversion
			// used by the general adapter.
			get{ return Kriggingsettings.XDrift.ToString(); }
			// Convert.ToBoolean accepts "true" or "false" in any case. Other text, including a
			// localized yes or no, throws FormatException, and null gives false.
			set{ Kriggingsettings.XDrift = Convert.ToBoolean(value); }
		}
		#endregion
		#region YDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string YDrift{
			get{ return Kriggingsettings.YDrift.ToString(); }
			set{ Kriggingsettings.YDrift = Convert.ToBoolean(value); }
		}
		#endregion
		#region XQDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string XQDrift{
			get{ return Kriggingsettings.XQDrift.ToString(); }
			set{ Kriggingsettings.XQDrift = Convert.ToBoolean(value); }
		}
		#endregion
		#region YQDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string YQDrift{
			get{ return Kriggingsettings.YQDrift.ToString(); }
			set{ Kriggingsettings.YQDrift = Convert.ToBoolean(value); }
		}
		#endregion
		#region XYDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string XYDrift{
			get{ return Kriggingsettings.XYDrift.ToString(); }
			set{ Kriggingsettings.XYDrift = Convert.ToBoolean(value); }
		}
		#endregion

		#region Estimate
        [ComponentProperty(false)]
		public KrigingEstimateTypes Estimate{
			get{ return Kriggingsettings.Estimate; }
			set{ Kriggingsettings.Estimate = value; }
		}
		#endregion

		#region NuggetCte
        [ComponentProperty(false)]
		public double NuggetCte{
			get{ return Kriggingsettings.NuggetCte; }
			set{ Kriggingsettings.NuggetCte = value; }
		}
		#endregion

		#region Variograms
		/// <summary>
		/// Edited through UIEditvariogram. A set replaces the list reference held by the settings.
		/// </summary>
		[Editor(typeof(UIEditvariogram),typeof(UITypeEditor))]
		public ArrayList Variograms{
			get{ return Kriggingsettings.Variograms; }
			set{ Kriggingsettings.Variograms = value; }
		}
		#endregion
		#endregion
		#region MinTrimmingLimit
        /// <summary>
        /// Written straight through, with no check against MaxTrimmingLimit.
        /// </summary>
        [ComponentProperty(false)]
		public float MinTrimmingLimit{
			get{ return Kriggingsettings.MinTrimmingLimit; }
			set{ Kriggingsettings.MinTrimmingLimit = value; }
		}
		#endregion
		#region MaxTrimmingLimit
        [ComponentProperty(false)]
		public float MaxTrimmingLimit{
			get{ return Kriggingsettings.MaxTrimmingLimit; }
			set{ Kriggingsettings.MaxTrimmingLimit = value; }
		}
		#endregion

		#region Fields
		private KrigingInterpolationSettings Kriggingsettings;
		#endregion
	}
	#endregion
}
