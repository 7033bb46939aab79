/*
 * Holds the display settings of one chart axis: its location, pen, title, limits, tick interval
 * and label formats. Serialization uses reflection over the instance fields, so each field is
 * written and read under its own name without per-field code. Reading back tolerates streams that
 * lack a field and gives a few known fields fixed values. Several setters reject negative numbers,
 * and DateTimeFormat accepts only a fixed set of patterns.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace telnetia.aoc.business
{
	[Serializable()] 
    public class PlotAxis : System.Runtime.Serialization.ISerializable
    {
    	#region Fields
    	/// <summary>
    	/// Set only by the constructor or by deserialization; there is no setter.
    	/// </summary>
    	private     AxesLocation    axis;
        private     int             axisPenWidth = 1;
        private     bool            axisVisible = true;
        private     bool            axisInverted = false;
        private     bool            axisLogScale;
        private     bool            axisShowGrig;
        private     GridStyle       axisGridStyle;
        private     string          axisTitle = "";
        private     bool            axisTitleVisible = true;
        private     int             axisTitleAngle;
        private     Font            axisTitleFont;
        private     Color           axisTitleColor;
        private     double          axisMaxValue;
        private     double          axisMinValue;
        private     double          axisAutoMaxValue;
        private     double          axisAutoMinValue;
        /// <summary>
        /// Kept beside the manual and automatic limit pairs; this class stores both pairs and does
        /// not choose between them.
        /// </summary>
        private     bool            axisAutoMax = true;
        private     bool            axisAutoMin = true;
        private     AxesTickInterval    tickInterval =  AxesTickInterval.Day;
        /// <summary>
        /// A .NET custom numeric format: group separators, at least one integer digit and up to
        /// three decimals, so 1234.5 shows as "1,234.5".
        /// </summary>
        private     string          tickLabelFormat = "#,##0.###";
        private     int             tickLabelAngle;
        private     Font            tickLabelFont;
        private     Color           tickLabelColor;
        private     string          dateTimeFormat = "M/d/yyyy";
        #endregion

        #region Serialization methods.
        /// <summary>
        /// Each value is keyed by its field name, and the deserializing constructor looks fields up
        /// by those exact names.
        /// </summary>
        public    void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            FieldInfo [] finfo = this.GetType().GetFields(
                System.Reflection.BindingFlags.NonPublic | 
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.Public);

            foreach ( FieldInfo fi in finfo)
            {
                string  sKey       = fi.Name;
                object  val        = fi.GetValue(this);

                info.AddValue( sKey, val);
            }
        }

        /// <summary>
        /// Field initializers run first; then every field is overwritten from the stream with its
        /// declared type. A field that is missing or can't be read gets the catch value instead.
        /// tickInterval becomes Hour, not the Day a new axis starts with, and any field not listed
        /// there is set from null.
        /// </summary>
        public PlotAxis(SerializationInfo info, StreamingContext context)
        {
			FieldInfo [] finfo = this.GetType().GetFields(
				System.Reflection.BindingFlags.NonPublic | 
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Public);
			foreach ( FieldInfo fi in finfo )
			{
				Type fiT       = fi.FieldType;
				string sKey    = fi.Name;
				object val     = null ;
				try
				{
					val = info.GetValue( sKey, fiT );
				}
					catch(Exception){
						//here if field not serialized and cannot be set in contructor
						if(sKey.Equals("tickInterval"))val = AxesTickInterval.Hour;
						else if(sKey.Equals("dateTimeFormat"))val = "M/d/yyyy";
						else if(sKey.Equals("axisInverted"))val= false;
						else val=null;
					}
				fi.SetValue( this, val);
			}
        }
        #endregion //Serialization methods.

        #region Constructors
        /// <summary>
        /// A new axis starts with Arial 8 tick labels, an Arial 10 title, black text, solid grid
        /// lines and a daily tick interval; other fields keep their initializers or type defaults.
        /// </summary>
        public PlotAxis(AxesLocation axis)
        {
          this.TickLabelFont				= new Font("Arial", 8);
		  this.TickLabelColor				= Color.Black;
		  this.AxisTitleFont				= new Font("Arial", 10);
		  this.AxisGridStyle				= GridStyle.Solid;
		  this.AxisTitleColor				= Color.Black;
		  this.dateTimeFormat				= "M/d/yyyy";
		  this.tickInterval					= AxesTickInterval.Day;
          this.axis = axis;
        }
        #endregion //Constructors

        #region Get methods

		/// <summary>
		/// Returns the interval in days: a minute is 1/1440 and an hour 1/24 of a day, a month
		/// counts as 30, and any unlisted value as 365. Example: Hour gives about 0.0417.
		/// </summary>
		public static double GetIntValue(AxesTickInterval interval)
		{
			switch (interval)
			{
				case AxesTickInterval.Min: return 1/1440.0;
				case AxesTickInterval.Hour: return 1/24.0;
				case AxesTickInterval.Day: return 1;
				case AxesTickInterval.Month: return 30;
				default : return 365;
			}		
		}


		#endregion
		
		#region Set methods

		public AxesTickInterval TickInterval
		{
			get{return tickInterval;}
			set {tickInterval = value;}
		}		
		
		public AxesLocation Axis
        {
            get {return axis;}
        }

        /// <summary>
        /// Zero is allowed; only negative widths throw.
        /// </summary>
        public int AxisPenWidth
        {
            get {return axisPenWidth;}
            set
            {
				if(value <0)
					throw new AquaChartingException("Business.PlotSettings.InvalidValue");
                axisPenWidth = value;
            }
        }

        public bool	AxisVisible
        {
            get {return axisVisible;}
            set {axisVisible = value;}
        }

        public bool	AxisInverted
        {
            get {return axisInverted;}
            set {axisInverted = value;}
        }

        public bool	AxisLogScale
        {
            get {return axisLogScale;}
            set
            {
                try
                {
                    axisLogScale = value;
                }
                catch(Exception)
                {
                    throw new AquaChartingException("business.PlotAxis.ErrorSetLogarithimcAxis");
                }
            }
        }

        public bool	AxisShowGrig
        {
            get {return axisShowGrig;}
            set {axisShowGrig = value;}
        }

        public GridStyle AxisGridStyle
        {
            get {return axisGridStyle;}
            set {axisGridStyle = value;}
        }

        public string AxisTitle
        {
            get {return axisTitle;}
            set {axisTitle = value;}
        }

        public bool	AxisTitleVisible
        {
            get {return axisTitleVisible;}
            set {axisTitleVisible = value;}
        }

        /// <summary>
        /// Only negatives are rejected; there is no upper bound.
        /// </summary>
        public int AxisTitleAngle
        {
            get {return axisTitleAngle;}
			set
			{
				if(value<0)
					throw new AquaChartingException("Business.PlotSettings.InvalidValue");
				axisTitleAngle = value;			
			}
        }

        public Font AxisTitleFont
        {
            get {return axisTitleFont;}
            set {axisTitleFont = value;}
        }

        public Color AxisTitleColor
        {
            get {return axisTitleColor;}
            set {axisTitleColor = value;}
        }

        public double AxisMaxValue
        {
            get {return axisMaxValue;}
            set { axisMaxValue = value;}
        }

        public double AxisMinValue
        {
            get {return axisMinValue;}
            set { axisMinValue = value;	}
        }

        public double AxisAutoMaxValue
        {
            get {return axisAutoMaxValue;}
            set { axisAutoMaxValue = value;}
        }

        public double AxisAutoMinValue
        {
            get {return axisAutoMinValue;}
            set { axisAutoMinValue = value;}
        }

        public bool	AxisAutoMax
        {
            get {return axisAutoMax;}
            set {axisAutoMax = value;}
        }

        public bool	AxisAutoMin
        {
            get {return axisAutoMin;}
            set {axisAutoMin = value;}
        }


        public string TickLabelFormat
        {
            get {return tickLabelFormat;}
            set {tickLabelFormat = value;}
        }

        /// <summary>
        /// Same rule as AxisTitleAngle: zero and up are stored, negatives throw.
        /// </summary>
        public int TickLabelAngle
        {
            get {return tickLabelAngle;}
			set
			{
				if(value < 0)
					throw new AquaChartingException("Business.PlotSettings.InvalidValue");
				tickLabelAngle = value;
			}
        }

        public Font TickLabelFont
        {
            get {return tickLabelFont;}
            set {tickLabelFont = value;}
        }

        public Color TickLabelColor
        {
            get {return tickLabelColor;}
            set {tickLabelColor = value;}
        }

        /// <summary>
        /// Only the seven patterns below are accepted, compared exactly and case-sensitively, so
        /// "MM/dd/yyyy" throws. A null value throws NullReferenceException from Equals, not
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string DateTimeFormat
        {
            get {return dateTimeFormat;}
            set 
            {
                if(         !value.Equals("M/d/yyyy")   &&
                            !value.Equals("MMM")        &&
                            !value.Equals("MMM/yyyy")   &&
                            !value.Equals("yyyy")       &&
                            !value.Equals("MM/yyyy")    &&
                            !value.Equals("hh:mm:ss")   &&
                            !value.Equals("hh:mm:ss tt")
                )
                    throw new ArgumentOutOfRangeException("dateTimeFormat",value,"Invalid axis'DateTimeFormat!");
                dateTimeFormat = value;
            }
        }
		#endregion
	}
}
