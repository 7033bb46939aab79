/*
 * Holds the settings of one plot: name, size, location, background, title, legend, filter, bar
 * colour schema, default series type, and the left and bottom axes. Serialization is explicit.
 * GetObjectData writes a fixed list of keys, and the deserializing constructor switches on each
 * key it finds, so a new field must be added in both places to survive a round trip. Setters check
 * size, location and spacing. PlotName also asks the design controller to keep names unique within
 * the current plot template.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using telnetia.ColorClassification;

namespace telnetia.aoc.business
{
    [Serializable()]
    public class PlotSettings : System.Runtime.Serialization.ISerializable
    {
    	#region Fields
        /// <summary>
        /// Default series type; Line on a new plot.
        /// </summary>
        private	 SeriesType     m_DefaultSeriesType;

        /// <summary>
        /// The name constructor sets neither filterActive nor filter, so a new plot starts with the
        /// filter off and at 0.
        /// </summary>
        private		bool			filterActive;
        private		double			filter;
    	private     string          plotName;
	    private     Size            plotSize;
	    private     Point           plotLocation;
	    private     Color	        backGroundColor;
		/// <summary>
		/// Written under the key "colorSchema" rather than the field name; null until set.
		/// </summary>
		private ColorSchema         barColorSchema;
	    private     string          plotTitle;
	    private     bool            plotTitleVisible;
	    private     Font            plotTitleFont;
	    private     Color           plotTitleColor;
	    private     TitleAlignment  plotTitleAlignment;
        private     Alignment     legendAlignment;
	    private     LegendStyle     legendStyle;
	    /// <summary>
	    /// vertSpacing, legendInverted and legendCheckBoxes are not set by the name constructor, so
	    /// a new plot has 0 and false.
	    /// </summary>
	    private     int             vertSpacing;
	    private     bool            legendInverted;
	    private     bool            legendCheckBoxes;
	    private     bool            legendVisible;
	    private     bool            legendFontSeriesColor = false;
	    /// <summary>
	    /// The name constructor gives each plot its own pair of axes.
	    /// </summary>
	    private     PlotAxis        leftAxis;
	    private     PlotAxis 		bottomAxis;
        #endregion

        #region Serialization methods.

        public static void Log(string msg)
        {
            
        }

        /// <summary>
        /// Each key must match a case label in the deserializing constructor, or the value is
        /// skipped on reading.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {            
            info.AddValue( "m_DefaultSeriesType"       ,m_DefaultSeriesType );
            info.AddValue( "plotName"           ,plotName           );
            info.AddValue( "plotLocation"       ,plotLocation       );
            info.AddValue( "plotSize"           ,plotSize           );
            info.AddValue( "backGroundColor"    ,backGroundColor    );
            info.AddValue( "plotTitle"          ,plotTitle          );
            info.AddValue( "plotTitleFont"      ,plotTitleFont      );
			info.AddValue( "plotTitleVisible"   ,plotTitleVisible   );
			info.AddValue( "plotTitleColor"		,plotTitleColor     );
            info.AddValue( "plotTitleAlignment" ,plotTitleAlignment );
            info.AddValue( "legendAlignment"    ,legendAlignment    );
            info.AddValue( "legendStyle"        ,legendStyle        );
            info.AddValue( "vertSpacing"        ,vertSpacing        );
            info.AddValue( "legendInverted"     ,legendInverted     );
            info.AddValue( "legendCheckBoxes"   ,legendCheckBoxes   );
            info.AddValue( "legendVisible"      ,legendVisible      );
            info.AddValue( "legendFontSeriesColor",legendFontSeriesColor);
            info.AddValue( "leftAxis"           ,leftAxis           );
            info.AddValue( "bottomAxis"         ,bottomAxis     );
            info.AddValue( "filter"             ,this.filter        );     
            info.AddValue( "filterActive"       ,this.filterActive  );
            info.AddValue( "colorSchema"        ,barColorSchema      );
        }
        #endregion //Serialization methods.

        #region Constructors
        /// <summary>
        /// Default settings of a new plot named name: title shown, legend on the right, axes
        /// at their defaults.
        /// </summary>
        public PlotSettings(string name)
        {
            m_DefaultSeriesType = SeriesType.Line;
            plotName = name;
            // A new plot is 400 by 300 at the origin, and its title starts as the plot name.
            plotSize = new Size(400, 300);
            plotLocation = new Point(0, 0);
            backGroundColor = Color.White;
            plotTitle = name;
            plotTitleVisible = true;
            plotTitleFont = new Font("Arial", 10, FontStyle.Bold);
            plotTitleColor = Color.Black;
            plotTitleAlignment = TitleAlignment.Center;
            legendAlignment = Alignment.Right;
            legendStyle = LegendStyle.Automatic;
            legendVisible = true;
            leftAxis = new PlotAxis(AxesLocation.Left);
            bottomAxis = new PlotAxis(AxesLocation.Bottom);
        }

        /// <summary>
        /// Reads back the values GetObjectData wrote, by key; keys that older versions did not
        /// write keep their defaults.
        /// </summary>
        public PlotSettings(SerializationInfo info, StreamingContext context)
        {
            // Set before the loop so the title stays visible and black without those keys; other
            // absent fields keep type defaults, such as a null plotTitleFont.
            plotTitleVisible = true;
            plotTitleColor = Color.Black;
            // Keys with no matching case are ignored, so streams with extra keys still load.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "m_DefaultSeriesType": m_DefaultSeriesType = (SeriesType)info.GetValue(entry.Name, typeof(SeriesType)); break;
                    case "plotName": plotName = info.GetString(entry.Name); break;
                    case "plotLocation": plotLocation = (Point)info.GetValue(entry.Name, typeof(Point)); break;
                    case "plotSize": plotSize = (Size)info.GetValue(entry.Name, typeof(Size)); break;
                    case "backGroundColor": backGroundColor = (Color)info.GetValue(entry.Name, typeof(Color)); break;
                    case "plotTitle": plotTitle = info.GetString(entry.Name); break;
                    case "plotTitleFont": plotTitleFont = (Font)info.GetValue(entry.Name, typeof(Font)); break;
                    case "plotTitleVisible": plotTitleVisible = info.GetBoolean(entry.Name); break;
                    case "plotTitleColor": plotTitleColor = (Color)info.GetValue(entry.Name, typeof(Color)); break;
                    case "plotTitleAlignment": plotTitleAlignment = (TitleAlignment)info.GetValue(entry.Name, typeof(TitleAlignment)); break;
                    case "legendAlignment": legendAlignment = (Alignment)info.GetValue(entry.Name, typeof(Alignment)); break;
                    case "legendStyle": legendStyle = (LegendStyle)info.GetValue(entry.Name, typeof(LegendStyle)); break;
                    case "vertSpacing": vertSpacing = info.GetInt32(entry.Name); break;
                    case "legendInverted": legendInverted = info.GetBoolean(entry.Name); break;
                    case "legendCheckBoxes": legendCheckBoxes = info.GetBoolean(entry.Name); break;
                    case "legendVisible": legendVisible = info.GetBoolean(entry.Name); break;
                    case "legendFontSeriesColor": legendFontSeriesColor = info.GetBoolean(entry.Name); break;
                    // Nested axes come back through PlotAxis's own deserializing constructor.
                    case "leftAxis": leftAxis = (PlotAxis)info.GetValue(entry.Name, typeof(PlotAxis)); break;
                    case "bottomAxis": bottomAxis = (PlotAxis)info.GetValue(entry.Name, typeof(PlotAxis)); break;
                    case "filter": filter = info.GetDouble(entry.Name); break;
                    case "filterActive": filterActive = info.GetBoolean(entry.Name); break;
                    case "colorSchema": barColorSchema = (ColorSchema)info.GetValue(entry.Name, typeof(ColorSchema)); break;
                }
            }
        }
        #endregion //Constructors

        #region Get and Set methods
        public SeriesType DefaultSeriesType
        {
            get { return m_DefaultSeriesType; }
            set { m_DefaultSeriesType = value; }
        }
		
        public bool FilterActive 
        {
            get{return filterActive;}
            set{filterActive =value;}
        }

        /// <summary>
        /// Zero is allowed; negatives and NaN fail the test and throw ArgumentOutOfRangeException.
        /// </summary>
        public double Filter 
        {
            get{return filter;}
            set
            {
                if(value>=0)filter =value;
                else throw new ArgumentOutOfRangeException();
            }
        }

		/// <summary>
		/// Only this setter checks uniqueness; the constructors store the name directly. The lookup
		/// uses the current plot template, so names are unique per template.
		/// </summary>
		public string PlotName
		{
			get {return plotName;}
			set 
			{ 
				int currTemp = TaoDesignController.Instance.GetCurrentPlotTemplate();
				if (TaoDesignController.Instance.PlotNameExists(value,currTemp))
					throw new AquaChartingException("Business.TaoDesignController.PlotNameAlreadyExist");
				plotName = value;
			}
		}
		

		public Size PlotSize 
		{
		    get {return plotSize;}
		    set
		    {
				    // Both sides must be at least 1; a width or height of 0 or less throws.
				    if(value.Height <=0 || value.Width<=0)
					    throw new AquaChartingException("Business.PlotSettings.InvalidPlotSize");
				    plotSize = value;
		    }
		}

		public Point PlotLocation
		{
		    get {return plotLocation;}
		    set
		    {
				    // The origin is allowed; only negative coordinates throw.
				    if(value.X <0 || value.Y<0)
					    throw new AquaChartingException("Business.PlotSettings.InvalidPlotLocation");
				    plotLocation = value;			
		    }
		}
	
		public Color BackGroundColor
		{
			get {return backGroundColor;}
			set {backGroundColor = value;}
		}

        public ColorSchema BarColorSchema
        {
            get { return barColorSchema; }
            set { barColorSchema = value; }
        }

		public string PlotTitle
		{
			get { return plotTitle; }
			set { plotTitle = value; }
		}

        public bool PlotTitleVisible
        {
            get { return plotTitleVisible; }
            set { plotTitleVisible = value; }
        }

		public Font PlotTitleFont
		{
			get { return plotTitleFont; }
			set { plotTitleFont = value; }
		}

        public Color PlotTitleColor
        {
            get { return plotTitleColor; }
            set { plotTitleColor = value; }
        }
		
		public TitleAlignment PlotTitleAlignment
		{
			get {return plotTitleAlignment;}
			set
			{
				plotTitleAlignment = value;
			}
		}

        public Alignment LegendAlignment
        {
            get { return legendAlignment; }
            set { legendAlignment = value; }
        }
		
		public LegendStyle LegendStyle
		{
			get {return legendStyle;}
			set
			{
				legendStyle=value;
			}
		}

		public int VertSpacing
		{
			get {return vertSpacing;}
			set 
			{
                // Zero is allowed; only negatives throw.
                if (value < 0)
                    throw new AquaChartingException("Business.PlotSettings.InvalidValue");
				vertSpacing = value;
			}
		}

		public bool LegendInverted
		{
			get {return legendInverted;}
			set {legendInverted = value;}
		}

		public bool LegendCheckBoxes
		{
			get {return legendCheckBoxes;}
			set {legendCheckBoxes = value;}
		}

		public bool   LegendVisible
		{
			get {return legendVisible;}
			set { legendVisible = value;}
		}

        public bool LegendFontSeriesColor
        {
            get { return legendFontSeriesColor; }
            set { legendFontSeriesColor = value; }
        }

		/// <summary>
		/// The getter returns the PlotAxis object itself, so changes through it apply to this plot
		/// at once; the setter replaces it without checks, null included.
		/// </summary>
		public PlotAxis LeftAxis
		{
			get {return leftAxis;}	
			set {leftAxis = value;}
		}

		public PlotAxis BottomAxis
		{
			get {return bottomAxis;}
			set {bottomAxis = value;}
		}
		#endregion //Get and Set methods
	}
}
