/*
 * Draws a composite well-construction column by stacking seven child columns (scale, lithology,
 * drilling, filling, casing, screen and water level) into one rectangle, and exposes their display
 * options as expandable property-grid settings. The constructors build the children, and
 * InitializeColumn registers them in m_columns, which FillData, UpdateTopAndBottom, error
 * aggregation and XML export all iterate. FillData pushes the header caption and the well profile
 * settings into each child and fills it. UpdateTopAndBottom then merges the children's depth
 * ranges and groups casing rows by id into a WellData map shared with the casing, screen and
 * water-level columns. Draw splits the width between the scale and the well, syncs a common
 * maximum diameter, orders and spaces the wells, and draws the enabled layers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.WellProfiles;
using static GALMETRA.DataManagement.Core.Properties.Resources;
using Math = System.Math;

namespace GALMETRA.DataManagement.WellProfiles
{
    public class WellConstructionColumn : BHLPColumn
    {
        #region Private Data Members

        /// <summary>
        /// Child columns; each is also held in m_columns, and every Set*Column method replaces the
        /// field and its list entry together so the two never disagree.
        /// </summary>
        private LithologyColumn m_lithologyColumn;
        private ScaleColumn m_scaleColumn;
        private IntervalColumn m_drillingColumn;
        private FillingColumn m_fillingColumn;
        private ScreenColumn m_screenColumn;
        private CasingColumn m_casingColumn;
        private WaterLevelColumn m_waterLevelColumn;
        /// <summary>
        /// Stored inverted so that the default false leaves the stickup shown; ShowTopOfCasing
        /// negates it in both directions.
        /// </summary>
        private bool m_hideTopOfCasing;

        private WaterLevelSettings m_waterLevelColumnSettings;

        /// <summary>
        /// Iteration order of this list is the order children are filled, have errors collected and
        /// are written by ToXElement.
        /// </summary>
        private List<BHLPColumn> m_columns = new List<BHLPColumn>();
        /// <summary>
        /// Share of the full column width given to the scale when it is shown; the setter clamps it
        /// to 0..100.
        /// </summary>
        private int m_scalePercentage = 40;

        /// <summary>
        /// These wrappers are built around one specific child column, so replacing that column must
        /// rebuild its wrapper, as the Set*Column methods do.
        /// </summary>
        private CasingSettings m_casingSettings;
        private ScreenSettings m_screenSettings;
        private ScaleColumnSettings m_scaleSettings;
        /// <summary>
        /// Not bound to the lithology column: Draw copies its Stratigraphy into the column when
        /// they differ, and its Location picks which part of the well area the lithology uses.
        /// </summary>
        private LithologySettings m_lithologySettings = new LithologySettings();

        /// <summary>
        /// Spans the casing, screen and water-level columns, so it is rebuilt whenever any of those
        /// three is replaced.
        /// </summary>
        private ClusterWellSettings m_clusterWellSettings;

        /// <summary>
        /// Per-well data keyed by the casing id value; rebuilt in UpdateTopAndBottom and handed by
        /// reference to the casing, screen and water-level columns.
        /// </summary>
        private Dictionary<string, WellData> m_wellData = new Dictionary<string, WellData>();

        #endregion Private Data Members

        #region Constructors

        /// <summary>
        /// Children here use their own default settings; only the scale column receives trueDepth.
        /// </summary>
        public WellConstructionColumn(IMeasuredDepth parent, IDepth trueDepth, IColumnDataProvider dataProvider) : base(parent, dataProvider)
        {
            m_scaleColumn = new ScaleColumn(parent, trueDepth, dataProvider);
            m_lithologyColumn = new LithologyColumn(parent, dataProvider);
            m_drillingColumn = new DrillingColumn(parent, dataProvider);
            m_fillingColumn = new FillingColumn(parent, dataProvider);
            m_casingColumn = new CasingColumn(parent, dataProvider);
            m_screenColumn = new ScreenColumn(parent, dataProvider);
            m_waterLevelColumn = new WaterLevelColumn(parent, dataProvider);

            InitializeColumn();
        }

        /// <summary>
        /// Same as the other constructor, but every child except the scale column also receives
        /// wellProfileSettings.
        /// </summary>
        public WellConstructionColumn(IMeasuredDepth parent, IDepth trueDepth, IColumnDataProvider dataProvider, IWellProfileSettings wellProfileSettings) : base(parent, dataProvider)
        {
            m_scaleColumn = new ScaleColumn(parent, trueDepth, dataProvider);
            m_lithologyColumn = new LithologyColumn(parent, dataProvider, wellProfileSettings);
            m_drillingColumn = new DrillingColumn(parent, dataProvider, wellProfileSettings);
            m_fillingColumn = new FillingColumn(parent, dataProvider, wellProfileSettings);
            m_casingColumn = new CasingColumn(parent, dataProvider, wellProfileSettings);
            m_screenColumn = new ScreenColumn(parent, dataProvider, wellProfileSettings);
            m_waterLevelColumn = new WaterLevelColumn(parent, dataProvider, wellProfileSettings);

            InitializeColumn();
        }

        /// <summary>
        /// Sets the default visibility (scale hidden, every other layer shown), registers the
        /// children in list order and builds the settings wrappers around them.
        /// </summary>
        private void InitializeColumn()
        {
            ShowScale = false;
            ShowLithology = true;
            ShowFilling = true;
            ShowCasing = true;
            ShowScreen = true;
            ShowWaterLevels = true;

            m_columns.Add(m_scaleColumn);
            m_columns.Add(m_lithologyColumn);
            m_columns.Add(m_drillingColumn);
            m_columns.Add(m_fillingColumn);
            m_columns.Add(m_casingColumn);
            m_columns.Add(m_screenColumn);
            m_columns.Add(m_waterLevelColumn);

            m_casingSettings = new CasingSettings(m_casingColumn);
            m_screenSettings = new ScreenSettings(m_screenColumn);
            m_scaleSettings = new ScaleColumnSettings(m_scaleColumn);
            m_clusterWellSettings = new ClusterWellSettings(m_casingColumn, m_screenColumn, m_waterLevelColumn);

            m_waterLevelColumnSettings = new WaterLevelSettings(m_waterLevelColumn);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Same resource text that ToString returns.
        /// </summary>
        [Browsable(false)]
        public override string ColumnType { get { return Resources.WellContructionColumnType; } }

        /// <summary>
        /// Getter-only; SetScaleColumn swaps the backing field for a new wrapper, so a reference
        /// read before that call points at the old wrapper.
        /// </summary>
        [Category("Data")]
        [DisplayName("Scale")]
        [Description("Display options for the scale column")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ScaleColumnSettings ScaleSettingsSettings { get { return m_scaleSettings; } }

        [Category("Data")]
        [DisplayName("Water level")]
        [Description("Display options for the water levels")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public WaterLevelSettings WaterLevelSettings { get { return m_waterLevelColumnSettings; } }

        [Category("Data")]
        [DisplayName("Stratigraphy")]
        [Description("Display options for the lithology")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public LithologySettings LithologySettings { get { return m_lithologySettings; } }

        [Category("Data")]
        [DisplayName("Casing")]
        [Description("Display options for the casing")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CasingSettings CasingSettings { get { return m_casingSettings; } }
        [Category("Data")]
        [DisplayName("Screen")]
        [Description("Display options for the screen")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ScreenSettings ScreenSettings { get { return m_screenSettings; } }

        [Category("Data")]
        [DisplayName("Cluster wells")]
        [Description("Display options for how casings, screens, and water levels are displayed relative to each one another.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ClusterWellSettings ClusterWellSettings { get { return m_clusterWellSettings; } }

        [Category("Settings")]
        [DisplayName("Show scale")]
        [Description("Whether or not to show the scale in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowScale { get; set; }


        /// <summary>
        /// Out-of-range values are clamped instead of rejected, e.g. 150 becomes 100 and -5 becomes
        /// 0.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Scale percentage")]
        [Description("The percentage of the column filled by the scale column")]
        public int ScalePercentage
        {
            get { return m_scalePercentage; }
            set
            {
                m_scalePercentage = value;

                if (m_scalePercentage < 0)
                {
                    m_scalePercentage = 0;
                }

                if (m_scalePercentage > 100)
                {
                    m_scalePercentage = 100;
                }
            }
        }

        [Category("Settings")]
        [DisplayName("Show lithology")]
        [Description("Whether or not to show the lithology in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLithology { get; set; }

        [Category("Settings")]
        [DisplayName("Show filling")]
        [Description("Whether or not to show the fililng in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowFilling { get; set; }

        [Category("Settings")]
        [DisplayName("Show screen")]
        [Description("Whether or not to show the screen in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowScreen { get; set; }

        [Category("Settings")]
        [DisplayName("Show casing")]
        [Description("Whether or not to show the casing in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowCasing { get; set; }

        [Category("Settings")]
        [DisplayName("Show water levels")]
        [Description("Whether or not to show the water levels in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowWaterLevels { get; set; }

        /// <summary>
        /// Reads and writes m_hideTopOfCasing inverted, which keeps the stickup visible by default.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Show stickup")]
        [Description("Whether or not to show a stickup on the top of the well")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowTopOfCasing
        {
            get { return !m_hideTopOfCasing; }
            set { m_hideTopOfCasing = !value; }
        }

        /// <summary>
        /// Reserves 40 units above the column only while the stickup is shown, matching DrawTop,
        /// which draws nothing when it is hidden.
        /// </summary>
        [Browsable(false)]
        public override int TopHeight
        {
            get
            {
                if (ShowTopOfCasing)
                {
                    return 40;
                }

                return 0;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Draws the stickup using the same horizontal split as Draw, so it lines up with the well
        /// drawn below it.
        /// </summary>
        public override void DrawTop(Graphics g, RectangleF boundary)
        {
            if (!ShowTopOfCasing)
            {
                return;
            }

            // The scale share is computed even when the scale is hidden; the branch below then
            // discards it and gives the well the whole width.
            var width = boundary.Width * (ScalePercentage / 100.0f);
            var boundary2 = new RectangleF(boundary.Left + width, boundary.Top, boundary.Width - width, boundary.Height);
            if (!ShowScale)
            {
                boundary2 = new RectangleF(boundary.Left, boundary.Top, boundary.Width, boundary.Height);
            }

            // Middle half of the well area, e.g. a 120-wide area starting at x = 80 gives x = 110,
            // width 60.
            var boundary3 = new RectangleF(boundary2.Left + boundary2.Width / 4, boundary2.Top, boundary2.Width / 2, boundary2.Height);
            m_casingColumn.StickupColor = m_casingSettings.StickupColor;
            m_casingColumn.UseCasingColorForStickup = m_casingColumn.UseCasingColorForStickup;
            m_casingColumn.DrawTop(g, boundary3);
        }

        /// <summary>
        /// Lays out and draws the children back to front: scale, lithology, filling, then casing,
        /// screen and water levels on top.
        /// </summary>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            try
            {
                // Example: a 200-wide boundary at 40% gives the scale 80 and the well area the
                // remaining 120, starting at x = 80.
                var width = boundary.Width * (ScalePercentage / 100.0f);
                var boundary1 = new RectangleF(boundary.Left, boundary.Top, width, boundary.Height);
                var boundary2 = new RectangleF(boundary1.Right, boundary.Top, boundary.Width - boundary1.Width, boundary.Height);
                if (ShowScale)
                {
                    m_scaleColumn.Draw(g, boundary1);
                }
                else
                {
                    boundary2 = new RectangleF(boundary.Left, boundary.Top, boundary.Width, boundary.Height);
                }

                // boundary3 is the middle half of the well area and boundary4 the middle half of
                // that, so with a 120-wide area boundary4 is 30 wide at x = 125.
                var boundary3 = new RectangleF(boundary2.Left + boundary2.Width / 4, boundary2.Top, boundary2.Width / 2, boundary2.Height);
                var boundary4 = new RectangleF(boundary3.Left + boundary3.Width / 4, boundary3.Top, boundary3.Width / 2, boundary3.Height);

                // Lithology and filling labels are suppressed in this composite view regardless of
                // their own settings.
                m_lithologyColumn.TextIsVisible = false;
                if (ShowLithology)
                {
                    var boundary6 = new RectangleF(boundary2.Location, boundary2.Size);
                    // Left or Right uses half of the well area on that side; any other location
                    // keeps the full width.
                    if (m_lithologySettings.Location == StratigraphyLocation.Left)
                    {
                        boundary6.Width /= 2;
                    }
                    else if (m_lithologySettings.Location == StratigraphyLocation.Right)
                    {
                        boundary6.Width /= 2;
                        boundary6.X += boundary6.Width;
                    }

                    // The lithology column is re-targeted and refilled only when the chosen
                    // stratigraphy changed, so an unchanged setting costs no data reload per draw.
                    if (m_lithologyColumn.Stratigraphy != m_lithologySettings.Stratigraphy)
                    {
                        m_lithologyColumn.Stratigraphy = m_lithologySettings.Stratigraphy;
                        m_lithologyColumn.UpdateEntities();
                        m_lithologyColumn.FillData();
                    }

                    m_lithologyColumn.Draw(g, boundary6);
                }

                m_fillingColumn.TextIsVisible = false;
                if (ShowFilling)
                {
                    m_fillingColumn.Draw(g, boundary4);
                }

                // All four pipe-like layers get the same maximum diameter so their widths are
                // scaled against one common reference.
                var maxDiameter = Math.Max(m_fillingColumn.MaxDiameter, Math.Max(m_casingColumn.MaxDiameter, m_screenColumn.MaxDiameter));
                m_fillingColumn.MaxDiameter = maxDiameter;
                m_casingColumn.MaxDiameter = maxDiameter;
                m_screenColumn.MaxDiameter = maxDiameter;
                m_waterLevelColumn.MaxDiameter = maxDiameter;
                // Must follow the diameter sync because the spacing uses the filling column's
                // MaxDiameter as the available width; it runs before casing, screen and
                // water-level drawing so the shared WellData holds fresh Order and LayoutOffset
                // values.
                SortWellData();

                if (ShowCasing)
                {
                    m_casingColumn.Draw(g, boundary4);
                }

                if (ShowScreen)
                {
                    m_screenColumn.Draw(g, boundary4);
                }

                if (ShowWaterLevels)
                {
                    m_waterLevelColumn.Draw(g, boundary4);
                }
            }
            finally
            {
                // Runs even when a child throws while drawing, so the errors and warnings reflect
                // the children's state after this attempt.
                UpdateErrorsAndWarnings();
            }
        }

        /// <summary>
        /// Clears first and then concatenates every child's lists, so repeated calls do not
        /// accumulate duplicates.
        /// </summary>
        private void UpdateErrorsAndWarnings()
        {
            Errors.Clear();
            Warnings.Clear();
            foreach (var item in m_columns)
            {
                Errors.AddRange(item.Errors);
                Warnings.AddRange(item.Warnings);
            }
        }

        public override string ToString()
        {
            return Resources.WellContructionColumnType;
        }

        #region Settings

        /// <summary>
        /// Each setter ignores null, removes the old child from m_columns and appends the new one,
        /// which moves that child to the end of the fill and XML order.
        /// </summary>
        public void SetScaleColumn(ScaleColumn column)
        {
            if (column == null)
            {
                return;
            }

            m_columns.Remove(m_scaleColumn);
            m_scaleColumn = column;
            // The wrapper is rebuilt because the old one was built around the replaced column.
            m_scaleSettings = new ScaleColumnSettings(m_scaleColumn);
            m_columns.Add(m_scaleColumn);
        }

        /// <summary>
        /// No wrapper to rebuild here, since the lithology settings are not bound to a column.
        /// </summary>
        public void SetLithologyColumn(LithologyColumn column)
        {
            if (column == null)
            {
                return;
            }

            m_columns.Remove(m_lithologyColumn);
            m_lithologyColumn = column;
            m_columns.Add(m_lithologyColumn);
        }

        public void SetDrillingColumn(DrillingColumn column)
        {
            if (column == null)
            {
                return;
            }

            m_columns.Remove(m_drillingColumn);
            m_drillingColumn = column;
            m_columns.Add(m_drillingColumn);
        }

        public void SetFillingColumn(FillingColumn column)
        {
            if (column == null)
            {
                return;
            }

            m_columns.Remove(m_fillingColumn);
            m_fillingColumn = column;
            m_columns.Add(m_fillingColumn);
        }

        public void SetCasingColumn(CasingColumn column)
        {
            if (column == null)
            {
                return;
            }

            m_columns.Remove(m_casingColumn);
            m_casingColumn = column;
            // Both the casing wrapper and the cluster settings were built around the old casing
            // column, so both are rebuilt.
            m_casingSettings = new CasingSettings(m_casingColumn);
            m_clusterWellSettings = new ClusterWellSettings(m_casingColumn, m_screenColumn, m_waterLevelColumn);
            m_columns.Add(m_casingColumn);
        }

        public void SetScreenColumn(ScreenColumn column)
        {
            if (column == null)
            {
                return;
            }

            m_columns.Remove(m_screenColumn);
            m_screenColumn = column;
            m_screenSettings = new ScreenSettings(m_screenColumn);
            m_clusterWellSettings = new ClusterWellSettings(m_casingColumn, m_screenColumn, m_waterLevelColumn);
            m_columns.Add(m_screenColumn);
        }

        public void SetWaterLevelColumn(WaterLevelColumn column)
        {
            if (column == null)
            {
                return;
            }

            m_columns.Remove(m_waterLevelColumn);
            m_waterLevelColumn = column;
            // Cluster settings are rebuilt as well, since they wrap the water-level column
            // together with the casing and screen columns.
            m_waterLevelColumnSettings = new WaterLevelSettings(column);
            m_clusterWellSettings = new ClusterWellSettings(m_casingColumn, m_screenColumn, m_waterLevelColumn);
            m_columns.Add(m_waterLevelColumn);
        }

        #endregion Settings

        /// <summary>
        /// Fetches the well profile settings once, pushes them and the header caption into every
        /// child, fills each child for the station, then derives the depth range and error lists
        /// from the filled children.
        /// </summary>
        public override void FillData(IStation station)
        {
            var settings = _dataProvider.GetWellProfileSettings();

            // Screen and water levels follow the casing's stacked mode, copied before filling so
            // every child fills with the same mode.
            m_screenColumn.Stacked = m_casingColumn.Stacked;
            m_waterLevelColumn.Stacked = m_casingColumn.Stacked;

            foreach (var item in m_columns)
            {
                item.Header.Caption = Header.Caption;

                //Update the well profile settings
                item.UpdateWellProfileSettings(settings);

                item.FillData(station);
            }

            // Must come after the loop: it reads the children's Top and Bottom and the filled
            // casing data.
            UpdateTopAndBottom();
            UpdateErrorsAndWarnings();
        }

        /// <summary>
        /// Takes the widest depth range over all children, then builds the per-well map from the
        /// casing table.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            // Seeded with the opposite extremes so the first child's values always replace them.
            Top = double.MaxValue;
            Bottom = double.MinValue;

            foreach (var item in m_columns)
            {
                Top = Math.Min(Top, item.Top);
                Bottom = Math.Max(Bottom, item.Bottom);
            }

            // The dictionary is cleared in place rather than replaced, because the casing, screen
            // and water-level columns hold this same instance.
            m_wellData.Clear();
            // Grouping needs a non-blank id field that actually exists as a column in the casing
            // table; otherwise the map stays empty.
            if (!string.IsNullOrWhiteSpace(m_casingColumn.CasingIdEntity) && m_casingColumn.Data.Columns.Contains(m_casingColumn.CasingIdEntity))
            {
                foreach (System.Data.DataRow item in m_casingColumn.Data.Rows)
                {
                    // Rows missing a diameter or an end depth are skipped entirely.
                    if (item["diam_"] != DBNull.Value && item["to_"] != DBNull.Value)
                    {
                        double diameter = (double)item["diam_"];
                        double depth = (double)item["to_"];
                        string id = item[m_casingColumn.CasingIdEntity].ToString();
                        if (!m_wellData.ContainsKey(id))
                        {
                            // Order starts as first-appearance order; SortWellData later
                            // overwrites it. Example: rows (A, to 10, diam 4) and (A, to 20, diam
                            // 3) give A a MaxDepth of 20, a MaxDiameter of 4 and CasingDiameters
                            // {10: 4, 20: 3}.
                            m_wellData.Add(id, new WellData() { Id = id, MaxDepth = depth, MaxDiameter = diameter, Order = m_wellData.Count });
                        }
                        else
                        {
                            m_wellData[id].MaxDepth = Math.Max(m_wellData[id].MaxDepth, depth);
                            m_wellData[id].MaxDiameter = Math.Max(m_wellData[id].MaxDiameter, diameter);
                        }

                        // Rows with the same id and the same "to_" depth keep the widest diameter.
                        m_wellData[id].CasingDiameters[depth] = m_wellData[id].CasingDiameters.ContainsKey(depth) ? Math.Max(m_wellData[id].CasingDiameters[depth], diameter) : diameter;
                    }
                }
            }

            // The same dictionary instance goes to all three columns, and the screen column's
            // ScreensWithNoCasing is passed on to the water-level column.
            m_casingColumn.WellData = m_wellData;
            m_screenColumn.WellData = m_wellData;
            m_waterLevelColumn.ScreensWithNoCasing = m_screenColumn.ScreensWithNoCasing;
            m_waterLevelColumn.WellData = m_wellData;
        }

        /// <summary>
        /// Sets each well's Order and horizontal LayoutOffset so that the wells sit side by side
        /// across the filling width with equal gaps between them.
        /// </summary>
        private void SortWellData()
        {
            IEnumerable<WellData> result = null;

            // Stacked mode overrides both flags and always orders by MaxDepth descending;
            // otherwise OrderedById chooses between id and depth ordering, and Ascending chooses
            // the direction.
            if (!m_casingColumn.OrderedById || m_casingColumn.Stacked)
            {
                if (!m_casingColumn.Ascending || m_casingColumn.Stacked)
                {
                    result = from e in m_wellData.Values orderby e.MaxDepth descending select e;
                }
                else
                {
                    result = from e in m_wellData.Values orderby e.MaxDepth select e;
                }
            }
            else
            {
                if (m_casingColumn.Ascending)
                {
                    result = from e in m_wellData.Values orderby e.Id select e;
                }
                else
                {
                    result = from e in m_wellData.Values orderby e.Id descending select e;
                }
            }

            // Total width taken by the wells themselves, summed in the chosen order.
            double sum = 0;

            for (int i = 0; i < result.Count(); i++)
            {
                result.ElementAt(i).Order = i;
                sum += result.ElementAt(i).MaxDiameter;
            }

            // Free width is split into Count + 1 equal gaps, one on each side and one between each
            // neighbouring pair. Example: filling width 10 with wells of diameter 2 and 4 gives
            // sum 6 and gaps of 4/3 each.
            var remainder = (m_fillingColumn.MaxDiameter - sum) / (result.Count() + 1);
            var value = remainder;

            // Offsets are well centres: continuing the example, 4/3 + 1 ≈ 2.33 for the first well
            // and 4/3 + 4/3 + 2 + 2 ≈ 6.67 for the second. With no wells the loop simply does
            // nothing.
            foreach (var item in result)
            {
                item.LayoutOffset = value + item.MaxDiameter / 2;
                value += remainder + item.MaxDiameter;
            }
        }

        public override void ClearEntities()
        {

        }

        /// <summary>
        /// Wraps each child's XML in a WCColumn element, in m_columns order.
        /// </summary>
        public override XElement ToXElement()
        {
            return new XElement("WCColumn", m_columns.Select(x => x.ToXElement()));
        }

        /// <summary>
        /// Flattens the water-level, lithology, casing, cluster and screen options into keyed
        /// setting elements.
        /// </summary>
        public override List<XElement> SettingsXElements()
        {
            var result = new List<XElement>();

            AddSetting(result, "WLMARKERSIZE", m_waterLevelColumn.MarkerSize);
            AddSetting(result, "WLPOS", (int)m_waterLevelColumn.MarkerLocation);
            AddSetting(result, "WLTAG", m_waterLevelColumn.ShowTags);
            AddSetting(result, "WLDATE", m_waterLevelColumn.ShowDates);
            AddSetting(result, "WLWATERLEVEL", m_waterLevelColumn.ShowDepths);
            AddSetting(result, "WLALL", m_waterLevelColumn.AllMarkers.Visible);
            AddSetting(result, "WLMAX", m_waterLevelColumn.MaximumMarker.Visible);
            AddSetting(result, "WLMIN", m_waterLevelColumn.MinimumMarker.Visible);
            AddSetting(result, "WLFIRST", m_waterLevelColumn.EarliestMarker.Visible);
            AddSetting(result, "WLLAST", m_waterLevelColumn.LatestMarker.Visible);
            AddSetting(result, "WLAVERAGE", m_waterLevelColumn.AverageMarker.Visible);
            AddSetting(result, "WLMARKERFILLCOLOR", m_waterLevelColumn.AllMarkers.FillColor);
            AddSetting(result, "WLMARKERLINECOLOR", m_waterLevelColumn.AllMarkers.OutlineColor);
            AddSetting(result, "WLMAXCOLOR", m_waterLevelColumn.MaximumMarker.FillColor);
            AddSetting(result, "WLMAXLINECOLOR", m_waterLevelColumn.MaximumMarker.OutlineColor);
            AddSetting(result, "WLMINCOLOR", m_waterLevelColumn.MinimumMarker.FillColor);
            AddSetting(result, "WLMINLINECOLOR", m_waterLevelColumn.MinimumMarker.OutlineColor);
            AddSetting(result, "WLFIRSTCOLOR", m_waterLevelColumn.EarliestMarker.FillColor);
            AddSetting(result, "WLFIRSTLINECOLOR", m_waterLevelColumn.EarliestMarker.OutlineColor);
            AddSetting(result, "WLLASTCOLOR", m_waterLevelColumn.LatestMarker.FillColor);
            AddSetting(result, "WLLASTLINECOLOR", m_waterLevelColumn.LatestMarker.OutlineColor);
            AddSetting(result, "WLAVARCOLOR", m_waterLevelColumn.AverageMarker.FillColor);
            AddSetting(result, "WLAVGLINECOLOR", m_waterLevelColumn.AverageMarker.OutlineColor);
            AddSetting(result, "UseDateRange", m_waterLevelColumn.DateRange.UseDateRange);
            AddSetting(result, "UseSpecifiedRange", m_waterLevelColumn.DateRange.Specified);
            AddSetting(result, "MinDate", m_waterLevelColumn.DateRange.MinDate);
            AddSetting(result, "MaxDate", m_waterLevelColumn.DateRange.MaxDate);
            AddSetting(result, "DateRangeInterval", m_waterLevelColumn.DateRange.IntervalCount);
            AddSetting(result, "DateRangeType", (int)m_waterLevelColumn.DateRange.DateComponent);
            AddSetting(result, "MarkerLabelAlignment", (int)m_waterLevelColumn.LabelAlignment);
            AddSetting(result, "WLLABELFONTCOLOR", m_waterLevelColumn.LabelFontColor);
            AddSetting(result, "WLLABELFONTBOLD", m_waterLevelColumn.LabelFont.Bold);
            AddSetting(result, "WLLABELFONTITALIC", m_waterLevelColumn.LabelFont.Italic);
            AddSetting(result, "WLLABELFONTUNDERLINE", m_waterLevelColumn.LabelFont.Underline);
            AddSetting(result, "WLLABELFONTSIZE", m_waterLevelColumn.LabelFont.Size);
            AddSetting(result, "WLLABELFONTNAME", m_waterLevelColumn.LabelFont.Name);

            AddSetting(result, "ShowScale", ShowScale);
            AddSetting(result, "ShowLithology", ShowLithology);
            AddSetting(result, "LithologyLocation", (int)m_lithologySettings.Location);
            // The stratigraphy choice is stored as two booleans, and neither is true for any type
            // other than Hydrogeology or Model.
            AddSetting(result, "ShowHydrogeology", m_lithologySettings.Stratigraphy == InterpretationType.Hydrogeology);
            AddSetting(result, "ShowModel", m_lithologySettings.Stratigraphy == InterpretationType.Model);
            AddSetting(result, "ShowStickup", ShowTopOfCasing);

            AddSetting(result, "ShowCasing", ShowCasing);
            AddSetting(result, "CasingColor", m_casingSettings.CasingColor);
            AddSetting(result, "StickupColor", m_casingSettings.StickupColor);
            AddSetting(result, "UseCasingColorForStickup", m_casingSettings.UseCasingColorForStickup);
            AddSetting(result, "UseImageInsteadOfColor", m_casingSettings.UseCasingImage);
            AddSetting(result, "CasingLabelFontName", m_casingSettings.CasingLabelFont.Name);
            AddSetting(result, "CasingLabelFontSize", m_casingSettings.CasingLabelFont.Size);
            AddSetting(result, "CasingLabelFontColor", m_casingSettings.CasingLabelColor);
            AddSetting(result, "CasingLabelFontBold", m_casingSettings.CasingLabelFont.Bold);
            AddSetting(result, "CasingLabelFontItalic", m_casingSettings.CasingLabelFont.Italic);
            AddSetting(result, "CasingLabelFontUnderline", m_casingSettings.CasingLabelFont.Underline);
            AddSetting(result, "ShowCasingLabels", m_casingSettings.ShowCasingLabel);
            AddSetting(result, "ShowReducer", m_casingSettings.ShowReducer);

            AddSetting(result, "StackCasings", m_clusterWellSettings.StackCasings);
            AddSetting(result, "OrderCasingById", m_clusterWellSettings.OrderCasingById);
            AddSetting(result, "SortCasingsAscending", m_clusterWellSettings.SortCasingsAscending);
            AddSetting(result, "CasingIdField", m_clusterWellSettings.CasingIdField);
            AddSetting(result, "ScreenIdField", m_clusterWellSettings.ScreenIdField);
            AddSetting(result, "ScreenCasingIdField", m_clusterWellSettings.ScreenCasingIdField);
            AddSetting(result, "WaterLevelScreenIdField", m_clusterWellSettings.WaterLevelScreenIdField);

            AddSetting(result, "ShowScreen", ShowScreen);
            AddSetting(result, "ScreenColor", m_screenSettings.ScreenColor);
            AddSetting(result, "UseScreenImage", m_screenSettings.UseScreenImage);
            AddSetting(result, "ScreenLabelFontName", m_screenSettings.ScreenLabelFont.Name);
            AddSetting(result, "ScreenLabelFontSize", m_screenSettings.ScreenLabelFont.Size);
            AddSetting(result, "ScreenLabelFontColor", m_screenSettings.ScreenLabelColor);
            AddSetting(result, "ScreenLabelFontBold", m_screenSettings.ScreenLabelFont.Bold);
            AddSetting(result, "ScreenLabelFontItalic", m_screenSettings.ScreenLabelFont.Italic);
            AddSetting(result, "ScreenLabelFontUnderline", m_screenSettings.ScreenLabelFont.Underline);
            AddSetting(result, "ShowScreenLabels", m_screenSettings.ShowScreenLabel);

            AddSetting(result, "ShowFilling", ShowFilling);
            AddSetting(result, "ShowWaterLevels", ShowWaterLevels);

            return result;
        }

        #endregion Methods
    }
}
