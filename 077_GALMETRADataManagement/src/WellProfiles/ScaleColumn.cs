/*
 * Draws a vertical depth ruler for a well profile: an axis line, minor and major ticks, and
 * optional depth or elevation labels in a chosen unit and decimal format. Draw first refreshes the
 * tick intervals (from the true-depth range when AutoTicks is on) and measures the widest label to
 * size the label strip. It then maps each depth linearly from the parent's top-to-bottom range
 * onto the boundary height. FillData reads the station's elevation from the station table so
 * labels can show elevation minus depth. Property setters keep derived state in step:
 * DecimalPlaces rebuilds the format string, DisplayUnit rescales the stored intervals, and
 * SettingsXElements carries the saved configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using System.Globalization;
using System.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Data.Exceptions;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class ScaleColumn : BHLPColumn
    {
        #region Member Variables
        readonly string m_topEntity = string.Empty;
        readonly string m_bottomEntity = string.Empty;
        bool m_showElevation;
        /// <summary>
        /// Station elevation in m_elevationUnit; FillData resets it to 0 before each read and
        /// leaves it at 0 when the lookup finds nothing or the value fails to parse.
        /// </summary>
        double m_elevation;
        bool m_labelsLeftAligned = true;
        /// <summary>
        /// Numeric format string derived from DecimalPlaces, e.g. "0" for none or "0.00" for two;
        /// it changes only through DecimalPlaces or LabelFormat.
        /// </summary>
        string m_labelFormat = "0";
        /// <summary>
        /// Unit of m_elevation, taken from the station table's Elevation field in FillData; it
        /// stays null until that lookup succeeds.
        /// </summary>
        IUnitItem m_elevationUnit;
        int m_decimalPlaces;
        bool m_autoTicks = true;
        IUnitItem m_displayUnit;
        /// <summary>
        /// Tick intervals are held in DisplayUnit, not the depth base unit; these defaults last
        /// only while AutoTicks is off, since UpdateTickIntervals overwrites them otherwise.
        /// </summary>
        double m_majorTickInterval = 10;
        double m_minorTickInterval = 2;
        /// <summary>
        /// Depth whose top-to-bottom span sets the automatic tick intervals; it must be non-null
        /// whenever AutoTicks is on and UpdateTickIntervals runs.
        /// </summary>
        IDepth m_trueDepth;
        Color m_majorTickColor = Color.DarkGray;
        Color m_minorTickColor = Color.DarkGray;
        FriendlyFont m_labelFont = new FriendlyFont();
        #endregion

        #region Properties

        [Browsable(false)]
        public override string ColumnType
        {
            get { return Properties.Resources.ScaleColumnType; }
        }

        [Category("Ticks")]
        [DisplayName("Auto")]
        [Description("Automatically determine appropriate major and minor tick intervals")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool AutoTicks
        {
            get { return m_autoTicks; }
            // Turning auto on recomputes both intervals at once; turning it off keeps the last
            // computed values as the manual ones.
            set
            {
                m_autoTicks = value;
                UpdateTickIntervals();
            }
        }

        /// <summary>
        /// How often to show a major tick along the scale
        /// </summary>
        [Category("Ticks")]
        [DisplayName("Major Tick Interval")]
        [Description("How often to show a major tick along the scale")]
        [TypeConverter(typeof(DoubleTypeConverter))]
        public double MajorTickInterval
        {
            get { return m_majorTickInterval; }
            set { m_majorTickInterval = value; }
        }

        /// <summary>
        /// How often to show a minor tick along the scale
        /// </summary>
        [Category("Ticks")]
        [DisplayName("Minor Tick Interval")]
        [Description("How often to show a minor tick along the scale")]
        [TypeConverter(typeof(DoubleTypeConverter))]
        public double MinorTickInterval
        {
            get { return m_minorTickInterval; }
            set { m_minorTickInterval = value; }
        }

        [Category("Ticks")]
        [DisplayName("Major Tick Color")]
        [Description("The color of the major tick marks")]
        public Color MajorTickColor
        {
            get { return m_majorTickColor; }
            set { m_majorTickColor = value; }
        }

        [Category("Ticks")]
        [DisplayName("Minor Tick Color")]
        [Description("The color of the minor tick marks")]
        public Color MinorTickColor
        {
            get { return m_minorTickColor; }
            set { m_minorTickColor = value; }
        }

        /// <summary>
        /// Hidden from the grid; reads and writes go through m_labelFont, so this and LabelFont
        /// share one font, and setting it wraps the new font in a fresh FriendlyFont.
        /// </summary>
        [Browsable(false)]
        public override Font Font
        {
            get { return m_labelFont.BaseFont; }
            set { m_labelFont = new FriendlyFont(value); }
        }

        [Category("Labels")]
        [DisplayName("Font")]
        [Description("The font used to display text in this column.")]
        public FriendlyFont LabelFont
        {
            get { return m_labelFont; }
            set { m_labelFont = value; }
        }

        /// <summary>
        /// Overridden only to place the inherited colour under the Labels category; the value is
        /// stored in the base class.
        /// </summary>
        [Category("Labels")]
        public override Color FontColor
        {
            get
            {
                return base.FontColor;
            }
            set
            {
                base.FontColor = value;
            }
        }

        [Category("Labels")]
        [DisplayName("Show Labels")]
        [Description("Whether or not the scale values should be visible")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLabels { get; set; }

        [Category("Labels")]
        [DisplayName("Label Position")]
        [Description("The side of the scale on which to to display the labels")]
        [TypeConverter(typeof(LeftRightTypeConverter))]
        public bool LabelsLeftAligned
        {
            get { return m_labelsLeftAligned; }
            set { m_labelsLeftAligned = value; }
        }

        [Category("Labels")]
        [DisplayName("Show Elevation")]
        [Description("Whether or not the scale should display the measured depth or elevation")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowElevation
        {
            get { return m_showElevation; }
            set { m_showElevation = value; }
        }

        [Category("Labels")]
        [DisplayName("Decimal places")]
        [Description("The number of decimal places to use when displaying the labels")]
        [TypeConverter(typeof(IntegerTypeConverter))]
        public int DecimalPlaces
        {
            get { return m_decimalPlaces; }
            // Negative values clamp to 0. For 3 places, "0." is padded with zeros to length 5,
            // giving "0.000"; for 0 the format stays "0".
            set
            {
                m_decimalPlaces = value;
                if (m_decimalPlaces < 0)
                    m_decimalPlaces = 0;
                m_labelFormat = "0";
                if (m_decimalPlaces > 0)
                {
                    m_labelFormat += ".";
                    m_labelFormat = m_labelFormat.PadRight(m_decimalPlaces + 2, '0');
                }
            }
        }

        [Browsable(false)]
        public string LabelFormat
        {
            get { return m_labelFormat; }
            // Only the count of characters after the last dot is kept and the format is rebuilt
            // from it: "#,##0.00" gives 2 places and reads back as "0.00"; a format with no dot
            // gives "0".
            set
            {
                if (value.LastIndexOf('.') >= 0)
                    DecimalPlaces = value.Length - value.LastIndexOf('.') - 1;
                else
                    DecimalPlaces = 0;
            }
        }

        [Category("Labels")]
        [DisplayName("Display Unit")]
        [Description("The unit to display the labels in")]
        [TypeConverter(typeof(LengthConverter))]
        public IUnitItem DisplayUnit
        {
            get
            {
                // Falls back lazily to the parent depth's base unit, so labels default to the unit
                // the depths are stored in.
                if (m_displayUnit == null)
                    m_displayUnit = ParentDepth.BaseUnit;

                return m_displayUnit;
            }

            set
            {
                m_displayUnit = value;
                if (m_displayUnit == null)
                    m_displayUnit = ParentDepth.BaseUnit;

                // The stored intervals are converted as if they were in the base unit; for
                // example, base metres to display feet turns an interval of 10 into about 32.8.
                if (ParentDepth.BaseUnit != null)
                {
                    m_majorTickInterval = UnitManager.Convert(ParentDepth.BaseUnit, m_displayUnit, m_majorTickInterval);
                    m_minorTickInterval = UnitManager.Convert(ParentDepth.BaseUnit, m_displayUnit, m_minorTickInterval);
                }
            }
        }
        #endregion

        /// <summary>
        /// ShowLabels has no backing default, so it is switched on here; trueDepth feeds the
        /// automatic tick calculation.
        /// </summary>
        public ScaleColumn(IMeasuredDepth parent, IDepth trueDepth)
            : base(parent)
        {
            ShowLabels = true;
            m_trueDepth = trueDepth;
        }

        public override string ToString()
        {
            return "Scale";
        }

        //============================================================================
        /// <summary>
        /// Specific draw method that draws mark/ruler column into the given graphic surface within
        /// the specified boundary.
        /// </summary>
        /// <param name="g">Graphics surface</param>
        /// <param name="boundary">Boundary within graphic surface to draw column</param>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            // Refreshing first makes auto intervals follow any change in the true-depth range
            // since the last draw.
            UpdateTickIntervals();
            // Truncates the top down to a whole multiple of the major interval, e.g. top 23 with
            // interval 10 starts at 20; this value drives only the label-width measuring pass
            // below.
            double intervalValue = (int)(ParentDepth.Top / MajorTickInterval) * MajorTickInterval;
            // Only the case where both the start value and the interval are zero is rejected here.
            if (intervalValue == 0 && MajorTickInterval == 0)
                throw new ArgumentException("intervalValue and MajorTickInterval cannot be zero!");
            double bHBottomDepth = UnitManager.Convert(ParentDepth.BaseUnit, DisplayUnit, ParentDepth.Bottom);
            SizeF maxLabelSize = new SizeF(1, 1);

            if (ShowLabels)
            {
                // The 1e-10 slack keeps the last label when repeated addition lands a hair above
                // the bottom; each label is measured, and the widest sets the label strip width.
                for (; intervalValue <= bHBottomDepth + 1e-10; intervalValue += MajorTickInterval)
                {
                    double dispVal = intervalValue;
                    if (ShowElevation)
                        dispVal += UnitManager.Convert(m_elevationUnit, DisplayUnit, m_elevation);

                    SizeF stringSize = g.MeasureString(dispVal.ToString(m_labelFormat, CultureInfo.CurrentCulture), Font);
                    if (stringSize.Width > maxLabelSize.Width)
                        maxLabelSize = stringSize;
                }
            }

            // Adds two pixels of padding; with labels hidden the width stays at 1 + 2 = 3.
            maxLabelSize = new SizeF(maxLabelSize.Width + 2, maxLabelSize.Height);
            // Layout for labels on the left: labelLeft is the axis line at the right edge, labels
            // fill from X to labelRight, and minor ticks start halfway across the remaining space.
            // For X 0, width 100 and label width 30: labelLeft 100, labelRight 30, tickLeft 65.
            float labelLeft = boundary.X + boundary.Width;
            float labelRight = boundary.X + maxLabelSize.Width;
            float tickLeft = boundary.X + (boundary.Width + maxLabelSize.Width) / 2f;
            if (!m_labelsLeftAligned)
            {
                // Labels on the right: the axis moves to the left edge and the label strip to the
                // right. With the same numbers: labelLeft 0, labelRight 70, tickLeft 35, and
                // labels drawn from 72.
                labelLeft = boundary.X;
                labelRight = boundary.X + boundary.Width - maxLabelSize.Width;
                tickLeft = boundary.X + (boundary.Width - maxLabelSize.Width) / 2f;
            }

            // If the scale is too small to fit all of the big ticks and their labels, shift it so tickLeft
            // is within the boundary.
            if (tickLeft < 0)
                tickLeft = 0;

            // PenModifier to draw the big ticks
            Pen majPen = new Pen(m_majorTickColor);
            // PenModifier to draw the small ticks
            Pen minPen = new Pen(m_minorTickColor);

            g.DrawLine(majPen, labelLeft, boundary.Y, labelLeft, boundary.Y + boundary.Height);

            // Despite its name, this is the top of the range in the display unit; both tick loops
            // start here rather than at a rounded multiple.
            double uBottomDepth = UnitManager.Convert(ParentDepth.BaseUnit, DisplayUnit, ParentDepth.Top);

            // Ticks and labels, always at a fixed interval
            intervalValue = uBottomDepth;
            // The positive-interval check keeps this loop from running forever when minor ticks
            // are set to 0. Each depth maps linearly: top 0, bottom 100, height 500 and depth 20
            // give 100 pixels below boundary.Y.
            while (MinorTickInterval > 0 && intervalValue <= bHBottomDepth)
            {
                float yPos = (float)(intervalValue - uBottomDepth) / (float)(bHBottomDepth - uBottomDepth) * boundary.Height + boundary.Y;
                g.DrawLine(minPen, tickLeft, yPos, labelLeft, yPos);

                intervalValue += MinorTickInterval;
            }

            RectangleF labelRect = new RectangleF(0, 0, 1, 1);
            intervalValue = uBottomDepth;
            while (intervalValue <= bHBottomDepth)
            {
                float yPos = (float)(intervalValue - uBottomDepth) / (float)(bHBottomDepth - uBottomDepth) * boundary.Height + boundary.Y;
                // Major ticks run from labelRight to the axis, longer than minor ticks, which
                // start at tickLeft.
                g.DrawLine(majPen, labelRight, yPos, labelLeft, yPos);
                // The label rectangle's top sits on the tick, so the text hangs just below it.
                if (m_labelsLeftAligned)
                {
                    labelRect = new RectangleF(boundary.X + 2, yPos, maxLabelSize.Width, maxLabelSize.Height);
                }
                else
                {
                    labelRect = new RectangleF(labelRight + 2, yPos, maxLabelSize.Width, maxLabelSize.Height);
                }
                if (ShowLabels)
                {
                    double dispVal = intervalValue;
                    if (ShowElevation)
                    {
                        // Elevation labels show elevation minus depth, after converting the
                        // elevation to the display unit: elevation 250 and depth 30 in the same
                        // unit give 220.
                        dispVal = UnitManager.Convert(m_elevationUnit, DisplayUnit, m_elevation) - dispVal;
                    }

                    g.DrawString(dispVal.ToString(m_labelFormat, CultureInfo.CurrentCulture),
                        Font, new SolidBrush(FontColor), labelRect);
                }
                // Rounding to six decimals at each step stops floating error from accumulating, so
                // adding 0.1 repeatedly stays on exact tenths.
                intervalValue = Math.Round(intervalValue + MajorTickInterval, 6);
            }
        }

        /// <summary>
        /// The elevation is looked up only when ShowElevation is on; otherwise the previous value
        /// is kept. The station table must have Elevation and ID fields, and Elevation must carry a
        /// unit, or the method returns with elevation 0 (plus a warning for a missing unit).
        /// </summary>
        public override void FillData(int stationId)
        {
            UpdateTopAndBottom();
            if (!ShowElevation)
                return;
            m_elevation = 0;

            Table station = BaseServices.TemplateService.GetTableByName("station");
            if (station == null)
                return;

            Field f = station.GetFieldByName("Elevation");
            Field id = station.GetFieldByName("ID");
            if (f == null || id == null)
                return;

            m_elevationUnit = f.GetUnitItem();
            if (m_elevationUnit == null)
            {
                Warnings.Add(Properties.Resources.NoUnitAssignedToScale);
                return;
            }
            // Selects the Elevation of the station whose ID matches; only the first row is used.
            Query q = Query.Select(f).Where(Condition.Equal(id, stationId));
            DataTable result = CoreServices.Data.General.ExecuteDataTable(q);
            if (result != null && result.Rows.Count > 0)
                double.TryParse(result.Rows[0][f.Name].ToString(), out m_elevation);
        }

        /// <summary>
        /// Top is set to the largest double and Bottom to the smallest, leaving an inverted, empty
        /// range rather than one taken from data.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            // for the marks column we always ignore base height and depth
            Top = double.MaxValue;
            Bottom = double.MinValue;
        }

        public override void ClearEntities()
        {

        }

        #region Save/Load
        /// <summary>
        /// Only the element name is written; the column's configuration is emitted by
        /// SettingsXElements.
        /// </summary>
        public override XElement ToXElement()
        {
            XElement element = new XElement("ScaleColumn");

            return element;
        }

        /// <summary>
        /// With auto ticks, the major interval is a tenth of the true-depth span converted to the
        /// display unit, and the minor interval is a fifth of that: a span of 150 gives 15 and 3.
        /// Both are rounded to six decimals; with auto ticks off nothing changes.
        /// </summary>
        private void UpdateTickIntervals()
        {
            if (m_autoTicks)
            {
                m_majorTickInterval = UnitManager.Convert(ParentDepth.BaseUnit, DisplayUnit, (m_trueDepth.Bottom - m_trueDepth.Top) / 10);
                m_minorTickInterval = m_majorTickInterval / 5;

                m_majorTickInterval = Math.Round(m_majorTickInterval, 6);
                m_minorTickInterval = Math.Round(m_minorTickInterval, 6);
            }
        }
        #endregion

        public override List<XElement> SettingsXElements()
        {
            List<XElement> settings = new List<XElement>();
            AddSetting(settings, "SCALEUNIT", DisplayUnit.UnitId);
            // Stored negated, so true means labels on the right.
            AddSetting(settings, "SCALELABELPOSITION", !m_labelsLeftAligned);
            // Intervals are saved as held, in the display unit saved under SCALEUNIT.
            AddSetting(settings, "FIRSTMARKINTERVAL", m_majorTickInterval);
            AddSetting(settings, "SECONDARYMARKINTERVAL", m_minorTickInterval);
            AddSetting(settings, "ShowLabels", ShowLabels);
            AddSetting(settings, "ShowElevation", m_showElevation);
            // Font details come from the label font through the Font property.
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
    }
}
