/*
 * Holds kriging parameters on top of the shared interpolation settings. The constructor creates
 * the variogram list, and the factory then applies the base defaults followed by
 * ResetAdvancedSettings, which needs that list to exist. Setting InputFile or OutputFile also
 * derives the parameter, output and debug file paths from the new name. Clone copies every
 * Variogram into a new list, so the copy and the original can be edited separately.
 */
using System;
using System.IO;
using System.Collections;

namespace GALMETRA.Interpolation.Business.Model
{
	[Serializable]
	public class KrigingInterpolationSettings : InterpolationSettings
	{
		#region Private fields

		private double							nuggetCte;

		private ArrayList					variograms;

		private KrigingTypes	krigingType;
		private bool					isPointPerBlock;

		private int						pointsPerBlockX;
		private int 					pointsPerBlockY;

		private int						minPointsForBlockingKrig;
		private int						maxPointsForBlockingKrig;

		private double				maxRadius;
		private double				minRadius;

		private float					angleOne;
		private float					angleTwo;

		private float					maxTrimmingLimit;
		private float					minTrimmingLimit;

		/// <summary>
		/// Public, and also exposed through SKMean; both reach the same storage.
		/// </summary>
		public float					skMean;

		private bool					xDrift;
		private bool					yDrift;
		private bool					xQDrift;
		private bool					yQDrift;
		private bool					xyDrift;

		private KrigingEstimateTypes	estimate;

		private String				paramFile;
		private String				debugFile;
		private String				krigingOutputFile;

		#endregion

		#region Public methods

		/// <summary>
		/// Order matters here: the constructor creates the variogram list before SetDefaultSettings
		/// fills it with ten entries.
		/// </summary>
		public	static KrigingInterpolationSettings GetDefaultInterpolationSettings()
		{
			KrigingInterpolationSettings settings = new KrigingInterpolationSettings();
			settings.SetDefaultSettings();
			return settings;
		}

		public KrigingInterpolationSettings() : base()
		{
			variograms					= new ArrayList();
		}

		/// <summary>
		/// Restablish all advanced settings to their default values
		/// </summary>
		public void ResetAdvancedSettings()
		{
			// Requires Variograms to be non-null: a null list skips the Clear below, but the Add
			// in the loop then throws NullReferenceException. File paths, drift flags,
			// IsPointPerBlock and SKMean keep their current values.
			PointsPerBlockX			= 1;
			PointsPerBlockY			= 1;

			MinPointsForBlockingKrig	= 1;
			MaxPointsForBlockingKrig	= 100;
			// MaxRadius and MinRadius both start at 100.
			MaxRadius					= 100;
			MinRadius					= 100;

			AngleOne					= 0.0f;
			AngleTwo					= 0.0f;

			KrigingType					= KrigingTypes.Ordinary;

			Estimate					= KrigingEstimateTypes.variable;

			NuggetCte					= 0.2;

			//Limits
			MinTrimmingLimit			= -1e29f;
			// Writes the field directly; MaxTrimmingLimit has no check, so this has the same
			// effect as going through the property.
			maxTrimmingLimit			= 1e29f;
			
			//Setting Variograms
			if (Variograms != null)
				Variograms.Clear();

			Variogram variogram;
			// Rebuilds exactly ten variograms, each with the Power model and unit ranges. After a
			// reset Variograms.Count is 10, and only index 0 has UseVariogram true; the other nine
			// keep the default false.
			for (int i = 0; i < 10; i ++)
			{
				variogram						= new Variogram();

				variogram.AngleOne				= 0;
				variogram.AngleTwo				= 0;
				variogram.CParameter			= 1;
				variogram.MaxHorizontalRange	= 1;
				variogram.MinHorizontalRange	= 1;
				variogram.VerticalRange			= 1;
				variogram.VariogramModel		= Variogram.VariogramModels.Power;

				if (i == 0)
				{
					variogram.UseVariogram		= true;
				}

				Variograms.Add(variogram);
			}

		}

		/// <summary>
		/// Declared private and not marked override, so it hides the inherited virtual method. The
		/// factory above reaches this version, while a call made through an InterpolationSettings
		/// reference runs only the base defaults.
		/// </summary>
		private void SetDefaultSettings()
		{
			base.SetDefaultSettings();
			this.ResetAdvancedSettings();
		}

		#endregion Public Methods

		#region Public properties

		public override String InputFile
		{
			get { return base.InputFile; }
			// Also sets ParamFile to the same path with a .par extension, so "data/wells.txt"
			// gives "data/wells.par". Any value set directly on ParamFile before this is
			// overwritten.
			set
			{
				base.InputFile	= value;
				paramFile		= Path.ChangeExtension(value, ".par");
			}
		}

		public override String OutputFile
		{
			get{ return base.OutputFile; }
			// Derives KrigingOutputFile and DebugFile by swapping the extension, so "grid.grd"
			// gives "grid.out" and "grid.dbg". Any earlier values of those two properties are
			// replaced.
			set
			{
				base.OutputFile		= value;
				krigingOutputFile	= Path.ChangeExtension(value, ".out");
				debugFile			= Path.ChangeExtension(value, ".dbg");
			}
		}

		public String ParamFile
		{
			get{ return paramFile;}
			set{ paramFile = value;}
		}

		public String DebugFile
		{
			get{ return debugFile;}
			set{ debugFile		= value;}
		}

		public String KrigingOutputFile
		{
			get{ return krigingOutputFile;}
			set{ krigingOutputFile		= value;}
		}

		public bool IsPointPerBlock
		{
			get{ return isPointPerBlock;}
			set{ isPointPerBlock		= value;}
		}

		public int PointsPerBlockX
		{
			get{ return pointsPerBlockX;}
			set{ pointsPerBlockX		= value;}
		}

		public int PointsPerBlockY
		{
			get{ return pointsPerBlockY;}
			set{ pointsPerBlockY		= value;}
		}

		public int MinPointsForBlockingKrig
		{
			get{ return minPointsForBlockingKrig;}
			set{ minPointsForBlockingKrig		= value;}
		}

		public int MaxPointsForBlockingKrig
		{
			get{ return maxPointsForBlockingKrig;}
			set{ maxPointsForBlockingKrig		= value;}
		}
		
		
		public double MinRadius
		{
			get{ return minRadius;}
			set{ minRadius		= value;}
		}
		
		public double MaxRadius
		{
			get{ return maxRadius;}
			set{ maxRadius		= value;}
		}

		public float AngleOne
		{
			get{ return angleOne;}
			set{ angleOne		= value;}
		}

		public float AngleTwo
		{
			get{ return angleTwo;}
			set{ angleTwo		= value;}
		}

		public KrigingTypes KrigingType
		{
			get{ return krigingType;}
			set{ krigingType		= value;}
		}

		public float SKMean
		{
			get{ return skMean;}
			set{ skMean		= value;}
		}

		public bool XDrift
		{
			get{ return xDrift;}
			set{ xDrift		= value;}
		}
		
		public bool YDrift
		{
			get{ return yDrift;}
			set{ yDrift		= value;}
		}
		
		public bool XQDrift
		{
			get{ return xQDrift;}
			set{ xQDrift		= value;}
		}
		
		public bool YQDrift
		{
			get{ return yQDrift;}
			set{ yQDrift		= value;}
		}
		
		public bool XYDrift
		{
			get{ return xyDrift;}
			set{ xyDrift		= value;}
		}

		public KrigingEstimateTypes Estimate
		{
			get{ return estimate;}
			set{ estimate		= value;}
		}
		#endregion Public properties

		#region Public Properties

		public double NuggetCte
		{
			get{ return nuggetCte;}
			set{ nuggetCte = value;}
		}

		/// <summary>
		/// The setter stores the caller's list itself, so later changes to that list show up here.
		/// </summary>
		public ArrayList Variograms
		{
			get{ return variograms;}
			set{ variograms = value;}
		}

		public float MinTrimmingLimit
		{
			get{ return minTrimmingLimit; }
			set{ minTrimmingLimit		= value; }
		}

		public float MaxTrimmingLimit
		{
			get{ return maxTrimmingLimit; }
			set{ maxTrimmingLimit		= value; }
		}

		#endregion Public Properties

		
		public override InterpolationSettings Clone() 
		{ 
			// MemberwiseClone leaves the clone pointing at this object's variogram list, which is
			// why the list is replaced below.
			KrigingInterpolationSettings clone = (KrigingInterpolationSettings)this.MemberwiseClone();
			if (variograms != null)
			{
				clone.variograms = new ArrayList();
				foreach (object item in variograms)
				{
					// Items that are not Variogram objects are added unchanged and stay shared
					// between the original and the clone.
					Variogram source = item as Variogram;
					if (source == null)
					{
						clone.variograms.Add(item);
						continue;
					}
					// Copies each Variogram property by hand, so a property added to Variogram
					// must also be copied here or clones reset it to its default. Clearing
					// UseVariogram on the clone's first entry leaves the original's first entry
					// true.
					Variogram copy				= new Variogram();
					copy.UseVariogram			= source.UseVariogram;
					copy.MaxHorizontalRange		= source.MaxHorizontalRange;
					copy.MinHorizontalRange		= source.MinHorizontalRange;
					copy.VerticalRange			= source.VerticalRange;
					copy.AngleOne				= source.AngleOne;
					copy.AngleTwo				= source.AngleTwo;
					copy.CParameter				= source.CParameter;
					copy.VariogramModel			= source.VariogramModel;
					clone.variograms.Add(copy);
				}
			}
			return clone;
		}

	}
}
