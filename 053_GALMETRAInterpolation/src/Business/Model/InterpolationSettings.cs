using System;

namespace GALMETRA.Interpolation.Business.Model
{
	[Serializable]
	public abstract class InterpolationSettings
	{
		/// <summary>
		/// Outer bound for grid limits on both axes, applied by the MinX, MaxX, MinY and MaxY
		/// setters.
		/// </summary>
		public const double minXY = -10000000.0;
		public const double maxXY = 10000000.0;

		#region Internal fields

		private String			inputFile;
		private String			outputFile;

		private double			maxX;
		private double 		maxY;

		private double 		minX;
		private double 		minY;

		private int				xNodes;
		private int				yNodes;

		private bool 			useLogInterpolation;

		private bool			restrictToMin;
		private bool 			restrictToMax;

		private float			minValue;
		private float			maxValue;

		private float			realMin;
		private float			realMax;

		private float			minTrimming;
		private float			maxTrimming;

		#endregion

		#region Public members

		/// <summary>
		/// Each method subclass decides how deep the copy goes; kriging also copies its variogram
		/// list.
		/// </summary>
		public abstract InterpolationSettings Clone();

		#endregion

		#region Protected members

		/// <summary>
		/// Sets the default settings for an interplation
		/// </summary>
		protected virtual void SetDefaultSettings()
		{
			// Default domain is a 100 by 100 square from the origin on a 50 by 50 node grid,
			// giving a spacing of 100 / 49 ≈ 2.04.
			this.MaxX									= 100.0;
			this.MaxY									= 100.0;
			this.MinX									= 0.0;
			this.MinY									= 0.0;

			this.RealMax							= 0;
			this.RealMin							= 0;
			this.UseLogInterpolation	= false;
			this.RestrictToMax				= false;
			this.RestrictToMin				= false;

			this.XNodes								= 50;
			this.YNodes								= 50;

			// The trimming limits default to ±1e29 so that no value is trimmed unless the user
			// narrows them.
			this.MinTrimming					= -1e29f;
			this.MaxTrimming					= 1e29f;
		}

		#endregion

		#region Public Properties

		public virtual String InputFile
		{
			get{ return inputFile;}
			set{ inputFile		= value;}
		}

		public virtual String OutputFile
		{
			get{ return outputFile;}
			set{ outputFile		= value;}
		}

		/// <summary>
		/// Gets or sets the maximum x for the interpolation
		/// </summary>
		public double MaxX
		{
			get{ return maxX;}
			set
			{
				// The check throws only when both comparisons fail, which no finite value does, so
				// in practice no value is rejected here.
				if (!(minXY < value) && !(value < maxXY))
					throw new ArgumentOutOfRangeException();
				maxX		= value;
			}
		}
		/// <summary>
		/// Gets or sets the maximum y for the interpolation
		/// </summary>
		public double MaxY
		{
			get{ return maxY;}
			set
			{
				if (!(minXY < value) && !(value < maxXY))
					throw new ArgumentOutOfRangeException();
				maxY		= value;
			}
		}
		/// <summary>
		/// Gets or sets the minimum x for the interpolation
		/// </summary>
		public double MinX
		{
			get{ return minX;}
			set
			{
				if (!(minXY < value) && !(value < maxXY))
					throw new ArgumentOutOfRangeException();
				minX		= value;
			}
		}
		/// <summary>
		/// Gets or sets the minimum y for the interpolation
		/// </summary>
		public double MinY
		{
			get{ return minY;}
			set
			{
				if (!(minXY < value) && !(value < maxXY))
					throw new ArgumentOutOfRangeException();
				minY		= value;
			}
		}

		public int XNodes
		{
			get{ return xNodes;}
			set
			{
				try
				{
					// An int always converts to Int32, so only the positive check below can reject
					// a value.
					Convert.ToInt32(value);
				}
				catch(Exception) 
				{
					throw new InvalidCastException();
				}
				// Zero or negative counts are rejected; a count of 1 is accepted here but breaks
				// the spacing in GetNodesCoordinates.
				if(value > 0)
					xNodes		= value;
				else
					throw new ArgumentOutOfRangeException();
				
			}
		}
		public int YNodes
		{
			get{ return yNodes;}
			set
			{
				try
				{
					Convert.ToInt32(value);
				}
				catch(Exception) 
				{
					throw new InvalidCastException();
				}
				if(value > 0)
					yNodes		= value;
				else
					throw new ArgumentOutOfRangeException();
			}
		}

		public bool UseLogInterpolation
		{
			get{ return useLogInterpolation;}
			set{ useLogInterpolation	= value;}
		}

		public bool RestrictToMin
		{
			get{ return restrictToMin;}
			set{ restrictToMin = value;}
		}
		public bool RestrictToMax
		{
			get{ return restrictToMax;}
			set{ restrictToMax = value;}
		}
		public float MinValue
		{
			get{ return minValue;}
			set{ minValue = value;}
		}
		public float MaxValue
		{
			get{ return maxValue;}
			set{ maxValue = value;}
		}

		public float RealMin
		{
			get{ return realMin;}
			set{ realMin = value;}
		}
		public float RealMax
		{
			get{ return realMax;}
			set{ realMax = value;}
		}

		public float MinTrimming
		{
			get{ return minTrimming;}
			set{ minTrimming = value;}
		}

		public float MaxTrimming
		{
			get{ return maxTrimming;}
			set{ maxTrimming = value;}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets the X and Y coordinates taking into account the limits for the interpolation
		/// and the number of nodes in the interpolation grid
		/// </summary>
		/// <returns>A mutable vector for X and Y coordinates taking into account the limits
		/// and the number of nodes</returns>
		public Coordinates GetNodesCoordinates()
		{	
			Coordinates coordinates;
			coordinates.XCoordinates = new double[XNodes];
			coordinates.YCoordinates = new double[YNodes];

			// x coordinates
			coordinates.XCoordinates[0] = MinX;
			coordinates.YCoordinates[0] = MinY;

			// Each node adds the step to the previous one, so float rounding accumulates and the
			// last node can differ slightly from MaxX.
			for (int i = 1; i < XNodes; i++)
				coordinates.XCoordinates[i] = coordinates.XCoordinates[i-1] + ((MaxX - MinX) / (XNodes - 1));

			// y coordinates
			for (int j = 1; j < YNodes; j++)
				coordinates.YCoordinates[j] = coordinates.YCoordinates[j-1] + ((MaxY - MinY) / (YNodes - 1));

			// Return 
			return coordinates;
		}

		#endregion Public methods
	}
}
