/*
 * Draws a vertical depth ruler: a border line, minor and major ticks, and optional numeric labels
 * of measured depth or of depth below the collar elevation. Draw first calls UpdateTickIntervals,
 * which, while AutoTicks is on, derives both intervals from the span of the true depth given at
 * construction; otherwise the manually set intervals are used. Elevation labels use the elevation
 * and unit that FillData last read from the data provider's "station" table. DecimalPlaces and
 * LabelFormat keep one numeric format string in step, and SettingsXElements writes the display
 * options out as named settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class ScaleColumn : BHLPColumn
	{
        #region Members
        private bool m_showElevation;
        /// <summary>
        /// Collar elevation, in m_elevationUnit, read by FillData and used by Draw only when
        /// ShowElevation is on.
        /// </summary>
        private double m_elevation;
        private IUnitItem m_elevationUnit;
        private readonly string m_topEntity = string.Empty;
        private readonly string m_bottomEntity = string.Empty;
        private bool m_labelsLeftAligned = true;

        /// <summary>
        /// Numeric format for every label, rebuilt by the DecimalPlaces setter: "0" for no
        /// decimals, "0.00" for two.
        /// </summary>
        private string m_labelFormat = "0";
        private int m_decimalPlaces;

        //Tick stuff
        private bool m_autoTicks = true;
        /// <summary>
        /// Starting intervals, used only while AutoTicks is off; with it on, UpdateTickIntervals
        /// overwrites both. The DisplayUnit setter converts them from the base unit into the
        /// display unit.
        /// </summary>
        private double m_majorTickInterval = 10;
        private double m_minorTickInterval = 2;
        private Color m_majorTickColor = Color.DarkGray;
        private Color m_minorTickColor = Color.DarkGray;

        /// <summary>
        /// Null until first read or a null assignment; both fall back to ParentDepth.BaseUnit.
        /// </summary>
        private IUnitItem m_displayUnit;

        /// <summary>
        /// Backs both LabelFont and the hidden Font property, which unwraps it or replaces it with
        /// a new wrapper.
        /// </summary>
        private FriendlyFont m_labelFont = new FriendlyFont();
        /// <summary>
        /// Its Top to Bottom span sets the automatic tick intervals; the drawn range itself comes
        /// from ParentDepth.
        /// </summary>
        private IDepth m_trueDepth; //should be the top-most depth!

        #endregion

        #region Properties
		[Browsable(false)]
		public override string ColumnType
		{
            get { return Resources.ScaleColumnType; }
		}

        [Category("Ticks"),
        DisplayName("Auto"),
        Description("Automatically determine appropriate major and minor tick intervals"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool AutoTicks
        {
            get
            {
                return m_autoTicks;
            }

            set
            {
                m_autoTicks = value;
                // Turning auto on recalculates right away; turning it off keeps the last computed
                // intervals as the manual ones.
                UpdateTickIntervals();
            }
        }

        [Category("Ticks"),
        DisplayName("Major Tick Interval"),
        Description("How often to show a major tick along the scale")]
        public double MajorTickInterval
        {
            get { return m_majorTickInterval; }
            // A value set here is overwritten at the next Draw while AutoTicks is on.
            set { m_majorTickInterval = value; }
        }

        [Category("Ticks"),
        DisplayName("Minor Tick Interval"),
        Description("How often to show a minor tick along the scale")]
        public double MinorTickInterval
        {
            get { return m_minorTickInterval; }
            set { m_minorTickInterval = value; }
        }

        [Category("Ticks"),
        DisplayName("Major Tick Color"),
        Description("The color of the major tick marks")]
        public Color MajorTickColor
        {
            get { return m_majorTickColor; }
            set { m_majorTickColor = value; }
        }

        [Category("Ticks"),
        DisplayName("Minor Tick Color"),
        Description("The color of the minor tick marks")]
        public Color MinorTickColor
        {
            get { return m_minorTickColor; }
            set { m_minorTickColor = value; }
        }

        [Browsable(false)]
		public override Font Font
		{
            get { return m_labelFont.BaseFont; }
            set { m_labelFont = new FriendlyFont(value); }
		}

        [Category("Labels"),
        DisplayName("Font"),
        Description("The font used to display text in this column.")]
        public FriendlyFont LabelFont
        {
            get { return m_labelFont; }
            set { m_labelFont = value; }
        }

        [Category("Labels")]
        public override Color FontColor
        {
            get { return base.FontColor; }
            set { base.FontColor = value; }
        }

        [Category("Labels"),
        DisplayName("Show Labels"),
        Description("Whether or not the scale values should be visible"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLabels { get; set; }

        [Category("Labels"),
        DisplayName("Label Position"),
        Description("The side of the scale on which to to display the labels"),
        TypeConverter(typeof(LeftRightTypeConverter))]
        public bool LabelsLeftAligned
        {
            get { return m_labelsLeftAligned; }
            set { m_labelsLeftAligned = value; }
        }

        [Category("Labels"),
        DisplayName("Show Elevation"),
        Description("Whether or not the scale should display the measured depth or elevation"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowElevation
        {
            get { return m_showElevation; }
            set { m_showElevation = value; }
        }

        [Category("Labels"),
        DisplayName("Decimal places"),
        Description("The number of decimal places to use when displaying the labels")]
        public int DecimalPlaces
        {
            get { return m_decimalPlaces; }
            set 
            { 
                // Negative input is clamped to 0. Example: 2 gives "0." padded to length 4, that
                // is "0.00".
                m_decimalPlaces = value;
                if (m_decimalPlaces < 0)
                {
                    m_decimalPlaces = 0;
                }
                //build format string
                m_labelFormat = "0";

                if (m_decimalPlaces > 0)
                {
                    m_labelFormat += "."; //add decimal
                    m_labelFormat = m_labelFormat.PadRight(m_decimalPlaces + 2, '0'); //pad with 0's
                }
            }
        }

        [Browsable(false)]
        public string LabelFormat
        {
            get { return m_labelFormat; }
            set
            {
                // Only the count of characters after the last '.' is kept and the format is
                // rebuilt from it, so "#,##0.0" becomes "0.0" and a string without a dot becomes
                // "0".
                if (value.LastIndexOf('.') >= 0)
                {
                    DecimalPlaces = value.Length - value.LastIndexOf('.') - 1;
                }
                else
                {
                    DecimalPlaces = 0;
                }
            }
        }

        [Category("Labels"),
        DisplayName("Display Unit"),
        Description("The unit to display the labels in"),
        TypeConverter(typeof(LengthConverter))]
        public IUnitItem DisplayUnit
        {
            get
            {
                // Lazy default so the unit follows the parent depth until one is chosen.
                if (m_displayUnit == null)
                {
                    m_displayUnit = ParentDepth.BaseUnit;
                }
                return m_displayUnit;
            }
            set
            {
                m_displayUnit = value;

                if (m_displayUnit == null)
                {
                    m_displayUnit = ParentDepth.BaseUnit;
                }

                // The current intervals are treated as base-unit values and converted into the new
                // unit; when the base unit is null they are left unchanged.
                if (ParentDepth.BaseUnit != null)
                {
                    //with this conversion, the tick marks update appropriately.
                    //but if we are automatically calulating the tick values, then don't bother!
                    //we check on the automatic calc below before drawing the ticks
                    m_majorTickInterval = DataManagement.Data.UnitManager.Convert(ParentDepth.BaseUnit, m_displayUnit, m_majorTickInterval);
                    m_minorTickInterval = DataManagement.Data.UnitManager.Convert(ParentDepth.BaseUnit, m_displayUnit, m_minorTickInterval);
                }
            }
        }
        #endregion

        #region Constructor
		public ScaleColumn(IMeasuredDepth parent, IDepth trueDepth, IColumnDataProvider dataProvider) : base(parent, dataProvider)
		{
			// Labels start visible.
			ShowLabels = true;
            m_trueDepth = trueDepth;
		}
        #endregion

        #region Methods
        public override string  ToString()
	    {
	        return "Scale";  
	    }

        public override void Draw(Graphics g, RectangleF boundary)
        {
            // Refreshing first makes the drawing use intervals that match the current true depth
            // and display unit whenever AutoTicks is on.
            UpdateTickIntervals();

            //round to lowest major tick mark interval
            double curVal = ((int)(ParentDepth.Top / MajorTickInterval)) * MajorTickInterval;

            // Checked before the label loop because that loop steps by MajorTickInterval; a zero
            // step would never advance curVal.
            if (curVal == 0 && MajorTickInterval == 0) //infinite loop with the below statement
                throw new ArgumentException("intervalValue and MajorTickInterval cannot be zero!");

            // End of the drawn range in display units; all three loops below stop at it.
            double intervalValue = DataManagement.Data.UnitManager.Convert(ParentDepth.BaseUnit, DisplayUnit, ParentDepth.Bottom);

            //determine the maximum width of the scale labels in Pixels
            var sizeOfLabels = new SizeF(1, 1);
            if (ShowLabels)
            {
                // Measures every label that will be drawn to find the widest, which fixes the
                // space reserved for text; the 1e-10 slack keeps a label falling exactly on the
                // bottom from being dropped by rounding.
                while (curVal <= intervalValue + 0.0000000001)
                {
                    double numberToWrite = curVal;

                    //count from the collar elevation, not from "top".
                    if (ShowElevation == true)
                    {
                        numberToWrite = numberToWrite + DataManagement.Data.UnitManager.Convert(m_elevationUnit, DisplayUnit, m_elevation);
                    }

                    SizeF stringWidth = g.MeasureString(numberToWrite.ToString(m_labelFormat, System.Globalization.CultureInfo.CurrentCulture), Font);
                    if (stringWidth.Width > sizeOfLabels.Width)
                        sizeOfLabels = stringWidth;

                    curVal += MajorTickInterval;
                }
            }

            //Add 2 to the label width for padding, so the scale doesn't look so tight
            sizeOfLabels = new SizeF(sizeOfLabels.Width + 2, sizeOfLabels.Height);

            //depending on the LabelsLeftAligned property, determine the pixel positions of the tick marks
            float verticalLineX = boundary.X + boundary.Width;
            // Left-aligned layout: labels on the left, border line at the right edge, major ticks
            // from the label edge to the line, minor ticks from halfway between. Example: X 0,
            // width 60, labels 20 wide gives major ticks 20 to 60 and minor ticks 40 to 60.
            float majorTickOffset = boundary.X + sizeOfLabels.Width;
            float minorTickOffset = boundary.X + (boundary.Width + sizeOfLabels.Width) / 2;
            
            // Right-aligned mirrors it with the line at the left edge; with the same numbers major
            // ticks span 0 to 40, minor ticks 0 to 20, and labels start at 42.
            if (!m_labelsLeftAligned)
            {
                verticalLineX = boundary.X;
                majorTickOffset = boundary.X + boundary.Width - sizeOfLabels.Width;
                minorTickOffset = boundary.X + (boundary.Width - sizeOfLabels.Width) / 2;
            }

            if (minorTickOffset < 0)
                minorTickOffset = 0; //better than going off the edge or overlapping main tick

            var majorTickPen = new Pen(m_majorTickColor);
            var minorTickPen = new Pen(m_minorTickColor);

            //First, draw the major vertical scale
            g.DrawLine(majorTickPen, verticalLineX, boundary.Y, verticalLineX, boundary.Y + boundary.Height);

            //Second, draw the minor ticks 
            double scaleBottom = DataManagement.Data.UnitManager.Convert(ParentDepth.BaseUnit, DisplayUnit, ParentDepth.Top);
            curVal = scaleBottom;
            // A zero or negative MinorTickInterval draws no minor ticks.
            while (MinorTickInterval > 0 && curVal <= intervalValue)
            {
                double dif = (curVal - scaleBottom);
                double measurementDepth = (double)(intervalValue - scaleBottom);
                // Example: range 100 to 200 with height 500 puts a tick at 150 exactly 250 pixels
                // below boundary.Y.
                float verticalPosition = (float)dif / (float)measurementDepth * boundary.Height + boundary.Y;

                g.DrawLine(minorTickPen, minorTickOffset, verticalPosition, verticalLineX, verticalPosition);
                curVal += MinorTickInterval;
            }

            //Third, draw the primary ticks
            var scaleTextBoundary = new RectangleF(0, 0, 1, 1);
            // Major ticks start at the range top itself rather than the rounded value used for
            // measuring, so the first major tick and its label sit at the very top.
            curVal = scaleBottom;
            while (curVal <= intervalValue)
            {
                double dif = (curVal - scaleBottom);

                float verticalPosition = (float)dif / (float)(intervalValue - scaleBottom) * boundary.Height + boundary.Y;

                g.DrawLine(majorTickPen, majorTickOffset, verticalPosition, verticalLineX, verticalPosition);


                if (m_labelsLeftAligned)
                {
                    // Labels are top-aligned at their tick, 2 pixels in from the column edge or
                    // from the end of the major tick.
                    scaleTextBoundary = new RectangleF(boundary.X + 2, verticalPosition, sizeOfLabels.Width, sizeOfLabels.Height);
                }
                else
                {
                    scaleTextBoundary = new RectangleF(majorTickOffset + 2, verticalPosition, sizeOfLabels.Width, sizeOfLabels.Height);
                }

                if (ShowLabels)
                {
                    double numberToWrite = curVal;

                    //count from the collar elevation, not from "top".
                    if (ShowElevation == true)
                    {
                        double elevation = DataManagement.Data.UnitManager.Convert(m_elevationUnit, DisplayUnit, m_elevation);
                        // Labels then read elevation minus depth: a collar at 250 and a depth of
                        // 30 prints 220.
                        numberToWrite = elevation - numberToWrite;
                    }

                    g.DrawString(
                        numberToWrite.ToString(m_labelFormat, System.Globalization.CultureInfo.CurrentCulture),
                        Font,
                        new SolidBrush(FontColor),
                        scaleTextBoundary);
                }
                // Rounding to 6 places also keeps sums like 0.1 + 0.2 on exact decimal steps, so
                // the last tick is not lost to drift.
                curVal = Math.Round(curVal + MajorTickInterval, 6); //necessary to prevent infinite loop, given high MajorTickIntervals
            }
        }

        /// <summary>
        /// Fills the data for the specified well.
        /// Please note -- all column-specific data should be filled here,
        /// EXCEPT for global parameters.
        /// </summary>
        /// <param name="station"></param>
		public override void FillData(IStation station)
		{
            // Reports inverted sentinels, Top above any real depth and Bottom below any, so the
            // scale claims no depth range of its own.
            UpdateTopAndBottom();

            // Elevation is only needed to label from the collar; without it the station is not
            // read.
            if (ShowElevation == false)
			{
				return;
			}

            // Reset first so a missing table, field or unit leaves labels counting from 0.
            m_elevation = 0;

            var stationTable = _dataProvider.GetTable("station");

            if (stationTable == null)
                return;

            var elevationField = stationTable.GetFieldByName("Elevation");

            if (elevationField == null)
                return;

            // The elevation's unit comes from the field definition, not the station; Draw converts
            // the elevation from it into the display unit.
            m_elevationUnit = elevationField.GetUnitItem();

            if (m_elevationUnit == null)
            {
                Warnings.Add(Resources.NoUnitAssignedToScale);
                return;
            }

            // A station without an elevation keeps 0.
            if (station.Elevation != null) m_elevation = station.Elevation.Value;
        }

        public override void UpdateTopAndBottom()
        {
            Top = double.MaxValue;
            Bottom = double.MinValue;
        }

        public override void ClearEntities()
        {
        }

        /// <summary>
        /// Only the element name is written; the display options are carried by SettingsXElements.
        /// </summary>
        public override XElement  ToXElement()
        {
 	        return new XElement("ScaleColumn");
        }

        private void UpdateTickIntervals()
        {
            // Example: true depth 0 to 250 shown in the base unit gives a major interval of 25 and
            // a minor of 5; both are rounded to six decimals.
            if (m_autoTicks == true)
            {
                m_majorTickInterval = DataManagement.Data.UnitManager.Convert(ParentDepth.BaseUnit, DisplayUnit, (m_trueDepth.Bottom - m_trueDepth.Top) / 10);
                m_minorTickInterval = (m_majorTickInterval) / 5;
                m_majorTickInterval = Math.Round(m_majorTickInterval, 6);
                m_minorTickInterval = Math.Round(m_minorTickInterval, 6);
            }
        }

        public override List<XElement> SettingsXElements()
        {
            var settings = new List<XElement>();

            // The unit id is stored as a float setting.
            AddSetting(settings, "SCALEUNIT", (float)DisplayUnit.UnitId);
            // Stored inverted: true means labels on the right.
            AddSetting(settings, "SCALELABELPOSITION", !m_labelsLeftAligned);

            // Intervals are written as currently held in display units, including values
            // auto-computed at the last draw.
            AddSetting(settings, "FIRSTMARKINTERVAL", m_majorTickInterval);
            AddSetting(settings, "SECONDARYMARKINTERVAL", m_minorTickInterval);

            AddSetting(settings, "ShowLabels", ShowLabels);
            AddSetting(settings, "ShowElevation", m_showElevation);

            AddSetting(settings, "RULERFONTNAME", Font.Name);
            AddSetting(settings, "RULERFONTSIZE", Font.Size);
            AddSetting(settings, "RULERFONTBOLD", Font.Bold);
            AddSetting(settings, "RULERFONTITALIC", Font.Italic);
            AddSetting(settings, "RULERFONTUNDERLINE", Font.Underline);
            AddSetting(settings, "RULERFONTCOLOR", FontColor);

            AddSetting(settings, "FIRSTMARKCOLOR", m_majorTickColor);
            AddSetting(settings, "SECONDARYMARKCOLOR", m_minorTickColor);

            AddSetting(settings, "LabelFormat", m_labelFormat);
            AddSetting(settings, "AUTOSCALE", m_autoTicks);
            return settings;
        }

        #endregion
    }


}
