/*
 * Exposes the kriging options of a KrigingInterpolationSettings object to a property grid, with
 * each property a direct pass-through to that one instance and no validation on any setter. Drift
 * flags are shown as strings and converted on each access. The variogram list is edited through a
 * custom editor. The raw settings object is kept out of the grid while staying reachable from
 * code.
 */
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
	internal class KrigingInterpolationSettingsAdapter
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the KrigingInterpolationSettingsAdapter class.
		/// </summary>
		public KrigingInterpolationSettingsAdapter( KrigingInterpolationSettings krigingSettings  ){
			this.krigingSettings = krigingSettings;
		}
		#endregion

		#region Poperties
		/// <summary>
		/// Hidden from the grid by Browsable(false), yet returns the live settings object to
		/// callers.
		/// </summary>
		[Browsable(false)]
		public KrigingInterpolationSettings KrigingInterpolationSettings{
			get{ return krigingSettings; }
		}
		#region PointsPerBlockX
        [ComponentProperty(false)]
		public int PointsPerBlockX{
			get{ return krigingSettings.PointsPerBlockX; }
			set{ krigingSettings.PointsPerBlockX = value; }
		}
		#endregion
		#region PointsPerBlockY
        [ComponentProperty(false)]
		public int PointsPerBlockY{
			get{ return krigingSettings.PointsPerBlockY; }
			set{ krigingSettings.PointsPerBlockY = value; }
		}
		#endregion
		#region MinPointsForBlockingKrig
        /// <summary>
        /// Min and max point counts are stored independently, with no check that the minimum stays
        /// at or below the maximum.
        /// </summary>
        [ComponentProperty(false)]
		public int MinPointsForBlockingKrig{
			get{ return krigingSettings.MinPointsForBlockingKrig; }
			set{ krigingSettings.MinPointsForBlockingKrig = value; }
		}
		#endregion
		#region MaxPointsForBlockingKrig
        [ComponentProperty(false)]
		public int MaxPointsForBlockingKrig{
			get{ return krigingSettings.MaxPointsForBlockingKrig; }
			set{ krigingSettings.MaxPointsForBlockingKrig = value; }
		}
		#endregion
		#region MinRadius
        /// <summary>
        /// Radii are stored as given; nothing keeps MinRadius below MaxRadius.
        /// </summary>
        [ComponentProperty(false)]
		public Double MinRadius{
			get{ return krigingSettings.MinRadius; }
			set{ krigingSettings.MinRadius = value; }
		}
		#endregion
		#region MaxRadius
        [ComponentProperty(false)]
		public Double MaxRadius{
			get{ return krigingSettings.MaxRadius; }
			set{ krigingSettings.MaxRadius = value; }
		}
		#endregion

		#region AngleOne
        /// <summary>
        /// Angles are stored as given; no unit or range is enforced here.
        /// </summary>
        [ComponentProperty(false)]
		public float AngleOne{
			get{ return krigingSettings.AngleOne; }
			set{ krigingSettings.AngleOne = value; }
		}
		#endregion
		#region AngleTwo
        [ComponentProperty(false)]
		public float AngleTwo{
			get{ return krigingSettings.AngleTwo; }
			set{ krigingSettings.AngleTwo = value; }
		}
		#endregion

		#region KrigingType
        [ComponentProperty(false)]
		public KrigingTypes KrigingType{
			get{ return krigingSettings.KrigingType; }
			set{ krigingSettings.KrigingType = value; }
		}
		#endregion
		#region SKMean
        /// <summary>
        /// Stored regardless of KrigingType; this adapter does not tie the mean to any kriging
        /// type.
        /// </summary>
        [ComponentProperty(false)]
		public float SKMean{
			get{ return krigingSettings.SKMean; }
			set{ krigingSettings.SKMean = value; }
		}
		#endregion

		#region XDrift
		/// <summary>
		/// The bool is shown via bool.ToString(), giving "True" or "False". Writing goes through
		/// Convert.ToBoolean, which accepts those words in any letter case, turns null into false
		/// and throws FormatException for other text such as "yes"; the other drift flags behave
		/// the same.
		/// </summary>
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string XDrift{
			get{ return krigingSettings.XDrift.ToString(); }
			set{ krigingSettings.XDrift = Convert.ToBoolean(value); }
		}
		#endregion
		#region YDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string YDrift{
			get{ return krigingSettings.YDrift.ToString(); }
			set{ krigingSettings.YDrift = Convert.ToBoolean(value); }
		}
		#endregion
		#region XQDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string XQDrift{
			get{ return krigingSettings.XQDrift.ToString(); }
			set{ krigingSettings.XQDrift = Convert.ToBoolean(value); }
		}
		#endregion
		#region YQDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string YQDrift{
			get{ return krigingSettings.YQDrift.ToString(); }
			set{ krigingSettings.YQDrift = Convert.ToBoolean(value); }
		}
		#endregion
		#region XYDrift
		[TypeConverter( typeof( BoolRelationConverter ) )]
		[Category ("Details")]
		public string XYDrift{
			get{ return krigingSettings.XYDrift.ToString(); }
			set{ krigingSettings.XYDrift = Convert.ToBoolean(value); }
		}
		#endregion

		#region Estimate
        [ComponentProperty(false)]
		public KrigingEstimateTypes Estimate{
			get{ return krigingSettings.Estimate; }
			set{ krigingSettings.Estimate = value; }
		}
		#endregion

		#region NuggetCte
        [ComponentProperty(false)]
		public double NuggetCte{
			get{ return krigingSettings.NuggetCte; }
			set{ krigingSettings.NuggetCte = value; }
		}
		#endregion

		#region Variograms
		/// <summary>
		/// The getter hands out the live list, so edits made in UIEditvariogram change the settings
		/// in place; assigning replaces the list reference.
		/// </summary>
		[Editor(typeof(UIEditvariogram),typeof(UITypeEditor))]
		public ArrayList Variograms{
			get{ return krigingSettings.Variograms; }
			set{ krigingSettings.Variograms = value; }
		}
		#endregion
		#endregion
		#region MinTrimmingLimit
        /// <summary>
        /// Trimming limits are stored unchecked, with no rule that the minimum stays below the
        /// maximum.
        /// </summary>
        [ComponentProperty(false)]
		public float MinTrimmingLimit{
			get{ return krigingSettings.MinTrimmingLimit; }
			set{ krigingSettings.MinTrimmingLimit = value; }
		}
		#endregion
		#region MaxTrimmingLimit
        [ComponentProperty(false)]
		public float MaxTrimmingLimit{
			get{ return krigingSettings.MaxTrimmingLimit; }
			set{ krigingSettings.MaxTrimmingLimit = value; }
		}
		#endregion

		#region Fields
		private KrigingInterpolationSettings krigingSettings;
		#endregion
	}
	#endregion
}
