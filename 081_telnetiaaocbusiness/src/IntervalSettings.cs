/*
 * Holds the line and marker drawing options for a series interval, with range checks on line width
 * and marker sizes. With ProportionalParameter on, GetProportionalSize scales a marker between
 * MinMarkerSize and MaxMarkerSize by where a value falls between MinValue and MaxValue. With it
 * off, the fixed MarkerSize is used.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace telnetia.aoc.business
{
	[Serializable()]
	public partial class IntervalSettings
	{
		private int			lineWidth;
		private	Color		lineColor;
		private	DashStyle	lineStyle;
		private	bool		lineVisible;
		private	Font		markerFont;
		private Color       markerFontColor;
		private	MarkerSymbol markerSymbol;
		private bool		markerVisible;
		private	Color		markerColor;
		/// <summary>
		/// Public field, returned as the marker size whenever sizing is not proportional.
		/// </summary>
		public	System.Drawing.Size	MarkerSize;
		private	bool		labelVisible;

		/// <summary>
		/// Switches GetProportionalSize between the interpolated size and the fixed MarkerSize.
		/// </summary>
		private	bool		proportionalParameter;
		private System.Drawing.Size minMarkerSize;
		private System.Drawing.Size maxMarkerSize;
		private string		markerPreFix;
		private string		markerPosFix;
		/// <summary>
		/// MinValue and MaxValue bound the value range mapped onto the size range; values outside
		/// it get the end sizes.
		/// </summary>
		private double		minValue;
		private double		maxValue;

		#region Get and Set methods
		public int LineWidth
		{
			get{return lineWidth;}
			set
			{
			    // Zero is accepted; only negative widths are rejected.
			    if(value<0 )
					throw new AquaChartingException("Business.PlotSettings.InvalidPlotWidth");
				lineWidth = value;			
			}
		}

        public Color LineColor
		{
			get{return lineColor;}
			set {lineColor = value;}
		}

        public DashStyle LineStyle
		{
            get{return lineStyle; }
			set {lineStyle = value;}
		}

        public bool LineVisible
		{
			get{return lineVisible;}
			set {lineVisible = value;}
		}
	
		public Font MarkerFont
		{
			get{return markerFont;}
			set {markerFont = value;}
		}

        public Color MarkerFontColor
		{
			get{return markerFontColor;}
			set {markerFontColor = value;}
		}

        public MarkerSymbol  MarkerSymbol
		{
			get{return markerSymbol;}
			set {markerSymbol = value;}
		}

        public bool  MarkerVisible
		{
			get{return markerVisible;}
			set {markerVisible = value;}
		}

        public Color MarkerColor
		{
			get{return markerColor;}
			set {markerColor = value;}
		}

        public bool	LabelVisible
		{
			get{return labelVisible;}
			set {labelVisible = value;}
		}

		public bool	ProportionalParameter
		{
			get{return proportionalParameter;}
			set {proportionalParameter = value;}
		}

		public System.Drawing.Size MinMarkerSize
		{
			get{return minMarkerSize;}
			set
			    {
					// Width and height are checked separately. Nothing requires the minimum to be
					// below the maximum; if it is not, the interpolation runs from larger to
					// smaller.
					if(value.Height <0 || value.Width<0)
						throw new AquaChartingException("Business.PlotSettings.InvalidMinMarkersSeriesSize");
				minMarkerSize = value;				
				}
		}

		public System.Drawing.Size MaxMarkerSize
		{
			get{return maxMarkerSize;}
			set
			    {
				if(value.Height <0 || value.Width<0 )
					throw new AquaChartingException("Business.PlotSettings.InvalidMaxMarkersSeriesSize");
				maxMarkerSize = value;				
				}
		}

		public string MarkerPreFix
		{
			get{return markerPreFix;}
			set {markerPreFix = value;}
		}

		public string MarkerPosFix
		{
			get{return markerPosFix;}
			set {markerPosFix = value;}
		}	
		
		public double MinValue
		{
			get{return minValue;}
			set {minValue = value;}
		}

		public double MaxValue
		{
			get{return maxValue;}
			set {maxValue = value;}
		}
		#endregion //Get and Set methods

		/// <summary>
		/// Both constructors go through InitializeSettings. The one-argument form uses red as the
		/// colour.
		/// </summary>
		public IntervalSettings(bool lineVisible, Color color)
		{
			InitializeSettings(lineVisible,color);
		}
		
		public IntervalSettings( bool lineVisible )
		{
			InitializeSettings(lineVisible,Color.Red);
		}

		public Size GetProportionalSize(double plottedValue)
		{
			if( ProportionalParameter )
				{
				// MinValue is tested first, so if the bounds are reversed, a value below MinValue
				// still gets MinMarkerSize.
				if(plottedValue < MinValue)
					return MinMarkerSize;
				if(plottedValue > MaxValue)
					return MaxMarkerSize;	
				// MaxValue equal to MinValue leaves no range, so the minimum size is used.
				// Example: a range of 0..100, a value of 25 and
				// heights 10..30 give 10 + 20 * 0.25 = 15.
				double prop = maxValue > minValue ? (plottedValue-minValue) / (maxValue-minValue) : 0;
				// Convert.ToInt32 rounds to nearest with ties to even, so 12.5 becomes 12 and 13.5
				// becomes 14.
				return new Size(0,0){Height	= Convert.ToInt32(Convert.ToDouble(MinMarkerSize.Height)	+	Convert.ToDouble(MaxMarkerSize.Height-MinMarkerSize.Height)		*	prop),
									 Width	= Convert.ToInt32(Convert.ToDouble(MinMarkerSize.Width)		+	Convert.ToDouble(MaxMarkerSize.Width-MinMarkerSize.Width)		*	prop)};
				}
			return MarkerSize;															
		}
	}
}
