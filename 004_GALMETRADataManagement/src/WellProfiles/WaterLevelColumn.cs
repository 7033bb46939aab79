/*
 * Plots water level measurements as triangle markers in a well profile column and works out
 * summary levels from them. FillData loads rows through the data provider and converts each depth
 * to true depth, adding a top-of-casing offset when that is enabled. It keeps only rows that pass
 * the DateRange filter and records the maximum, minimum, average, earliest and latest levels.
 * Assigning WellData runs ValidateWellData, which reads the loaded rows and maps each screen id to
 * the well that owns it. Draw then places markers at fixed fractions of the width when stacked, or
 * from that well's layout offset and casing diameter when not. UpdateTopAndBottom sets the
 * column's depth extent from the minimum and maximum levels.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.WellProfiles;
using DataField = GALMETRA.DataManagement.Data.Field;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class WaterLevelColumn : BHLPDataColumn
    {
        /// <summary>
        /// Used directly by DrawMarker as the distance from the triangle's tip to its base and as
        /// half the width of the level line; the MarkerSize setter keeps it at 1 or more.
        /// </summary>
        private int m_markerSize = 5;
        private DateRange m_dateRange = new DateRange();
        private FriendlyFont m_labelFont = new FriendlyFont();
        private Color m_labelFontColor = Color.Black;
        private ContentAlignment m_labelAlignment = ContentAlignment.TopCenter;
        /// <summary>
        /// Holds the levels that passed the date filter in the last FillData. The summary fields
        /// below are separate instances, so FillData can tag them without changing entries in this
        /// list.
        /// </summary>
        private List<WaterLevel> m_waterLevels = new List<WaterLevel>();
        private WaterLevel m_max;
        private WaterLevel m_min;
        private WaterLevel m_avg;
        private WaterLevel m_earliest;
        private WaterLevel m_latest;
        private bool m_showTags;
        private bool m_showDepth;
        private bool m_showDate;
        /// <summary>
        /// Taken from the depth field in FillData. When it is null, FillData stops with an error
        /// before it reads any rows.
        /// </summary>
        private IUnitItem m_depthUnit;
        /// <summary>
        /// Set only by UpdateWellProfileSettings. When true, FillData adds the station's elevation
        /// minus its top of casing to every depth.
        /// </summary>
        private bool m_measureFromTOC;
        private MarkerLocation m_markerLocation = MarkerLocation.InsideCasing;
        private bool m_stacked;
        private Dictionary<string, WellData> m_wellData;
        /// <summary>
        /// Keyed by screen id and rebuilt by ValidateWellData. A non-stacked DrawMarker skips any
        /// level whose screen id has no entry here.
        /// </summary>
        private Dictionary<string, WellData> m_waterLevelWellData = new Dictionary<string, WellData>();

        /// <summary>
        /// Name of the field that holds each row's screen id. When it is empty and the source table
        /// has a "screen_id" field, FillData fills it in with that name.
        /// </summary>
        [Browsable(false)]
        public string ScreenIdEntity { get; set; }
        /// <summary>
        /// The setter validates at once against Data, so assign this after FillData has loaded the
        /// rows it should be checked against.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, WellData> WellData
        {
            get { return m_wellData; }
            set
            {
                m_wellData = value;
                ValidateWellData();
            }
        }
        /// <summary>
        /// Screen ids listed here produce no warning in ValidateWellData when no well claims them.
        /// </summary>
        public List<string> ScreensWithNoCasing { get; set; } = new List<string>();
        [Browsable(false)]
        public bool Stacked
        {
            get { return m_stacked; }
            set { m_stacked = value; }
        }
        /// <summary>
        /// The non-stacked layout divides the boundary width by this value to turn diameters and
        /// layout offsets into drawing units.
        /// </summary>
        [Browsable(false)]
        public double MaxDiameter { get; set; }
        [Category("Entities")]
        [DisplayName("Depth")]
        [Description("The field that represents the depth of a water level measurement.")]
        public string DepthEntity { get; set; }

        [Category("Entities")]
        [DisplayName("Date")]
        [Description("The field that represents the date at which a water level measurement was recorded.")]
        public string DateEntity { get; set; }

        [Category("Water Levels")]
        [DisplayName("All")]
        [Description("Options for showing the all water levels.")]
        public WaterLevelMarker AllMarkers { get; private set; }

        [Category("Water Levels")]
        [DisplayName("Maximum")]
        [Description("Options for showing the maximum water level.")]
        public WaterLevelMarker MaximumMarker { get; private set; }

        [Category("Water Levels")]
        [DisplayName("Minimum")]
        [Description("Options for showing the maximum water level.")]
        public WaterLevelMarker MinimumMarker { get; private set; }

        [Category("Water Levels")]
        [DisplayName("Average")]
        [Description("Options for showing the maximum water level.")]
        public WaterLevelMarker AverageMarker { get; private set; }

        [Category("Water Levels")]
        [DisplayName("Earliest")]
        [Description("Options for showing the maximum water level.")]
        public WaterLevelMarker EarliestMarker { get; private set; }

        [Category("Water Levels")]
        [DisplayName("Latest")]
        [Description("Options for showing the maximum water level.")]
        public WaterLevelMarker LatestMarker { get; private set; }

        [Category("Water Levels")]
        [DisplayName("Symbol size")]
        [Description("The size of the water level symbols.")]
        public int MarkerSize
        {
            get
            {
                if (m_markerSize <= 0)
                {
                    return 1;
                }

                return m_markerSize;
            }

            set
            {
                if (value <= 0)
                {
                    m_markerSize = 1;
                    return;
                }

                m_markerSize = value;
            }
        }

        [Category("Water Levels")]
        [DisplayName("Show labels")]
        [Description("The size of the water level symbols.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowTags
        {
            get { return m_showTags; }
            set { m_showTags = value; }
        }

        [Category("Water Levels")]
        [DisplayName("Show depth")]
        [Description("The size of the water level symbols.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowDepths
        {
            get { return m_showDepth; }
            set { m_showDepth = value; }
        }

        [Category("Water Levels")]
        [DisplayName("Show dates")]
        [Description("The size of the water level symbols.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowDates
        {
            get { return m_showDate; }
            set { m_showDate = value; }
        }

        [Category("Water Levels")]
        [DisplayName("Date range")]
        [Description("Specifies the range of time use when retreiving water levels")]
        public DateRange DateRange
        {
            get { return m_dateRange; }
            set { m_dateRange = value; }
        }

        /// <summary>
        /// Shares its backing field with LabelFont. Setting this wraps the font in a new
        /// FriendlyFont, so DrawMarker's measuring and drawing both use the label font.
        /// </summary>
        [Browsable(false)]
        public override Font Font
        {
            get { return m_labelFont.BaseFont; }
            set { m_labelFont = new FriendlyFont(value); }
        }

        [Category("Water Levels")]
        [DisplayName("Label font")]
        [Description("The font use to display water level labels.")]
        public FriendlyFont LabelFont
        {
            get { return m_labelFont; }
            set { m_labelFont = value; }
        }

        [Category("Water Levels")]
        [DisplayName("Label color")]
        [Description("The font use to display water level labels.")]
        public Color LabelFontColor
        {
            get { return m_labelFontColor; }
            set { m_labelFontColor = value; }
        }

        [Category("Water Levels")]
        [DisplayName("Label alignment")]
        [Description("Where to align water level symbol labels relative to the symbols.")]
        public ContentAlignment LabelAlignment
        {
            get { return m_labelAlignment; }
            set { m_labelAlignment = value; }
        }

        [Category("Water Levels")]
        [DisplayName("Symbol location")]
        [Description("Where to show the water level sybmols.")]
        [TypeConverter(typeof(MarkerLocationConverter))]
        public MarkerLocation MarkerLocation
        {
            get { return m_markerLocation; }
            set { m_markerLocation = value; }
        }

        /// <summary>
        /// Starts with an empty table, so Draw returns at once until FillData replaces Data. Each
        /// summary marker gets its own fill colour. AllMarkers keeps the default red outline and
        /// blue fill. Only the latest level is visible by default.
        /// </summary>
        public WaterLevelColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider) : base(parent, dataProvider)
        {
            Data = new DataTable();
            Data.Columns.Add(new DataColumn("date", typeof(DateTime)));
            Data.Columns.Add(new DataColumn("value", typeof(double)));

            MaximumMarker = new WaterLevelMarker(Color.Green);
            MinimumMarker = new WaterLevelMarker(Color.Red);
            AllMarkers = new WaterLevelMarker();
            AverageMarker = new WaterLevelMarker(Color.Yellow);
            EarliestMarker = new WaterLevelMarker(Color.Brown);
            LatestMarker = new WaterLevelMarker(Color.DarkGreen);
            LatestMarker.Visible = true;
        }

        /// <summary>
        /// Runs the base construction first, then takes the data source, field names and
        /// top-of-casing choice from the defaults.
        /// </summary>
        public WaterLevelColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider, IWellProfileSettings defaults)
            : this(parent, dataProvider)
        {
            UpdateWellProfileSettings(defaults);
        }

        public override string ToString()
        {
            return "Water Levels";
        }
        /// <summary>
        /// Individual levels are drawn first so the summary markers paint over them. Summary
        /// markers pass true so their labels use the marker's fill colour instead of
        /// LabelFontColor. Null summary levels are skipped inside DrawMarker.
        /// </summary>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            if (Data == null || Data.Rows.Count == 0)
            {
                return;
            }

            if (AllMarkers.Visible)
            {
                foreach (WaterLevel waterLevel in m_waterLevels)
                {
                    DrawMarker(g, boundary, waterLevel, AllMarkers);
                }
            }

            if (MaximumMarker.Visible)
            {
                DrawMarker(g, boundary, m_max, MaximumMarker, true);
            }

            if (MinimumMarker.Visible)
            {
                DrawMarker(g, boundary, m_min, MinimumMarker, true);
            }

            if (AverageMarker.Visible)
            {
                DrawMarker(g, boundary, m_avg, AverageMarker, true);
            }

            if (EarliestMarker.Visible)
            {
                DrawMarker(g, boundary, m_earliest, EarliestMarker, true);
            }

            if (LatestMarker.Visible)
            {
                DrawMarker(g, boundary, m_latest, LatestMarker, true);
            }
        }

        /// <summary>
        /// Draws labels in LabelFontColor; Draw uses this overload for the individual levels.
        /// </summary>
        private void DrawMarker(Graphics g, RectangleF boundary, WaterLevel waterLevel,
            WaterLevelMarker marker)
        {
            DrawMarker(g, boundary, waterLevel, marker, false);
        }
        /// <summary>
        /// Works out the marker's horizontal position from the layout mode and its vertical
        /// position from the depth. It then draws a downward-pointing triangle with its tip on the
        /// level, and finally an optional text label.
        /// </summary>
        private void DrawMarker(Graphics g, RectangleF boundary, WaterLevel waterLevel,
            WaterLevelMarker marker, bool useFillForFont)
        {
            if (marker == null || waterLevel == null)
            {
                return;
            }

            PointF point = new PointF();
            // Stacked positions are fixed fractions of the boundary. For example, with Left 10 and
            // Width 80, the four locations give X = 10, 30, 50 and 70.
            if (Stacked)
            {
                if (m_markerLocation == MarkerLocation.OutsideDrilling)
                {
                    point.X = boundary.Left;
                }
                else if (m_markerLocation == MarkerLocation.LeftOfCasing)
                {
                    point.X = boundary.Left + (boundary.Width / 4f);
                }
                else if (m_markerLocation == MarkerLocation.InsideCasing)
                {
                    point.X = boundary.Left + (boundary.Width / 2f);
                }
                else if (m_markerLocation == MarkerLocation.RightOfCasing)
                {
                    point.X = boundary.Left + ((boundary.Width / 4f) * 3);
                }
            }
            else
            {
                // Without a screen id that ValidateWellData mapped to a well, the level cannot be
                // placed beside a casing, so nothing is drawn.
                if (string.IsNullOrWhiteSpace(waterLevel.ScreenId)) { return; }
                if (!m_waterLevelWellData.ContainsKey(waterLevel.ScreenId)) { return; }
                WellData wellData = m_waterLevelWellData[waterLevel.ScreenId];

                // Find the screen that the water level is in.
                double screenDiameter = 0;
                // Keeps the diameter of the first key, in the collection's enumeration order, that
                // is deeper than the level. If no key is deeper it keeps the last diameter, and 0
                // if there are none. For example, keys 10→6 and 30→4 with a level at 20 give 4.
                foreach (double key in wellData.CasingDiameters.Keys)
                {
                    screenDiameter = wellData.CasingDiameters[key];

                    if (key > waterLevel.Depth)
                    {
                        break;
                    }
                }

                double scale = boundary.Width / MaxDiameter;

                if (m_markerLocation == MarkerLocation.OutsideDrilling)
                {
                    point.X = boundary.Left;
                }
                else if (m_markerLocation == MarkerLocation.LeftOfCasing)
                {
                    // Left and right sit half a casing diameter either side of the well's layout
                    // offset. For example, offset 8, diameter 4, MaxDiameter 16 and width 64 give
                    // scale 4, so X is Left plus 24, 32 or 40 for left, inside and right.
                    point.X = boundary.Left + Convert.ToSingle((wellData.LayoutOffset - (screenDiameter/2)) * scale);
                }
                else if (m_markerLocation == MarkerLocation.InsideCasing)
                {
                    point.X = boundary.Left + ((float)(wellData.LayoutOffset * scale));
                }
                else if (m_markerLocation == MarkerLocation.RightOfCasing)
                {
                    point.X = boundary.Left + Convert.ToSingle((wellData.LayoutOffset + (screenDiameter / 2)) * scale);
                }
            }

            // Maps depth linearly from ParentDepth.Top to ParentDepth.Bottom onto the boundary
            // height. For example, top 0, bottom 100 and height 500 give 5 units per depth unit,
            // so a depth of 20 lands 100 below boundary.Top.
            float vertScale = boundary.Height / (float)(ParentDepth.Bottom - ParentDepth.Top);
            point.Y = (((float)waterLevel.Depth) - (float)ParentDepth.Top) * vertScale + boundary.Top;

            // The two base corners sit m_markerSize above the tip, one on each side of it, which
            // makes a triangle pointing down at the level.
            PointF pt1 = new PointF(point.X - m_markerSize, point.Y - m_markerSize);
            PointF pt2 = new PointF(point.X + m_markerSize, point.Y - m_markerSize);
            Brush brush = new SolidBrush(marker.FillColor);
            Pen pen = new Pen(marker.OutlineColor);

            g.FillPolygon(brush, new PointF[] { point, pt1, pt2 });
            g.DrawPolygon(pen, new PointF[] { point, pt1, pt2 });
            g.DrawLine(pen, point.X - m_markerSize, point.Y, point.X + m_markerSize, point.Y);

            // Builds the label from the tag, the date and the depth. Separators are added only
            // when earlier text exists. For tag T, date D, depth 12.5 and unit short name u, the
            // result is "T: D (12.5u)". Levels in m_waterLevels get no tag, and the average has no
            // date.
            string text = string.Empty;
            if (m_showTags)
            {
                text += waterLevel.Tag;
            }

            if (!string.IsNullOrWhiteSpace(text) && m_showDate && waterLevel.HasDate)
            {
                text += ": ";
            }

            if (m_showDate && waterLevel.HasDate)
            {
                text += waterLevel.TimeStamp.ToShortDateString();
            }

            if (!string.IsNullOrWhiteSpace(text) && m_showDepth)
            {
                text += string.Format(" ({0}{1})", waterLevel.Depth, ParentDepth.BaseUnit.ShortName);
            }
            else if (m_showDepth)
            {
                text += string.Format("({0}{1})", waterLevel.Depth, ParentDepth.BaseUnit.ShortName);
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                // Measured with the label font so the box below fits the text.
                SizeF size = g.MeasureString(text, Font);
                Brush fontBrush = brush;

                if (!useFillForFont)
                {
                    fontBrush = new SolidBrush(m_labelFontColor);
                }

                // The box is centred on the marker tip and reaches the text size plus MarkerSize
                // on every side. The alignment, converted to a string format, then places the text
                // above, below or beside the tip within it.
                RectangleF labelRectF = new RectangleF(
                    point.X - size.Width - MarkerSize, point.Y - size.Height - MarkerSize,
                    (MarkerSize + size.Width) * 2, (MarkerSize + size.Height) * 2);

                g.DrawString(text, Font, fontBrush, labelRectF, m_labelAlignment.ToStringFormat());
            }
        }

        /// <summary>
        /// Every call rebuilds the levels from scratch. Warnings, errors, the level list and four
        /// of the summary levels are cleared first. The average is rebuilt only once rows are read.
        /// Early returns inside the try leave Data null and skip the UpdateTopAndBottom call at the
        /// end.
        /// </summary>
        public override void FillData(IStation station)
        {
            Warnings.Clear();
            Errors.Clear();

            Data = null;
            m_waterLevels.Clear();
            m_min = null;
            m_max = null;
            m_earliest = null;
            m_latest = null;

            try
            {
                if (string.IsNullOrWhiteSpace(DataSource))
                {
                    Warnings.Add(Resources.NoDataSourceAssigned);
                    return;
                }

                Table table = _dataProvider.GetTable(DataSource);
                DataField depthField = table[DepthEntity];
                DataField dateField = table[DateEntity];
                _ = table["station"];

                // Falls back to a field literally named "screen_id" when no screen id field was
                // configured.
                if (string.IsNullOrEmpty(ScreenIdEntity) && table.GetFieldByName("screen_id") is object)
                {
                    ScreenIdEntity = "screen_id";
                }

                DataField waterLevelScreenIdField = table.GetFieldByName(ScreenIdEntity);
                m_depthUnit = depthField.GetUnitItem();

                // For table sources the message names the field as table.field and adds a hint
                // about fixing the unit. Other source types report the bare field name.
                if (m_depthUnit == null)
                {
                    string sourceName = DepthEntity;
                    if (DataSourceType == SourceType.Table)
                    {
                        sourceName = string.Format("{0}.{1}", DataSource, DepthEntity);
                    }
                    string error = string.Format(Resources.NoUnitAssignedToDepthEntity, sourceName);

                    if (DataSourceType == SourceType.Table)
                    {
                        error = error + " " + Resources.FixUnitInTemplateManager;
                    }
                    Errors.Add(error);
                    return;
                }

                // When enabled, the offset is elevation minus top of casing. For example,
                // elevation 105 and Toc 102 add 3 to every depth. If either value is missing, the
                // offset stays 0.
                double tocDepth = 0;
                if (m_measureFromTOC)
                {
                    if (station.Elevation.HasValue)
                    {
                        // get the station's TOC elevation
                        if (station.Toc.HasValue)
                        {
                            try
                            {
                                double elevDepth = station.Toc.Value;
                                tocDepth = station.Elevation.Value - elevDepth;
                            }
                            catch (Exception e1)
                            {
                                Logger.LogException(e1);
                            }
                        }
                    }
                }

                Data = _dataProvider.GetWaterLevelData(this);
                double avgDepth = 0;
                // Rows with a null date are skipped entirely and do not count toward the average.
                // The depth column value is cast straight to double.
                foreach (DataRow row in Data.Rows)
                {
                    if (row[dateField.Name] != DBNull.Value)
                    {
                        double depth = ParentDepth.ToTrueDepth(
                            (double)row[depthField.Name], m_depthUnit) + tocDepth;
                        DateTime date = (DateTime) row[dateField.Name];

                        if (IsInDateRange(date))
                        {
                            WaterLevel wl = new WaterLevel(depth, date);

                            // The screen id is copied only when the returned table carries that
                            // column. Otherwise the level keeps a null ScreenId, and the
                            // non-stacked DrawMarker then skips it.
                            if (!string.IsNullOrWhiteSpace(ScreenIdEntity) && Data.ContainsColumn(waterLevelScreenIdField.Name))
                            {
                                wl.ScreenId = row[waterLevelScreenIdField.Name].ToString();
                            }

                            m_waterLevels.Add(wl);
                            avgDepth += depth;

                            // Strict comparisons keep the first row reached on ties. For example,
                            // two readings at the same greatest depth leave m_max on the earlier
                            // row in table order. Each summary is a fresh copy carrying the depth,
                            // date and screen id.
                            if (m_max == null || depth > m_max.Depth)
                            {
                                m_max = new WaterLevel(depth, date) { ScreenId = wl.ScreenId };
                            }

                            if (m_min == null || depth < m_min.Depth)
                            {
                                m_min = new WaterLevel(depth, date) { ScreenId = wl.ScreenId };
                            }

                            if (m_latest == null || date > m_latest.TimeStamp)
                            {
                                m_latest = new WaterLevel(depth, date) { ScreenId = wl.ScreenId };
                            }

                            if (m_earliest == null || date < m_earliest.TimeStamp)
                            {
                                m_earliest = new WaterLevel(depth, date) { ScreenId = wl.ScreenId };
                            }
                        }
                    }
                }

                // If no row passed the filter, the average stays at depth 0 and is still created,
                // without a date.
                if (m_waterLevels.Count > 0)
                {
                    avgDepth /= m_waterLevels.Count;
                }
                
                m_avg = new WaterLevel(avgDepth);
                m_avg.Tag = Resources.WaterLevelAverage;

                if (m_max != null)
                {
                    m_max.Tag = Resources.WaterLevelMax;
                }

                if (m_min != null)
                {
                    m_min.Tag = Resources.WaterLevelMin;
                }

                if (m_earliest != null)
                {
                    m_earliest.Tag = Resources.WaterLevelEarliest;
                }

                if (m_latest != null)
                {
                    m_latest.Tag = Resources.WaterLevelLatest;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e, "Error while retrieving data for well profile column");
                Data = null;
            }

            UpdateTopAndBottom();
        }

        /// <summary>
        /// Always passes when the range is off. With Specified, both bounds are inclusive and
        /// compared with their time of day. Otherwise the cut-off counts back IntervalCount days,
        /// months or years from today's midnight. Months snap to the first of the month and years
        /// to the first of January.
        /// </summary>
        private bool IsInDateRange(DateTime dateTime)
        {
            if (!m_dateRange.UseDateRange)
            {
                return true;
            }

            if (m_dateRange.Specified)
            {
                return dateTime >= m_dateRange.MinDate
                    && dateTime <= m_dateRange.MaxDate;
            }

            // For example, today being the 15th and a count of 3 gives a cut-off at midnight on
            // the 12th.
            if (m_dateRange.DateComponent == DateComponent.Day)
            {
                return dateTime >= DateTime.Today.AddDays(-m_dateRange.IntervalCount);
            }

            if (m_dateRange.DateComponent == DateComponent.Month)
            {
                DateTime now = DateTime.Today;
                DateTime adjusted = now.AddMonths(-m_dateRange.IntervalCount);
                // Snaps to the first day of the month. For example, the 15th of a month with a
                // count of 2 gives the first of the month two months earlier.
                adjusted = adjusted.AddDays(-(adjusted.Day - 1));

                return dateTime >= adjusted;
            }

            // Any DateComponent other than Day or Month is treated as years. For example, a count
            // of 2 gives the first of January two years back.
            DateTime now_ = DateTime.Today;
            DateTime adj = now_.AddYears(-m_dateRange.IntervalCount);
            adj = adj.AddMonths(-(adj.Month - 1));
            adj = adj.AddDays(-(adj.Day - 1));

            return dateTime >= adj;
        }
        /// <summary>
        /// Clears only the depth and date field names; the data source and ScreenIdEntity are kept.
        /// </summary>
        public override void ClearEntities()
        {
            DepthEntity = string.Empty;
            DateEntity = string.Empty;
        }
        /// <summary>
        /// Rebuilds the screen id to well map from the rows currently in Data. The column is looked
        /// up by the field's alias, and the first well whose ScreenIds contains the id wins.
        /// Repeated ids are added once. Each row whose id no well claims, and which is not in
        /// ScreensWithNoCasing, adds a warning, so a repeated unknown id warns once per row.
        /// </summary>
        private void ValidateWellData()
        {
            m_waterLevelWellData.Clear();
            if (ScreensWithNoCasing == null)
            {
                ScreensWithNoCasing = new List<string>();
            }

            // Stacked layouts place markers at fixed fractions, so no mapping is built for them.
            if (Stacked || string.IsNullOrWhiteSpace(ScreenIdEntity)) { return; }

            DataField idField = _dataProvider.GetTable(DataSource).GetFieldByName(ScreenIdEntity);

            if (!Data.ContainsColumn(idField.Alias)) { return; }

            foreach (DataRow row in Data.Rows)
            {
                string id = row[idField.Alias].ToString();
                bool found = false;

                foreach (WellData wellData in WellData.Values)
                {
                    if (wellData.ScreenIds.Contains(id))
                    {
                        found = true;
                        if (m_waterLevelWellData.ContainsKey(id))
                        {
                            break;
                        }

                        m_waterLevelWellData.Add(id, wellData);
                        break;
                    }
                }

                if (!found && !ScreensWithNoCasing.Contains(id))
                {
                    Warnings.Add(string.Format(Resources.InvalidWaterLevelScreenId, id));
                }
            }
        }
        /// <summary>
        /// Starts Top at double.MaxValue and Bottom at double.MinValue so the Min and Max calls
        /// below take the level depths. In non-stacked mode without a usable screen id column, it
        /// records an error and empties Data's rows, which makes Draw return early.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            Top = double.MaxValue;
            Bottom = double.MinValue;

            if (!Stacked && Data != null)
            {
                Table table = _dataProvider.GetTable(DataSource);
                DataField waterLevelScreenIdField = table.GetFieldByName(ScreenIdEntity);

                if (string.IsNullOrWhiteSpace(ScreenIdEntity)
                    || waterLevelScreenIdField == null
                    || !Data.Columns.Contains(waterLevelScreenIdField.Alias))
                {
                    Errors.Add(Resources.MissingWaterLevelScreenIdForClusterWells);
                    Data.Rows.Clear();
                }
            }

            // With no levels loaded, Top stays double.MaxValue and Bottom stays double.MinValue.
            if (m_max == null || m_min == null)
            {
                return;
            }

            // Top ends up as the smaller depth and Bottom as the larger of the max and min levels.
            Top = Math.Min(Top, m_max.Depth);
            Top = Math.Min(Top, m_min.Depth);
            Bottom = Math.Max(Bottom, m_max.Depth);
            Bottom = Math.Max(Bottom, m_min.Depth);
        }

        /// <summary>
        /// Writes only the source type, data source and the depth and date field names. Marker
        /// styles, label options, the date range and the screen id field are not written.
        /// </summary>
        public override XElement ToXElement()
        {
            return new XElement("WaterLevelColumn",
                new XElement("Entities", 
                    new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("DepthEntity", new XElement("DataSource", DepthEntity)),
                    new XElement("DateEntity", new XElement("DataSource", DateEntity))));
        }

        /// <summary>
        /// Always sets the field names to "depth_" and "date_". Measuring from top of casing is
        /// turned on only when the setting equals "TOC".
        /// </summary>
        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            DataSource = settings.WaterLevelTable;
            DepthEntity = "depth_";
            DateEntity = "date_";
            m_measureFromTOC = settings.WaterLevelDepth.Equals("TOC");
        }
    }

    /// <summary>
    /// Display options for one kind of water level symbol. By default it has a red outline and blue
    /// fill and is hidden until Visible is set.
    /// </summary>
    public class WaterLevelMarker
    {
        private Color m_outlineColor = Color.Red;
        private Color m_fillColor = Color.Blue;
        private bool m_visible;

        [DisplayName("Outline color")]
        [Description("The color of the water level symbol outline.")]
        public Color OutlineColor
        {
            get { return m_outlineColor; }
            set { m_outlineColor = value; }
        }

        [DisplayName("Fill color")]
        [Description("The color of the water level symbol.")]
        public Color FillColor
        {
            get { return m_fillColor; }
            set { m_fillColor = value; }
        }

        [DisplayName("Show")]
        [Description("Whether or not to show this water level symbol.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public WaterLevelMarker()
        {
        }
        /// <summary>
        /// Overrides only the fill colour; the outline stays red.
        /// </summary>
        public WaterLevelMarker(Color fill)
        {
            m_fillColor = fill;
        }
        /// <summary>
        /// Returns an empty string, so nothing appears wherever the marker is shown as text.
        /// </summary>
        public override string ToString()
        {
            return "";
        }
    }

    /// <summary>
    /// A single level with a fixed depth and an optional timestamp. HasDate is false only for
    /// levels built with the depth-only constructor, which FillData uses for the average. Such
    /// levels keep the default TimeStamp, and DrawMarker leaves out their date.
    /// </summary>
    class WaterLevel
    {
        private readonly double m_depth;
        private readonly DateTime m_timeStamp;

        public double Depth
        {
            get { return m_depth; }
        }

        public DateTime TimeStamp
        {
            get { return m_timeStamp; }
        }

        public string Tag { get; set; }
        public bool HasDate { get; private set; }

        public float ScreenLeft { get; set; }
        public float ScreenWidth { get; set; }
        public string ScreenId { get; set; }
        
        public WaterLevel(double depth)
        {
            m_depth = depth;
            HasDate = false;
        }
        public WaterLevel(double depth, DateTime timeStamp)
        {
            m_depth = depth;
            m_timeStamp = timeStamp;
            HasDate = true;
        }
    }

    /// <summary>
    /// Date filter options for IsInDateRange. Either fixed inclusive bounds are used, or a count of
    /// recent days, months or years, chosen by Specified.
    /// </summary>
    public class DateRange
    {
        /// <summary>
        /// Leading tab characters sort ahead of letters, so the more tabs a name has, the earlier
        /// it comes in an alphabetical listing.
        /// </summary>
        [DisplayName("\t\t\tUse date range")]
        [Description("When set to Yes, water levels will be restricted to a date range as specified by the " +
                     "other Date Range settings.")]
        public bool UseDateRange { get; set; }

        [DisplayName("\t\tSpecified")]
        [Description("When set to Yes, water levels will be restricted to a date range as specified by the " +
                     "Min Date and Max Date settings.")]
        public bool Specified { get; set; } = true;

        [DisplayName("\tMin Date")]
        [Description("The inclusive lower bound of the date range. Only used when Specified is set to Yes.")]
        public DateTime MinDate { get; set; }
        
        [DisplayName("\tMax Date")]
        [Description("The inclusive upper bound of the date range. Only used when Specified is set to Yes.")]
        public DateTime MaxDate { get; set; }

        /// <summary>
        /// The setter clamps the count to at least 1. For example, 0 or -5 becomes 1, so the
        /// relative window always reaches back at least one unit.
        /// </summary>
        private int m_intervalCount = 1;

        [DisplayName("Count")]
        [Description("The number of past days, months, or years to restrict the date range to. Only used " +
                        "when Specified is set to No.")]
        public int IntervalCount
        {
            get { return m_intervalCount; }
            set { m_intervalCount = Math.Max(1, value); }
        }

        [DisplayName("Date component")]
        [Description("The type of date component to count when using a date range. Only used when " +
                        "Specified is set to No.")]
        public DateComponent DateComponent { get; set; }

        /// <summary>
        /// By default the bounds cover the seven days before today's midnight up to today's
        /// midnight.
        /// </summary>
        public DateRange()
        {
            MinDate = DateTime.Today.AddDays(-7);
            MaxDate = DateTime.Today;
        }

        /// <summary>
        /// Produces the text shown for the range, such as "Any date", "MinDate - MaxDate", "Last
        /// day" or "Last 3 months". Any component other than Month or Year is labelled as days.
        /// </summary>
        public override string ToString()
        {
            if (!UseDateRange)
            {
                return "Any date";
            }

            if (Specified)
            {
                return MinDate.ToShortDateString() + " - " + MaxDate.ToShortDateString();
            }

            string intervalLabel = "day";
            if (DateComponent == DateComponent.Month)
            {
                intervalLabel = "month";
            }
            else if (DateComponent == DateComponent.Year)
            {
                intervalLabel = "year";
            }
                
            if (IntervalCount > 1)
            {
                return "Last " + IntervalCount + " " + intervalLabel + "s";
            }

            return "Last " + intervalLabel;
        }
    }
}
